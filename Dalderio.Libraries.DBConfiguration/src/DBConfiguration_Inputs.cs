using System;
using System.Collections.Generic;
using System.Linq;

using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBConfiguration
{
  [Serializable]
  public class DBC_Inputs : IData, ICloneable
  {
    /// <summary>
    /// Sixteen input sections. The constructor fills each slot with an Id equal to its index, and
    /// every list method walks them before the three flags.
    /// </summary>
    public DBC_InputLine[] Line = new DBC_InputLine[16];
    /// <summary>
    /// Flag Ids 0, 1 and 2 are sent as the flag index byte, which tells apart the three sections
    /// that share the Flag section code.
    /// </summary>
    public DBC_FlagLine ACLine = new DBC_FlagLine(0);
    public DBC_FlagLine Battery = new DBC_FlagLine(1);
    public DBC_FlagLine Panic = new DBC_FlagLine(2);

    public DBC_Inputs()
		{
      for (int i = 0; i < Line.Length; i++)
        Line[i] = new DBC_InputLine(i);
      // These values replace the field initializers of DBC_FlagLine and differ from what its
      // SetDefault writes. Panic gets much shorter Ton and Ttest values than the other two flags.
      ACLine.Type = FlagType.Normal;
      ACLine.IOLine = 0;
      ACLine.Spont = true;
      ACLine.Ton = 900;
      ACLine.Toff = 300;
      ACLine.Ttest = 150;
      Battery.Type = FlagType.Normal;
      Battery.IOLine = 0;
      Battery.Spont = true;
      Battery.Ton = 900;
      Battery.Toff = 300;
      Battery.Ttest = 300;
      Panic.Type = FlagType.Normal;
      Panic.IOLine = 0;
      Panic.Spont = true;
      Panic.Ton = 5;
      Panic.Toff = 75;
      Panic.Ttest = 5;
		}

    #region IData Members

    #region Member added for Programmer

    public List<byte[]> MsgDataSet()
    {
      List<byte[]> list = new List<byte[]>();
      for (int i = 0; i < Line.Length; i++)
        list.Add(Line[i].MsgDataSet());
      list.Add(ACLine.MsgDataSet());
      list.Add(Battery.MsgDataSet());
      list.Add(Panic.MsgDataSet());
      return list;
    }

    /// <summary>
    /// Builds one read request per section in the same 19-entry order, so the replies can be passed
    /// to RspDataSet in that order.
    /// </summary>
    public List<byte[]> MsgDataGet()
    {
      List<byte[]> list = new List<byte[]>();
      for (int i = 0; i < Line.Length; i++)
        list.Add(Line[i].MsgDataGet());
      list.Add(ACLine.MsgDataGet());
      list.Add(Battery.MsgDataGet());
      list.Add(Panic.MsgDataGet());
      return list;
    }

    /// <summary>
    /// Applies replies by position: entries 0–15 go to Line, 16 to ACLine, 17 to Battery and 18 to
    /// Panic. It returns false at the first reply with the wrong section code, and the sections
    /// before it keep their new values. A list with fewer than 19 entries makes ElementAt throw.
    /// </summary>
    public bool RspDataSet(List<byte[]> list)
    {
      int i;
      byte[] buff = null;
      bool check = true;
      // A failed line stops the read, so the flags below are never read from the wrong
      // positions.
      for (i = 0; i < Line.Length; i++)
      {
        buff = list.ElementAt(i);
        check = Line[i].RspDataSet(buff); 
        if (!check)
          return check;        
      }
      // The loop leaves i at 16, so the post-increments read indices 16, 17 and 18.
      buff = list.ElementAt(i++);
      check = ACLine.RspDataSet(buff);
      if (!check)
        return check;
      buff = list.ElementAt(i++);
      check = Battery.RspDataSet(buff);
      if (!check)
        return check;
      buff = list.ElementAt(i++);
      check = Panic.RspDataSet(buff);
      if (!check)
        return check;
      return check;
    }

    #endregion

    /// <summary>
    /// Builds a new list on each get. Its entries are the live section objects, so changes made
    /// through them reach this configuration.
    /// </summary>
    public List<IDataSection> ListDataSection
    {
      get
      {
        List<IDataSection> list = new List<IDataSection>();
        for (int i = 0; i < Line.Length; i++)
          list.Add(Line[i]);
        list.Add(ACLine);
        list.Add(Battery);
        list.Add(Panic);
        return list;
      }
    }

    public List<IDataSection> ListTargetData
    {
      get { return null; }
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// MemberwiseClone is shallow: the copy shares the Line array and the three flag objects with
    /// the original, so a change to a section through one is seen through the other.
    /// </summary>
    public object Clone()
    {
      return this.MemberwiseClone();
    }

    #endregion
	}

  [Serializable]
  public class DBC_FlagLine : IDataSection, ICloneable
	{
    public int Id;
    public FlagType Type = FlagType.Normal;
    public ushort Ttest = 0;
    public ushort Ton = 1;
    public ushort Toff = 1;
    public uint IOLine = 0;
    public bool Silent = false;
    public bool Spont = false;
    public bool ZoneA = false;
    public bool ZoneB = false;

    public DBC_FlagLine(int id)
    {
      Id = id;
    }

    public void SetDefault()
    {
      Type = FlagType.Normal;
      Ttest = 5;
      Ton = 0;
      Toff = 0;
      IOLine = 0;
      Silent = true;
      Spont = false;
      ZoneA = false;
      ZoneB = false;
    }

    #region IDataSection Members

    #region Member added for Programmer

    /// <summary>
    /// The 12 bytes are: section code, Id, Type, low byte of IOLine, flag word, then Ttest, Ton and
    /// Toff, each low byte first. Id, Type and IOLine are cut to one byte.
    /// </summary>
    public byte[] MsgDataSet()
    {
      byte[] msg = new byte[12];
      int iMsg = 0;
      ushort FW_flag = 0;
      FW_flag |= (ushort)(Silent ? 0x80 : 0x00);
      // Spont is stored inverted, so bit 0x40 is set when Spont is false. Example: Silent, not
      // Spont and ZoneA give 0x80|0x40|0x01 = 0xC1, and the word's high byte is always 0.
      FW_flag |= (ushort)(Spont ? 0x00 : 0x40);
      FW_flag |= (ushort)(ZoneB ? 0x02 : 0x00);
      FW_flag |= (ushort)(ZoneA ? 0x01 : 0x00);

      msg[iMsg++] = (byte)DatabaseSectionId.Flag;
      msg[iMsg++] = (byte)Id;              // flag_index
      msg[iMsg++] = (byte)Type;            // type
      msg[iMsg++] = (byte)IOLine;
      msg[iMsg++] = (byte)(FW_flag & 0xFF);
      msg[iMsg++] = (byte)(FW_flag >> 8);
      msg[iMsg++] = (byte)(Ttest & 0xFF);
      msg[iMsg++] = (byte)(Ttest >> 8);
      msg[iMsg++] = (byte)(Ton & 0xFF);
      msg[iMsg++] = (byte)(Ton >> 8);
      msg[iMsg++] = (byte)(Toff & 0xFF);
      msg[iMsg++] = (byte)(Toff >> 8);
      return msg;
    }

    public byte[] MsgDataGet()
    {
      byte[] msg = new byte[2];
      int iMsg = 0;

      msg[iMsg++] = (byte)DatabaseSectionId.Flag;
      msg[iMsg++] = (byte)Id;
      return msg;
    }

    /// <summary>
    /// Parses the 12-byte layout written by MsgDataSet and also overwrites Id from byte 1. If the
    /// first byte is not the Flag code it returns false before changing any field. A shorter buffer
    /// throws.
    /// </summary>
    public bool RspDataSet(byte[] buff)
    {
      int iRsp = 0;
      DatabaseSectionId Code = (DatabaseSectionId)buff[iRsp++];
      if (Code != DatabaseSectionId.Flag)
        return false;
      Id = buff[iRsp++];
      Type = (FlagType)buff[iRsp++];
      IOLine = buff[iRsp++];
      Silent = ((buff[iRsp] & 0x80) == 0x80);
      Spont = ((buff[iRsp] & 0x40) != 0x40);
      ZoneB = ((buff[iRsp] & 0x02) == 0x02);
      ZoneA = ((buff[iRsp] & 0x01) == 0x01);
      // Only the low byte of the flag word carries bits, so the high byte is skipped.
      iRsp += 2;
      Ttest = 0;
      Ttest |= buff[iRsp++];
      // Rebuilds the value low byte first: bytes 0x84, 0x03 give 0x0384 = 900.
      Ttest |= (ushort)(buff[iRsp++] << 8);
      Ton = 0;
      Ton |= buff[iRsp++];
      Ton |= (ushort)(buff[iRsp++] << 8);
      Toff = 0;
      Toff |= buff[iRsp++];
      Toff |= (ushort)(buff[iRsp++] << 8);
      return true;
    }

    #endregion

    #endregion

    #region ICloneable Members

    /// <summary>
    /// All fields are value types, so this shallow copy is fully independent of the original.
    /// </summary>
    public object Clone()
    {
      return this.MemberwiseClone();
    }

    #endregion
  }

  [Serializable]
  public class DBC_InputLine : IDataSection, ICloneable
	{
    public int Id;
    public bool Enabled;
    public InputMode Mode;
    public InputType Type;
    public ushort Ton = 1;
    public ushort Toff = 1;
    /// <summary>
    /// A 1-based output number, not a mask; 0 means no output. MsgDataSet turns it into a
    /// single-bit mask.
    /// </summary>
    public uint Outputs = 0;
    public bool Silent = true;
    public bool Spont = true;
    public bool ZoneA = false;
    public bool ZoneB = false;

    public DBC_InputLine(int id)
    {
      Id = id;
    }

    public void SetDefault()
    {
      Type = InputType.Unused;
      Mode = InputMode.NormalyClosed;
      Ton = 0;
      Toff = 0;
      Outputs = 0;
      Silent = true;
      Spont = true;
      ZoneA = false;
      ZoneB = false;
    }

    #region IDataSection Members

    #region Member added for Programmer

    /// <summary>
    /// The 14 bytes are: section code, Id, encoded type, mode byte, flag word, Ton and Toff low
    /// byte first, then the 32-bit output mask low byte first.
    /// </summary>
    public byte[] MsgDataSet()
    {
      byte[] msg = new byte[14];
      int iMsg = 0;
      ushort FW_flag = 0;
      FW_flag |= (ushort)(Silent ? 0x80 : 0x00);
      FW_flag |= (ushort)(Spont ? 0x00 : 0x40);
      FW_flag |= (ushort)(ZoneB ? 0x02 : 0x00);
      FW_flag |= (ushort)(ZoneA ? 0x01 : 0x00);

      uint FW_output = 0;
      // Example: Outputs = 3 gives 2^2 = 4, so the mask is 0x00000004. Outputs = 1 gives
      // 0x00000001.
      if (Outputs != 0)
        FW_output = (uint)Math.Pow(2, Outputs - 1);

      msg[iMsg++] = (byte)DatabaseSectionId.Input;
      msg[iMsg++] = (byte)Id;
      FW_InputType FW_input = FW_InputType.I_UNUSED;
      // Maps the local InputType to its wire code. This mapping mirrors the one in RspDataSet, and
      // any type not listed is sent as I_UNUSED.
      switch (Type)
      {
        case InputType.H24:
          FW_input = FW_InputType.I_24H;
          break;
        case InputType.Alarm:
          FW_input = FW_InputType.I_NORMAL;
          break;
        case InputType.Tamper1:
          FW_input = FW_InputType.I_TAMPER_1;
          break;
        case InputType.Tamper2:
          FW_input = FW_InputType.I_TAMPER_2;
          break;
        case InputType.Tamper12:
          FW_input = FW_InputType.I_TAMPER_12;
          break;
        case InputType.StatusZoneAB:
          FW_input = FW_InputType.I_ZONE_AB;
          break;
        case InputType.StatusZoneA:
          FW_input = FW_InputType.I_ZONE_A;
          break;
        case InputType.StatusZoneB:
          FW_input = FW_InputType.I_ZONE_B;
          break;
        case InputType.Panic:
          FW_input = FW_InputType.I_PANIC;
          break;
        case InputType.Strip:
          FW_input = FW_InputType.I_STRIP;
          break;
        case InputType.DeviceLowBatt:
          FW_input = FW_InputType.I_DEVLOWBATT;
          break;
        default:
          FW_input = FW_InputType.I_UNUSED;
          break;
      }
      msg[iMsg++] = (byte)FW_input;
      // The mode byte depends on the type group as well as on Mode. For example, a normally closed
      // Tamper1 sends 0x11 but a normally closed StatusZoneA sends 0x00.
      switch (Type)
      {
        case InputType.Tamper1:
        case InputType.Tamper2:
        case InputType.Tamper12:
        case InputType.Panic:
        case InputType.Strip:
        case InputType.DeviceLowBatt:
          msg[iMsg++] = (byte)(Mode == InputMode.NormalyClosed ? 0x11 : 0x10);
          break;
        case InputType.StatusZoneAB:
        case InputType.StatusZoneA:
        case InputType.StatusZoneB:
          msg[iMsg++] = (byte)(Mode == InputMode.NormalyClosed ? 0x00 : 0x01);
          break;
        case InputType.H24:
        case InputType.Alarm:
          msg[iMsg++] = (byte)(Mode == InputMode.NormalyClosed ? 0x11 : 0x00);
          break;
        default:
          msg[iMsg++] = (byte)(Mode == InputMode.NormalyClosed ? 0x01 : 0x00);
          break;
      }
      msg[iMsg++] = (byte)(FW_flag & 0xFF);
      msg[iMsg++] = (byte)(FW_flag >> 8);
      msg[iMsg++] = (byte)(Ton & 0xFF);
      msg[iMsg++] = (byte)(Ton >> 8);
      msg[iMsg++] = (byte)(Toff & 0xFF);
      msg[iMsg++] = (byte)(Toff >> 8);
      msg[iMsg++] = (byte)(FW_output);
      msg[iMsg++] = (byte)(FW_output >> 8);
      msg[iMsg++] = (byte)(FW_output >> 16);
      msg[iMsg++] = (byte)(FW_output >> 24);
      return msg;
    }

    public byte[] MsgDataGet()
    {
      byte[] msg = new byte[2];
      int iMsg = 0;

      msg[iMsg++] = (byte)DatabaseSectionId.Input;
      msg[iMsg++] = (byte)Id;
      return msg;
    }

    /// <summary>
    /// Reverses MsgDataSet for the 14-byte layout and overwrites Id. It returns false before
    /// changing any field if the first byte is not the Input code. A buffer shorter than 14 bytes
    /// throws.
    /// </summary>
    public bool RspDataSet(byte[] buff)
    {
      int iRsp = 0;
      FW_InputType FW_input;
      DatabaseSectionId Code = (DatabaseSectionId)buff[iRsp++];
      if (Code != DatabaseSectionId.Input)
        return false;
      Id =  buff[iRsp++];
      FW_input = (FW_InputType)buff[iRsp++];
      // Only the low four bits of the mode byte are kept and cast to InputMode; the type-dependent
      // adjustment below then reworks this value.
      Mode = (InputMode)(buff[iRsp++] & 0x0F);
      switch (FW_input)
      {
        case FW_InputType.I_24H:
          Type = InputType.H24;
          break;
        case FW_InputType.I_NORMAL:
          Type = InputType.Alarm;
          break;
        case FW_InputType.I_TAMPER_1:
          Type = InputType.Tamper1;
          break;
        case FW_InputType.I_TAMPER_2:
          Type = InputType.Tamper2;
          break;
        case FW_InputType.I_TAMPER_12:
          Type = InputType.Tamper12;
          break;
        case FW_InputType.I_ZONE_AB:
          Type = InputType.StatusZoneAB;
          break;
        case FW_InputType.I_ZONE_A:
          Type = InputType.StatusZoneA;
          break;
        case FW_InputType.I_ZONE_B:
          Type = InputType.StatusZoneB;
          break;
        case FW_InputType.I_PANIC:
          Type = InputType.Panic;
          break;
        case FW_InputType.I_STRIP:
          Type = InputType.Strip;
          break;
        case FW_InputType.I_DEVLOWBATT:
          Type = InputType.DeviceLowBatt;
          break;
        default:
          Type = InputType.Unused;
          break;
      }
      // For the three zone-status types the decoded mode is kept, and any value other than
      // NormalyClosed becomes NormalyOpened. For every other type it is swapped: NormalyClosed
      // becomes NormalyOpened and anything else becomes NormalyClosed.
      switch (Type)
      {
        case InputType.StatusZoneAB:
        case InputType.StatusZoneA:
        case InputType.StatusZoneB:
          Mode = (Mode == InputMode.NormalyClosed ? InputMode.NormalyClosed : InputMode.NormalyOpened);
          break;
        default:
          Mode = (Mode == InputMode.NormalyClosed ? InputMode.NormalyOpened : InputMode.NormalyClosed);
          break;
      }
      Silent = ((buff[iRsp] & 0x80) == 0x80);
      Spont = ((buff[iRsp] & 0x40) != 0x40);
      ZoneB = ((buff[iRsp] & 0x02) == 0x02);
      ZoneA = ((buff[iRsp] & 0x01) == 0x01);
      iRsp += 2;
      Ton = 0;
      Ton |= buff[iRsp++];
      Ton |= (ushort)(buff[iRsp++] << 8);
      Toff = 0;
      Toff |= buff[iRsp++];
      Toff |= (ushort)(buff[iRsp++] << 8);
      uint FW_output = 0;
      FW_output |= buff[iRsp++];
      FW_output |= (uint)(buff[iRsp++] << 8);
      FW_output |= (uint)(buff[iRsp++] << 16);
      FW_output |= (uint)(buff[iRsp++] << 24);
      Outputs = 0;
      // Turns the mask back into a 1-based number by finding its single set bit: 0x04 matches i =
      // 2, giving Outputs = 3. A mask with more than one bit set matches no power of two and
      // leaves Outputs at 0.
      if (FW_output != 0)
      {
        for (int i = 0; i < 32; i++)
        {
          if (FW_output == Math.Pow(2, i))
          {
            Outputs = (uint)i + 1;
            break;
          }
        }
      }
      return true;
    }

    #endregion

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Every field is a value type, so this shallow copy shares no state with the original.
    /// </summary>
    public object Clone()
    {
      return this.MemberwiseClone();
    }

    #endregion
	}
}
