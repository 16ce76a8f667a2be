/*
 * Sends an empty payload, so the frame is just the id, a zero length byte and the CRC.
 */
namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_SysLogErase : CBaseMessage
  {

    public XCmd_SysLogErase()
      : base(0, DalderioMessageId.CMD_SYSLOG_ERASE)
    {
    }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      return true;
    }

  }
}
