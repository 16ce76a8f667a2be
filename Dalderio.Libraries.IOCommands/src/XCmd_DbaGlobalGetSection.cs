/*
 * Requests a database section with a two-byte payload; the reply counts as valid whenever base
 * parsing succeeds.
 */
namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_DbaGlobalGetSection : CBaseMessage
  {
    public XCmd_DbaGlobalGetSection()
      : base(2, DalderioMessageId.CMD_READ_DATABASE_SECTION)
    {
    }

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }

      return true;
    }
  }
}
