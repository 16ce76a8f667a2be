/*
 * Declares device enums plus the Sensor and KeyBrd holders, and turns configuration sections into
 * fixed-length byte blocks and back. Each DBC_ class uses the same call pattern. MsgDataSet writes
 * its fields into a block that starts with a block id byte and a second byte that is zero or an
 * index, followed by little-endian integers and zero-padded ASCII text. MsgDataGet returns only
 * those two header bytes as a read request. RspDataSet checks the reply's first byte against a
 * DatabaseSectionId value, returns false on a mismatch, and otherwise reads the fields back at the
 * same offsets; Clone returns a shallow copy.
 */
using System;
using System.Text;

using System.Xml.Serialization;

using Dalderio.Libraries.Common;
using Dalderio.Common;

namespace Dalderio.Libraries.DBConfiguration
{
    #region Componenti cablati al quadro
    /// <summary>
    /// Slave and master map to 0 and 1. DalderioCoreMaxValue and DalderioCoreUnknown share the value 2,
    /// so any value of 2 or more means "not a known core", and the two names cannot be told apart
    /// after a cast.
    /// </summary>
    public enum DalderioCore
    {
        DalderioSlave                  = 0,
        DalderioMaster                 = 1,
        DalderioCoreMaxValue           = 2,
        DalderioCoreUnknown            = 2,
    }

    public enum DeviceProtocol
    {
        KeeLoq                          = 0x1000,
        Silentron                       = 0x2000,
    }

    /// <summary>
    /// Codes are 16-bit values. EMPTY_SENSOR (0) is the default Type of a DBC_Sensor, and
    /// UNSUPPORTED_SENSOR (0xFFFF) is the largest value that still fits that ushort field.
    /// </summary>
    public enum DeviceSensorIdentifier
    {
        AUR_SIR_2008                    = 0x1101,
        AUR_MAG_HCSZ                    = 0x1140,
        SIMUATED_SENSOR                 = 0x1180,
        EMPTY_SENSOR                    = 0x0000,
        UNSUPPORTED_SENSOR              = 0xFFFF,
    }

    /// <summary>
    /// Values 0 to 4 go into the four slots of Sensor.Event; 0 is also what a new array element
    /// holds before any assignment.
    /// </summary>
    public enum SensorEventType
    {
        SENSOR_EVENT_UNUSED = 0,
        SENSOR_EVENT_TAMPER_ON_OFF = 1,
        SENSOR_EVENT_TAMPER_JUST_ON = 2,
        SENSOR_EVENT_ALARM_ON_OFF = 3,
        SENSOR_EVENT_ALARM_JUST_ON = 4,
    }

    /// <summary>
    /// Bits combine with bitwise OR, e.g. ZoneA | ZoneC = 0x0005. Every value fits in 16 bits, with
    /// Sopravvivenza in the top bit, so a combination fits a 16-bit field such as DBC_Sensor.Flags.
    /// </summary>
    [Flags]
    public enum SensorFlag
    {
        ZoneA = 0x0001,
        ZoneB = 0x0002,
        ZoneC = 0x0004,
        Sopravvivenza = 0x8000,
    }

    /// <summary>
    /// Holds an identifier, a name and four event slots. The public fields and the properties reach
    /// the same storage, so either path sees the other's changes. The Event setter replaces the
    /// array reference, so the slots stay at four only while callers assign four-element arrays.
    /// </summary>
    public class Sensor
    {
        public DeviceSensorIdentifier _Id;
        public string _Name;
        public SensorEventType[] _Event = new SensorEventType[4];

        public Sensor(DeviceSensorIdentifier id, String name)
        {
            _Id = id;
            _Name = name;
            // The new array already held 0, which is SENSOR_EVENT_UNUSED; these lines set each of
            // the four slots explicitly.
            _Event[0] = SensorEventType.SENSOR_EVENT_UNUSED;
            _Event[1] = SensorEventType.SENSOR_EVENT_UNUSED;
            _Event[2] = SensorEventType.SENSOR_EVENT_UNUSED;
            _Event[3] = SensorEventType.SENSOR_EVENT_UNUSED;
        }

        public DeviceSensorIdentifier Id { get { return this._Id; } set { this._Id = value; } }
        public String Name { get { return this._Name; } set { this._Name = value; } }
        public SensorEventType[] Event { get { return this._Event; } set { this._Event = value; } }
    }

    /// <summary>
    /// Follows the same 16-bit pattern as DeviceSensorIdentifier, with 0 for an empty slot and
    /// 0xFFFF for an unsupported one.
    /// </summary>
    public enum DeviceKeyBrdIdentifier
    {
        AUR_12_CH = 0x1101,
        AUR_15_CH = 0x1102,
        EMPTY_KEYBRD = 0x0000,
        UNSUPPORTED_KEYBRD = 0xFFFF,
    }

