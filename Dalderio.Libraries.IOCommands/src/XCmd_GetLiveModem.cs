/*
 * Decodes the reply to a modem live-state request. After the base check, Parse reads a fixed
 * layout: 32 bytes of type text, 16 bytes of IMEI text, then one signal byte and one service byte.
 * The read-only properties expose those values. Every Live_ property tests bits of that same
 * service byte against a DalderioModemService mask, so they only reflect the reply after a Parse
 * that returned true. A read past the end of the reply makes Parse return false instead of
 * throwing.
 */
using System;
using System.Text;

using core.protocolHelpers;

namespace Dalderio.Libraries.IOCommands
{
    public class XCmd_GetLiveModem : CBaseMessage
    {

        #region Member Variables

        private Byte _Rssi;
        private Byte _Service;
        private string _Imei = "";
        private string _Type="";
        #endregion
        
        public XCmd_GetLiveModem() : 
            base(0, DalderioMessageId.CMD_GET_LIME_MODEM)
        {
            //nothing
        }

        public override bool Parse()
        {
            if (!base.Parse())
                return false;
            
            // A reply buffer exactly as long as the request buffer is rejected before any field is
            // read, so values from an earlier Parse stay in place.
            if(TxDataBuffer.Length == RxDataBuffer.Length)
                return false;
            
            try
            {
                System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                // Bytes 0–31 hold the type text and 32–47 the IMEI. Trim strips NUL padding from
                // both ends, so a 32-byte field holding "AB" and 30 NULs yields "AB".
                _Type = ascii.GetString(RxData, 0, 32).Trim(new char[] { '\0' });
                _Imei = ascii.GetString(RxData, 32, 16).Trim(new char[] { '\0' }); ;
                _Rssi = RxData[48];
                _Service = RxData[49];
            }
            catch (Exception)
            {
                // Reply data shorter than 50 bytes ends here. Fields assigned in this call before
                // the failing read keep their new values.
                return false;
            }

            return true;
        }
        public string Imei
        {
            get
            { return _Imei; }
        }
        public string Type
        {
            get
            { return _Type; }
        }
        public Byte Rssi
        {
            get
            { return _Rssi; }
        }
        
        public Byte Service
        {
            get
            { return _Service; }
        }

        /// <summary>
        /// Each Live_ property masks the service byte and is true when any bit of its mask is set,
        /// so a service byte of 0 makes all of them false.
        /// </summary>
        public bool Live_Initted
        {
            get
            { return ((Service & (Byte)DalderioModemService.CMDST_SERVICE_INIT) == 0) ? false : true; }
        }
        public bool Live_PinRequired
        {
            get
            { return ((Service & (Byte)DalderioModemService.CMDST_SERVICE_NEED_PIN) == 0) ? false : true; }
        }
        public bool Live_PukRequired
        {
            get
            { return ((Service & (Byte)DalderioModemService.CMDST_SERVICE_NEED_PUK) == 0) ? false : true; }
        }
        public bool Live_JamAlarm
        {
            get
            { return ((Service & (Byte)DalderioModemService.CMDST_SERVICE_JAMMED) == 0) ? false : true; }
        }
        public bool Live_GsmAlarm
        {
            get
            { return ((Service & (Byte)DalderioModemService.CMDST_SERVICE_ALARM_GSM) == 0) ? false : true; }
        }
        public bool Live_GprsAlarm
        {
            get
            { return ((Service & (Byte)DalderioModemService.CMDST_SERVICE_ALARM_GPRS) == 0) ? false : true; }
        }

        public bool Live_Connected
        {
            get
            { return ((Service & (Byte)DalderioModemService.CMDST_SERVICE_CONNECTED) == 0) ? false : true; }
        }
    }
}
