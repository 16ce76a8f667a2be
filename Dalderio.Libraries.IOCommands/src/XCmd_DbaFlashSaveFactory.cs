/*
 * Builds a save-factory-data request carrying only the local timestamp at indices 0–5 as day,
 * month, year minus 2000, hour, minute and second; the reply is accepted when base parsing
 * succeeds.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_DbaFlashSaveFactory : CBaseMessage
  {
    public XCmd_DbaFlashSaveFactory()
      : base(6, DalderioMessageId.CMD_FLASH_SAVE_FACTORY)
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
