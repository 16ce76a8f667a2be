/*
 * Builds a 14-byte radio setup request: TX frequency at 0–3, RX frequency at 4–7, power at 8, flag
 * at 9, note at 10–11 and tone at 12–13.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TxRxSetRadio : CBaseMessage
  {
    public XCmd_TxRxSetRadio()
      : base(14, DalderioMessageId.CMD_TXRX_SET_RADIO)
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

    public byte Flag
    {
      set
      {
        SetU8(9, value);
      }
    }

    /// <summary>
    /// Nota in Hz
    /// </summary>
    public decimal Note
    {
      set
      {
        // The decimal cast drops any fraction, so 1750.9 sends 1750, and values outside 0–65535
        // throw OverflowException; Tone behaves the same.
        SetU16(10, (UInt16)value);
      }
    }

    /// <summary>
    /// Tono in Hz
    /// </summary>
    public decimal Tone
    {
      set
      {
        SetU16(12, (UInt16)value);
      }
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
