/*
 * Sends a temperature-read request with an empty payload and decodes the reply's first two bytes
 * as an unsigned 16-bit temperature.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TestReadTemp : CBaseMessage
  {

    public XCmd_TestReadTemp()
      : base(0, DalderioMessageId.CMD_READ_TEMPERATURE)
    {
    }

    ushort _Temp;

    public ushort Temperature
    {
      get { return _Temp; }
    }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      try
      {
        _Temp = BitConverter.ToUInt16(RxData, 0);
      }
      catch (Exception)
      {
        // A reply too short for two bytes leaves Temperature at 0 and returns false.
        _Temp = 0;
        return false;
      }
      return true;
    }

  }
}
