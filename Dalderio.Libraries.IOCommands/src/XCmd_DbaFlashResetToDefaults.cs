/*
 * Builds a reset-to-defaults request whose nine payload indices hold a six-byte local timestamp
 * (day, month, year minus 2000, hour, minute, second) followed by three boolean selectors, all
 * false until set.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_DbaFlashResetToDefaults : CBaseMessage
  {
    public XCmd_DbaFlashResetToDefaults()
      : base(9, DalderioMessageId.CMD_FLASH_SAVE_DEFAULTS)
    {
      DateTime time = DateTime.Now;
      SetU8(0, (byte)time.Day);
      SetU8(1, (byte)time.Month);
      // The byte cast keeps the year correct only for years 2000 through 2255.
      SetU8(2, (byte)(time.Year - 2000));
      SetU8(3, (byte)time.Hour);
      SetU8(4, (byte)time.Minute);
      SetU8(5, (byte)time.Second);

      ResetDatabase = false;
      ResetFactory = false;
      ResetParams = false;
    }

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }

      return true;
    }

    #region public
    public bool ResetDatabase
    {
      set { SetBOOL(6, value); }
    }

    public bool ResetFactory
    {
      set { SetBOOL(7, value); }
    }

    public bool ResetParams
    {
      set { SetBOOL(8, value); }
    }
    #endregion
  }
}
