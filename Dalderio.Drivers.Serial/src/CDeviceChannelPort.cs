/*
 * Wraps one serial port for a device channel, fixed at 8 data bits, no parity and one stop bit,
 * and turns it into a request/reply link framed by '<' and '>'. Write records the sent text as
 * LastTxMsg and clears LastRxMsg. The DataReceived handler, which SerialPort raises on a secondary
 * thread, reads each '>'-terminated frame. It passes frames opening with "<!" to the driver as
 * async Info events and keeps a frame whose first three characters match the last request as
 * LastRxMsg. Read then hands that reply back as ASCII bytes, and Crc8/TestCrc8 check the two hex
 * characters that follow a frame's checked bytes.
 */
using System;
using System.Text;
using Dalderio.Drivers.Common;

namespace Dalderio.Drivers.Serial
{
    public class CDeviceChannelPort
    {
        CDeviceDriver _Device;
        CDeviceChannel _Channel;
        System.IO.Ports.SerialPort _SerialPort;

        /// <summary>
        /// Reply to the most recent Write, or null until a matching frame arrives; set by the
        /// receive handler and read by Read.
        /// </summary>
        string LastRxMsg;
        /// <summary>
        /// Starts empty, so before anything is sent the prefix checks in the receive handler
        /// compare against an empty prefix, which every frame starts with.
        /// </summary>
        string LastTxMsg = "";

        public CDeviceChannelPort(CDeviceDriver DeviceInstance, CDeviceChannel ChannelInstance)
        {
            _Device = DeviceInstance;
            _Channel = ChannelInstance;

            _SerialPort = new System.IO.Ports.SerialPort();
            // Handlers are attached once here; Open and Close reuse this same SerialPort object,
            // so reopening keeps them.
            _SerialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(_SerialPort_DataReceived);
            _SerialPort.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(_SerialPort_ErrorReceived);
            _SerialPort.Disposed += new EventHandler(_SerialPort_Disposed);
        }

        void _SerialPort_Disposed(object sender, EventArgs e)
        {
        }

        void _SerialPort_ErrorReceived(object sender, System.IO.Ports.SerialErrorReceivedEventArgs e)
        {
        }

        void _SerialPort_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            try
            {
                // ReadLine waits for the NewLine text '>' set in Open and returns the text before
                // it without the '>'; any exception is swallowed by the empty catch below, so a
                // failed read just drops the frame.
                string Msg = _SerialPort.ReadLine();

                int IndexOfAngBrackOpen = Msg.LastIndexOf('<');
                if (IndexOfAngBrackOpen == -1)
                {      // don't want to go looking outside Msg[] bounds
                    return;               // let it flush itself via timeout
                }

                // Keeps only the text from the last '<' and puts the stripped '>' back, so noise
                // before a frame is dropped: "xx<AB01" becomes "<AB01>".
                Msg = Msg.Substring(IndexOfAngBrackOpen) + _SerialPort.NewLine;
                byte[] buffer = Encoding.ASCII.GetBytes(Msg);

                // Frames opening with "<!" go to the driver's OnAsyncMessage subscribers.
                // Otherwise a frame is kept only if it starts with the first three characters of
                // LastTxMsg (or with "<AA"), checked first exactly and then ignoring case. With
                // LastTxMsg "<AB12>", "<AB99>" is stored as is, "<ab99>" is stored as "<AB99>",
                // and "<CD99>" is dropped.
                if (Msg.StartsWith("<!"))
                {
                    AsyncMessageEvents Events = new AsyncMessageEvents(AsyncMessageId.Info, buffer);
                    _Device.RaiseAsyncEvent(Channel, Events);
                    Channel.Trace(ViewWhat.RxInfo, buffer, false);
                }
                else if (Msg.StartsWith(LastTxMsg.Substring(0, Math.Min(3, LastTxMsg.Length))) || Msg.StartsWith("<AA"))
                {
                    LastRxMsg = Msg;
                }
                else if (Msg.ToUpper().StartsWith(LastTxMsg.ToUpper().Substring(0, Math.Min(3, LastTxMsg.Length))))
                {
                    // The whole frame is stored upper-cased, not just its prefix.
                    LastRxMsg = Msg.ToUpper();
                }
            }
            catch
            {
            }
        }

