/*
 * Builds a save-parameters request whose six payload indices hold the local time as day, month,
 * year minus 2000, hour, minute and second; the year byte suits years 2000 to 2255 only.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_DbaFlashSaveParams : CBaseMessage
  {
    public XCmd_DbaFlashSaveParams()
      : base(6, DalderioMessageId.CMD_FLASH_SAVE_PARAMS)
    {
      DateTime time = DateTime.Now;
      SetU8(0, (byte)time.Day);
      SetU8(1, (byte)time.Month);
      SetU8(2, (byte)(time.Year - 2000));
      SetU8(3, (byte)time.Hour);
      SetU8(4, (byte)time.Minute);
      SetU8(5, (byte)time.Second);
    }

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;

      }

      return true;
    }
  }
}
