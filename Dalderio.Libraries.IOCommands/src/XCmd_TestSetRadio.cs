/*
 * Sends one payload byte, 0 for OFF and 1 for ON. The same message id is used for both values.
 */
namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TestSetRadio : CBaseMessage
  {

    public enum SET_RADIO { OFF, ON };

    public XCmd_TestSetRadio()
      : base(1, DalderioMessageId.CMD_RADIO_OFF)
    {
    }

    public SET_RADIO OnOrOff
    {
      set { SetU8(0, (byte)value); }
    }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      return true;
    }

  }
}
