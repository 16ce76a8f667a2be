/*
 * Builds a 17-byte modem pattern request: a length byte at index 0 followed by up to 16 pattern
 * bytes from index 1.
 */
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_TxSetModemPattern : CBaseMessage
  {
    public XCmd_TxSetModemPattern()
      : base(17, DalderioMessageId.CMD_TX_SET_MODEM_PATTERN)
    {
    }

    #region Public
    public byte TxPatternLength
    {
      set
      {
        SetU8(0, value);
      }
    }

    public byte[] TxPattern
    {
      set
      {
        // Longer arrays pass only a count of 16 to SetARRAY; TxPatternLength is set separately and
        // is never derived from the array.
        if (value.Length > 16)
        {
          SetARRAY(1, value, 16);
        }
        else
        {
          SetARRAY(1, value, value.Length);
        }
      }
    }

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }

      return true;
    }
    #endregion
  }
}
