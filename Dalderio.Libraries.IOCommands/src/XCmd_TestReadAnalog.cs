/*
 * Requests one analog value, choosing the channel byte at construction, and decodes reply bytes
 * 0–1 as a 16-bit value that is zeroed when the reply is too short.
 */
using System;
using Dalderio.Libraries.IOCommands;


namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TestReadAnalog : CBaseMessage
  {
    public XCmd_TestReadAnalog(ANALOG_CH channel)
      : base(1, DalderioMessageId.CMD_GET_ANALOG_VALUES)
    {
      SetU8(0, (byte)channel);
    }

    #region Define and Enum
    /// <summary>
    /// Values run 0–3, then jump to 5 for BF_RX, so BATTERIA is 6, F0 is 7 and ALL is 8; no member
    /// has value 4.
    /// </summary>
    public enum ANALOG_CH { S_N, DIRETTA, RIFLESSA, CAMPO, BF_RX = 5, BATTERIA, F0, ALL };

    UInt16 _Value;

    #endregion

    #region Public
    public UInt16 Value
    {
      get
      {
        return _Value;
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
        _Value = BitConverter.ToUInt16(RxData, 0);
      }
      catch (Exception e)
      {
        _Value = 0;
        return false;
      }
      return true;
    }
    #endregion
  }
}
