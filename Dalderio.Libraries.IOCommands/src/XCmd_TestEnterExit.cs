/*
 * Builds a one-byte test-mode request: setting Test writes 1 for true and 0 for false at index 0;
 * the reply needs only base parsing.
 */
using Dalderio.Libraries.IOCommands;


namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TestEnterExit : CBaseMessage
  {
    public XCmd_TestEnterExit()
      : base(1, DalderioMessageId.CMD_TEST)
    {
    }

    #region Public
    public bool Test
    { 
      set
      {
        SetU8(0, value ? (byte)1 : (byte)0);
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
