/*
 * Builds a two-byte TarF0 request; the 16-bit TarF0 value fills indices 0–1, and the reply is
 * accepted when base parsing succeeds.
 */
using System;
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TestSetTarF0 : CBaseMessage
  {
    public XCmd_TestSetTarF0()
      : base(2, DalderioMessageId.CMD_SET_TAR_F0)
    {
    }

    #region Public
    public UInt16 TarF0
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
