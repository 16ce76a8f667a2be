/*
 * Builds a one-byte band selection request; Band writes its enum value at index 0, so UHF sends 0
 * and VHF sends 1, and the reply needs only base parsing.
 */
using System;
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TestSetBand : CBaseMessage
  {
    public XCmd_TestSetBand()
      : base(1, DalderioMessageId.CMD_SET_BAND)
    {
    }

    #region Define and Enum
    public enum SET_BAND { UHF = 0, VHF = 1 };
    #endregion

    #region Public
    public SET_BAND Band
    {
      set
      {
        SetU8(0, (byte)value);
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
