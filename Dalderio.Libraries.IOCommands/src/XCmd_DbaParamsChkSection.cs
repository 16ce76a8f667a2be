/*
 * Sends a caller-built buffer as the radio-parameter check request, sized from its length;
 * DataBuffer returns that same array reference rather than a copy.
 */
namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_DbaParamsChkSection : CBaseMessage
  {
    byte[] _DataBuffer;

    public XCmd_DbaParamsChkSection(byte[] buffer)
      : base(buffer.Length, DalderioMessageId.CMD_TEST_RADIO_PARAMS)
    {
      TxData = buffer;
      _DataBuffer = buffer;
    }

    #region public
    public byte[] DataBuffer
    {
      get
      {
        return _DataBuffer;
      }
    }
    #endregion

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }

      return true;
    }
  }
}
