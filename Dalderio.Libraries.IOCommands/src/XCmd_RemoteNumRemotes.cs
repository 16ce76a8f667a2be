/*
 * Sends an empty payload. Parse reads the remote count from reply bytes 0 and 1 in the machine's
 * byte order, and any reply shorter than 2 bytes is reported as false.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_RemoteNumRemotes : CBaseMessage
  {

    public XCmd_RemoteNumRemotes()
      : base(0, DalderioMessageId.CMD_REMOTE_NUM_REMOTES)
    {
    }

    ushort _NumRemotes;

    public ushort NumRemotes { get { return _NumRemotes; } }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      try
      {
        _NumRemotes = BitConverter.ToUInt16(RxData, 0);
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }
  }
}
