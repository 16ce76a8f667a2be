/*
 * Builds a five-byte frequency request: index 0 holds the selector, RX as 1 or TX as 2, and the
 * 32-bit value set through TxFreq fills indices 1–4 whichever side is chosen.
 */
using System;
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TestSetFreq : CBaseMessage
  {
    public XCmd_TestSetFreq()
      : base(5, DalderioMessageId.CMD_SET_FREQ)
    {
    }

    #region Define and Enum
    public enum SET_FREQ { RX = 1, TX = 2 };
    #endregion

    #region Public
    public SET_FREQ TxOrRx
    {
      set
      {
        SetU8(0, (byte)value);
      }
    }

    public UInt32 TxFreq
    {
      set
      {
        SetU32(1, value);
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
