/*
 * Sends the spontaneous-inputs command with an empty payload; no reply fields are decoded, and the
 * reply is accepted whenever base parsing succeeds.
 */
namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_SendSpontaneous : CBaseMessage
  {
    public XCmd_SendSpontaneous()
      : base(0, DalderioMessageId.CMD_INPUTS_SPONT)
    {
      // Inizializza in automatico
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
