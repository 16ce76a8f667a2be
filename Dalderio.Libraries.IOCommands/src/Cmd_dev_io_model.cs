/*
 * Defines the keyboard and remote commands under the INTEGRA message ids: a count query, a delete
 * by index, a read of one entry and a save of one entry for each kind. Outgoing fields are written
 * at fixed offsets through SetU8/SetU16/SetU32/SetSTR, starting with the 16-bit index at offset 0.
 * Read replies are decoded from RxData at the same offsets: keycode at 2, type at 6, flags at 8,
 * then event or button bytes and an 8-byte ASCII name. The type helpers translate between a raw
 * type value, its DeviceKeyBrdIdentifier or DeviceRemoteIdentifier member, and its position in
 * that enum's value list.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using Dalderio.Libraries.DBConfiguration;

namespace Dalderio.Libraries.IOCommands
{
  public class xCmd_DeviceIntegraKeyBrdNum : CBaseMessage
  {
    int _NumDevices = 0;

    public xCmd_DeviceIntegraKeyBrdNum()
      : base(0, (ushort)DalderioMessageId.CMD_DEVICE_INTEGRA_NUM_KEYBRDS)
    {
    }

    public override bool Parse()
    {
      if (!base.Parse())
        return false;

      // The count is the first two bytes of RxData in the machine's byte order, and a reply
      // shorter than 2 bytes throws and yields false.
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

  public class xCmd_DeviceIntegraKeyBrdDel : CBaseMessage
  {
    public xCmd_DeviceIntegraKeyBrdDel()
      : base(2, (ushort)DalderioMessageId.CMD_DEVICE_INTEGRA_DEL_KEYBRDS)
    {
    }

    /// <summary>
    /// The (UInt16) cast keeps only the low 16 bits in an unchecked context, so 65537 would be sent
    /// as 1.
    /// </summary>
    public int Index { set { SetU16(0, (UInt16)value); } }

    /// <summary>
    /// This succeeds exactly when base.Parse does, because nothing is read from the reply here.
    /// </summary>
    public override bool Parse()
    {
      if (!base.Parse())
        return false;

      return true;
    }
  }

  public class xCmd_DeviceIntegraKeyBrdGet : CBaseMessage
  {
    UInt32 _KeyCode = 0;
    UInt16 _Type = 0;
    KeyBrdFlag _Flags = 0;
    /// <summary>
    /// Holds one entry per event byte at RxData offsets 10 to 25. The array is reused across Parse
    /// calls and is handed out as is by Event.
    /// </summary>
    KeyBrdEventType[] _Event = new KeyBrdEventType[16];
    string _Name = "";

    public xCmd_DeviceIntegraKeyBrdGet()
      : base(2, (ushort)DalderioMessageId.CMD_DEVICE_INTEGRA_READ_KEYBRD)
    {
    }

    public int Index { set { SetU16(0, (UInt16)value); } }

    public override bool Parse()
    {
      if (!base.Parse())
        return false;

      // Only the name is reset before decoding. If RxData is shorter than 34 bytes, the throw
      // returns false with the earlier numeric fields already overwritten and the later ones kept
      // from the previous reply.
      _Name = "";
      try
      {
        _KeyCode = BitConverter.ToUInt32(RxData, 2);
        _Type = BitConverter.ToUInt16(RxData, 6);
        // Flags and each event byte are cast without checking, so values outside the enums' named
        // members pass through unchanged.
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
        // Takes 8 bytes from offset 26 and trims NUL padding from both ends; bytes above 0x7F
        // decode as '?'.
        _Name = ascii.GetString(RxData, 26, 8).Trim(new char[] { '\0' });
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Reads back the 16-bit value at offset 0 through GetU16, the same slot that Index writes.
    /// </summary>
    public UInt16 DevIndex { get { return GetU16(0); } set { SetU16(0, value); } }
    public UInt32 KeyCode { get { return _KeyCode; } }
    public UInt16 Type { get { return _Type; } }
    /// <summary>
    /// Returns the position of value in Enum.GetValues, which is ordered by the underlying values,
    /// rather than the value itself. Undefined values and any exception give -1; for example, if
    /// the enum defined 0, 5 and 9, a value of 9 would give 2.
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
    /// Defined values come back as their enum member, and anything else maps to TYPE_ID_UNKNOWN.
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

  public class xCmd_DeviceIntegraKeyBrdSet : CBaseMessage
  {
    UInt16 _Type = 0;

    /// <summary>
    /// The 34 covers the fields written below: index at 0-1, keycode at 2-5, type at 6-7, flags at
    /// 8-9 and events at 10-25, which leaves 8 bytes from offset 26 for the name.
    /// </summary>
    public xCmd_DeviceIntegraKeyBrdSet()
       : base(34, (ushort)DalderioMessageId.CMD_DEVICE_INTEGRA_SAVE_KEYBRD)
    {
    }

    public int Index { set { SetU16(0, (UInt16)value); } }
    public UInt32 KeyCode { set { SetU32(2, (UInt32)value); } }
    /// <summary>
    /// This is the inverse of GetIndexByValue and picks the member at that position of
    /// Enum.GetValues. An index outside the list throws IndexOutOfRangeException, which is not
    /// caught here.
    /// </summary>
    public DeviceKeyBrdIdentifier GetTypeByIndex(int index)
    {
      DeviceKeyBrdIdentifier type;
      Array values = Enum.GetValues(typeof(DeviceKeyBrdIdentifier));
      type = (DeviceKeyBrdIdentifier)values.GetValue(index);
      return type;

    }
    /// <summary>
    /// Besides writing offset 6, the setter keeps the value in _Type.
    /// </summary>
    public UInt16 Type { set { _Type = value; SetU16(6, (UInt16)value); } }
    public KeyBrdFlag Flags { set { SetU16(8, (UInt16)value); } }
    /// <summary>
    /// Event1 through Event16 each write one byte, EventN at offset 9 + N, so Event16 lands at 25.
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
    /// The value is passed to SetSTR unpadded, unlike the remote Name, which pads to 8 NUL
    /// characters first.
    /// </summary>
    public string Name { set { SetSTR(26, value); } }
  }

  public class xCmd_DeviceIntegraRemoteNum : CBaseMessage
  {
    int _NumDevices = 0;

    public xCmd_DeviceIntegraRemoteNum()
      : base(0, (ushort)DalderioMessageId.CMD_DEVICE_INTEGRA_NUM_REMOTES)
    {
    }

    public override bool Parse()
    {
      if (!base.Parse())
        return false;

      // Uses the same 2-byte count at offset 0 as the keyboard count, and a shorter reply fails
      // the parse.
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

  public class xCmd_DeviceIntegraRemoteDel : CBaseMessage
  {
    public xCmd_DeviceIntegraRemoteDel()
      : base(2, (ushort)DalderioMessageId.CMD_DEVICE_INTEGRA_DEL_REMOTES)
    {
    }

    public int Index { set { SetU16(0, (UInt16)value); } }

    public override bool Parse()
    {
      if (!base.Parse())
        return false;

      return true;
    }
  }

  public class xCmd_DeviceIntegraRemoteGet : CBaseMessage
  {
    UInt32 _KeyCode = 0;
    UInt16 _Type = 0;
    UInt16 _Flags = 0;
    /// <summary>
    /// Holds four action bytes from RxData offsets 10 to 13. Flags for remotes stays a raw 16-bit
    /// value rather than an enum.
    /// </summary>
    RemoteButtonAction[] _Button = new RemoteButtonAction[4];
    string _Name = "";

    public xCmd_DeviceIntegraRemoteGet()
      : base(2, (ushort)DalderioMessageId.CMD_DEVICE_INTEGRA_READ_REMOTE)
    {
    }

    public int Index { set { SetU16(0, (UInt16)value); } }

    public override bool Parse()
    {
      if (!base.Parse())
        return false;

      _Name = "";
      try
      {
        _KeyCode = BitConverter.ToUInt32(RxData, 2);
        _Type = BitConverter.ToUInt16(RxData, 6);
        _Flags = BitConverter.ToUInt16(RxData, 8);
        _Button[0] = (RemoteButtonAction)RxData[10];
        _Button[1] = (RemoteButtonAction)RxData[11];
        _Button[2] = (RemoteButtonAction)RxData[12];
        _Button[3] = (RemoteButtonAction)RxData[13];
        ASCIIEncoding ascii = new ASCIIEncoding();
        // The 8-byte name ends at offset 21, so a reply needs at least 22 bytes; leading and
        // trailing NULs are trimmed.
        _Name = ascii.GetString(RxData, 14, 8).Trim(new char[] { '\0' });
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    public UInt16 DevIndex { get { return GetU16(0); } set { SetU16(0, value); } }
    public UInt32 KeyCode { get { return _KeyCode; } }
    public UInt16 Type { get { return _Type; } }
    /// <summary>
    /// Does the position lookup over DeviceRemoteIdentifier, returning -1 for undefined values.
    /// </summary>
    public int GetIndexByValue(ushort value)
    {
      try
      {
        DeviceRemoteIdentifier type = (DeviceRemoteIdentifier)value;
        if (Enum.IsDefined(typeof(DeviceRemoteIdentifier), type))
        {
          int ret = Array.IndexOf(Enum.GetValues(typeof(DeviceRemoteIdentifier)), type);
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
    public DeviceRemoteIdentifier GetTypeByValue(ushort value)
    {
      try
      {
        DeviceRemoteIdentifier type = (DeviceRemoteIdentifier)value;
        if (Enum.IsDefined(typeof(DeviceRemoteIdentifier), type))
        {
          return (DeviceRemoteIdentifier)value;
        }
        else
        {
          return DeviceRemoteIdentifier.TYPE_ID_UNKNOWN;
        }
      }
      catch
      {
        return DeviceRemoteIdentifier.TYPE_ID_UNKNOWN;
      }
    }
    public UInt16 Flags { get { return _Flags; } }
    public RemoteButtonAction[] Button { get { return _Button; } }
    public string Name { get { return _Name; } }
  }

  public class xCmd_DeviceIntegraRemoteSet : CBaseMessage
  {
    UInt16 _Type = 0;

    /// <summary>
    /// The 22 matches the last field: the name starts at 14 and is padded to 8 characters.
    /// </summary>
    public xCmd_DeviceIntegraRemoteSet()
       : base(22, (ushort)DalderioMessageId.CMD_DEVICE_INTEGRA_SAVE_REMOTE)
    {
    }

    public int Index { set { SetU16(0, (UInt16)value); } }

    public UInt32 KeyCode { set { SetU32(2, (UInt32)value); } }
    /// <summary>
    /// Throws for an index outside the Enum.GetValues list of DeviceRemoteIdentifier.
    /// </summary>
    public DeviceRemoteIdentifier GetTypeByIndex(int index)
    {
      DeviceRemoteIdentifier type;
      Array values = Enum.GetValues(typeof(DeviceRemoteIdentifier));
      type = (DeviceRemoteIdentifier)values.GetValue(index);
      return type;

    }
    public UInt16 Type { set { _Type = value; SetU16(6, (UInt16)value); } }
    public UInt16 Flags { set { SetU16(8, (UInt16)value); } }
    public RemoteButtonAction Button1 { set { SetU8(10, (byte)value); } }
    public RemoteButtonAction Button2 { set { SetU8(11, (byte)value); } }
    public RemoteButtonAction Button3 { set { SetU8(12, (byte)value); } }
    public RemoteButtonAction Button4 { set { SetU8(13, (byte)value); } }
    /// <summary>
    /// PadRight fills names shorter than 8 characters with NULs and leaves longer ones as they are.
    /// A null value throws before SetSTR is reached.
    /// </summary>
    public string Name { set { SetSTR(14, value.PadRight(8, '\0')); } }
  }
}
