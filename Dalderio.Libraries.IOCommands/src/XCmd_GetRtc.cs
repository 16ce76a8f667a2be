/*
 * Reads the device clock with an empty request and decodes an eight-byte reply laid out as hour,
 * minute, second, day, month, a 16-bit year at bytes 5–6, and day of week at byte 7.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_GetRtc : CBaseMessage
  {
    UInt16 _Year;
    byte _Month;
    byte _Day;
    byte _Hour;
    byte _Minute;
    byte _Second;
    byte _DayOfWeek;

    public XCmd_GetRtc()
      : base(0, DalderioMessageId.CMD_GET_RTC)
    {

    }

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }
      // A reply as long as the request is rejected before any field changes.
      if (TxDataBuffer.Length == RxDataBuffer.Length)
      {
        return false;
      }
      try
      {
        _Hour = RxData[0];
        _Minute = RxData[1];
        _Second = RxData[2];

        _Day = RxData[3];
        _Month = RxData[4];
        // The year arrives as a full 16-bit value in host byte order, not as an offset from 2000
        // as in the flash-save timestamps.
        _Year = BitConverter.ToUInt16(RxData, 5);
        _DayOfWeek = RxData[7];
      }
      catch (Exception e)
      {
        return false;
      }
      return true;
    }

    public UInt16 Year
    {
      get
      {
        return _Year;
      }
    }

    public byte Month
    {
      get
      {
        return _Month;
      }
    }

    public byte Day
    {
      get
      {
        return _Day;
      }
    }

    public byte Hour
    {
      get
      {
        return _Hour;
      }
    }

    public byte Minute
    {
      get
      {
        return _Minute;
      }
    }

    public byte Second
    {
      get
      {
        return _Second;
      }
    }

    public byte DayOfWeek
    {
      get
      {
        return _DayOfWeek;
      }
    }
  }
}
