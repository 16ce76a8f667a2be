/*
 * Requests all inputs with an empty payload and decodes the reply into two 16-bit words, Inputs
 * from bytes 0–1 and OtherInputs from bytes 2–3, in the host's byte order.
 */
using System;
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_GetAllInputs : CBaseMessage
  {
    UInt16 _Inputs;
    UInt16 _OtherInputs;

    public XCmd_GetAllInputs()
      : base(0, DalderioMessageId.CMD_GET_ALL_INPUTS)
    {
    }

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }

      // A reply exactly as long as the request is rejected before decoding.
      if (TxDataBuffer.Length == RxDataBuffer.Length)
      {
        return false;
      }

      try
      {
        _Inputs = BitConverter.ToUInt16(RxData, 0);
        _OtherInputs = BitConverter.ToUInt16(RxData, 2);
      }
      catch (Exception e)
      {
        return false;
      }
      return true;
    }

    public UInt16 Inputs
    {
      get { return _Inputs; }
    }

    public UInt16 OtherInputs
    {
      get { return _OtherInputs; }
    }
  }
}
