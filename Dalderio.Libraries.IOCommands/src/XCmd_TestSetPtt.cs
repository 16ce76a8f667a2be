/*
 * Builds a one-byte PTT request; OnOrOff writes 1 for ON and 0 for OFF at index 0, and the reply
 * needs only base parsing.
 */
using System;
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TestSetPtt : CBaseMessage
  {
    public XCmd_TestSetPtt()
      : base(1, DalderioMessageId.CMD_SET_PTT)
    {
    }

    #region Define and Enum
    public enum SET_PTT { OFF = 0, ON = 1 };
    #endregion

    #region Public
    public SET_PTT OnOrOff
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
