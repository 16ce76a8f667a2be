/*
 * Sends the syslog resume command with an empty payload; no reply data is decoded beyond the base
 * checks.
 */
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_SysLogResume : CBaseMessage
  {
    public XCmd_SysLogResume()
      : base(0, DalderioMessageId.CMD_SYSLOG_RESUME)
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
    #endregion
  }
}
