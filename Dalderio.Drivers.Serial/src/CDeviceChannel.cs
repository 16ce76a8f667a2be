/*
 * Carries framed, CRC-checked request/reply traffic over one serial channel and reports each step
 * to the owning driver. CDeviceChannelData holds the settings, and CDeviceChannelPort owns the
 * physical port. Activate must succeed before Send or SendReceive will do anything. Every
 * operation that opens, closes or exchanges data first waits on the _ReadyBusy event and sets it
 * again when done, so exchanges never overlap. Write hex-encodes a request and replaces its last
 * byte with a CRC; Read polls the port for the latest reply and checks that reply's CRC. Status,
 * Tx and Rx events are raised through the owning CDeviceDriver.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Dalderio.Drivers.Common;
using Dalderio.Common;

using Dalderio.Libraries.IOCommands;

namespace Dalderio.Drivers.Serial
{
    /// <summary>
    /// The timeouts are in seconds, while WaitResource is in milliseconds.
    /// </summary>
    public class CDeviceChannelData
    {
        /// <summary>
        /// Activate hands this to the port, which reads it only when opening, so a change takes
        /// effect on the next Activate.
        /// </summary>
        public string PortName = "COM3";
        public int Baudrate = 115200;
        /// <summary>
        /// The two-argument SendReceive also uses this as its retry count.
        /// </summary>
        public int TxRetries = 2;
        public int TxTimeout = 1;
        public int RxTimeout = 2;
        /// <summary>
        /// This is used as the WaitOne timeout, so a caller blocked for 500 ms by another exchange
        /// gets Busy or a failed result.
        /// </summary>
        public int WaitResource = 500;
    }

    /// <summary>
    /// Trace calls this for every frame and status line; the buffer holds ASCII bytes, and Darker
    /// is passed through unchanged.
    /// </summary>
    public delegate void TraceDelegate(ViewWhat WhyTrace, byte[] buffer, bool Darker);

    public enum ViewWhat
    {
        TxMsg,
        RxMsg,
        RxInfo,
        TxErr,
        RxErr,
        RxBytes,
        Text,
        /// <summary>
        /// Because enum values count from 0, this equals 7, the number of trace kinds before it.
        /// </summary>
        __LASTVALUE__,
    }

    /// <summary>
    /// A single channel whose traffic is serialized by _ReadyBusy: Activate, Deactivate, Send and
    /// SendReceive each hold it for the whole exchange.
    /// </summary>
    public class CDeviceChannel : IDeviceChannel, IBaseDeviceChannel
    {
        int _Minor;
        string _Name = "";
        IDeviceDriver _Device;
        CDeviceChannelData _Data;
        CDeviceChannelPort _Port;

        bool _IsActive;
        List<IApplyCancel> _SetupControls;
        List<IApplyCancel> _TraceControls;

        System.IO.Ports.SerialPort _SerialPort;
        /// <summary>
        /// Only one exchange at a time may use the port.
        /// </summary>
        AutoResetEvent _ReadyForMore = new AutoResetEvent(true);
        /// <summary>
        /// It starts signalled, and an AutoResetEvent lets exactly one waiter through before
        /// resetting, so it works as a lock that every path past WaitOne must Set again.
        /// </summary>
        AutoResetEvent _ReadyBusy;

        /// <summary>
        /// This starts as Error until the driver's RaiseDeviceStatusEvent writes Busy, Error,
        /// Opened or Closed through the DeviceStatus setter.
        /// </summary>
        DeviceStatusId _DeviceStatus = DeviceStatusId.Error;

        /// <summary>
        /// When this is left null, Trace does nothing.
        /// </summary>
        public TraceDelegate TraceCallback;

        public CDeviceChannel(int MinorId, string NameId, IDeviceDriver DeviceInstance)
        {
            _Minor = MinorId;
            _Name = NameId;
            _Device = DeviceInstance;

            _Data = new CDeviceChannelData();
            // The cast requires DeviceInstance to be a CDeviceDriver, otherwise construction
            // throws.
            _Port = new CDeviceChannelPort((CDeviceDriver)_Device, this);

            _ReadyBusy = new AutoResetEvent(true);
            _IsActive = false;
        }

        public CDeviceChannelPort Port
        {
        	get 
            {
                return _Port;
            }
        }

        public CDeviceChannelData Data
        {
            get
            {
                return _Data;
            }
        }

        public void Trace(ViewWhat mode, byte[] data, bool darker)
        {
            // Any exception from the callback is swallowed, so a faulty trace viewer cannot abort
            // an exchange.
            try
            {
                if (TraceCallback != null)
                {
                    TraceCallback(mode, data, darker);
                }
            }
            catch
            {
            }
        }

        public void Trace(ViewWhat mode, string text, bool darker)
        {
            try
            {
                if (TraceCallback != null)
                {
                    // Text is encoded as ASCII, so any non-ASCII character reaches the callback as
                    // '?'.
                    TraceCallback(mode, Encoding.ASCII.GetBytes(text), darker);
                }
            }
            catch
            {
            }
        }

        #region IDeviceChannel Members
        public IDeviceDriver DeviceDriver
        {
            get
            {
                return _Device;
            }
        }

        public List<IApplyCancel> SetupControls
        {
            get
            {
                // Each read builds a fresh list with a new UDeviceSetup, and the field only keeps
                // the most recent one.
                _SetupControls = new List<IApplyCancel>();
                _SetupControls.Add(new UDeviceSetup(this, _Data));
                return _SetupControls;
            }
        }

        public List<IApplyCancel> TraceControls
        {
            get
            {
                _TraceControls = new List<IApplyCancel>();
                _TraceControls.Add(new UDeviceTrace(this, _Data));
                return _TraceControls;
            }
        }

        public bool Activate()
        {
            // The check happens before the lock is taken, so calling Activate on an already-active
            // channel returns true without waiting and without raising any event.
            if (IsActive())
            {
                return true;
            }

            // If another operation holds the port for longer than WaitResource, the call reports
            // BUSY and gives up.
            if (!_ReadyBusy.WaitOne(_Data.WaitResource))
            {
                ((CDeviceDriver)DeviceDriver).RaiseDeviceStatusEvent(this, new DeviceStatusEvents(DeviceStatusId.Busy));
                return false;
            }

            try
            {
                // Open also returns true when the port is already open.
                if (!_Port.Open())
                {
                    ((CDeviceDriver)DeviceDriver).RaiseDeviceStatusEvent(this, new DeviceStatusEvents(DeviceStatusId.Error));
                    // Released on every exit path; otherwise later calls would time out as BUSY.
                    _ReadyBusy.Set();
                    return false;
                }
            }
            catch
            {
                ((CDeviceDriver)DeviceDriver).RaiseDeviceStatusEvent(this, new DeviceStatusEvents(DeviceStatusId.Error));
                _ReadyBusy.Set();
                return false;
            }

            // The flag is set only after a successful open, so Send and SendReceive keep returning
            // 0 or null until this point.
            _IsActive = true;
            ((CDeviceDriver)DeviceDriver).RaiseDeviceStatusEvent(this, new DeviceStatusEvents(DeviceStatusId.Opened));
            _ReadyBusy.Set();
            return true;
        }
        
        public bool Deactivate()
        {
            if (!IsActive())
            {
                return true;
            }

            if (!_ReadyBusy.WaitOne(_Data.WaitResource))
            {
                ((CDeviceDriver)DeviceDriver).RaiseDeviceStatusEvent(this, new DeviceStatusEvents(DeviceStatusId.Busy));
                return false;
            }

            try
            {
                // Close's false return is not checked; only an exception keeps the channel active.
                _Port.Close();
            }
            catch
            {
                ((CDeviceDriver)DeviceDriver).RaiseDeviceStatusEvent(this, new DeviceStatusEvents(DeviceStatusId.Error));
                _ReadyBusy.Set();
                return false;
            }

            // The Closed event below is raised only after this flag clears.
            _IsActive = false;
            ((CDeviceDriver)DeviceDriver).RaiseDeviceStatusEvent(this, new DeviceStatusEvents(DeviceStatusId.Closed));
            _ReadyBusy.Set();
            return true;
        }

        public bool IsActive()
        {
            return _IsActive;
        }

        public DeviceStatusId DeviceStatus 
        {
            get 
            { 
                // This is written by the driver whenever a status event is raised, so it reflects
                // the last event rather than a live port query.
                return _DeviceStatus;
            }

            set 
            {
                _DeviceStatus = value;
            }
        }

        /// <summary>
        /// Returns the count on success, or 0 if inactive or busy. Tries up to TxRetries times and
        /// does not wait for a reply.
        /// </summary>
        public int Send(byte[] Buffer, int Count)
        {
            if (!IsActive())
            {
                return 0;
            }

            if (!ResourceAcquired())
            {
                return 0;
            }

            int Length = 0;
            // Length keeps the last attempt's result, so if every attempt fails Send returns 0,
            // and with TxRetries 0 it returns 0 without writing.
            for (int i = 0; i < _Data.TxRetries; i++)
            {
                // Write returns either Count or 0, so this succeeds only when the port accepted
                // the whole frame.
                if ((Length = Write(Buffer, Count)) == Count)
                {
                    ((CDeviceDriver)_Device).RaiseSyncEvent(this, new SyncMessageEvents(SyncMessageId.Tx, Buffer));
                    break;
                }
            }

            // This releases the lock directly rather than through ResourceRelease, so the Released
            // counters are not updated here.
            _ReadyBusy.Set();
            return Length;
        }

        public byte[] SendReceive(byte [] TxBuffer, int TxCount)
        {
            // RxTimeout is given in seconds; it becomes milliseconds here (2 gives 2000 ms).
            // TxCount is not used: the whole buffer is sent.
            return SendReceive(TxBuffer, _Data.TxRetries, _Data.RxTimeout * 1000);
        }

        /// <summary>
        /// Returns the reply payload as bytes, without the brackets and with the CRC still
        /// attached, or null if no reply passed the check within Retries attempts.
        /// </summary>
        public byte [] SendReceive(byte[] TxBuffer, int Retries, int TimeOutMseconds)
        {
            if (!IsActive())
            {
                return null;
            }

            if (!ResourceAcquired())
            {
                return null;
            }

            byte[] RxFrame = null;
            byte[] RxBuffer = null;

            int RxCount = 0;

            for (int RetryCount = 0; RetryCount < Retries; RetryCount++)
            {
                // Write appends the CRC in place of the buffer's last byte, so that byte's value
                // is never sent.
                int TxCount = Write(TxBuffer, TxBuffer.Length);
                if (TxCount != TxBuffer.Length)
                {
                    // A failed write waits briefly before the next retry instead of waiting for a
                    // reply.
                    Thread.Sleep(20);
                }
                else
                {
                    ((CDeviceDriver)_Device).RaiseSyncEvent(this, new SyncMessageEvents(SyncMessageId.Tx, TxBuffer));

                    // The reply is polled every 10 ms, so 2000 ms gives 200 polls.
                    for (int RxWait = 0; RxWait < TimeOutMseconds / 10; RxWait++)
                    {
                        Thread.Sleep(10);
                        RxCount = Read(out RxFrame);
                        // A reply that fails its CRC still returns the frame, but with a count of
                        // 0, so it also ends the polling early.
                        if (RxFrame != null || RxCount != 0)
                        {
                            break;
                        }
                    }

                    if (RxFrame != null || RxCount != 0)
                    {
                        // This is the CRC-failure case: the frame is dropped and there is no
                        // break, so the outer loop writes the request again.
                        if (RxCount == 0)
                        {
                            RxFrame = null;
                        }
                        else
                        {
                            // Skips '<' and leaves out the '>', so for "<a1b2c3>" it decodes
                            // "a1b2c3" into three bytes, the last of them the CRC.
                            RxBuffer = CUtilities.StringHexToByteArray(RxFrame, 1, RxFrame.Length - 2);
                            ((CDeviceDriver)_Device).RaiseSyncEvent(this, new SyncMessageEvents(SyncMessageId.Rx, RxBuffer));
                            break;
                        }
                    }
                }
            }

            // This runs on every path after the lock was taken, including when all retries fail.
            ResourceRelease();

            return RxBuffer;
        }

        /// <summary>
        /// Each outer retry is one single-try SendReceive, repeated until the message parses its
        /// reply.
        /// </summary>
        public bool MsgSendReceive(CBaseMessage IOMsg, int TimeOut, int Retries)
        {
            if (IsActive())
            {
                for (int RetryCount = 0; RetryCount < Retries; RetryCount++ )
                {
		            // Each call takes and releases the lock separately, so other callers can use
		            // the port between outer retries. When no reply arrives, null is stored in
		            // RxDataBuffer before Parse runs.
		            IOMsg.RxDataBuffer = SendReceive(IOMsg.TxDataBuffer, 1, TimeOut);
                    if (IOMsg.Parse())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public event EventHandler OnAsyncMessage;
        #endregion

        #region IDeviceChannel Members
        public event EventHandler OnSyncMessage;

        public event EventHandler OnMessageTimeout;

        public event EventHandler OnMessageRetry;
        #endregion

        #region IDeviceChannel Members
        public string FullPathName
        {
            get
            {
                // With the driver built as in CDeviceDriver, this gives, for example,
                // "Name:Major/Channel:0".
                return _Device.FullName + "/" + FullName;
            }
        }

        public string FullName
        {
            get
            {
                return _Name + ":" + _Minor;
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
        }

        public int Id
        {
            get
            {
                return _Minor;
            }
        }

        public string Settings
        {
            get
            {
                return _Port.Settings;
            }

            set
            {
                _Port.Settings = value;
            }
        }

        public string PortName
        {
            get
            {
                return _Port.PortName;
            }

            set
            {
                // The port setter only updates Data.PortName, so the new name is used from the
                // next Open onwards.
                _Port.PortName = value;
            }
        }

        #endregion

        // Write out Command Sequence and return how many characters were written
        private int Write(byte[] Buffer, int Count)
        {
            StringBuilder CommandSequence = new StringBuilder();
            CommandSequence.Append('<');
            // Only the first Count-1 bytes are hex-encoded; for Buffer {0xA1, 0xB2, 0x00} and
            // Count 3, the result is "<a1b2" followed by the CRC of those two bytes, then ">".
            for (int i = 0; i < Count - 1; i++)
            {
                CommandSequence.AppendFormat("{0:x2}", Buffer[i]);
            }
            CommandSequence.AppendFormat("{0:x2}", _Port.Crc8(Buffer, 0, Count - 1));
            CommandSequence.Append('>');

            byte[] Data = Encoding.UTF8.GetBytes(CommandSequence.ToString());

            try
            {
                _Port.Write(CommandSequence.ToString());
                Trace(ViewWhat.TxMsg, Data, false);
            }
            catch
            {
                Trace(ViewWhat.TxErr, Data, false);

                // Send and SendReceive treat 0 as a failed attempt and retry.
                return 0;
            }
            // This returns the byte count the caller passed, not the length of the text actually
            // written.
            return Count; 
        }

        // Try and read out from Serial Port and return how many characters were read
        // Check packet is valid and check our CRC and what we have sent
        private int Read(out byte[] Buffer)
        {
            Buffer = null;
            int Count = 0;

            try
            {
                // The port only hands back a reply stored since the last Write, so a count of 0
                // means nothing has arrived yet.
                Count = _Port.Read(out Buffer);

                if (Count > 0)
                {
                    // For "<a1b2c3>" the length of 8 minus 4 checks the 2 characters "a1b2"... the
                    // range starts after '<' and ends before the CRC digits and '>'.
                    if (!_Port.TestCrc8(Buffer, 1, Buffer.Length - 4))
                    {
                        Trace(ViewWhat.RxErr, Buffer, false);
                        // The frame stays in Buffer even though Count is zeroed, which is what
                        // lets SendReceive tell a bad reply apart from no reply.
                        Count = 0;
                    }
                    else
                    {
                        Trace(ViewWhat.RxMsg, Buffer, false);
                    }
                }
            }
            catch
            {
                Buffer = null;
                Count = 0;
            }

            return Count;
        }

        public bool SetDTR(bool active)
        {
            // The port returns the requested value, not a state read back from the line.
            return _Port.SetDTR(active);
        }

        public bool SetRTS(bool active)
        {
            return _Port.SetRTS(active);
        }

        #region IDeviceChannel Members

        private bool ResourceAcquired()
        {
            // Only one wait is made; the counters below just record how the port was taken and
            // released.
            for (int Attempts = 1, Attempt = 0; Attempt < Attempts; Attempt++)
            {
                // This wait has the same Data.WaitResource timeout as Activate and Deactivate.
                if (_ReadyBusy.WaitOne(_Data.WaitResource))
                {
                    Acquired ++;
                    return true;
                }
            }
            NotAcquired++;
            return false;
        }

        private void ResourceRelease()
        {
            Released++;
            // Set returns false only if the event could not be signalled, and NotReleased counts
            // those cases.
            if (_ReadyBusy.Set())
            {
                YesReleased ++;
            }
            else
            {
                NotReleased ++;
            }
        }

        /// <summary>
        /// These counters are only ever incremented and are not read anywhere in this class.
        /// </summary>
        int Acquired = 0;    
        int NotAcquired = 0;
        int Released = 0;
        int YesReleased = 0;
        int NotReleased = 0;

        #endregion
    }
}