    /// <summary>
    /// Sixteen values, 0 to 15, the same count as the slots in KeyBrd.Event.
    /// </summary>
    public enum KeyBrdEventType
    {
        KEYBRD_EVENT_UNUSED = 0,
        KEYBRD_EVENT_1 = 1,
        KEYBRD_EVENT_2 = 2,
        KEYBRD_EVENT_3 = 3,
        KEYBRD_EVENT_4 = 4,
        KEYBRD_EVENT_5 = 5,
        KEYBRD_EVENT_6 = 6,
        KEYBRD_EVENT_7 = 7,
        KEYBRD_EVENT_8 = 8,
        KEYBRD_EVENT_9 = 9,
        KEYBRD_EVENT_10 = 10,
        KEYBRD_EVENT_SHIFT = 11,
        KEYBRD_EVENT_CLEAR_ENTER = 12,
        KEYBRD_EVENT_PLUS = 13,
        KEYBRD_EVENT_SPACE = 14,
        KEYBRD_EVENT_MINUS = 15,
    }

    /// <summary>
    /// Uses the same bit values as SensorFlag, so a value keeps each bit's position when cast
    /// between the two enums.
    /// </summary>
    [Flags]
    public enum KeyBrdFlag
    {
        ZoneA = 0x0001,
        ZoneB = 0x0002,
        ZoneC = 0x0004,
        Sopravvivenza = 0x8000,
    }

    /// <summary>
    /// Same shape as Sensor but with sixteen event slots. The Event setter swaps the whole array,
    /// so a caller can change its length.
    /// </summary>
    public class KeyBrd
    {
        public DeviceKeyBrdIdentifier _Id;
        public string _Name;
        public KeyBrdEventType[] _Event = new KeyBrdEventType[16];

        public KeyBrd(DeviceKeyBrdIdentifier id, String name)
        {
            _Id = id;
            _Name = name;
            // The new array already held 0 in every slot, which is KEYBRD_EVENT_UNUSED; each of
            // the sixteen slots is still set explicitly.
            _Event[0] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[1] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[2] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[3] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[4] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[5] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[6] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[7] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[8] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[9] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[10] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[11] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[12] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[13] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[14] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
            _Event[15] = KeyBrdEventType.KEYBRD_EVENT_UNUSED;
        }

        public DeviceKeyBrdIdentifier Id { get { return this._Id; } set { this._Id = value; } }
        public String Name { get { return this._Name; } set { this._Name = value; } }
        public KeyBrdEventType[] Event { get { return this._Event; } set { this._Event = value; } }
    }
    #endregion

    #region Variabili tipizzate per settaggi da interfaccia umana
    /// <summary>
    /// MsgDataSet and RspDataSet share one 50-byte layout: block id 80 at byte 0, a zero pad byte,
    /// then twelve 4-byte little-endian values in the order the fields are declared. That fills the
    /// block exactly (2 + 12 × 4 = 50), so a new field means changing DBP_KBD_OPTIONS_BLK_SIZE and
    /// both methods together.
    /// </summary>
    [Serializable]
    public class DBC_Keyboard : IDataSection, ICloneable
    {
        /// <summary>
        /// Size of the set block, size of the read request and the block id written as byte 0 of
        /// both.
        /// </summary>
        private const int DBP_KBD_OPTIONS_BLK_SIZE = 50;
        private const int DBP_KBD_OPTIONS_BLK_GET_SIZE = 2;
        private const int DBP_KBD_OPTIONS_BLK_ID = 80;

        private DBConfiguration Data;

        public DBC_Keyboard(DBConfiguration database)
        {
            Data = database;
        }

        public bool Enabled = false;
        public int EnterTimeZoneA = 5;
        public int EnterTimeZoneB = 5;
        public int ExitTime = 5;
        public int SpontNum = 0;
        /// <summary>
        /// Has no initializer, so it starts as the enum's zero value.
        /// </summary>
        public EnableType EnableType;
        public bool AcusticEnabled = true;
        public int AcusticOn = 30;
        public int AcusticOff = 30;
        public int AcusticCycles = 3;
        public int AcusticReset = 30;
        public int ForceActivationWhithAlarms = 0;

