/*
 * Sends an 11-byte payload: the field selector at byte 0, then SysLogFlags at bytes 1 to 4,
 * SysDebugFlags at 5 to 8, Mode at 9 and Radio at 10.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_SetMode : CBaseMessage
  {

    public enum SetModeField { All, Log, Dbg, Work };

    public XCmd_SetMode(SetModeField Field)
      : base(11, DalderioMessageId.CMD_SET_MODE)
    {
      // The selector is sent as the enum's position, so All is 0, Log 1, Dbg 2 and Work 3.
      SetU8(0, (byte)Field);
    }

    public UInt32 SysLogFlags
    {
      set { SetU32(1, value); }
    }

    public UInt32 SysDebugFlags
    {
      set { SetU32(5, value); }
    }

    public WORK_MODE Mode
    {
      set { SetU8(9, (byte)value); }
    }

    public WORK_RADIO_MODE Radio
    {
      set { SetU8(10, (byte)value); }
    }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      return true;
    }

  }

}
