/*
 * Sends an empty payload. Parse reads a 32-bit key from reply bytes 0 to 3, then five flags from
 * bytes 4 to 8.
 */
using System;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_GetLastDevice : CBaseMessage
  {

    public XCmd_GetLastDevice()
      : base(0, DalderioMessageId.CMD_GET_LAST_DEVICE)
    {
    }

    UInt32 _Key;
    bool _S0, _S1, _S2, _S3, _LB;


    public override bool Parse()
    {
      if (!base.Parse()) return false;

      try
      {
        _Key = BitConverter.ToUInt32(RxData, 0);
        // Any nonzero byte counts as true, unlike GetBOOL in the base class, which accepts only 1.
        _S0 = RxData[4] == 0 ? false : true;
        _S1 = RxData[5] == 0 ? false : true;
        _S2 = RxData[6] == 0 ? false : true;
        _S3 = RxData[7] == 0 ? false : true;
        _LB = RxData[8] == 0 ? false : true;
      }
      catch (Exception)
      {
        // A short reply throws partway through, so the fields decoded before the failure keep
        // their new values.
        return false;
      }
      return true;
    }

    public UInt32 Key { get { return _Key; } }
    public bool S0 { get { return _S0; } }
    public bool S1 { get { return _S1; } }
    public bool S2 { get { return _S2; } }
    public bool S3 { get { return _S3; } }
    public bool LB { get { return _LB; } }

  }
}
