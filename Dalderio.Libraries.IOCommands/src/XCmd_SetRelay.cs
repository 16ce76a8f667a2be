/*
 * Sends a one-byte payload, 1 to turn the relay on and 0 to turn it off. Only the base checks
 * apply to the reply.
 */
namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_SetRelay : CBaseMessage
  {

    public XCmd_SetRelay()
      : base(1, DalderioMessageId.CMD_SET_RELAY)
    {
    }

    public bool RelayON
    {
      set { SetU8(0, value == true ? (byte)1 : (byte)0); }
    }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      return true;
    }

  }

}