        /// <summary>
        /// Writes each field low byte first. Booleans become 1 or 0 in a full 4-byte slot. Masks
        /// such as 0xFF000000 are uint, so an int field is promoted to long before masking, and a
        /// negative value still yields its two's-complement bytes: -1 gives FF FF FF FF.
        /// </summary>
        public byte[] MsgDataSet()
        {
            byte[] Block = new byte[DBP_KBD_OPTIONS_BLK_SIZE];
            int i = 0;

            uint tmp;

            Block[i++] = (byte)DBP_KBD_OPTIONS_BLK_ID;
            // pad bytes
            Block[i++] = 0;

            // KBD abilitazione
            tmp = (uint)(this.Enabled ? 1 : 0);
            // True is written as exactly 1, the only value RspDataSet reads back as true.
            Block[i++] = (byte)((tmp & 0x000000FF) >> 0);
            Block[i++] = (byte)((tmp & 0x0000FF00) >> 8);
            Block[i++] = (byte)((tmp & 0x00FF0000) >> 16);
            Block[i++] = (byte)((tmp & 0xFF000000) >> 24);

            // TimerZoneA
            Block[i++] = (byte)(this.EnterTimeZoneA & 0x000000FF);
            Block[i++] = (byte)((this.EnterTimeZoneA & 0x0000FF00) >> 8);
            Block[i++] = (byte)((this.EnterTimeZoneA & 0x00FF0000) >> 16);
            Block[i++] = (byte)((this.EnterTimeZoneA & 0xFF000000) >> 24);

            // TimerZoneB
            Block[i++] = (byte)(this.EnterTimeZoneB & 0x000000FF);
            Block[i++] = (byte)((this.EnterTimeZoneB & 0x0000FF00) >> 8);
            Block[i++] = (byte)((this.EnterTimeZoneB & 0x00FF0000) >> 16);
            Block[i++] = (byte)((this.EnterTimeZoneB & 0xFF000000) >> 24);

            // ExitTime
            Block[i++] = (byte)(this.ExitTime & 0x000000FF);
            Block[i++] = (byte)((this.ExitTime & 0x0000FF00) >> 8);
            Block[i++] = (byte)((this.ExitTime & 0x00FF0000) >> 16);
            Block[i++] = (byte)((this.ExitTime & 0xFF000000) >> 24);

            // SpontNum
            Block[i++] = (byte)(this.SpontNum & 0x000000FF);
            Block[i++] = (byte)((this.SpontNum & 0x0000FF00) >> 8);
            Block[i++] = (byte)((this.SpontNum & 0x00FF0000) >> 16);
            Block[i++] = (byte)((this.SpontNum & 0xFF000000) >> 24);

            // EnableType
            Block[i++] = (byte)((int)this.EnableType & 0x000000FF);
            Block[i++] = (byte)(((int)this.EnableType & 0x0000FF00) >> 8);
            Block[i++] = (byte)(((int)this.EnableType & 0x00FF0000) >> 16);
            Block[i++] = (byte)(((int)this.EnableType & 0xFF000000) >> 24);

            // AcusticEnabled
            tmp = (uint)(this.AcusticEnabled ? 1 : 0);
            Block[i++] = (byte)((tmp & 0x000000FF) >> 0);
            Block[i++] = (byte)((tmp & 0x0000FF00) >> 8);
            Block[i++] = (byte)((tmp & 0x00FF0000) >> 16);
            Block[i++] = (byte)((tmp & 0xFF000000) >> 24);

            // AcusticOn
            Block[i++] = (byte)(this.AcusticOn & 0x000000FF);
            Block[i++] = (byte)((this.AcusticOn & 0x0000FF00) >> 8);
            Block[i++] = (byte)((this.AcusticOn & 0x00FF0000) >> 16);
            Block[i++] = (byte)((this.AcusticOn & 0xFF000000) >> 24);

            // AcusticOff
            Block[i++] = (byte)(this.AcusticOff & 0x000000FF);
            Block[i++] = (byte)((this.AcusticOff & 0x0000FF00) >> 8);
            Block[i++] = (byte)((this.AcusticOff & 0x00FF0000) >> 16);
            Block[i++] = (byte)((this.AcusticOff & 0xFF000000) >> 24);

            // AcusticCycles
            Block[i++] = (byte)(this.AcusticCycles & 0x000000FF);
            Block[i++] = (byte)((this.AcusticCycles & 0x0000FF00) >> 8);
            Block[i++] = (byte)((this.AcusticCycles & 0x00FF0000) >> 16);
            Block[i++] = (byte)((this.AcusticCycles & 0xFF000000) >> 24);

            // AcusticReset
            Block[i++] = (byte)(this.AcusticReset & 0x000000FF);
            Block[i++] = (byte)((this.AcusticReset & 0x0000FF00) >> 8);
            Block[i++] = (byte)((this.AcusticReset & 0x00FF0000) >> 16);
            Block[i++] = (byte)((this.AcusticReset & 0xFF000000) >> 24);

            // ForceActivationWhithAlarms
            Block[i++] = (byte)(this.ForceActivationWhithAlarms & 0x000000FF);
            Block[i++] = (byte)((this.ForceActivationWhithAlarms & 0x0000FF00) >> 8);
            Block[i++] = (byte)((this.ForceActivationWhithAlarms & 0x00FF0000) >> 16);
            Block[i++] = (byte)((this.ForceActivationWhithAlarms & 0xFF000000) >> 24);

            return Block;
        }

        /// <summary>
        /// A read request is just the two header bytes, block id 80 and a zero, with no payload.
        /// </summary>
        public byte[] MsgDataGet()
        {
            byte[] Block = new byte[DBP_KBD_OPTIONS_BLK_GET_SIZE];
            int i = 0;

            Block[i++] = (byte)DBP_KBD_OPTIONS_BLK_ID;
            // pad bytes
            Block[i++] = 0;

            return Block;
        }

