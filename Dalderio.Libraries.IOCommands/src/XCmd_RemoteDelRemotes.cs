/*
 * Builds a two-byte request to delete remotes; RemoteKey fills indices 0–1, and the reply is
 * accepted whenever base parsing succeeds.
 */
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_RemoteDelRemotes : CBaseMessage
  {
    public XCmd_RemoteDelRemotes()
      : base(2, DalderioMessageId.CMD_REMOTE_DEL_REMOTES)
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
    public ushort RemoteKey
    {
      set
      {
        SetU16(0, value);
      }
    }

    #endregion
  }
}
