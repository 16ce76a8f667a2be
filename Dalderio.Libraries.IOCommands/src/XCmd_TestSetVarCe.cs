/*
 * Sends a 3-byte payload: Value as a little-endian 16-bit number in bytes 0 and 1, and VarCe in
 * byte 2.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TestSetVarCe : CBaseMessage
  {

    public XCmd_TestSetVarCe()
      : base(3,DalderioMessageId.CMD_SET_VARCE)
    {
    }

    public UInt16 Value
    {
      set { SetU16(0, value); }
    }

    public Byte VarCe
    {
      set { SetU8(2, value); }
    }


    public override bool Parse()
    {
      if (!base.Parse()) return false;
      return true;
    }

  }
}
