/*
 * Builds a two-byte set-outputs request whose 16-bit Outputs value fills indices 0–1; the reply
 * counts as valid when base parsing succeeds.
 */
using System;
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_SetOutputs : CBaseMessage
  {
    public XCmd_SetOutputs()
      : base(2, DalderioMessageId.CMD_SET_OUTPUTS)
    {

    }

    #region Public
    public UInt16 Outputs
    {
      set { SetU16(0, value); }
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
