/*
 * Request and reply messages for counting, reading, saving and deleting sensor records, one set of
 * classes sent with the Recv433 message ids and a matching set with the Integra ids. Set classes
 * fill a request: 16-bit index at offset 0, 32-bit key code at 2, 16-bit type at 6, 16-bit flags
 * at 8, four one-byte event types at 10–13 and a name from 14. Get classes put an index in the
 * request and read a reply in that same layout from offset 2 onward. The count classes read one
 * 16-bit value, and the delete classes only send an index. GetIndexByValue and GetTypeByIndex map
 * between a DeviceSensorIdentifier value and its position in Enum.GetValues order.
 */
using System;
using System.Text;
using core.protocolHelpers;
using Dalderio.Libraries.DBConfiguration;

namespace Dalderio.Libraries.IOCommands
{
    /// <summary>
    /// Reads the count as an unsigned 16-bit value at reply offset 0, so NumDevices ranges 0–65535
    /// and stays 0 until a Parse succeeds.
    /// </summary>
    public class xCmd_DeviceRecv433SensorNum : CBaseMessage
    {
        private int _NumDevices;
        public xCmd_DeviceRecv433SensorNum() :
            base(0, DalderioMessageId.CMD_DEVICE_RECV433_NUM_SENSORS)
        {
        }
        public override bool Parse()
        {
            if (!base.Parse())
                return false;
            
            try
            {
                // A reply shorter than 2 bytes throws here, and Parse returns false with the count
                // unchanged.
                _NumDevices = BitConverter.ToUInt16(RxData, 0);
            }
            catch (Exception)
            { 
                return false;
            }
            return true;
        }
        public int NumDevices
        {
            get
            { return _NumDevices; }
        }

    }

    /// <summary>
    /// Sends only the index of the record to delete; Parse adds nothing to the base check.
    /// </summary>
    public class xCmd_DeviceRecv433SensorDel : CBaseMessage
    {
        public xCmd_DeviceRecv433SensorDel() :
            base(2, DalderioMessageId.CMD_DEVICE_RECV433_DEL_SENSORS)
        {
        }
        public int Index
        {
            // The int is cast to 16 bits; in the default unchecked context 65536 becomes 0 and -1
            // becomes 65535.
            set
            { SetU16(0, (UInt16)value); }
        }
        public override bool Parse()
        {
            if (!base.Parse())
                return false;
            return true;
        }
    }

    public class xCmd_DeviceRecv433SensorGet : CBaseMessage
    {

        /// <summary>
        /// Filled by Parse from the reply. The event array is allocated once and refilled in place.
        /// </summary>
        private UInt32 _KeyCode;
        private ushort _Type;
        private SensorFlag _Flags;
        private SensorEventType[] _Event = new SensorEventType[4];
        private string _Name = "";

