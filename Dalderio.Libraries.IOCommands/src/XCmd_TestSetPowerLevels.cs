/*
 * Builds a 26-byte power-level request: Freq writes a 32-bit frequency at offset 0 and Level
 * writes 16-bit levels after it, while Parse only applies the base check.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TestSetPowerLevels : CBaseMessage
  {

    /// <summary>
    /// 26 bytes: a 4-byte frequency and eleven 16-bit levels from offset 4.
    /// </summary>
    public XCmd_TestSetPowerLevels()
      : base(26, DalderioMessageId.CMD_SET_POWER_LEVELS)
    {
    }

    public UInt32 Freq
    {
      set { SetU32(0, value); }
    }

    ushort[] _Levels = new ushort[11];

    public UInt16[] Level
    {
      get { return _Levels; }
      set
      {
        _Levels = value;
        // Level i goes to offset 4 + 2i, so with eleven levels the last one fills bytes 24 and 25.
        for (int i = 0; i < _Levels.Length; i++)
        {
          SetU16(4 + i * 2, _Levels[i]);
        }
      }
    }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      return true;
    }
  }
}
