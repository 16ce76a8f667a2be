/*
 * Sends the remote number as a 2-byte little-endian payload. Parse takes the 32-bit key from reply
 * bytes 2 to 5.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_RemoteReadRemote : CBaseMessage
  {

    public XCmd_RemoteReadRemote()
      : base(2, DalderioMessageId.CMD_REMOTE_READ_REMOTE)
    {
    }

    UInt32 _RemoteKey;

    public ushort RemoteNum
    {
      // The getter reads back the outgoing request, not the reply.
      get { return GetU16(0); }
      set { SetU16(0, value); }
    }

    public UInt32 RemoteKey { get { return _RemoteKey; } }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      try
      {
        _RemoteKey = BitConverter.ToUInt32(RxData, 2);
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }
  }
}
