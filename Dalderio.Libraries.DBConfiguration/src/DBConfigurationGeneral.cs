/*
 * Models the general section of a device configuration as five parts (protocol, options, two
 * network entries and spare data) and converts each to and from byte messages. Every part builds a
 * write message in MsgDataSet, a read request of section id and sub-index in MsgDataGet, and
 * parses a reply in RspDataSet that must start with its expected section id. DBC_General gathers
 * the five parts in a fixed order, and its RspDataSet expects the replies in that same order. Each
 * part keeps the shared DBConfiguration, through which the protocol part reads and writes the
 * repeater code and sets the options type it derives from a reply. Multi-byte numbers go low byte
 * first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalderio.Libraries.Common;
using System.Runtime.CompilerServices;
using System.Linq;

namespace Dalderio.Libraries.DBConfiguration
{
    // ============================================================
    [Serializable]
    public class DBC_General : IData, ICloneable
    {
        /// <summary>
        /// Shared configuration passed on to every part; this class only stores it.
        /// </summary>
        private DBConfiguration Data;

        public DBC_GeneralProtocol      Protocol = null;
        public DBC_GeneralOptions       Options = null;
        /// <summary>
        /// Two network entries; each array index is also sent as that entry's sub-index byte.
        /// </summary>
        public DBC_GeneralProtocolAecNet[] AecNet = new DBC_GeneralProtocolAecNet[2];
        public DBC_GeneralSpareData     SpareData = null;

        public DBC_General(DBConfiguration database)
        {
            Data = database;

            Protocol = new DBC_GeneralProtocol(database);
            Options = new DBC_GeneralOptions(database);
            AecNet[0] = new DBC_GeneralProtocolAecNet(database, 0);
            AecNet[1] = new DBC_GeneralProtocolAecNet(database, 1);
            // Both entries get the placeholder name and code 0 before any reply has been read.
            AecNet[0].Clear();
            AecNet[1].Clear();
            SpareData = new DBC_GeneralSpareData(database);
        }

        /// <summary>
        /// Write messages in the fixed order protocol, options, net 0, net 1, spare data; pairing
        /// messages with replies depends on this order.
        /// </summary>
        public List<byte[]> MsgDataSet()
        {
            List<byte[]> list = new List<byte[]>();
            list.Add(Protocol.MsgDataSet());
            list.Add(Options.MsgDataSet());
            list.Add(AecNet[0].MsgDataSet());
            list.Add(AecNet[1].MsgDataSet());
            list.Add(SpareData.MsgDataSet());
            return list;
        }

        /// <summary>
        /// Read requests in the same order as MsgDataSet, so the replies can be passed back to
        /// RspDataSet in the order they arrive.
        /// </summary>
        public List<byte[]> MsgDataGet()
        {
            List<byte[]> list = new List<byte[]>();
            list.Add(Protocol.MsgDataGet());
            list.Add(Options.MsgDataGet());
            list.Add(AecNet[0].MsgDataGet());
            list.Add(AecNet[1].MsgDataGet());
            list.Add(SpareData.MsgDataGet());
            return list;
        }

        /// <summary>
        /// Reads responses by position, in MsgDataGet order: protocol, options, net 0, net 1,
        /// spare data. A list shorter than five entries throws from ElementAt.
        /// </summary>
        public bool RspDataSet(List<byte[]> list)
        {
            // Stops at the first part whose section id does not match and returns false; parts
            // already parsed keep their new values.
            bool result = true;

            int index = 0;
            byte[] buff = list.ElementAt(index);
            // Protocol is parsed before Options. When Data.General.Options is this object's
            // Options, the type derived here is then replaced by the type byte in the options
            // reply.
            result = Protocol.RspDataSet(buff);
            if (!result) return result;

            index = 1;
            buff = list.ElementAt(index);
            result = Options.RspDataSet(buff);
            if (!result) return result;

            index = 2;
            buff = list.ElementAt(index);
            result = AecNet[0].RspDataSet(buff);
            if (!result) return result;

            index = 3;
            buff = list.ElementAt(index);
            result = AecNet[1].RspDataSet(buff);
            if (!result) return result;

            index = 4;
            buff = list.ElementAt(index);
            result = SpareData.RspDataSet(buff);
            if (!result) return result;

            return result;
        }

        /// <summary>
        /// Builds a new list on each read, holding the same part objects in message order.
        /// </summary>
        public List<IDataSection> ListDataSection
        {
            get
            {
                List<IDataSection> list = new List<IDataSection>();
                list.Add(Protocol);
                list.Add(Options);
                list.Add(AecNet[0]);
                list.Add(AecNet[1]);
                list.Add(SpareData);
                return list;
            }
        }

        public List<IDataSection> ListTargetData
        { 
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// MemberwiseClone copies field references, so the clone shares the AecNet array and all
        /// part objects with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }

    // ============================================================
    [Serializable]
    public class DBC_GeneralProtocol : IDataSection, ICloneable
    {
        private DBConfiguration Data;

        public DalderioProtocol    Protocol;
        public DalderioViaTx       ViaTx;
        /// <summary>
        /// Two 32-bit codes sent low byte first: PerCode1 0x12345678 becomes bytes 78 56 34 12 at
        /// offsets 2 to 5.
        /// </summary>
        public int      PerCode1                = 0;
        public int      PerCode2                = 0;

        public bool     RepMonoFunction         = false;
        public bool     RepBidiFunction         = false;

        public CassiopeFinalEcho FinalEcho      = CassiopeFinalEcho.EchoOn;
        /// <summary>
        /// One-based line number; the message carries it zero-based.
        /// </summary>
        public int      RepOutputLine           = 8;

        public DBC_GeneralProtocol(DBConfiguration database)
        {
            Data = database;
        }

        /// <summary>
        /// Fixed 18-byte layout: section id, sub-index 0, PerCode1 (4 bytes), PerCode2 (4 bytes),
        /// repeater code (2 bytes), protocol, transmission route, final echo, the two flags as 0 or
        /// 1, and the output line.
        /// </summary>
        public byte[] MsgDataSet()
        {
            byte[] msg = new byte[18];

            int ix = 0;
            msg[ix++] = (byte)DatabaseSectionId.GeneralProtocol;
            msg[ix++] = 0;
            msg[ix++] = (byte)(PerCode1 & 0xFF);
            msg[ix++] = (byte)(0x00FF & (PerCode1 >>  8));
            msg[ix++] = (byte)(0x00FF & (PerCode1 >> 16));
            msg[ix++] = (byte)(0x00FF & (PerCode1 >> 24));
            msg[ix++] = (byte)(PerCode2 & 0xFF);
            msg[ix++] = (byte)(0x00FF & (PerCode2 >>  8));
            msg[ix++] = (byte)(0x00FF & (PerCode2 >> 16));
            msg[ix++] = (byte)(0x00FF & (PerCode2 >> 24));
            // The repeater code comes from the shared configuration, not from this object; only
            // its low 16 bits are sent.
            msg[ix++] = (byte)(Data.Rep.RepCode.RepCode & 0xFF);
            msg[ix++] = (byte)(0xFF & (Data.Rep.RepCode.RepCode >> 8));
            msg[ix++] = (byte)Protocol;
            msg[ix++] = (byte)ViaTx;
            msg[ix++] = (byte)FinalEcho;
            msg[ix++] = (byte)(RepMonoFunction ? 1 : 0);
            msg[ix++] = (byte)(RepBidiFunction ? 1 : 0);
            // Sent as RepOutputLine minus one: the default 8 goes out as 7, and 0 would wrap to
            // 255 in the byte cast.
            msg[ix++] = (byte)(RepOutputLine - 1);

            return msg;
        }

        public byte[] MsgDataGet()
        {
            byte[] msg = new byte[2];

            int ix = 0;
            msg[ix++] = (byte)DatabaseSectionId.GeneralProtocol;
            msg[ix++] = 0;

            return msg;
        }

        /// <summary>
        /// Needs at least 18 bytes laid out as in MsgDataSet, or indexing throws
        /// IndexOutOfRangeException. Only the section id is checked.
        /// </summary>
        public bool RspDataSet(byte[] buff)
        { 
            int ix;

            ix = 0;
            DatabaseSectionId sid = (DatabaseSectionId)buff[ix++];
            if (sid != DatabaseSectionId.GeneralProtocol)
                return false;

            int subIndex = buff[ix++];
            // Bytes are ORed into a cleared value, so 78 56 34 12 gives 0x12345678; a top byte of
            // 0x80 or more yields a negative int.
            PerCode1 = 0x00000000;
            PerCode1 |= (int)buff[ix++];
            PerCode1 |= (int)buff[ix++] << 8;
            PerCode1 |= (int)buff[ix++] << 16;
            PerCode1 |= (int)buff[ix++] << 24;
            PerCode2 = 0x00000000;
            PerCode2 |= (int)buff[ix++];
            PerCode2 |= (int)buff[ix++] << 8;
            PerCode2 |= (int)buff[ix++] << 16;
            PerCode2 |= (int)buff[ix++] << 24;
            // The repeater code is written back into the shared configuration.
            Data.Rep.RepCode.RepCode = 0x0000;
            Data.Rep.RepCode.RepCode |= (int)buff[ix++];
            Data.Rep.RepCode.RepCode |= (int)buff[ix++] << 8;

            Protocol = (DalderioProtocol)buff[ix++];
            ViaTx = (DalderioViaTx)buff[ix++];

            FinalEcho = (CassiopeFinalEcho)buff[ix++];
            // Only a byte of exactly 1 sets a flag; any other value clears it.
            RepMonoFunction = (buff[ix++] == 1);
            RepBidiFunction = (buff[ix++] == 1);
            // Back to one-based: 7 in the reply gives 8.
            RepOutputLine = buff[ix++] + 1;

            // Dati derivati
            if (RepBidiFunction)
            {
                // The bidirectional flag takes precedence and gives DalderioRep whatever ViaTx
                // holds. Otherwise a ViaTxRipetuta route gives DalderioRipetuto, and any other
                // route gives DalderioStandard.
                Data.General.Options.Type = DalderioType.DalderioRep;
            }
            else
            {
                if (ViaTx == DalderioViaTx.ViaTxRipetuta)
                    Data.General.Options.Type = DalderioType.DalderioRipetuto;
                else
                    Data.General.Options.Type = DalderioType.DalderioStandard;
            }

            return true;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
    // ============================================================
    [Serializable]
    public class DBC_GeneralProtocolAecNet : IDataSection, ICloneable
    {
        private DBConfiguration Data;

        /// <summary>
        /// Sent as the sub-index byte of every message of this entry.
        /// </summary>
        public int  Id = -1;    // 0-1

        public string NetName  = "";
        /// <summary>
        /// Width of the name field at offset 4, used by both MsgDataSet and RspDataSet.
        /// </summary>
        public int  NetNameMaxLength = 32;
        public int  NetCode = 0;

        public DBC_GeneralProtocolAecNet(DBConfiguration database, int id)
        {
            Data = database;
            Id = id;
        }

        public void Clear()
        {
            NetName = "NON CONFIGURATO";
            NetCode = 0;
        }

        /// <summary>
        /// 36 bytes: section id, Id, NetCode low and high byte, then the name in a zero-padded
        /// 32-byte field.
        /// </summary>
        public byte[] MsgDataSet()
        {
            byte[] msg = new byte[4 + 32];   //4 + 32

            int ix = 0;
            msg[ix++] = (byte)DatabaseSectionId.GeneralProtocolAecNet;
            msg[ix++] = (byte)Id;
            msg[ix++] = (byte)(NetCode & 0xFF);
            // Only the low 16 bits of NetCode are sent, so 0x12345 goes out as 45 23.
            msg[ix++] = (byte)((0xFF00 & NetCode) >> 8);
            ASCIIEncoding ascii = new ASCIIEncoding();
            Array.Clear(msg, 4, (int)NetNameMaxLength);
            // The name is cut to NetNameMaxLength characters. ASCIIEncoding writes one byte per
            // character and turns non-ASCII characters into '?', so the byte count matches the
            // character count.
            Array.Copy(ascii.GetBytes(NetName), 0, msg, 4, NetName.Length > NetNameMaxLength ? NetNameMaxLength : NetName.Length);

            return msg;
        }

        public byte[] MsgDataGet()
        {
            byte[] msg = new byte[2];

            int ix = 0;
            msg[ix++] = (byte)DatabaseSectionId.GeneralProtocolAecNet;
            msg[ix++] = (byte)Id;

            return msg;
        }

        /// <summary>
        /// Needs at least 36 bytes. Only the section id is checked, and the entry keeps its own Id
        /// whatever sub-index the reply holds.
        /// </summary>
        public bool RspDataSet(byte[] buff)
        { 
            int ix;

            ix = 0;
            DatabaseSectionId sid = (DatabaseSectionId)buff[ix++];
            if (sid != DatabaseSectionId.GeneralProtocolAecNet)
                return false;

            int subIndex = buff[ix++];
            NetCode = 0x0000;
            NetCode |= (int)buff[ix++];
            NetCode |= (int)buff[ix++] << 8;

            NetName = "";
            try
            {
                ASCIIEncoding ascii = new ASCIIEncoding();
                // NUL padding is trimmed from both ends. If the buffer is too short for the
                // 32-byte field, GetString throws and NetName is left empty.
                NetName = ascii.GetString(buff, 4, (int)NetNameMaxLength).Trim('\0');
            }
            catch (Exception e)
            {

            }



            return true;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    // ============================================================
    [Serializable]
    public class DBC_GeneralOptions : IDataSection, ICloneable
    {
        private DBConfiguration Data;

        /// <summary>
        /// Also set by DBC_GeneralProtocol.RspDataSet, which derives it from the protocol reply.
        /// </summary>
        public DalderioType    Type;
        public DalderioEquipment Equip             = 0;
        public DalderioYesNo   RepEnabledAtReset;
        public DalderioYesNo   SendSpontAtReset    = DalderioYesNo.Yes;

        /// <summary>
        /// Sent as two bytes, low byte first: 120 becomes 78 00.
        /// </summary>
        public ushort           StripRipristino     = 120;

        public int              InputsCount         = 8;
        public int              OutputsCount        = 8;
        public bool             SecondChan;
        public bool             SecondCode;

        public DBC_GeneralOptions(DBConfiguration database)
        {
            Data = database;
        }

        /// <summary>
        /// 8 bytes: section id, sub-index, type, equipment, the two reset settings, then
        /// StripRipristino.
        /// </summary>
        public byte[] MsgDataSet()
        {
            byte[] msg = new byte[4 + 4];

            int ix = 0;
            // This part uses 0 as its section id, written as a literal; RspDataSet checks for the
            // same value.
            msg[ix++] = 0;  //SectionId
            msg[ix++] = 0;  //SubIndex
            msg[ix++] = (byte)Type;
            msg[ix++] = (byte)Equip;
            msg[ix++] = (byte)RepEnabledAtReset;
            msg[ix++] = (byte)SendSpontAtReset;
            // The field is set to 120 before encoding, so the value sent is always 120, and the
            // field holds 120 afterwards.
            StripRipristino = 120;
            msg[ix++] = (byte)((uint)(0x00FF & StripRipristino));
            msg[ix++] = (byte)((uint)(0x00FF & ((uint)StripRipristino >> 8)));

            return msg;
        }

        /// <summary>
        /// Two zero bytes, matching the section id and sub-index used by MsgDataSet.
        /// </summary>
        public byte[] MsgDataGet()
        {
            byte[] msg = new byte[2];

            int ix = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;

            return msg;
        }

        /// <summary>
        /// Needs at least 8 bytes. InputsCount, OutputsCount, SecondChan and SecondCode are not in
        /// the message and keep their values.
        /// </summary>
        public bool RspDataSet(byte[] buff)
        { 
            int ix;

            ix = 0;
            DatabaseSectionId sid = (DatabaseSectionId)buff[ix++];
            if ((int)sid != 0)
                return false;

            int subIndex = buff[ix++];
            Type                    = (DalderioType)buff[ix++];
            Equip                   = (DalderioEquipment)buff[ix++];
            RepEnabledAtReset       = (DalderioYesNo)buff[ix++];
            SendSpontAtReset        = (DalderioYesNo)buff[ix++];
            StripRipristino         = 0;
            StripRipristino         |= (ushort)((ushort)buff[ix++]);
            StripRipristino         |= (ushort)((ushort)buff[ix++] << 8);

            return true;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }

    // ============================================================
    [Serializable]
    public class DBC_GeneralSpareData : IDataSection, ICloneable
    {
        private DBConfiguration Data;
        public DalderioMode    Mode;
        /// <summary>
        /// Sent divided by 100 and read back multiplied by 100, so 450 goes out as 4 and comes back
        /// as 400.
        /// </summary>
        public int[]            DelayRip        = new int[2];
        public byte             IndiceDiCanale  = 0;
        public byte             SyncBidi        = 0;
        public byte             SyncMono        = 0;

        public DBC_GeneralSpareData(DBConfiguration database)
        {
            Data = database;
            // The default of 400 travels as 4.
            DelayRip[0] = 400;
            DelayRip[1] = 400;
            IndiceDiCanale = 0;
        }

        public byte[] MsgDataSet()
        {
            // 34 bytes: section id, sub-index 0, mode, the two delays, three zero bytes, channel
            // index, the two sync bytes, and 23 zero bytes.
            byte[] msg = new byte[4 + 0x1E];

            int ix = 0;
            msg[ix++] = ((byte)DatabaseSectionId.SpareData);
            msg[ix++] = 0x00; 
            msg[ix++] = ((byte)Mode);
            // Integer division drops the remainder, and a result of 256 or more loses its high
            // bits in the byte cast.
            msg[ix++] = ((byte)(DelayRip[0] / 100));
            msg[ix++] = ((byte)(DelayRip[1] / 100));
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = IndiceDiCanale;
            msg[ix++] = SyncBidi;
            msg[ix++] = SyncMono;

            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;
            msg[ix++] = 0;

            return msg;
        }

        public byte[] MsgDataGet()
        {
            byte[] msg = new byte[2];

            int ix = 0;
            msg[ix++] = (byte)DatabaseSectionId.SpareData;
            msg[ix++] = 0;

            return msg;
        }

        public bool RspDataSet(byte[] buff)
        { 
            int ix;

            ix = 0;
            DatabaseSectionId sid = (DatabaseSectionId)buff[ix++];
            if (sid != DatabaseSectionId.SpareData)
                return false;

            int subIndex = buff[ix++];
            Mode = (DalderioMode)buff[ix++];
            // Mode values above Bidi are clamped to Bidi.
            if (Mode > DalderioMode.Bidi) Mode = DalderioMode.Bidi;
            DelayRip[0] = buff[ix++];
            // A zero delay byte is read as 2, so 0 gives 200 and 4 gives 400.
            if (DelayRip[0] == 0)
               DelayRip[0] = 2;
            DelayRip[0] *= 100;
            DelayRip[1] = buff[ix++];
            if (DelayRip[1] == 0)
                DelayRip[1] = 2;
            DelayRip[1] *= 100;

            // Offsets 5 to 7 hold the zero bytes written by MsgDataSet and are skipped.
            ix = 8;

            IndiceDiCanale = buff[ix++];
            SyncBidi = buff[ix++];
            SyncMono = buff[ix++];

            return true;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