        /// <summary>
        /// Expects the 50-byte layout that MsgDataSet writes. Fields are overwritten in order as
        /// bytes are read, so a buffer shorter than 50 bytes throws IndexOutOfRangeException after
        /// the earlier fields have already changed. A null buffer throws before any field changes.
        /// </summary>
        public bool RspDataSet(byte[] buff)
        {
            int i = 0;
            uint tmp;
            DatabaseSectionId idArea;

            // byte 0
            idArea = (DatabaseSectionId)buff[i++];
            // On a mismatch with CentralinaOptions the method returns false and leaves every field
            // as it was.
            if (idArea != DatabaseSectionId.CentralinaOptions)
                return false;
            // pad byte
            i++;

            tmp = 0;
            tmp = (uint)(buff[i++]);
            tmp |= ((uint)buff[i++] << 8);
            tmp |= ((uint)buff[i++] << 16);
            tmp |= ((uint)buff[i++] << 24);
            // Only exactly 1 reads as enabled; 0, 2 and 0xFFFFFFFF all give false.
            this.Enabled = ((tmp == 0x0001) ? true : false);

            this.EnterTimeZoneA = 0;
            this.EnterTimeZoneA |= buff[i++];
            this.EnterTimeZoneA |= (buff[i++] << 8);
            this.EnterTimeZoneA |= (buff[i++] << 16);
            // Shifting a byte left by 24 reaches the int sign bit, so a top byte of 0x80 or more
            // yields a negative value, the reverse of how MsgDataSet writes negatives.
            this.EnterTimeZoneA |= (buff[i++] << 24);
            this.EnterTimeZoneB = 0;
            this.EnterTimeZoneB |= buff[i++];
            this.EnterTimeZoneB |= (buff[i++] << 8);
            this.EnterTimeZoneB |= (buff[i++] << 16);
            this.EnterTimeZoneB |= (buff[i++] << 24);
            this.ExitTime = 0;
            this.ExitTime |= buff[i++];
            this.ExitTime |= (buff[i++] << 8);
            this.ExitTime |= (buff[i++] << 16);
            this.ExitTime |= (buff[i++] << 24);
            this.SpontNum = 0;
            this.SpontNum |= buff[i++];
            this.SpontNum |= (buff[i++] << 8);
            this.SpontNum |= (buff[i++] << 16);
            this.SpontNum |= (buff[i++] << 24);

            tmp = 0;
            tmp = (uint)(buff[i++]);
            tmp |= ((uint)buff[i++] << 8);
            tmp |= ((uint)buff[i++] << 16);
            tmp |= ((uint)buff[i++] << 24);
            // Any 32-bit value is cast to EnableType without a range check, so an unknown code is
            // kept as it is.
            this.EnableType = (EnableType)tmp;

            tmp = 0;
            tmp = (uint)(buff[i++]);
            tmp |= ((uint)buff[i++] << 8);
            tmp |= ((uint)buff[i++] << 16);
            tmp |= ((uint)buff[i++] << 24);
            this.AcusticEnabled = ((tmp == 0x0001) ? true : false);

            this.AcusticOn = 0;
            this.AcusticOn |= buff[i++];
            this.AcusticOn |= (buff[i++] << 8);
            this.AcusticOn |= (buff[i++] << 16);
            this.AcusticOn |= (buff[i++] << 24);
            this.AcusticOff = 0;
            this.AcusticOff |= buff[i++];
            this.AcusticOff |= (buff[i++] << 8);
            this.AcusticOff |= (buff[i++] << 16);
            this.AcusticOff |= (buff[i++] << 24);
            this.AcusticCycles = 0;
            this.AcusticCycles |= buff[i++];
            this.AcusticCycles |= (buff[i++] << 8);
            this.AcusticCycles |= (buff[i++] << 16);
            this.AcusticCycles |= (buff[i++] << 24);
            this.AcusticReset = 0;
            this.AcusticReset |= buff[i++];
            this.AcusticReset |= (buff[i++] << 8);
            this.AcusticReset |= (buff[i++] << 16);
            this.AcusticReset |= (buff[i++] << 24);

            this.ForceActivationWhithAlarms = 0;
            this.ForceActivationWhithAlarms |= buff[i++];
            this.ForceActivationWhithAlarms |= (buff[i++] << 8);
            this.ForceActivationWhithAlarms |= (buff[i++] << 16);
            this.ForceActivationWhithAlarms |= (buff[i++] << 24);

            return true;
        }

        public Object Clone()
        {
            // MemberwiseClone copies field values, so the clone shares the same DBConfiguration
            // reference as the original.
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// Holds one sensor entry in a 10-byte block: id 81, the zero-based index Id - 1, the 32-bit
    /// Code, then 16-bit Type and 16-bit Flags, all little-endian. Setting Code also updates Valid,
    /// and Name falls back to "Sensore" plus Id when it is set empty.
    /// </summary>
    [Serializable]
    public class DBC_Sensor : IDataSection, ICloneable
    {
        private const int DBP_SENSOR_BLK_SIZE = 10;
        private const int DBP_SENSOR_BLK_GET_SIZE = 2;
        private const int DBP_SENSOR_BLK_ID = 81;

        private bool _Valid = false;
        private uint _Code = 0;
        
        /// <summary>
        /// One-based here and zero-based in the block: Id 1 is sent as 0, and RspDataSet adds 1
        /// back.
        /// </summary>
        public int Id = -1;
        private string _Name = "";
        public ushort Type = (ushort)DeviceSensorIdentifier.EMPTY_SENSOR;
        public ushort Flags = 0;

        public DBC_Sensor(int id)
        {
            Id = id;
            _Code = 0;
            _Name = DefaultName;
            _Valid = false;
        }

        /// <summary>
        /// Resets code, name and validity but keeps Id, Type and Flags.
        /// </summary>
        public void Clear()
        {
            _Code = 0;
            _Name = DefaultName;
            _Valid = false;
        }

        /// <summary>
        /// Built from the current Id, e.g. Id 3 gives "Sensore3", so it follows any later change to
        /// Id.
        /// </summary>
        private string DefaultName
        {
            get
            {
                return "Sensore" + Id;
            }
        }

        public bool Valid { get { return this._Valid; } set { this._Valid = value; } }
        public uint Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                this._Code = value;
                Name = Name; // force check for default name
                // Both 0 and 0xFFFFFFFF count as no code; any other value, e.g. 0x00A1B2C3, marks
                // the sensor valid.
                if ((value != 0) && (value != 0xFFFFFFFF))
                    this.Valid = true;
                else
                    this.Valid = false;
            }
        }
        /// <summary>
        /// A null or empty value is replaced by DefaultName, so Name never reads back empty after
        /// it has been set.
        /// </summary>
        public String Name 
        { 
            get 
            { 
                return this._Name; 
            } 
            set 
            { 
                this._Name = value;
                if (String.IsNullOrEmpty(_Name))
                {
                    _Name = DefaultName;
                }
            } 
        }