        public CDeviceDriver Device
        {
            get
            {
                return _Device;
            }
        }
        public CDeviceChannel Channel
        {
            get
            {
                return _Channel;
            }
        }

        public bool Open()
        {
            Channel.Trace(ViewWhat.Text, "OPENING Channel " + Channel.Id + " : " + Channel.Data.PortName, false);
            
            // An open port returns true without copying Channel.Data again, so new port or baud
            // values take effect only after Close and then Open.
            if (_SerialPort.IsOpen)
            {
                Channel.Trace(ViewWhat.Text, "OPENING Channel " + Channel.Id + " : already opened", false);
                return true;
            }

            try
            {
                _SerialPort.PortName = Channel.Data.PortName;
                _SerialPort.BaudRate = Channel.Data.Baudrate;
                // A threshold of 1 raises DataReceived as soon as a byte arrives; the handler's
                // ReadLine then waits for the rest of the frame.
                _SerialPort.ReceivedBytesThreshold = 1;
                _SerialPort.Parity = System.IO.Ports.Parity.None;
                _SerialPort.DataBits = 8;
                _SerialPort.StopBits = System.IO.Ports.StopBits.One;
                _SerialPort.DiscardNull = true;
                // Frames end with '>', so ReadLine in the receive handler returns one frame at a
                // time.
                _SerialPort.NewLine = ">";
                _SerialPort.Open();

                Channel.Trace(ViewWhat.Text, "OPENING Channel " + Channel.Id + " : Opened", false);
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as a missing or busy port, is traced and reported as false
                // rather than thrown.
                Channel.Trace(ViewWhat.Text, "OPENING Channel " + Channel.Id + " : ERROR", false);
                return false;
            }
        }

        public bool Close()
        {
            Channel.Trace(ViewWhat.Text, "CLOSING Channel " + Channel.Id + " : " + Channel.Data.PortName, false);

            if (!_SerialPort.IsOpen)
            {
                Channel.Trace(ViewWhat.Text, "CLOSING Channel " + Channel.Id + " : already closed", false);
                return true;
            }

            try
            {
                // Close errors are traced and reported as false; the already-closed case above
                // counts as success.
                _SerialPort.Close();
            }
            catch
            {
                Channel.Trace(ViewWhat.Text, "CLOSING Channel " + Channel.Id + " : ERROR", false);
                return false;
            }

            Channel.Trace(ViewWhat.Text, "CLOSING Channel " + Channel.Id + " : Closed", false);
            return true;
        }

        public string Settings
        {
            get
            {
                if (_SerialPort.IsOpen)
                {
                    // Format is "port:baud,n,databits,1", e.g. "COM1:9600,n,8,1"; parity and stop
                    // bits are written as fixed characters, matching the fixed values Open and the
                    // setter apply.
                    return string.Format("{0}:{1},{2},{3},{4}", _SerialPort.PortName, _SerialPort.BaudRate, 'n', _SerialPort.DataBits, '1');
                }
                else
                {
                    return "";
                }
            }
            set
            {
                // Ignored while the port is open. "COM1:9600,n,8,1" becomes five comma fields:
                // index 0 is the port, 1 the baud rate, 3 the data bits; fields 2 and 4 are not
                // read. Fewer than four fields or a non-numeric baud or data-bit field throws to
                // the caller.
                if (!_SerialPort.IsOpen)
                {
                    string S = value.Replace(':', ',');
                    string[] Settings = S.Split(',');
                    _SerialPort.PortName = Settings[0];
                    _SerialPort.BaudRate = int.Parse(Settings[1]);
                    _SerialPort.Parity = System.IO.Ports.Parity.None;
                    _SerialPort.DataBits = int.Parse(Settings[3]);
                    _SerialPort.StopBits = System.IO.Ports.StopBits.One;

                    // Port and baud are copied into Channel.Data, which Open reads; data bits are
                    // not, so the next Open sets them back to 8.
                    Channel.Data.PortName = Settings[0];
                    Channel.Data.Baudrate = int.Parse(Settings[1]);
                }
            }
        }

