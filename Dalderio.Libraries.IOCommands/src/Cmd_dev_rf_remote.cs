/*
 * Keyboard commands under the RECV433 message ids: count, delete by index, read one entry and save
 * one entry. The save writes index, keycode, type, flags, 16 event bytes and a name at offsets 0,
 * 2, 6, 8, 10-25 and 26, and the read decodes the reply from RxData at those same offsets. Every
 * Parse first requires base.Parse to succeed and turns any decoding exception into false.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using Dalderio.Libraries.DBConfiguration;

namespace Dalderio.Libraries.IOCommands
{
  public class xCmd_DeviceRecv433KeyBrdNum : CBaseMessage
  {
    int _NumDevices = 0;

    public xCmd_DeviceRecv433KeyBrdNum()
      : base(0, (ushort)DalderioMessageId.CMD_DEVICE_RECV433_NUM_KEYBRDS)
    {
    }

    public override bool Parse()
    {
      if (!base.Parse())
        return false;

      // Needs at least 2 bytes of RxData, and the count is read in the machine's byte order.
      try
      {
        // Num of items
        _NumDevices = (int)BitConverter.ToUInt16(RxData, 0);
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    public int NumDevices
    {
      get { return _NumDevices; }
    }
  }

  public class xCmd_DeviceRecv433KeyBrdDel : CBaseMessage
  {
    public xCmd_DeviceRecv433KeyBrdDel()
      : base(2, (ushort)DalderioMessageId.CMD_DEVICE_RECV433_DEL_KEYBRDS)
    {
    }

    /// <summary>
    /// Only the low 16 bits of the int are sent.
    /// </summary>
    public int Index { set { SetU16(0, (UInt16)value); } }

    /// <summary>
    /// Adds no checks beyond base.Parse.
    /// </summary>
    public override bool Parse()
    {
      if (!base.Parse())
        return false;

      return true;
    }
  }

  public class xCmd_DeviceRecv433KeyBrdGet : CBaseMessage
  {
    UInt32 _KeyCode = 0;
    UInt16 _Type = 0;
    KeyBrdFlag _Flags = 0;
    /// <summary>
    /// Filled in place by Parse from one byte per event, and callers of Event get this same array.
    /// </summary>
    KeyBrdEventType[] _Event = new KeyBrdEventType[16];
    string _Name = "";

    public xCmd_DeviceRecv433KeyBrdGet()
      : base(2, (ushort)DalderioMessageId.CMD_DEVICE_RECV433_READ_KEYBRD)
    {
    }

    public int Index { set { SetU16(0, (UInt16)value); } }

    public override bool Parse()
    {
      if (!base.Parse())
        return false;

      // A reply under 34 bytes throws partway through, so KeyCode, Type, Flags or Event may mix
      // new and old values while Name stays empty.
      _Name = "";
      try
      {
        _KeyCode = BitConverter.ToUInt32(RxData, 2);
        _Type = BitConverter.ToUInt16(RxData, 6);
        _Flags = (KeyBrdFlag)BitConverter.ToUInt16(RxData, 8);
        _Event[0] = (KeyBrdEventType)RxData[10];
        _Event[1] = (KeyBrdEventType)RxData[11];
        _Event[2] = (KeyBrdEventType)RxData[12];
        _Event[3] = (KeyBrdEventType)RxData[13];
        _Event[4] = (KeyBrdEventType)RxData[14];
        _Event[5] = (KeyBrdEventType)RxData[15];
        _Event[6] = (KeyBrdEventType)RxData[16];
        _Event[7] = (KeyBrdEventType)RxData[17];
        _Event[8] = (KeyBrdEventType)RxData[18];
        _Event[9] = (KeyBrdEventType)RxData[19];
        _Event[10] = (KeyBrdEventType)RxData[20];
        _Event[11] = (KeyBrdEventType)RxData[21];
        _Event[12] = (KeyBrdEventType)RxData[22];
        _Event[13] = (KeyBrdEventType)RxData[23];
        _Event[14] = (KeyBrdEventType)RxData[24];
        _Event[15] = (KeyBrdEventType)RxData[25];
        ASCIIEncoding ascii = new ASCIIEncoding();
        // Leading and trailing NULs are removed from the 8-byte name field at offsets 26 to 33.
        _Name = ascii.GetString(RxData, 26, 8).Trim(new char[] { '\0' });
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Reads offset 0, the slot that Index and this setter write.
    /// </summary>
    public UInt16 DevIndex { get { return GetU16(0); } set { SetU16(0, value); } }
    public UInt32 KeyCode { get { return _KeyCode; } }
    public UInt16 Type { get { return _Type; } }
    /// <summary>
    /// Gives the member's position in Enum.GetValues order rather than its numeric value, and
    /// values not defined in DeviceKeyBrdIdentifier return -1.
    /// </summary>
    public int GetIndexByValue(ushort value)
    {
      try
      {
        DeviceKeyBrdIdentifier type = (DeviceKeyBrdIdentifier)value;
        if (Enum.IsDefined(typeof(DeviceKeyBrdIdentifier), type))
        {
          int ret = Array.IndexOf(Enum.GetValues(typeof(DeviceKeyBrdIdentifier)), type);
          return ret;
        }
        else
        {
          return -1;
        }
      }
      catch
      {
        return -1;
      }
    }
    /// <summary>
    /// Unknown raw type values become TYPE_ID_UNKNOWN instead of an undefined enum value.
    /// </summary>
    public DeviceKeyBrdIdentifier GetTypeByValue(ushort value)
    {
      try
      {
        DeviceKeyBrdIdentifier type = (DeviceKeyBrdIdentifier)value;
        if (Enum.IsDefined(typeof(DeviceKeyBrdIdentifier), type))
        {
          return (DeviceKeyBrdIdentifier)value;
        }
        else
        {
          return DeviceKeyBrdIdentifier.TYPE_ID_UNKNOWN;
        }
      }
      catch
      {
        return DeviceKeyBrdIdentifier.TYPE_ID_UNKNOWN;
      }
    }
    public KeyBrdFlag Flags { get { return _Flags; } }
    public KeyBrdEventType[] Event { get { return _Event; } }
    public string Name { get { return _Name; } }
  }

  public class xCmd_DeviceRecv433KeyBrdSet : CBaseMessage
  {
    UInt16 _Type = 0;

    /// <summary>
    /// The 34 bytes are 26 for the fixed fields plus 8 for the name.
    /// </summary>
    public xCmd_DeviceRecv433KeyBrdSet()
       : base(34, (ushort)DalderioMessageId.CMD_DEVICE_RECV433_SAVE_KEYBRD)
    {
    }

    public int Index { set { SetU16(0, (UInt16)value); } }
    /// <summary>
    /// Written as 4 bytes at offsets 2 to 5.
    /// </summary>
    public UInt32 KeyCode { set { SetU32(2, (UInt32)value); } }
    /// <summary>
    /// The index must fall inside the enum's value list or GetValue throws; this pairs with
    /// GetIndexByValue.
    /// </summary>
    public DeviceKeyBrdIdentifier GetTypeByIndex(int index)
    {
      DeviceKeyBrdIdentifier type;
      Array values = Enum.GetValues(typeof(DeviceKeyBrdIdentifier));
      type = (DeviceKeyBrdIdentifier)values.GetValue(index);
      return type;

    }
    /// <summary>
    /// Writes offset 6 and keeps a copy in _Type.
    /// </summary>
    public UInt16 Type { set { _Type = value; SetU16(6, (UInt16)value); } }
    public KeyBrdFlag Flags { set { SetU16(8, (UInt16)value); } }
    /// <summary>
    /// Each EventN writes the single byte at offset 9 + N.
    /// </summary>
    public KeyBrdEventType Event1 { set { SetU8(10, (byte)value); } }
    public KeyBrdEventType Event2 { set { SetU8(11, (byte)value); } }
    public KeyBrdEventType Event3 { set { SetU8(12, (byte)value); } }
    public KeyBrdEventType Event4 { set { SetU8(13, (byte)value); } }
    public KeyBrdEventType Event5 { set { SetU8(14, (byte)value); } }
    public KeyBrdEventType Event6 { set { SetU8(15, (byte)value); } }
    public KeyBrdEventType Event7 { set { SetU8(16, (byte)value); } }
    public KeyBrdEventType Event8 { set { SetU8(17, (byte)value); } }
    public KeyBrdEventType Event9 { set { SetU8(18, (byte)value); } }
    public KeyBrdEventType Event10 { set { SetU8(19, (byte)value); } }
    public KeyBrdEventType Event11 { set { SetU8(20, (byte)value); } }
    public KeyBrdEventType Event12 { set { SetU8(21, (byte)value); } }
    public KeyBrdEventType Event13 { set { SetU8(22, (byte)value); } }
    public KeyBrdEventType Event14 { set { SetU8(23, (byte)value); } }
    public KeyBrdEventType Event15 { set { SetU8(24, (byte)value); } }
    public KeyBrdEventType Event16 { set { SetU8(25, (byte)value); } }
    /// <summary>
    /// The string goes straight to SetSTR with no padding to the 8-byte field.
    /// </summary>
    public string Name { set { SetSTR(26, value); } }
  }
}
