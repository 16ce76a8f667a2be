/*
 * Sends the record number as a 2-byte little-endian payload. Parse copies 16 bytes of record data
 * from reply bytes 2 to 17.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_SysLogReadRecord : CBaseMessage
  {

    public XCmd_SysLogReadRecord()
      : base(2, DalderioMessageId.CMD_SYSLOG_READ_RECORD)
    {
    }

    ushort _RecordNum;
    public ushort RecordNum
    {
      get
      {
        // This value is set only by Parse, so after a write it reads as 0 until a reply is parsed.
        return _RecordNum;
      }
      set
      {
        SetU16(0, value);
      }
    }
    byte[] _RecordData;
    public byte[] RecordData
    {
      get
      {
        return _RecordData;
      }
    }



    public override bool Parse()
    {
      if (!base.Parse()) return false;

      try
      {
        // This takes the number from the outgoing request, not from the reply.
        _RecordNum = GetU16(0);
        _RecordData = new byte[16];
        Array.Copy(RxData, 2, _RecordData, 0, _RecordData.Length);
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }
  }
}
