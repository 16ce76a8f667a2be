/*
 * Sends four payload bytes: channel, find-max flag, RSSI-check flag and sample count. Parse reads
 * Varce from reply bytes 4 and 5 in the machine's byte order.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_FindVarCEMinMax : CBaseMessage
  {

    public XCmd_FindVarCEMinMax()
      : base(4, DalderioMessageId.CMD_TEST_SD)
    {
      Varce = 0;
    }

    public byte Channel
    {
      set
      {
        SetU8(0, value);
      }
    }

    public bool FindMax
    {
      set
      {
        SetU8(1, (byte)(value == true ? 1 : 0));
      }
    }

    public bool CheckRssi
    {
      set
      {
        SetU8(2, (byte)(value == true ? 1 : 0));
      }
    }

    public byte Samples
    {
      set
      {
        SetU8(3, value);
      }
    }

    public UInt16 Varce;
    public override bool Parse()
    {
      if (!base.Parse()) return false;
      try
      {
        Varce = BitConverter.ToUInt16(RxData, 4);
      }
      catch
      {
        // Varce is reset so a failed reply never leaves the value from an earlier exchange.
        Varce = 0;
        return false;
      }
      return true;
    }

  }

}