        /// <summary>
        /// For Id 1, Code 0x12345678, Type 0x1101 and Flags 0x0005 the block is 51 00 78 56 34 12
        /// 01 11 05 00. Id values outside 1 to 256 wrap when the index is cast to a byte; Id 0 is
        /// sent as FF.
        /// </summary>
        public byte[] MsgDataSet()
        {
            byte[] Block = new byte[DBP_SENSOR_BLK_SIZE];
            int i = 0;

            Block[i++] = (byte)DBP_SENSOR_BLK_ID;
            Block[i++] = (byte)(Id - 1);
            Block[i++] = (byte)((this.Code & 0x000000FF) >> 0);
            Block[i++] = (byte)((this.Code & 0x0000FF00) >> 8);
            Block[i++] = (byte)((this.Code & 0x00FF0000) >> 16);
            Block[i++] = (byte)((this.Code & 0xFF000000) >> 24);
            Block[i++] = (byte)((this.Type & 0x00FF) >> 0);
            Block[i++] = (byte)((this.Type & 0xFF00) >> 8);
            Block[i++] = (byte)((this.Flags & 0x00FF) >> 0);
            Block[i++] = (byte)((this.Flags & 0xFF00) >> 8);

            return Block;
        }

        /// <summary>
        /// The request names one entry by block id 81 and the zero-based index Id - 1.
        /// </summary>
        public byte[] MsgDataGet()
        {
            byte[] Block = new byte[DBP_SENSOR_BLK_GET_SIZE];
            int i = 0;

            Block[i++] = (byte)DBP_SENSOR_BLK_ID;
            Block[i++] = (byte)(Id - 1);

            return Block;
        }

        /// <summary>
        /// Checks the first byte against CentralinaRemotes, then overwrites Id from the index byte,
        /// so the object takes the identity the reply carries. Needs at least 10 bytes.
        /// </summary>
        public bool RspDataSet(byte[] buff)
        {
            int i = 0;
            DatabaseSectionId idArea;

            // byte 0
            idArea = (DatabaseSectionId)buff[i++];
            if (idArea != DatabaseSectionId.CentralinaRemotes)
                return false;

            Id = buff[i++] + 1;
            // Code is rebuilt through its setter one byte at a time, so Valid is recomputed at
            // every step and only the last result counts; bytes 00 00 00 00 leave Valid false.
            Code = 0;
            Code |= buff[i++];
            Code |= ((uint)buff[i++] << 8);
            Code |= ((uint)buff[i++] << 16);
            Code |= ((uint)buff[i++] << 24);
            Type = 0;
            // Compound OR on a ushort converts the result back implicitly; bytes 01 11 give Type
            // 0x1101.
            Type |= buff[i++];
            Type |= (ushort)(buff[i++] << 8);
            Flags = 0;
            Flags |= buff[i++];
            Flags |= (ushort)(buff[i++] << 8);
            
            return true;
        }

        public Object Clone()
        {
            // Shallow copy. Every field here is a value type or a string, so assigning fields on
            // the clone does not change the original.
            return this.MemberwiseClone();
        }
    }    

    /// <summary>
    /// Stores the APN settings in a 66-byte block: id 2, a zero pad byte, then the APN, user id and
    /// password as ASCII text in fixed fields of 32, 16 and 16 bytes, each padded with zeros.
    /// </summary>
    [Serializable]
    public class DBC_GeneralConfigApnData : IDataSection, ICloneable
    {
        private const int DBP_GCAPN_BLK_SIZE = 66;
        private const int DBP_GCAPN_BLK_GET_SIZE = 2;
        private const int DBP_GCAPN_BLK_ID = 2;

        private DBConfiguration Data;

        public DBC_GeneralConfigApnData(DBConfiguration database)
        {
            Data = database;
        }

        public string Apn = "";
        public string UserId = "";
        public string Passwd = "";

