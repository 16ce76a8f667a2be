/*
 * Sends a caller-built buffer as the database-section check request; the payload size comes from
 * the buffer length, and DataBuffer hands back that same array, not a copy.
 */
namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_DbaGlobalChkSection : CBaseMessage
  {
    byte[] _DataBuffer;

    public XCmd_DbaGlobalChkSection(byte[] buffer)
      : base(buffer.Length, DalderioMessageId.CMD_TEST_DATABASE_SECTION)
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
