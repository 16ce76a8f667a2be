/*
 * Sends an empty payload. Parse reads a 16-bit count from reply bytes 0 and 1 into an int, so it
 * ranges from 0 to 65535.
 */
using System;

using Dalderio.Libraries.DBConfiguration;

namespace Dalderio.Libraries.IOCommands
{
  public class xCmd_DeviceRecv433RemoteNum : CBaseMessage
  {
    public xCmd_DeviceRecv433RemoteNum()
      : base(0, DalderioMessageId.CMD_DEVICE_RECV433_NUM_REMOTES)
    {
    }

    int _NumDevices;

    public int NumDevices { get { return _NumDevices; } }

    public override bool Parse()
    {
      if (!base.Parse()) return false;
      try
      {
        _NumDevices = BitConverter.ToUInt16(RxData, 0);
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }
  }
}