        /// <summary>
        /// Each string is ASCII-encoded and cut to its field size, and a shorter string leaves
        /// trailing zeros. A string of exactly the field size, such as a 32-character APN, fills
        /// the field with no zero after it. ASCIIEncoding writes characters outside ASCII as '?',
        /// and a null string throws.
        /// </summary>
        public byte[] MsgDataSet()
        {
            byte[] Block = new byte[DBP_GCAPN_BLK_SIZE];
            int i = 0;

            byte[] Apn_B = new byte[32];
            byte[] UserId_B = new byte[16];
            byte[] Passwd_B = new byte[16];
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

            // prepare strings
            Array.Clear(Apn_B, 0, Apn_B.Length);
            // The copy length uses the character count; ASCII encodes one byte per character, so
            // this equals the encoded length.
            Array.Copy(encoding.GetBytes(Apn), 0, Apn_B, 0, (Apn.Length > Apn_B.Length) ? Apn_B.Length : Apn.Length);

            Array.Clear(UserId_B, 0, UserId_B.Length);
            Array.Copy(encoding.GetBytes(UserId), 0, UserId_B, 0, (UserId.Length > UserId_B.Length) ? UserId_B.Length : UserId.Length);

            Array.Clear(Passwd_B, 0, Passwd_B.Length);
            Array.Copy(encoding.GetBytes(Passwd), 0, Passwd_B, 0, (Passwd.Length > Passwd_B.Length) ? Passwd_B.Length : Passwd.Length);

            // build message 
            Block[i++] = (byte)DBP_GCAPN_BLK_ID;
            Block[i++] = 0;

            // The three fields sit at fixed offsets 2, 34 and 50, which RspDataSet reads back.
            Array.Copy(Apn_B, 0, Block, i, Apn_B.Length);
            i += Apn_B.Length;
            Array.Copy(UserId_B, 0, Block, i, UserId_B.Length);
            i += UserId_B.Length;
            Array.Copy(Passwd_B, 0, Block, i, Passwd_B.Length);
            i += Passwd_B.Length;

            return Block;
        }

        public byte[] MsgDataGet()
        {
            byte[] Block = new byte[DBP_GCAPN_BLK_GET_SIZE];
            int i = 0;

            Block[i++] = (byte)DBP_GCAPN_BLK_ID;
            Block[i++] = 0;

            return Block;
        }

        /// <summary>
        /// Reads each string from its fixed offset and strips '\0' from both ends. If the buffer is
        /// too short, GetString throws and the catch leaves that field empty. The index still
        /// advances, so the later fields come back empty too, and the method still returns true.
        /// </summary>
        public bool RspDataSet(byte[] buff)
        {
            int i = 0;
            DatabaseSectionId idArea;

            // byte 0
            idArea = (DatabaseSectionId)buff[i++];
            if (idArea != DatabaseSectionId.GeneralConfigApnData)
                return false;
            // pad byte
            i++;

            this.Apn = "";
            try
            {
                System.Text.ASCIIEncoding asen = new System.Text.ASCIIEncoding();
                this.Apn = asen.GetString(buff, i, (int)32).Trim('\0');
            }
            catch (Exception)
            {
            }
            i += 32;
            this.UserId = "";
            try
            {
                System.Text.ASCIIEncoding asen = new System.Text.ASCIIEncoding();
                this.UserId = asen.GetString(buff, i, (int)16).Trim('\0');
            }
            catch (Exception)
            {
            }
            i += 16;
            this.Passwd = "";
            try
            {
                System.Text.ASCIIEncoding asen = new System.Text.ASCIIEncoding();
                this.Passwd = asen.GetString(buff, i, (int)16).Trim('\0');
            }
            catch (Exception)
            {
            }
            i += 16;

            return true;
        }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }

        /// <summary>
        /// Holds one numbered server entry in a 46-byte block: id 3, the low byte of Id, a valid
        /// flag, three zero pad bytes, a 32-byte zero-padded ASCII address, then ServerPort and
        /// LocalPort as 4-byte little-endian values (6 + 32 + 4 + 4 = 46).
        /// </summary>
        [Serializable]
public class DBC_GeneralConfigIpPorts : IDataSection, ICloneable
{
    private const int DBP_GCIPPORTS_BLK_SIZE = 46;
    private const int DBP_GCIPPORTS_BLK_GET_SIZE = 2;
    private const int DBP_GCIPPORTS_BLK_ID = 3;

    private DBConfiguration Data;

    public DBC_GeneralConfigIpPorts(DBConfiguration database, int id)
    {
        Data = database;
        Id = id;
    }

    public int Id;
    public bool Valid = false;
    public string ServerAddr = "";
    public int ServerPort;
    public int LocalPort = 10000;

