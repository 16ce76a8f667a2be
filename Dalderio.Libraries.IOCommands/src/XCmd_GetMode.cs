/*
 * Requests the working mode with an empty payload and decodes a ten-byte reply: log flags at bytes
 * 0–3, debug flags at 4–7, mode at 8 and radio mode at 9.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_GetMode : CBaseMessage
  {
    UInt32 _SysLogFlags;
    UInt32 _SysDebugFlags;
    WORK_MODE _Mode;
    /// <summary>
    /// Radio stays TX/RX until a reply long enough to reach byte 9 is parsed.
    /// </summary>
    WORK_RADIO_MODE _Radio = WORK_RADIO_MODE.DALDERIO_RADIO_TX_RX;

    public XCmd_GetMode()
      : base(0, DalderioMessageId.CMD_GET_MODE)
    {
    }

    #region Public
    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }
      // A nine-byte reply sets both flag words and Mode, then throws on byte 9, so Parse returns
      // false.
      try
      {
        _SysLogFlags = BitConverter.ToUInt32(RxData, 0);
        _SysDebugFlags = BitConverter.ToUInt32(RxData, 4);
        _Mode = (WORK_MODE)(RxData[8]);
        _Radio = (WORK_RADIO_MODE)(RxData[9]);
      }
      catch (Exception e)
      {
        return false;
      }

      return true;
    }

    public UInt32 SysLogFlags
    {
      get { return _SysLogFlags; }
    }
    public UInt32 SysDebugFlags
    {
      get { return _SysDebugFlags; }
    }
    public WORK_MODE Mode
    {
      get { return _Mode; }
    }
    public WORK_RADIO_MODE Radio
    {
      get { return _Radio; }
    }
    #endregion
  }
}
