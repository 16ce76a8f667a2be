/*
 * Sends the index as a 2-byte payload. The int is cast to ushort, so only its low 16 bits are
 * sent.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class xCmd_DeviceRecv433RemoteDel : CBaseMessage
  {

    public xCmd_DeviceRecv433RemoteDel()
      : base(2, DalderioMessageId.CMD_DEVICE_RECV433_DEL_REMOTES)
    {
    }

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
      return true;
    }

  }
}
