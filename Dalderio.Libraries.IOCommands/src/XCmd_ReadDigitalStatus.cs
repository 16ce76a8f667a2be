/*
 * Requests digital status with an empty payload and decodes an 11-byte reply: five 16-bit words in
 * host byte order at offsets 0, 2, 4, 6 and 8, then one flags byte at 10.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_ReadDigitalStatus : CBaseMessage
  {
    ushort _PolarityInputs;
    ushort _LogicalInputs;
    ushort _VirtualInputsMask;
    ushort _OutputsState;
    ushort _OutputsPolarity;
    byte _Flags;

    public XCmd_ReadDigitalStatus()
      : base(0, DalderioMessageId.CMD_READ_DIGITAL_STATUS)
    {

    }



    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }
      // A reply under 11 bytes throws mid-way, leaving earlier fields updated, and Parse returns
      // false.
      try
      {
        // Order matters: input polarity, logical inputs, virtual input mask, output state, output
        // polarity; swapping two reads would mislabel both words without any error.
        _PolarityInputs = BitConverter.ToUInt16(RxData, 0);
        _LogicalInputs = BitConverter.ToUInt16(RxData, 2);
        _VirtualInputsMask = BitConverter.ToUInt16(RxData, 4);
        _OutputsState = BitConverter.ToUInt16(RxData, 6);
        _OutputsPolarity = BitConverter.ToUInt16(RxData, 8);
        _Flags = RxData[10];
      }
      catch (Exception e)
      {
        return false;
      }
      return true;
    }

    public UInt16 PolarityInputs
    {
      get
      {
        return _PolarityInputs;
      }
    }

    public UInt16 LogicalInputs
    {
      get
      {
        return _LogicalInputs;
      }
    }

    public UInt16 VirtualInputsMask
    {
      get
      {
        return _VirtualInputsMask;
      }
    }

    public UInt16 OutputsState
    {
      get
      {
        return _OutputsState;
      }
    }

    public UInt16 OutputsPolarity
    {
      get
      {
        return _OutputsPolarity;
      }
    }

    public Byte Flags
    {
      get
      {
        return _Flags;
      }
    }
  }
}
