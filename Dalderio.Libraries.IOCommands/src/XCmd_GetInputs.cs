/*
 * Requests the input state with an empty payload and decodes reply bytes 0–1 as one 16-bit word in
 * host byte order.
 */
using System;
using Dalderio.Libraries.IOCommands;

namespace Dalderio.Libraries.IOCommands
{
  public class XCmd_GetInputs : CBaseMessage
  {
    UInt16 _Inputs;

    public XCmd_GetInputs()
      : base(0, DalderioMessageId.CMD_GET_INPUTS)
    {
    }

    public override bool Parse()
    {
      if (false == base.Parse())
      {
        return false;
      }

      if (TxDataBuffer.Length == RxDataBuffer.Length)
      {
        return false;
      }

      // A reply shorter than two bytes makes BitConverter throw, which Parse reports as false.
      try
      {
        _Inputs = BitConverter.ToUInt16(RxData, 0);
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
  }
}
