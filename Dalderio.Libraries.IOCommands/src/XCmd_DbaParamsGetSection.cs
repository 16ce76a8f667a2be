/*
 * Sends a 2-byte payload that this class leaves at zero. Only the base id and length checks are
 * applied to the reply.
 */
namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_DbaParamsGetSection : CBaseMessage
  {

    public XCmd_DbaParamsGetSection()
      : base(2, DalderioMessageId.CMD_READ_RADIO_PARAMS)
    {
    }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      return true;
    }

  }
}
