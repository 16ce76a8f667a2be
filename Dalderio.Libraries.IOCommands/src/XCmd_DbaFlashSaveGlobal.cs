/*
 * Builds a 6-byte payload from the current local date and time, in the order day, month, year
 * minus 2000, hour, minute and second. The reply only needs to pass the base id and length checks.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_DbaFlashSaveGlobal : CBaseMessage
  {

    public XCmd_DbaFlashSaveGlobal()
      : base(6, DalderioMessageId.CMD_FLASH_SAVE_DATABASE)
    {
      DateTime dt = DateTime.Now;
      SetU8(0, (byte)(dt.Day));
      SetU8(1, (byte)(dt.Month));
      SetU8(2, (byte)(dt.Year - 2000));
      SetU8(3, (byte)(dt.Hour));
      SetU8(4, (byte)(dt.Minute));
      SetU8(5, (byte)(dt.Second));
    }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      return true;
    }

  }
}