    public byte[] MsgDataSet()
    {
        byte[] Block = new byte[DBP_GCIPPORTS_BLK_SIZE];
        int i = 0;

        byte[] ServerAddr_B = new byte[32];
        System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

        // prepare strings
        Array.Clear(ServerAddr_B, 0, ServerAddr_B.Length);
        Array.Copy(encoding.GetBytes(ServerAddr), 0, ServerAddr_B, 0, (ServerAddr.Length > ServerAddr_B.Length) ? ServerAddr_B.Length : ServerAddr.Length);

        // build message
        Block[i++] = (byte)DBP_GCIPPORTS_BLK_ID;
        // Only the low 8 bits of Id are sent, so Id 256 goes out as 0.
        Block[i++] = (byte)(Id);
        Block[i++] = (byte)(Valid ? 0x01 : 0x00);
        Block[i++] = 0;
        Block[i++] = 0;
        Block[i++] = 0;

        Array.Copy(ServerAddr_B, 0, Block, i, ServerAddr_B.Length);
        i += ServerAddr_B.Length;

        // The default LocalPort of 10000 (0x2710) is written as 10 27 00 00.
        Block[i++] = (byte)((this.ServerPort & 0x000000FF) >> 0);
        Block[i++] = (byte)((this.ServerPort & 0x0000FF00) >> 8);
        Block[i++] = (byte)((this.ServerPort & 0x00FF0000) >> 16);
        Block[i++] = (byte)((this.ServerPort & 0xFF000000) >> 24);

        Block[i++] = (byte)((this.LocalPort & 0x000000FF) >> 0);
        Block[i++] = (byte)((this.LocalPort & 0x0000FF00) >> 8);
        Block[i++] = (byte)((this.LocalPort & 0x00FF0000) >> 16);
        Block[i++] = (byte)((this.LocalPort & 0xFF000000) >> 24);

        return Block;
    }

    public byte[] MsgDataGet()
    {
        byte[] Block = new byte[DBP_GCIPPORTS_BLK_GET_SIZE];
        int i = 0;

        Block[i++] = (byte)DBP_GCIPPORTS_BLK_ID;
        Block[i++] = (byte)(Id);

        return Block;
    }

    /// <summary>
    /// Skips the id byte, so Id keeps its current value. Valid becomes true for any nonzero flag
    /// byte. A buffer too short for the address leaves ServerAddr empty through the catch, and the
    /// port reads that follow then throw IndexOutOfRangeException.
    /// </summary>
    public bool RspDataSet(byte[] buff)
    {
        int i = 0;
        DatabaseSectionId idArea;

        // byte 0
        idArea = (DatabaseSectionId)buff[i++];
        if (idArea != DatabaseSectionId.GenaralConfigIpPorts)
            return false;

        // id byte
        i++;
        Valid = ((buff[i++] == 0x00) ? false : true);
        // pad bytes
        i++;
        i++;
        i++;

        this.ServerAddr = "";
        try
        {
            System.Text.ASCIIEncoding asen = new System.Text.ASCIIEncoding();
            this.ServerAddr = asen.GetString(buff, i, (int)32).Trim('\0');
        }
        catch (Exception)
        {
        }
        i += 32;

        this.ServerPort = 0;
        this.ServerPort |= buff[i++];
        this.ServerPort |= (buff[i++] << 8);
        this.ServerPort |= (buff[i++] << 16);
        this.ServerPort |= (buff[i++] << 24);

        this.LocalPort = 0;
        this.LocalPort |= buff[i++];
        this.LocalPort |= (buff[i++] << 8);
        this.LocalPort |= (buff[i++] << 16);
        this.LocalPort |= (buff[i++] << 24);

        return true;
    }

    public Object Clone()
    {
        // Shallow copy: the clone shares the DBConfiguration reference and holds its own copies of
        // the value fields.
        return this.MemberwiseClone();
    }
}

    /// <summary>
    /// Holds the general options in a 40-byte block: id 4, a zero byte, PerId as 4 bytes,
    /// KeepAliveTimeout as 2 bytes, a 16-byte ASCII phone number, the 8-byte key and 8 trailing
    /// bytes (2 + 4 + 2 + 16 + 8 + 8 = 40). ServerAddr, ServerPort and LocalPort have no place in
    /// this block.
    /// </summary>
    [Serializable]
    public class DBC_GeneralConfigOptions : IDataSection, ICloneable
    {
        private const int DBP_GCOPTIONS_BLK_SIZE = 40;
        private const int DBP_GCOPTIONS_BLK_GET_SIZE = 2;
        private const int DBP_GCOPTIONS_BLK_ID = 4;

        private DBConfiguration Data;

        public DBC_GeneralConfigOptions(DBConfiguration database)
        {
            Data = database;
        }

        public int Id;
        public int PerId;
        public int KeepAliveTimeout = 30;
        public String SmsPhoneNumber = "";
        /// <summary>
        /// Key text is hex: sixteen digits describe the eight bytes of the key field.
        /// </summary>
        public String EncryptionKey = "0000000000000000";
        /// <summary>
        /// Receives the eight trailing bytes of the last reply; MsgDataSet writes zeros in their
        /// place rather than this array.
        /// </summary>
        public byte[] spare = new byte[8];

        public string ServerAddr = "";
        public int ServerPort;
        public int LocalPort = 10000;

