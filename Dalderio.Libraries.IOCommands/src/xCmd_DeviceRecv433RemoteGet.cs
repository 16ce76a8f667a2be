/*
 * Sends a 2-byte index through Index or DevIndex, which both write payload bytes 0 and 1. Parse
 * fills in the key, the type and four button actions from the reply.
 */
using System;

using Dalderio.Libraries.DBConfiguration;

namespace Dalderio.Libraries.IOCommands
{
  public class xCmd_DeviceRecv433RemoteGet : CBaseMessage
  {
    public xCmd_DeviceRecv433RemoteGet()
      : base(2, DalderioMessageId.CMD_DEVICE_RECV433_READ_REMOTE)
    {
    }


    UInt32 _KeyCode;
    UInt16 _Type;

    UInt16 _Flags;
    RemoteButtonAction[] _Button = new RemoteButtonAction[4];

    String _Name = "";

    public int Index
    {
      set
      {
        SetU16(0, (ushort)value);
      }
    }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      // Name is set to a fixed literal on every call, before the reply is decoded.
      _Name = "nocassio";
      try
      {
        _KeyCode = BitConverter.ToUInt32(RxData, 2);
        _Type = BitConverter.ToUInt16(RxData, 6);
        _Flags = BitConverter.ToUInt16(RxData, 8);
        // Each button takes one nibble of the flags word, lowest first. For example, 0x4321 gives
        // buttons 1, 2, 3 and 4.
        _Button[0] = (RemoteButtonAction)(_Flags & 0x000F);
        _Button[1] = (RemoteButtonAction)((_Flags & 0x00F0) >> 4);
        _Button[2] = (RemoteButtonAction)((_Flags & 0x0F00) >> 8);
        _Button[3] = (RemoteButtonAction)((_Flags & 0xF000) >> 12);
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    public UInt16 DevIndex
    {
      // The getter reads the outgoing request.
      get { return GetU16(0); }
      set { SetU16(0, value); }
    }

    public UInt32 KeyCode { get { return _KeyCode; } }

    public UInt16 Type { get { return _Type; } }

    public int GetIndexByValue(UInt16 value)
    {
      DeviceRemoteIdentifier drt = (DeviceRemoteIdentifier)value;
      try
      {
        if (Enum.IsDefined(typeof(DeviceRemoteIdentifier), drt))
        {
          // Returns the value's position in Enum.GetValues, which lists members in order of their
          // unsigned value. An undefined value gives -1.
          return Array.IndexOf(Enum.GetValues(typeof(DeviceRemoteIdentifier)), drt);
        }
        else
          return -1;
      }
      catch
      {
        return -1;
      }
    }

    public DeviceRemoteIdentifier GetTypeByValue(UInt16 value)
    {
      DeviceRemoteIdentifier drt = (DeviceRemoteIdentifier)value;
      try
      {
        if (Enum.IsDefined(typeof(DeviceRemoteIdentifier), drt))
        {
          // Any value that is not a defined member maps to UNSUPPORTED_REMOTE.
          return drt;
        }
        else
          return DeviceRemoteIdentifier.UNSUPPORTED_REMOTE;
      }
      catch
      {
        return DeviceRemoteIdentifier.UNSUPPORTED_REMOTE;
      }
    }


    /// <summary>
    /// The array is returned by reference, and each Parse overwrites it in place.
    /// </summary>
    public RemoteButtonAction[] Button { get { return _Button; } }

    public String Name { get { return _Name; } }

  }
}
