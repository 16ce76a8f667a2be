/*
 * Builds a two-byte radio activation request: Line goes to index 0 and Mode to index 1 as 1 for
 * true, 0 for false; the reply needs only base parsing.
 */
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_RadioActivate : CBaseMessage
  {
    public XCmd_RadioActivate()
      : base(2, DalderioMessageId.CMD_RADIO_ACTIVATE)
    {

    }

    #region Public
    public byte Line
    {
      set
      {
        SetU8(0, value);
      }
    }

    public bool Mode
    {
      set
      {
        SetU8(1, (byte)(value ? 1 : 0));
      }
    }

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
