/*
 * Sends the test mode as a single raw payload byte. Only the base id and length checks apply to
 * the reply.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_SetTestMode : CBaseMessage
  {

    public XCmd_SetTestMode()
      : base(1, DalderioMessageId.CMD_TEST)
    {
    }

    public Byte Mode
    {
      set { SetU8(0, value); }
    }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      return true;
    }

  }
}
