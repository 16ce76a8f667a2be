/*
 * Sends TX and RX frequencies and a power value, then decodes calibration figures from the reply
 * into public fields, starting past the first nine reply bytes.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_ReadCalibratingVal : CBaseMessage
  {
    public UInt16 Bias;
    public UInt16 Watt;
    public byte DevT;
    public byte DevN;
    public UInt16 TarF0;
    public UInt16 VarC0;
    public UInt16 VarC1;
    public UInt16 VarC2;

    public XCmd_ReadCalibratingVal()
      : base(9, DalderioMessageId.CMD_READ_CALIBRATING_VAL)
    {

    }

    public UInt32 TxFreq
    {
      set
      {
        SetU32(0, value);
      }
    }

    public UInt32 RxFreq
    {
      set
      {
        SetU32(4, value);
      }
    }

    /// <summary>
    /// Potenza in W
    /// </summary>
    public byte TxWatt
    {
      set
      {
        SetU8(8, value);
      }
    }

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }

      // Decoding skips the first nine reply bytes, the same count as the request payload; fields
      // follow as Bias, Watt, DevN, DevT, TarF0, VarC0–VarC2, so the reply needs 23 bytes, e.g.
      // Bias at 9–10, DevN at 13, VarC2 at 21–22.
      int offset = 9;
      try
      {
        Bias = BitConverter.ToUInt16(RxData, offset);
        offset += sizeof(UInt16);

        Watt = BitConverter.ToUInt16(RxData, offset);
        offset += sizeof(UInt16);

        DevN = RxData[offset];
        offset++;
        DevT = RxData[offset];
        offset++;

        TarF0 = BitConverter.ToUInt16(RxData, offset);
        offset += sizeof(UInt16);
        VarC0 = BitConverter.ToUInt16(RxData, offset);
        offset += sizeof(UInt16);
        VarC1 = BitConverter.ToUInt16(RxData, offset);
        offset += sizeof(UInt16);
        VarC2 = BitConverter.ToUInt16(RxData, offset);
        offset += sizeof(UInt16);
      }
      catch
      {
        // Any short reply zeroes every field, so callers never see a partial set, and Parse
        // returns false.
        Bias = 0;
        Watt = 0;
        DevN = 0;
        DevT = 0;
        TarF0 = 0;
        VarC0 = 0;
        VarC1 = 0;
        VarC2 = 0;

        return false;
      }

      return true;
    }
  }
}
