/*
 * Builds a four-byte TX analyzer request from the Uhf, PRif and Level setters, then decodes 41
 * 16-bit power readings into one array that Pwr exposes directly and each Parse overwrites.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TxAnalyzer : CBaseMessage
  {
    public XCmd_TxAnalyzer()
      : base(4, DalderioMessageId.CMD_TX_ANALYZER)
    {

    }

    ushort[] _Pwr = new ushort[41];

    public bool Uhf
    {
      set
      {
        SetU8(0, (byte)(value ? 1 : 0));
      }
    }

    public bool PRif
    {
      set
      {
        SetU8(1, (byte)(value ? 1 : 0));
      }
    }

    public byte Level
    {
      set
      {
        SetU8(2, value);
      }
    }

    public ushort[] Pwr
    {
      get
      {
        return _Pwr;
      }
    }

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }

      try
      {
        // Readings start at reply offset 4, so the reply needs 86 bytes; Pwr[40] comes from bytes
        // 84–85, and a shorter reply zeroes the whole array.
        int j = 4;

        for (int i = 0; i < _Pwr.Length; i++)
        {
          _Pwr[i] = BitConverter.ToUInt16(RxData, j);
          j += 2;
        }
      }
      catch (Exception e)
      {
        for (int i = 0; i < _Pwr.Length; i++)
        {
          _Pwr[i] = 0;
        }
        return false;
      }
      return true;

    }
  }
}
