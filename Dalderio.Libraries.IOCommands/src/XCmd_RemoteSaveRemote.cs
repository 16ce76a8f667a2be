/*
 * Builds a six-byte save-remote request: RemoteNum occupies indices 0–1 and the 32-bit RemoteKey
 * indices 2–5; the reply is accepted when base parsing succeeds.
 */
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_RemoteSaveRemote : CBaseMessage
  {
    public XCmd_RemoteSaveRemote()
      : base(6, DalderioMessageId.CMD_REMOTE_SAVE_REMOTE)
    {
    }

    #region Public
    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }

      return true;
    }
    public ushort RemoteNum
    {
      set
      {
        SetU16(0, value);
      }
    }
    public uint RemoteKey
    {
      set
      {
        SetU32(2, value);
      }
    }

    #endregion
  }
}
