/*
 * Sends an empty payload. Parse reads the record count from reply bytes 0 and 1 in the machine's
 * byte order, and a shorter reply is reported as false.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_SysLogNumRecords : CBaseMessage
  {

    public XCmd_SysLogNumRecords()
      : base(0, DalderioMessageId.CMD_SYSLOG_NUM_RECORDS)
    {
    }

    ushort _NumRecords;



    public override bool Parse()
    {
      if (!base.Parse()) return false;

      try
      {
        _NumRecords = BitConverter.ToUInt16(RxData, 0);
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    public ushort NumRecords { get { return _NumRecords; } }

  }
}
