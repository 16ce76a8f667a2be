/*
 * Requests analog status with an empty payload and decodes an eight-byte reply as four 16-bit
 * levels in host byte order: battery, temperature, live quality and last quality, at offsets 0, 2,
 * 4 and 6.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_ReadAnalogStatus : CBaseMessage
  {
    UInt16 _BatteryLevel;
    UInt16 _TempLevel;
    UInt16 _LiveQualityLevel;
    UInt16 _LastQualityLevel;

    public XCmd_ReadAnalogStatus()
      : base(0, DalderioMessageId.CMD_READ_ANALOGS_STATUS)
    {

    }

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }
      // If the reply is too short the read throws, earlier levels keep their new values, later
      // ones keep old ones, and Parse returns false.
      try
      {
        _BatteryLevel = BitConverter.ToUInt16(RxData, 0);
        _TempLevel = BitConverter.ToUInt16(RxData, 2);
        _LiveQualityLevel = BitConverter.ToUInt16(RxData, 4);
        _LastQualityLevel = BitConverter.ToUInt16(RxData, 6);
      }
      catch (Exception e)
      {
        return false;
      }
      return true;
    }

    public UInt16 BatteryLevel
    {
      get
      {
        return _BatteryLevel;
      }
    }

    public UInt16 TempLevel
    {
      get
      {
        return _TempLevel;
      }
    }

    public UInt16 LiveQualityLevel
    {
      get
      {
        return _LiveQualityLevel;
      }
    }

    public UInt16 LastQualityLevel
    {
      get
      {
        return _LastQualityLevel;
      }
    }
  }
}
