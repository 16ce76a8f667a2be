using System;

using Dalderio.Libraries.DBConfiguration;

namespace Dalderio.Libraries.IOCommands
{
  /// <summary>
  /// Sends an 18-byte payload: the index at bytes 0 and 1, the key at 2 to 5, the type at 6 and 7,
  /// the packed button flags at 8 and 9, and the name at 10 to 17.
  /// </summary>
  public class xCmd_DeviceRecv433RemoteSet : CBaseMessage
  {
    public xCmd_DeviceRecv433RemoteSet()
      : base(18, DalderioMessageId.CMD_DEVICE_RECV433_SAVE_REMOTE)
    {
    }

    public int Index
    {
      set
      {
        SetU16(0, (ushort)value);
      }
    }

    public UInt32 KeyCode
    {
      set
      {
        SetU32(2, value);
      }
    }

    public DeviceRemoteIdentifier GetTypeByIndex(int index)
    {
      Array a = Enum.GetValues(typeof(DeviceRemoteIdentifier));
      // This is the reverse of the index lookup in the read command. An index outside the enum's
      // members makes GetValue throw.
      return (DeviceRemoteIdentifier)a.GetValue(index);
    }

    UInt16 _Type;

    public UInt16 Type
    {
      set
      {
        _Type = value;
        SetU16(6, value);
      }
    }

    /// <summary>
    /// This is the local copy that every button setter edits. It starts at 0, so buttons never set
    /// are sent as action 0.
    /// </summary>
    UInt16 _Flags;

    UInt16 Flags
    {
      set
      {
        SetU16(8, value);
      }
    }

    public RemoteButtonAction Button1
    {
      set
      {
        // Only this button's nibble is cleared before the action's low 4 bits are merged in. For
        // example, setting Button1 to 3 and then Button2 to 5 gives 0x0053.
        _Flags &= 0xFFF0;
        _Flags |= (UInt16)((int)value & 0x0F);
        Flags = _Flags;
      }
    }
    public RemoteButtonAction Button2
    {
      set
      {
        _Flags &= 0xFF0F;
        _Flags |= (UInt16)(((int)value & 0x0F) << 4);
        Flags = _Flags;
      }
    }
    public RemoteButtonAction Button3
    {
      set
      {
        _Flags &= 0xF0FF;
        _Flags |= (UInt16)(((int)value & 0x0F) << 8);
        Flags = _Flags;
      }
    }
    public RemoteButtonAction Button4
    {
      set
      {
        _Flags &= 0x0FFF;
        _Flags |= (UInt16)(((int)value & 0x0F) << 12);
        Flags = _Flags;
      }
    }

    /// <summary>
    /// A null name throws, because PadRight is called on it.
    /// </summary>
    public String Name
    {
      set
      {
        // Names shorter than 8 are padded with NULs; a longer name is cut to 8.
        SetSTR(10, value.PadRight(8, '\0').Substring(0, 8));
      }
    }

  }

}
