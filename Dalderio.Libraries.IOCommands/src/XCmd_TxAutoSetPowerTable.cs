/*
 * Sends the transmit frequency in payload bytes 0 to 3 and a save flag in byte 4. Parse then reads
 * three tables of 11 words each from the reply.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TxAutoSetPowerTable : CBaseMessage
  {

    public XCmd_TxAutoSetPowerTable()
      : base(5, DalderioMessageId.CMD_AUTOSET_POWER_TABLES)
    {
    }

    ushort[] _PowD = new ushort[11];
    ushort[] _PowR = new ushort[11];
    ushort[] _Watt = new ushort[11];

    public UInt32 TxFreq
    {
      set { SetU32(0, value); }
    }

    public Boolean Save
    {
      set { SetU8(4, (byte)(value == true ? 1 : 0)); }
    }

    public UInt16[] PowD
    {
      get { return _PowD; }
    }

    public UInt16[] PowR
    {
      get { return _PowR; }
    }

    public UInt16[] Watt
    {
      get { return _Watt; }
    }


    public override bool Parse()
    {
      if (!base.Parse()) return false;

      try
      {
        // The tables are read in this order: PowD from bytes 5 to 26, PowR from 27 to 48 and Watt
        // from 49 to 70. The reply therefore needs at least 71 bytes of RxData.
        int offset = 5;
        for (int i = 0; i < _PowD.Length; i++)
        {
          _PowD[i] = BitConverter.ToUInt16(RxData, offset); offset += 2;
        }

        for (int i = 0; i < _PowD.Length; i++)
        {
          _PowR[i] = BitConverter.ToUInt16(RxData, offset); offset += 2;
        }

        for (int i = 0; i < _Watt.Length; i++)
        {
          _Watt[i] = BitConverter.ToUInt16(RxData, offset); offset += 2;
        }
      }
      catch (Exception)
      {
        // A failure zeroes all three tables. The arrays are handed out by reference, so callers
        // holding them see the zeros too.
        for (int i = 0; i < _PowD.Length; i++)
        {
          _PowD[i] = _PowR[i] = _Watt[i] = 0;
        }
        return false;
      }
      return true;
    }

  }
}
