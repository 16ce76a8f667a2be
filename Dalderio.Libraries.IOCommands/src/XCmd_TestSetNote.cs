/*
 * Builds a seven-byte note and tone request: Note at indices 0–1, DevNote at 2, Tone at 3–4,
 * DevTone at 5, and the on/off switch at 6 as 0 or 1.
 */
using System;
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TestSetNote : CBaseMessage
  {
    public XCmd_TestSetNote()
      : base(7, DalderioMessageId.CMD_SET_NOTE)
    {
    }

    #region Define and Enum
    public enum SET_NOTE { OFF = 0, ON = 1 };
    #endregion

    #region Public
    public UInt16 Note
    {
      set
      {
        SetU16(0, value);
      }
    }

    public byte DevNote
    {
      set
      {
        SetU8(2, value);
      }
    }

    /// <summary>
    /// Tone begins at odd index 3 because DevNote takes a single byte.
    /// </summary>
    public UInt16 Tone
    {
      set
      {
        SetU16(3, value);
      }
    }

    public byte DevTone
    {
      set
      {
        SetU8(5, value);
      }
    }

    public SET_NOTE OnOrOff
    {
      set
      {
        SetU8(6, (byte)value);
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