        public string PortName
        {
            get
            {
                return _SerialPort.PortName;
            }
            set
            {
                // Only Channel.Data changes; the getter keeps returning the port's current name
                // until a later Open copies the new one across.
                Channel.Data.PortName = value;
            }
        }

        /// <summary>
        /// Returns the requested state, not a value read back from the port.
        /// </summary>
        public bool SetDTR(bool active)
        {
            _SerialPort.DtrEnable = active;
            return active;
        }

        public bool SetRTS(bool active)
        {
            _SerialPort.RtsEnable = active;
            return active;
        }

        // Write out Command Sequence and return how many characters were written
        public int Write(string text)
        {
            try
            {
                // Clearing the old reply first makes Read return 0 until the receive handler
                // matches a reply to this request; LastTxMsg supplies the prefix it matches
                // against.
                LastRxMsg = null;
                LastTxMsg = text;
                _SerialPort.Write(text);
                // The string length is returned as the count; any write error, such as a closed
                // port, yields 0.
                return text.Length;
            }
            catch
            {
                return 0;
            }
        }

        public int Write(byte[] buffer, int offset, int count)
        {
            try
            {
                LastRxMsg = null;
                // The bytes are decoded as ASCII only to keep a prefix for reply matching; the raw
                // bytes are sent unchanged.
                LastTxMsg = Encoding.ASCII.GetString(buffer, offset, count);
                _SerialPort.Write(buffer, offset, count);
                return count;
            }
            catch
            {
                return 0;
            }
        }

        // Try and read out from Serial Port and return how many characters were read
        public int Read(out byte [] buffer)
        {
            buffer = null;

            // LastRxMsg is not cleared here, so repeated reads return the same reply until the
            // next Write; a null buffer and 0 mean no reply yet.
            int count = 0;
            if (LastRxMsg != null)
            {
                buffer = Encoding.ASCII.GetBytes(LastRxMsg);
                count = buffer.Length;
            }
            return count;
        }

        // Validate Command Sequence of Length Length
        public bool TestCrc8(byte[] buffer, int offset, int length)
        {
            bool Result = true;
            byte CRC8 = Crc8(buffer, offset, length);

            try
            {
                // The expected CRC is the two ASCII hex characters right after the checked range,
                // so "5E" gives 0x5E; non-hex characters or a buffer too short to hold them make
                // the result false.
                byte NewCRC8 = Convert.ToByte(Encoding.ASCII.GetString(buffer, offset + length, 2), 16);
                if (NewCRC8 != CRC8)
                {
                    Result = false;
                }
            }
            catch
            {
                Result = false;
            }
            return Result;
        }

        // Calculate Command Sequence CRC8 of Command Sequence of Length Length
        public byte Crc8(byte[] buffer, int offset, int length)
        {
            // Bits are taken least significant first. Where the remainder's low bit differs from
            // the data bit, the step works out to RemByte = (RemByte >> 1) ^ 0x8C; otherwise it is
            // a plain right shift. Starting from 0, the single byte 0x01 gives 0x5E, and an empty
            // range gives 0.
            byte generator = 0x18;
            byte RemByte = 0;

            for (int i = 0; i < length; i++)
            {
                byte nCur = buffer[offset + i];
                for (int j = 0; j < 8; j++)
                {
                    byte nBitDiv = (byte)((RemByte ^ nCur) & 0x01); nCur >>= 1;
                    if (nBitDiv == 1) RemByte = (byte)(RemByte ^ generator);
                    RemByte = (byte)(RemByte >> 1 & 0x7F);
                    if (nBitDiv == 1) RemByte = (byte)(RemByte | 0x80);
                }
            }

            return RemByte;
        }
    }
}
