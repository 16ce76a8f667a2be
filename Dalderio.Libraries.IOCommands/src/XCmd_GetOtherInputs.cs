/*
 * Requests the other-inputs word with an empty payload; Parse decodes reply bytes 0–1 in host byte
 * order and returns false if the reply is shorter, leaving the previous value.
 */
using System;
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_GetOtherInputs : CBaseMessage
  {
    UInt16 _OtherInputs;

    public XCmd_GetOtherInputs()
      : base(0, DalderioMessageId.CMD_GET_OTHER_INPUTS)
    {
    }

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }
      try
      {
        _OtherInputs = BitConverter.ToUInt16(RxData, 0);
      }
      catch (Exception e)
      {
        return false;
      }
      return true;
    }

    public UInt16 OtherInputs
    {
      get { return _OtherInputs; }
    }
  }
}
