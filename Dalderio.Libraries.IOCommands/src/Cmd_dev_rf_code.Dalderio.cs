/*
 * Count, page-read and page-write commands for keyboard access codes under the RECV433 message
 * ids. A page carries 8 two-byte codes after a 2-byte page number, so the write passes 18 to the
 * base constructor and the read reply is decoded from RxData offsets 2 to 17. Parse returns false
 * when base.Parse fails or when decoding throws.
 */
using System;
using System.Xml.Serialization;
using Dalderio.Libraries.DBConfiguration;

namespace Dalderio.Libraries.IOCommands
{
  public class xCmd_DeviceRecv433AccessNum : CBaseMessage
  {
    int _NumAccessCodes = 0;

    public xCmd_DeviceRecv433AccessNum()
      : base(0, (ushort)DalderioMessageId.CMD_DEVICE_RECV433_KEYBRD_ACCESS_CODES_NO)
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

  public class xCmd_DeviceRecv433AccessGet : CBaseMessage
  {
    /// <summary>
    /// Holds the last decoded page. Parse refills it with 0xFFFF before reading, so a short reply
    /// leaves the unread slots at 0xFFFF.
    /// </summary>
    ushort[] _AccessCode = new ushort[8];

    public xCmd_DeviceRecv433AccessGet()
      : base(2, (ushort)DalderioMessageId.CMD_DEVICE_RECV433_KEYBRD_ACCESS_CODE_PAGE_GET)
    {
    }

    public int Page { set { SetU16(0, (ushort)value); } }

    public override bool Parse()
    {
      if (!base.Parse())
        return false;

      for (int i = 0; i < _AccessCode.Length; i++)
        _AccessCode[i] = 0xFFFF;

      try
      {
        for (int i = 0; i < _AccessCode.Length; i++ )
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
    
  public class xCmd_DeviceRecv433AccessSet : CBaseMessage
  {
    ushort[] _AccessCode = new ushort[8];

    public xCmd_DeviceRecv433AccessSet()
      : base(18, (ushort)DalderioMessageId.CMD_DEVICE_RECV433_KEYBRD_ACCESS_CODE_PAGE_SET)
    {
      // Unchanged slots go out as 0xFFFF because they are filled here and AccessCode writes every
      // slot.
      for (int i = 0; i < _AccessCode.Length; i++)
        _AccessCode[i] = 0xFFFF;
    }

    public int Page { set { SetU16(0, (ushort)value); } }

    /// <summary>
    /// Throws for an index outside 0 to 7, and otherwise calls Create after each single-slot
    /// change.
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
