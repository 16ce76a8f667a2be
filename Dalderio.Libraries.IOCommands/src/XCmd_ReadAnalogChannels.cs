/*
 * Requests analog channel readings with an empty payload and decodes a 16-byte reply into eight
 * consecutive 16-bit values in host byte order; the getters return whatever the last Parse stored.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_ReadAnalogChannels : CBaseMessage
  {
    ushort _Channel0;
    ushort _Channel1;
    ushort _Channel2;
    ushort _Channel3;
    /// <summary>
    /// No channel 4 is read: Channel5 follows Channel3 directly at reply offset 8, so offsets are
    /// twice the field position, not twice the channel number.
    /// </summary>
    ushort _Channel5;
    ushort _Channel6;
    ushort _Channel7;
    ushort _Temperature;

    public XCmd_ReadAnalogChannels()
      : base(0, DalderioMessageId.CMD_READ_ANALOG_CHANNELS)
    {

    }

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }
      // A reply shorter than 16 bytes throws part way through; fields decoded before the failure
      // keep their new values and Parse returns false.
      try
      {
        _Channel0 = BitConverter.ToUInt16(RxData, 0);
        _Channel1 = BitConverter.ToUInt16(RxData, 2);
        _Channel2 = BitConverter.ToUInt16(RxData, 4);
        _Channel3 = BitConverter.ToUInt16(RxData, 6);
        _Channel5 = BitConverter.ToUInt16(RxData, 8);
        _Channel6 = BitConverter.ToUInt16(RxData, 10);
        _Channel7 = BitConverter.ToUInt16(RxData, 12);
        _Temperature = BitConverter.ToUInt16(RxData, 14);
      }
      catch (Exception e)
      {
        return false;
      }
      return true;
    }

    public UInt16 Channel0
    {
      get
      {
        return _Channel0;
      }
    }

    public UInt16 Channel1
    {
      get
      {
        return _Channel1;
      }
    }

    public UInt16 Channel2
    {
      get
      {
        return _Channel2;
      }
    }

    public UInt16 Channel3
    {
      get
      {
        return _Channel3;
      }
    }

    public UInt16 Channel5
    {
      get
      {
        return _Channel5;
      }
    }

    public UInt16 Channel6
    {
      get
      {
        return _Channel6;
      }
    }

    public UInt16 Channel7
    {
      get
      {
        return _Channel7;
      }
    }

    public UInt16 Temperature
    {
      get
      {
        return _Temperature;
      }
    }
  }
}
