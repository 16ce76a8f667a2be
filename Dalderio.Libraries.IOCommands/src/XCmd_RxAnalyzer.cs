/*
 * Sends an 8-byte payload: start frequency in bytes 0 to 3, then band, channel count, frequency
 * step and reads per channel.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_RxAnalyzer : CBaseMessage
  {

    public XCmd_RxAnalyzer()
      : base(8, DalderioMessageId.CMD_RX_ANALYZER)
    {
    }

    public UInt32 StartFrequency
    {
      set { SetU32(0, value); }
    }

    public byte Band
    {
      set { SetU8(4, value); }
    }

    /// <summary>
    /// This copy of the channel count tells Parse how many RSSI bytes to read. It stays at 100
    /// unless Channels is set.
    /// </summary>
    byte _Channels = 100;
    public byte Channels
    {
      set
      {
        _Channels = value;
        SetU8(5, value);
      }
    }

    public byte DeltaFrequency
    {
      set { SetU8(6, value); }
    }

    public byte ReadsPerChannel
    {
      set { SetU8(7, value); }
    }

    byte[] _Rssi = new byte[100];

    /// <summary>
    /// The channel index is not checked against the array, which holds 100 entries.
    /// </summary>
    public byte Rssi(int ch)
    {
      return _Rssi[ch];
    }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      try
      {
        for (int i = 0; i < _Channels; i++)
        {
          // This reads the raw frame, so index 10 is payload byte 8. A count above 100 runs past
          // _Rssi and throws, which is reported as false.
          _Rssi[i] = RxDataBuffer[10 + i];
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
