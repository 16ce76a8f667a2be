/*
 * Builds and parses the keyboard access-code commands: a count query, a read of one page of 8
 * sixteen-bit codes, and a write of such a page. Page goes at offset 0 of the outgoing data, read
 * replies are decoded from RxData starting at offset 2, and any decoding exception makes Parse
 * return false.
 */
using System;
using System.Xml.Serialization;
using Dalderio.Libraries.DBConfiguration;

namespace Dalderio.Libraries.IOCommands
{
  public class xCmd_DeviceIntegraAccessNum : CBaseMessage
  {
    int _NumAccessCodes = 0;

    public xCmd_DeviceIntegraAccessNum()
      : base(0, (ushort)DalderioMessageId.CMD_DEVICE_INTEGRA_KEYBRD_ACCESS_CODES_NO)
    {
    }

    public override bool Parse()
    {
      if (!base.Parse())
        return false;

      try
      {
        // Num of items
        _NumAccessCodes = (int)BitConverter.ToUInt16(RxData, 0);
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    public int NumAccessCodes
    {
      get { return _NumAccessCodes; }
    }
  }

  public class xCmd_DeviceIntegraAccessGet : CBaseMessage
  {
    ushort[] _AccessCode = new ushort[8];

    public xCmd_DeviceIntegraAccessGet()
      : base(2, (ushort)DalderioMessageId.CMD_DEVICE_INTEGRA_KEYBRD_ACCESS_CODE_PAGE_GET)
    {
    }

    public int Page { set { SetU16(0, (ushort)value); } }

    public override bool Parse()
    {
      if (!base.Parse())
        return false;

      for (int i = 0; i < _AccessCode.Length; i++)
        _AccessCode[i] = 0xFFFF;

      // If RxData holds fewer than 18 bytes, BitConverter throws here, and Parse fails with the
      // earlier slots already read and the later ones still 0xFFFF.
      try
      {
        for (int i = 0; i < _AccessCode.Length; i++)
        {
          _AccessCode[i] = BitConverter.ToUInt16(RxData, 2 + (i * 2));
        }
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    public ushort[] AccessCode { get { return _AccessCode; } }
  }
    
  public class xCmd_DeviceIntegraAccessSet : CBaseMessage
  {
    ushort[] _AccessCode = new ushort[8];

    public xCmd_DeviceIntegraAccessSet()
      : base(18, (ushort)DalderioMessageId.CMD_DEVICE_INTEGRA_KEYBRD_ACCESS_CODE_PAGE_SET)
    {
      for (int i = 0; i < _AccessCode.Length; i++)
        _AccessCode[i] = 0xFFFF;
    }

    public int Page { set { SetU16(0, (ushort)value); } }

    /// <summary>
    /// An index outside 0 to 7 throws. Otherwise all 8 slots are rewritten, slot i at offset 2 +
    /// i*2 (slot 3 lands at 8), and then Create runs; setting Page on its own does not call Create.
    /// </summary>
    public void AccessCode(int index, ushort value)
    {
      _AccessCode[index] = value;
      for (int i = 0; i < _AccessCode.Length; i++ )
      {
        SetU16(2 + (i*2), _AccessCode[i]);
      }
      Create();
    }

  }
}