        public byte[] MsgDataSet()
        {
            byte[] Block = new byte[DBP_GCOPTIONS_BLK_SIZE];
            int i = 0;
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            byte[] smsPhoneNumber = new byte[16];
            byte[] encryptionKey = new byte[8];

            // prepare strings
            Array.Clear(smsPhoneNumber, 0, smsPhoneNumber.Length);
            Array.Copy(encoding.GetBytes(SmsPhoneNumber), 0, smsPhoneNumber, 0, (SmsPhoneNumber.Length > smsPhoneNumber.Length) ? smsPhoneNumber.Length : SmsPhoneNumber.Length);

            Array.Clear(encryptionKey, 0, encryptionKey.Length);
            // The key text is hex. It is left-padded with '0' to 16 digits, so "ABC" becomes
            // "0000000000000ABC", which is 8 bytes. Only the first 8 bytes go into the block, so
            // digits past the sixteenth are dropped.
            encryptionKey = Dalderio.Common.Utilities.StringHexToByteArray(EncryptionKey.PadLeft(16, '0'));
            
            // build message
            Block[i++] = (byte)DBP_GCOPTIONS_BLK_ID;
            Block[i++] = 0;
            Block[i++] = (byte)((PerId & 0x000000FF) >> 0);
            Block[i++] = (byte)((PerId & 0x0000FF00) >> 8);
            Block[i++] = (byte)((PerId & 0x00FF0000) >> 16);
            Block[i++] = (byte)((PerId & 0xFF000000) >> 24);
            // Only the low 16 bits of KeepAliveTimeout are sent: 30 becomes 1E 00, and 70000
            // (0x11170) would go out as 70 11.
            Block[i++] = (byte)((KeepAliveTimeout & 0x00FF) >> 0);
            Block[i++] = (byte)((KeepAliveTimeout & 0xFF00) >> 8);
            Array.Copy(smsPhoneNumber, 0, Block, i, smsPhoneNumber.Length);
            i += smsPhoneNumber.Length;
            // Copies exactly 8 bytes, so Array.Copy throws if the parsed key is shorter than 8
            // bytes.
            Array.Copy(encryptionKey, 0, Block, i, 8);
            i += 8;
            // These eight bytes are zero whatever spare holds.
            Block[i++] = 0;
            Block[i++] = 0;
            Block[i++] = 0;
            Block[i++] = 0;
            Block[i++] = 0;
            Block[i++] = 0;
            Block[i++] = 0;
            Block[i++] = 0;

            return Block;
        }

        /// <summary>
        /// Here byte 1 carries the low 8 bits of Id, whereas MsgDataSet writes 0 in that position.
        /// </summary>
        public byte[] MsgDataGet()
        {
            byte[] Block = new byte[DBP_GCOPTIONS_BLK_GET_SIZE];
            int i = 0;

            Block[i++] = (byte)DBP_GCOPTIONS_BLK_ID;
            Block[i++] = (byte)(Id);

            return Block;
        }

        /// <summary>
        /// Reads the 40-byte layout back. KeepAliveTimeout is rebuilt from two bytes, so its upper
        /// 16 bits are zero after a read.
        /// </summary>
        public bool RspDataSet(byte[] buff)
        {
            int i = 0;
            DatabaseSectionId idArea;

            // byte 0
            idArea = (DatabaseSectionId)buff[i++];
            if (idArea != DatabaseSectionId.GeneralConfigOptions)
                return false;
            // pad byte
            i++;

            PerId = 0;
            PerId |= buff[i++];
            PerId |= (buff[i++] << 8);
            PerId |= (buff[i++] << 16);
            PerId |= (buff[i++] << 24);

            KeepAliveTimeout = 0;
            KeepAliveTimeout |= buff[i++];
            KeepAliveTimeout |= (ushort)(buff[i++] << 8);

            this.SmsPhoneNumber = "";
            try
            {
                System.Text.ASCIIEncoding asen = new System.Text.ASCIIEncoding();
                this.SmsPhoneNumber = asen.GetString(buff, i, (int)16).Trim('\0');
            }
            catch (Exception)
            {
            }
            i += 16;

            this.EncryptionKey = "";
            try
            {
                System.Text.ASCIIEncoding asen = new System.Text.ASCIIEncoding();

                // BitConverter.ToString gives uppercase hex pairs joined by '-', and removing the
                // dashes leaves 16 digits; bytes 01 23 45 67 89 AB CD EF give "0123456789ABCDEF".
                this.EncryptionKey = System.BitConverter.ToString( buff, i, 8 ).Replace( "-", "" );
            }
            catch (Exception)
            {
            }
            // If reading the key threw, the empty text is replaced by sixteen '0' digits so the
            // key keeps its 16-digit form.
            if (string.IsNullOrEmpty(this.EncryptionKey))
            {
                this.EncryptionKey = "0000000000000000";
            }
            i += 8;

            // The spare bytes are read without a catch, so a buffer shorter than 40 bytes throws
            // IndexOutOfRangeException no later than here, after the earlier fields have been
            // updated.
            spare[0] = buff[i++];
            spare[1] = buff[i++];
            spare[2] = buff[i++];
            spare[3] = buff[i++];
            spare[4] = buff[i++];
            spare[5] = buff[i++];
            spare[6] = buff[i++];
            spare[7] = buff[i++];

            return true;
        }

        public Object Clone()
        {
            // MemberwiseClone leaves spare as one array shared by both copies, so RspDataSet on
            // either copy changes the trailing bytes the other sees.
            return this.MemberwiseClone();
        }

    }
    #endregion
}
