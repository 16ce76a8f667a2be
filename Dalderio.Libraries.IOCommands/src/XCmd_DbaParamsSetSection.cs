/*
 * Sizes the payload to the caller's buffer and copies it in through TxData, which also reseals the
 * CRC. DataBuffer keeps a reference to the caller's array, not the copy.
 */
namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_DbaParamsSetSection : CBaseMessage
  {

    public XCmd_DbaParamsSetSection(byte[] buffer)
      : base(buffer.Length, DalderioMessageId.CMD_SAVE_RADIO_PARAMS)
    {
      TxData = buffer;
      _DataBuffer = buffer;
    }

    byte[] _DataBuffer;

    public byte[] DataBuffer
    {
      get { return _DataBuffer; }
    }


    public override bool Parse()
    {
      if (!base.Parse()) return false;
      return true;
    }

  }
}