        public xCmd_DeviceRecv433SensorGet() :
            base(2, DalderioMessageId.CMD_DEVICE_RECV433_READ_SENSOR)
        {
        }
        /// <summary>
        /// Index and DevIndex both write request offset 0; DevIndex can also read it back.
        /// </summary>
        public int Index
        {
            set
            { SetU16(0, (UInt16)value); }
        }
        public override bool Parse()
        {
            if (!base.Parse())
                return false;
            // The name is cleared before reading, so a failed parse leaves it empty while the
            // other fields keep their earlier values.
            _Name = "";
            try
            {
                // Bytes 0–1 are not read. The record starts at 2 in the same layout the Set class
                // writes, and the name ends at byte 21, so a reply needs 22 bytes.
                _KeyCode = BitConverter.ToUInt32(RxData, 2);
                _Type = BitConverter.ToUInt16(RxData, 6);
                _Flags = (SensorFlag)BitConverter.ToUInt16(RxData, 8);
                _Event[0] = (SensorEventType)RxData[10];
                _Event[1] = (SensorEventType)RxData[11];
                _Event[2] = (SensorEventType)RxData[12];
                _Event[3] = (SensorEventType)RxData[13];
                System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                // The 8-byte name is ASCII with NUL padding trimmed; a name using all 8 bytes has
                // no terminator.
                _Name = ascii.GetString(RxData, 14, 8).Trim(new char[]{'\0'});

            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        public UInt16 DevIndex
        {
                    set
            { SetU16(0, value); }
                    get
            { return base.GetU16(0); }
        }
        public UInt32 KeyCode
        {
            get
            { return _KeyCode; }
        }
        public UInt16 Type
        {
            get
            {
                return _Type;
            }
        }

        /// <summary>
        /// Returns the position of value among the DeviceSensorIdentifier members in Enum.GetValues
        /// order, which is by underlying value, or -1 when no member has that value. Example: with
        /// members valued 1, 5 and 9, passing 5 gives 1 and passing 4 gives -1. It uses no message
        /// state and is the inverse of GetTypeByIndex in the Set class.
        /// </summary>
        public Int32 GetIndexByValue(UInt16 value){
                DeviceSensorIdentifier sValue;
				sValue = (DeviceSensorIdentifier)value;
                try
                {


                    if (Enum.IsDefined(typeof(DeviceSensorIdentifier), sValue))
                    {
                        // If two members share a value, IndexOf returns the first position.
                        int index = Array.IndexOf(Enum.GetValues(typeof(DeviceSensorIdentifier)), sValue);
                        return index;
                    }
                    else
                        return -1;
                }
                catch
                {
                    return -1;
                }   
        }

        /// <summary>
        /// Returns value as a DeviceSensorIdentifier when a member has it, otherwise the
        /// dummySensorDevice constant built from 0xFFFF, so callers compare against that rather
        /// than catch an exception.
        /// </summary>
        public DeviceSensorIdentifier GetTypeByValue(UInt16 value)
        {
            const DeviceSensorIdentifier dummySensorDevice = (DeviceSensorIdentifier)0xFFFF;  
			DeviceSensorIdentifier sValue;
			sValue = (DeviceSensorIdentifier)value;
			try
            {
                if (Enum.IsDefined(typeof(DeviceSensorIdentifier), sValue))
                {
                    return (DeviceSensorIdentifier)value;
                }
                else
                    return dummySensorDevice;
            }
            catch
            {
                return dummySensorDevice;
            }   
            
   
        }

        public SensorFlag Flags
        {
            get
            { return _Flags; }
        }

        /// <summary>
        /// Returns the internal array itself, so a caller's changes are seen here and the next
        /// Parse overwrites them.
        /// </summary>
        public SensorEventType[] Event
        {
            get
            { return _Event; }
        }

        public string Name
        {
            get
            { return _Name; }
        }
    }

    /// <summary>
    /// Builds a save request by writing each field into the request at a fixed offset as its setter
    /// is called; only fields whose setters run are written.
    /// </summary>
    public class xCmd_DeviceRecv433SensorSet : CBaseMessage
    {
        private ushort _Type;

        public xCmd_DeviceRecv433SensorSet() :
            base(22, DalderioMessageId.CMD_DEVICE_RECV433_SAVE_SENSOR)
        { }
        public int Index
        {
            set
            {
                SetU16(0,(UInt16)value);
            }
        }

        public UInt32 KeyCode
        {
            set
            {
                SetU32(2, value);
            }
        }
		
		/// <summary>
		/// Inverse of GetIndexByValue: returns the member at that position in Enum.GetValues order.
		/// An index outside 0 to member count minus 1, including -1, makes GetValue throw, and
		/// nothing here catches it.
		/// </summary>
		public DeviceSensorIdentifier GetTypeByIndex(int index){
			DeviceSensorIdentifier rSens;
			Array values = Enum.GetValues(typeof(DeviceSensorIdentifier));
			rSens = (DeviceSensorIdentifier)values.GetValue(index);
			return rSens;
		}

        public ushort Type
        {
            set
            {
                _Type = value;
                SetU16(6, value);
            }
        }

        public SensorFlag Flags
        {
            set
            {
                SetU16(8, (UInt16)value);
            }
        }

        /// <summary>
        /// Each event is cast to one byte at offsets 10 through 13 in order, so in the unchecked
        /// context an enum value above 255 keeps only its low byte.
        /// </summary>
        public SensorEventType Event1
        {
            set
            {
                SetU8(10, (Byte)value);
            }
        }
        public SensorEventType Event2
        {
            set
            {
                SetU8(11, (Byte)value);
            }
        }
        public SensorEventType Event3
        {
            set
            {
                SetU8(12, (Byte)value);
            }
        }
        public SensorEventType Event4
        {
            set
            {
                SetU8(13, (Byte)value);
            }
        }

        public string Name
        {
            set
            {
                // The name starts at offset 14; the Get class reads 8 bytes back from there.
                SetSTR(14, value);

            }
        }
    }

    /// <summary>
    /// Same as the Recv433 count message but sent with the Integra count id.
    /// </summary>
    public class xCmd_DeviceIntegraSensorNum : CBaseMessage
    {
        private int _NumDevices;
        public xCmd_DeviceIntegraSensorNum() :
            base(0, DalderioMessageId.CMD_DEVICE_INTEGRA_NUM_SENSORS)
        {
        }
        public override bool Parse()
        {
            if (!base.Parse())
                return false;

            try
            {
                _NumDevices = BitConverter.ToUInt16(RxData, 0);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        public int NumDevices
        {
            get
            { return _NumDevices; }
        }

    }

    /// <summary>
    /// Sends only the 16-bit index, truncated from int as in the Recv433 delete.
    /// </summary>
    public class xCmd_DeviceIntegraSensorDel : CBaseMessage
    {
        public xCmd_DeviceIntegraSensorDel() :
            base(2, DalderioMessageId.CMD_DEVICE_INTEGRA_DEL_SENSORS)
        {
        }
        public int Index
        {
            set
            { SetU16(0, (UInt16)value); }
        }
        public override bool Parse()
        {
            if (!base.Parse())
                return false;
            return true;
        }
    }

    /// <summary>
    /// Reads an Integra record with the same reply layout as the Recv433 Get: key code at 2, type
    /// 6, flags 8, events 10–13 and an 8-byte name at 14.
    /// </summary>
    public class xCmd_DeviceIntegraSensorGet : CBaseMessage
    {

        private UInt32 _KeyCode;
        private ushort _Type;
        private SensorFlag _Flags;
        private SensorEventType[] _Event = new SensorEventType[4];
        private string _Name = "";

        public xCmd_DeviceIntegraSensorGet() :
            base(2, DalderioMessageId.CMD_DEVICE_INTEGRA_READ_SENSOR)
        {
        }
        public int Index
        {
            set
            { SetU16(0, (UInt16)value); }
        }
        public override bool Parse()
        {
            if (!base.Parse())
                return false;
            // Cleared first, so a failed parse leaves an empty name while the other fields keep
            // their old values.
            _Name = "";
            try
            {
                _KeyCode = BitConverter.ToUInt32(RxData, 2);
                _Type = BitConverter.ToUInt16(RxData, 6);
                _Flags = (SensorFlag)BitConverter.ToUInt16(RxData, 8);
                _Event[0] = (SensorEventType)RxData[10];
                _Event[1] = (SensorEventType)RxData[11];
                _Event[2] = (SensorEventType)RxData[12];
                _Event[3] = (SensorEventType)RxData[13];
                System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                _Name = ascii.GetString(RxData, 14, 8).Trim(new char[] { '\0' });

            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        public UInt16 DevIndex
        {
            set
            { SetU16(0, value); }
            get
            { return base.GetU16(0); }
        }
        public UInt32 KeyCode
        {
            get
            { return _KeyCode; }
        }
        public UInt16 Type
        {
            get
            {
                return _Type;
            }
        }

        /// <summary>
        /// Same lookup as in the Recv433 Get: position in Enum.GetValues order, or -1 for a value
        /// no member has.
        /// </summary>
        public Int32 GetIndexByValue(UInt16 value)
        {
            DeviceSensorIdentifier sValue;
            sValue = (DeviceSensorIdentifier)value;
            try
            {


                if (Enum.IsDefined(typeof(DeviceSensorIdentifier), sValue))
                {
                    int index = Array.IndexOf(Enum.GetValues(typeof(DeviceSensorIdentifier)), sValue);
                    return index;
                }
                else
                    return -1;
            }
            catch
            {
                return -1;
            }
        }

        public DeviceSensorIdentifier GetTypeByValue(UInt16 value)
        {
            const DeviceSensorIdentifier dummySensorDevice = (DeviceSensorIdentifier)0xFFFF;
            DeviceSensorIdentifier sValue;
            sValue = (DeviceSensorIdentifier)value;
            try
            {
                if (Enum.IsDefined(typeof(DeviceSensorIdentifier), sValue))
                {
                    return (DeviceSensorIdentifier)value;
                }
                else
                    return dummySensorDevice;
            }
            catch
            {
                return dummySensorDevice;
            }


        }

        public SensorFlag Flags
        {
            get
            { return _Flags; }
        }

        /// <summary>
        /// Shared array, refilled in place by each Parse.
        /// </summary>
        public SensorEventType[] Event
        {
            get
            { return _Event; }
        }

        public string Name
        {
            get
            { return _Name; }
        }
    }

    /// <summary>
    /// Integra save request writing the same offsets as the Recv433 Set class.
    /// </summary>
    public class xCmd_DeviceIntegraSensorSet : CBaseMessage
    {
        private ushort _Type;

        public xCmd_DeviceIntegraSensorSet() :
            base(22, DalderioMessageId.CMD_DEVICE_INTEGRA_SAVE_SENSOR)
        { }
        public int Index
        {
            set
            {
                SetU16(0, (UInt16)value);
            }
        }

        public UInt32 KeyCode
        {
            set
            {
                SetU32(2, value);
            }
        }

        /// <summary>
        /// Throws for a position outside the enum's members, so a -1 from GetIndexByValue must be
        /// checked before calling.
        /// </summary>
        public DeviceSensorIdentifier GetTypeByIndex(int index)
        {
            DeviceSensorIdentifier rSens;
            Array values = Enum.GetValues(typeof(DeviceSensorIdentifier));
            rSens = (DeviceSensorIdentifier)values.GetValue(index);
            return rSens;
        }

        public ushort Type
        {
            set
            {
                _Type = value;
                SetU16(6, value);
            }
        }

        public SensorFlag Flags
        {
            set
            {
                SetU16(8, (UInt16)value);
            }
        }

        public SensorEventType Event1
        {
            set
            {
                SetU8(10, (Byte)value);
            }
        }
        public SensorEventType Event2
        {
            set
            {
                SetU8(11, (Byte)value);
            }
        }
        public SensorEventType Event3
        {
            set
            {
                SetU8(12, (Byte)value);
            }
        }
        public SensorEventType Event4
        {
            set
            {
                SetU8(13, (Byte)value);
            }
        }

        /// <summary>
        /// Name text from offset 14; the Get class reads back 8 bytes from there.
        /// </summary>
        public string Name
        {
            set
            {
                SetSTR(14, value);

            }
        }
    }
}
