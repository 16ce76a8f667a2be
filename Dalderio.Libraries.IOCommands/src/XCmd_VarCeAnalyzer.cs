/*
 * Sends a 7-byte payload: channel, RSSI flag, a 16-bit start value at bytes 2 and 3, then point
 * count, increment and sample count. Parse reads one 16-bit word per point from the reply.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_VarCeAnalyzer : CBaseMessage
  {
    public XCmd_VarCeAnalyzer()
      : base(7, DalderioMessageId.CMD_VARCE_ANALYZER)
    {
    }

    public byte VarCeChannel
    {
      set { SetU8(0, value); }
    }

    public bool ReadRssi
    {
      set { SetU8(1, (byte)(value == true ? 1 : 0)); }
    }

    public UInt16 VarCeStart
    {
      set { SetU16(2, value); }
    }

    /// <summary>
    /// Defaults to 100, the size of the data array; Parse reads that many words, and more points
    /// make the array grow.
    /// </summary>
    byte _Points = 100;
    public byte VarCePoints
    {
      set
      {
        _Points = value;
        // The array grows when more points are requested but never shrinks. Entries past the
        // current count keep values from earlier replies.
        if (_Data.Length < value) _Data = new UInt16[value];
        SetU8(4, value);
      }
    }

    public byte VarCeIncrement
    {
      set { SetU8(5, value); }
    }

    public byte AnalogSamples
    {
      set { SetU8(6, value); }
    }


    UInt16[] _Data = new UInt16[100];

    public UInt16 Data(int offset)
    {
      return _Data[offset];
    }


    public override bool Parse()
    {
      if (!base.Parse()) return false;
      try
      {
        for (int i = 0; i < _Points; i++)
        {
          // The words start at reply byte 8, so 100 points need 208 bytes of RxData. A shorter
          // reply throws and is reported as false.
          _Data[i] = BitConverter.ToUInt16(RxData, 8 + i * 2);
        }
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

  }
}
