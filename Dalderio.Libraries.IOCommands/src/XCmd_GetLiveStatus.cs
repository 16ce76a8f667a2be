/*
 * Decodes the reply to a live-status request into input and output words, two 16-bit bit sets,
 * battery and signal bytes, and IP and IMEI text. Parse runs the base check and rejects a reply
 * buffer the same length as the request. It then reads fixed offsets from RxData, and the
 * properties return only what the last Parse stored. The Flag_ properties test the flags word
 * against DalderioStatusFlag masks. The Live_ properties test the lives word against
 * DalderioStatusLive masks, each true when any masked bit is set.
 */
using System;
using System.Text;

using core.protocolHelpers;

namespace Dalderio.Libraries.IOCommands
{
    public class XCmd_GetLiveStatus : CBaseMessage
    {

        #region Member Variables
        private uint _Inputs;
        private uint _Outputs;
        private UInt16 _Flags;
        private UInt16 _Lives;
        private Byte _RssiLevel;
        private Byte _BattLevel;
        private string _Imei = "";
        private string _Ip = "";
        #endregion
        
        public XCmd_GetLiveStatus() : 
            base(0, DalderioMessageId.CMD_GET_LIVE_STATUS)
        {
            //nothing
        }

        public override bool Parse()
        {
            if (!base.Parse())
                return false;
            
            // Rejected before any field is read, so values from an earlier Parse stay in place.
            if(TxDataBuffer.Length == RxDataBuffer.Length)
                return false;
            
            try
            {
                // Layout: inputs 0–3, outputs 4–7, flags 8–9, lives 10–11, battery 12, signal 13,
                // IP text 14–29, IMEI text 30–45, so at least 46 bytes are needed. BitConverter
                // reads multi-byte values in the machine's byte order.
                _Inputs = BitConverter.ToUInt32(RxData, 0);
                _Outputs = BitConverter.ToUInt32(RxData, 4);
                _Flags = BitConverter.ToUInt16(RxData, 8);
                _Lives = BitConverter.ToUInt16(RxData, 10);
                // Battery comes before signal in the reply, the reverse of the order in which the
                // fields are declared.
                _BattLevel = RxData[12];
                _RssiLevel = RxData[13];
                System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                // Both text fields are 16 bytes of ASCII with NUL padding trimmed from both ends.
                _Ip = ascii.GetString(RxData, 14, 16).Trim(new char[]{'\0'});
                _Imei = ascii.GetString(RxData, 30, 16).Trim(new char[] { '\0' });
            }
            catch (Exception)
            {
                // A short reply throws on the first out-of-range read and ends here. Fields
                // already assigned in this call keep their new values, so after false the object
                // can hold a mix of old and new data.
                return false;
            }

            return true;
        }

        #region Sensors
        public uint Inputs
        {
            get
            { return _Inputs; }
        }

        public uint Outputs
        {
            get
            { return _Outputs; }
        }
        #endregion

        #region Flags
        public UInt16 Flags
        {
            get
            { return _Flags; }
        }

        /// <summary>
        /// A flags word of 0 makes every Flag_ property false, and a mask with several bits reads
        /// true if any one of them is set.
        /// </summary>
        public bool Flag_LineAC
        {
            get
            { return ((_Flags & (UInt16)DalderioStatusFlag.FLAG_LINEAC) == 0) ? false : true;}
        }
        
        public bool Flag_LowBatt
        {
            get
            { return ((_Flags & (UInt16)DalderioStatusFlag.FLAG_LOWBATT) == 0) ? false : true; }
        }

        public bool Flag_V12IO
        {
            get
            { return ((_Flags & (UInt16)DalderioStatusFlag.FLAG_V12IO) == 0) ? false : true; }
        }

        public bool Flag_Tamper
        {
            get
            { return ((_Flags & (UInt16)DalderioStatusFlag.FLAG_TAMPER) == 0) ? false : true; }
        }

        public bool Flag_Panic
        {
            get
            { return ((_Flags & (UInt16)DalderioStatusFlag.FLAG_PANIC) == 0) ? false : true; }
        }

        #endregion

        #region Lives
        /// <summary>
        /// Raw lives word; each Live_ property below decodes one DalderioStatusLive mask from it.
        /// </summary>
        public UInt16 Lives
        {
            get
            { return _Lives; }
        }

        public bool Live_ZoneA
        {
            get
            { return ((_Lives & (UInt16)DalderioStatusLive.ZONE_A) == 0) ? false : true; }
        }

        public bool Live_ZoneB
        {
            get
            { return ((_Lives & (UInt16)DalderioStatusLive.ZONE_B) == 0) ? false : true; }
        }

        public bool Live_ZoneC
        {
            get
            { return ((_Lives & (UInt16)DalderioStatusLive.ZONE_C) == 0) ? false : true; }
        }

        public bool Live_ZoneD
        {
            get
            { return ((_Lives & (UInt16)DalderioStatusLive.ZONE_D) == 0) ? false : true; }
        }

        public bool Live_SimPin
        {
            get
            {return ((_Lives & (UInt16)DalderioStatusLive.NEED_SIM_PIN) == 0) ? false : true; }
        }

        public bool Live_SimPuk
        {
            get
            {return ((_Lives & (UInt16)DalderioStatusLive.NEED_SIM_PUK) == 0) ? false : true; }
        }


        public bool Live_LineAC
        {
            get
            { return ((_Lives & (UInt16)DalderioStatusLive.LINE_AC) == 0) ? false : true; }
        }

        public bool Live_Connected
        {
            get
            { return ((_Lives & (UInt16)DalderioStatusLive.BACKEND_CONNECTED) == 0) ? false : true; }
        }
        public bool Live_Gsm
        {
            get
            { return ((_Lives & (UInt16)DalderioStatusLive.GSM_ALARM) == 0) ? false : true; }
        }
        public bool Live_Gprs
        {
            get
            { return ((_Lives & (UInt16)DalderioStatusLive.GPRS_ALARM) == 0) ? false : true; }
        }
        public bool Live_Jammed
        {
            get
            { return ((_Lives & (UInt16)DalderioStatusLive.JAMM_ALARM) == 0) ? false : true; }
        }
        #endregion


        #region Others
        /// <summary>
        /// Raw bytes from reply offsets 12 and 13, returned without scaling.
        /// </summary>
        public Byte BattLevel
        {
            get
            { return _BattLevel; }
        }

        public Byte RssiLevel
        {
            get
            { return _RssiLevel; }
        }

        public string Ip
        {
            get
            { return _Ip; }
        }

        public string Imei
        {
            get
            { return _Imei; }
        }
        #endregion


    }
}
