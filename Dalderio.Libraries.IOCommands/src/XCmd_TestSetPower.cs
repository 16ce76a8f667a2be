/*
 * Builds a two-byte power level request; the 16-bit Level fills indices 0–1, and the reply is
 * accepted when base parsing succeeds.
 */
using System;
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TestSetPower : CBaseMessage
  {
    public XCmd_TestSetPower()
      : base(2, DalderioMessageId.CMD_SET_POWER_LEVEL)
    {
    }

    #region Public
    public UInt16 Level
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
