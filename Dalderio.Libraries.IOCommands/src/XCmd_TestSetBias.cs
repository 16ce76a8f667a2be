/*
 * Builds a two-byte bias request; the 16-bit Bias value fills indices 0–1, and the reply is
 * accepted when base parsing succeeds.
 */
using System;
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TestSetBias : CBaseMessage
  {
    public XCmd_TestSetBias()
      : base(2, DalderioMessageId.CMD_SET_BIAS)
    {
    }

    #region Public
    public UInt16 Bias
    {
      set
      {
        SetU16(0, value);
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
