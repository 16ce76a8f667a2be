/*
 * Sends a caller-built buffer as the database-section save request, sized from its length;
 * DataBuffer returns the same array, so later edits by the caller show through it.
 */
namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_DbaGlobalSetSection : CBaseMessage
  {
    byte[] _DataBuffer;

    public XCmd_DbaGlobalSetSection(byte[] buffer)
      : base(buffer.Length, DalderioMessageId.CMD_SAVE_DATABASE_SECTION)
    {
      TxData = buffer;
      _DataBuffer = buffer;
    }

    #region Public
    public byte[] DataBuffer
    {
      get
      {
        return _DataBuffer;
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
