/*
 * Sends a 23-byte calibration payload, written little-endian through the base setters. The layout
 * is TxFreq at bytes 0 to 3, RxFreq at 4 to 7, TxWatt at 8, Bias at 9 and 10, Watt at 11 and 12,
 * DevN at 13, DevT at 14, then TarF0, VarC0, VarC1 and VarC2 as 16-bit values at 15, 17, 19 and
 * 21, ending exactly at byte 23.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_SaveCalibratingVal : CBaseMessage
  {

    public XCmd_SaveCalibratingVal()
      : base(23, DalderioMessageId.CMD_SAVE_CALIBRATING_VAL)
    {
    }

    public UInt32 TxFreq
    {
      set { SetU32(0, value); }
    }

    public UInt32 RxFreq
    {
      set { SetU32(4, value); }
    }

    public byte TxWatt
    {
      set { SetU8(8, value); }
    }

    public UInt16 Bias
    {
      set { SetU16(9, value); }
    }

    public UInt16 Watt
    {
      set { SetU16(11, value); }
    }

    public byte DevN
    {
      set { SetU8(13, value); }
    }

    public byte DevT
    {
      set { SetU8(14, value); }
    }

    public UInt16 TarF0
    {
      set { SetU16(15, value); }
    }

    public UInt16 VarC0
    {
      set { SetU16(17, value); }
    }

    public UInt16 VarC1
    {
      set { SetU16(19, value); }
    }

    public UInt16 VarC2
    {
      set { SetU16(21, value); }
    }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      return true;
    }

  }
}
