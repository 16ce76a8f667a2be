/*
 * Builds and parses the device messages for repeater settings and code ranges. DBC_Rep owns four
 * arrays of range sections. It walks them in a fixed order, repeater, one-way, two-way, strip, to
 * build set messages, get requests and the section list, and its RspDataSet reads replies back
 * from the same positions. Each section writes a code byte, an index byte and little-endian
 * fields. Its RspDataSet checks the code byte before it overwrites any field from the reply. Every
 * section keeps a reference to the DBConfiguration that was passed to DBC_Rep's constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBConfiguration
{
  /// <summary>
  /// Code ranges: 4 repeater ranges, then 16 one-way, 16 two-way and 16 strip entries. Message and
  /// reply lists keep this order. RepCode is not part of these lists.
  /// </summary>
  [Serializable]
  public class DBC_Rep : IData, ICloneable
  {
    private DBConfiguration Data = null;
    public DBC_RepMono RepCode = null;
    public DBC_RepRange[] Rep = null;
    public DBC_MonoRange[] Mono = null;
    public DBC_BidiRange[] Bidi = null;
    public DBC_StripRange[] Strip = null;

    /// <summary>
    /// Every array slot is filled here, so the list builders and RspDataSet never meet a null
    /// element. The loop index given to each section becomes its id byte: 0 to 3 for repeater
    /// ranges and 0 to 15 for the other three groups.
    /// </summary>
    public DBC_Rep(DBConfiguration database)
		{
      Data = database;
      RepCode = new DBC_RepMono(database);
      Rep = new DBC_RepRange[4];
      Mono = new DBC_MonoRange[16];
      Bidi = new DBC_BidiRange[16];
      Strip = new DBC_StripRange[16];
      for (int i = 0; i < Rep.Length; i++)
        Rep[i] = new DBC_RepRange(database, i);
      for (int i = 0; i < Mono.Length; i++)
        Mono[i] = new DBC_MonoRange(database, i);
      for (int i = 0; i < Bidi.Length; i++)
        Bidi[i] = new DBC_BidiRange(database, i);
      for (int i = 0; i < Strip.Length; i++)
        Strip[i] = new DBC_StripRange(database, i);
    }

    #region IData Members

    #region Member added for Programmer

    /// <summary>
    /// Gives 52 set messages, one per section, by concatenating the four groups. Because
    /// DBC_MonoRange, DBC_BidiRange and DBC_StripRange change their own fields while encoding,
    /// calling this can change the one-way, two-way and strip entries it holds.
    /// </summary>
    public List<byte[]> MsgDataSet()
    {
      List<byte[]> list = new List<byte[]>();
      for (int i = 0; i < Rep.Length; i++)
        list.Add(Rep[i].MsgDataSet());
      for (int i = 0; i < Mono.Length; i++)
        list.Add(Mono[i].MsgDataSet());
      for (int i = 0; i < Bidi.Length; i++)
        list.Add(Bidi[i].MsgDataSet());
      for (int i = 0; i < Strip.Length; i++)
        list.Add(Strip[i].MsgDataSet());
      return list;
    }

    /// <summary>
    /// Each get request is only the section's code byte and id, two bytes, in the same order as
    /// MsgDataSet, so reply k belongs to ListDataSection element k.
    /// </summary>
    public List<byte[]> MsgDataGet()
    {
      List<byte[]> list = new List<byte[]>();
      for (int i = 0; i < Rep.Length; i++)
        list.Add(Rep[i].MsgDataGet());
      for (int i = 0; i < Mono.Length; i++)
        list.Add(Mono[i].MsgDataGet());
      for (int i = 0; i < Bidi.Length; i++)
        list.Add(Bidi[i].MsgDataGet());
      for (int i = 0; i < Strip.Length; i++)
        list.Add(Strip[i].MsgDataGet());
      return list;
    }

    /// <summary>
    /// Expects 52 replies in MsgDataGet order. Each group is read at its own fixed offset, so a
    /// failure only stops the rest of that group. The result is false if any group failed.
    /// </summary>
    public bool RspDataSet(List<byte[]> list)
    {
      int i;
      byte[] buff = null;
      bool check = true;
      bool result = true;
      for (i = 0; i < Rep.Length; i++)
      {
        buff = list.ElementAt(i);
        check = Rep[i].RspDataSet(buff); 
        if (!check)
          break;        
      }
      // check holds the result of the last section tried in this group. It is false only when the
      // loop broke on a failed reply, and a full pass leaves it true.
      result &= check;
      for (i = 0; i < Mono.Length; i++)
      {
        // Each group starts after the sizes of the groups before it. For example, Mono[2] reads
        // list index 2 + 4 = 6, the two-way group starts at 4 + 16 = 20 and the strip group at 36.
        buff = list.ElementAt(i + Rep.Length);
        check = Mono[i].RspDataSet(buff); 
        if (!check)
          break;        
      }
      result &= check;
      for (i = 0; i < Bidi.Length; i++)
      {
        buff = list.ElementAt(i + Rep.Length + Mono.Length);
        check = Bidi[i].RspDataSet(buff); 
        if (!check)
          break;        
      }
      result &= check;
      for (i = 0; i < Strip.Length; i++)
      {
        buff = list.ElementAt(i + Rep.Length + Mono.Length + Bidi.Length);
        check = Strip[i].RspDataSet(buff); 
        if (!check)
          break;        
      }
      // ElementAt throws if the list is shorter than the offset it needs. Sections read before
      // that point keep the values they already took from their replies.
      return result && check;
    }

    #endregion

    /// <summary>
    /// Same order and length as MsgDataGet. The list holds the section objects themselves, so edits
    /// made through it change this instance.
    /// </summary>
    public List<IDataSection> ListDataSection
    {
      get
      {
        List<IDataSection> list = new List<IDataSection>();
        for (int i = 0; i < Rep.Length; i++)
          list.Add(Rep[i]);
        for (int i = 0; i < Mono.Length; i++)
          list.Add(Mono[i]);
        for (int i = 0; i < Bidi.Length; i++)
          list.Add(Bidi[i]);
        for (int i = 0; i < Strip.Length; i++)
          list.Add(Strip[i]);
        return list;
      }
    }

    /// <summary>
    /// There is no target data for these ranges, so callers get null, not an empty list.
    /// </summary>
    public List<IDataSection> ListTargetData
    {
      get { return null; }
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// MemberwiseClone copies only references, so the clone shares the four arrays, RepCode and the
    /// DBConfiguration with this instance.
    /// </summary>
    public object Clone()
    {
      return this.MemberwiseClone();
    }

    #endregion
  }

  /// <summary>
  /// Single repeater code sent at index 0 with message code 0x20. That is the same code
  /// DBC_MonoRange uses, and the reply is checked as RangeMono.
  /// </summary>
  [Serializable]
  public class DBC_RepMono : IDataSection, ICloneable
	{
    DBConfiguration Data = null;
    public int RepCode = 0;

    public DBC_RepMono(DBConfiguration database)
    {
      Data = database;
    }

    #region IDataSection Members

    #region Member added for Programmer

    /// <summary>
    /// Six bytes: code, a fixed index of 0, then RepCode as four bytes, low byte first. For
    /// example, RepCode 0x12345678 is sent as 78 56 34 12.
    /// </summary>
    public byte[] MsgDataSet()
    {
      byte[] msg = new byte[6];
      int iMsg = 0;

      msg[iMsg++] = (byte)DatabaseSectionId.RangeMono;
      msg[iMsg++] = 0x00;
      msg[iMsg++] = (byte)(RepCode & 0xFF);
      msg[iMsg++] = (byte)((RepCode & 0xFF00) >> 8);
      msg[iMsg++] = (byte)((RepCode & 0xFF0000) >> 16);
      msg[iMsg++] = (byte)((RepCode & 0xFF000000) >> 24);
      return msg;
    }

    public byte[] MsgDataGet()
    {
      byte[] msg = new byte[2];
      int iMsg = 0;

      msg[iMsg++] = (byte)DatabaseSectionId.RangeMono;
      msg[iMsg++] = 0x00;
      return msg;
    }

    /// <summary>
    /// Byte 1, the index, is skipped, so a reply with any index is accepted. When the fourth byte
    /// is 0x80 or more, the int that is rebuilt, and so RepCode, comes out negative.
    /// </summary>
    public bool RspDataSet(byte[] buff)
    {
      int iRsp = 0;
      DatabaseSectionId Code = (DatabaseSectionId)buff[iRsp++];
      if (Code != DatabaseSectionId.RangeMono)
        return false;
      iRsp++;
      RepCode = 0;
      RepCode |= buff[iRsp++];
      RepCode |= buff[iRsp++] << 8;
      RepCode |= buff[iRsp++] << 16;
      RepCode |= buff[iRsp++] << 24;
      return true;
    }

    #endregion

    #endregion

    #region ICloneable Members

    public object Clone()
    {
      return this.MemberwiseClone();
    }

    #endregion
  }

	/// <summary>
	/// Repeater code range. Both ends start at 0xFFFFFFFF. Layout: code 0x23, id, then Minimum and
	/// Maximum, each 4 bytes low first.
	/// </summary>
	[Serializable]
  public class DBC_RepRange : IDataSection, ICloneable
	{
    DBConfiguration Data = null;
    private int Id;
    public uint Minimum = 0xFFFFFFFF;
    public uint Maximum = 0xFFFFFFFF;

    /// <summary>
    /// Id is private and is set only here or from a reply. MsgDataSet and MsgDataGet send it as a
    /// single byte.
    /// </summary>
    public DBC_RepRange(DBConfiguration database, int id)
    {
      Data = database;
      Id = id;
    }

    #region IDataSection Members

    #region Member added for Programmer

    /// <summary>
    /// With the default ends, every byte after the code and id is 0xFF.
    /// </summary>
    public byte[] MsgDataSet()
    {
      byte[] msg = new byte[10];
      int iMsg = 0;

      msg[iMsg++] = (byte)DatabaseSectionId.RepRange;
      msg[iMsg++] = (byte)Id;
      msg[iMsg++] = (byte)(Minimum & 0xFF);
      msg[iMsg++] = (byte)((Minimum & 0xFF00) >> 8);
      msg[iMsg++] = (byte)((Minimum & 0xFF0000) >> 16);
      msg[iMsg++] = (byte)((Minimum & 0xFF000000) >> 24);
      msg[iMsg++] = (byte)(Maximum & 0xFF);
      msg[iMsg++] = (byte)((Maximum & 0xFF00) >> 8);
      msg[iMsg++] = (byte)((Maximum & 0xFF0000) >> 16);
      msg[iMsg++] = (byte)((Maximum & 0xFF000000) >> 24);
      return msg;
    }

    public byte[] MsgDataGet()
    {
      byte[] msg = new byte[2];
      int iMsg = 0;

      msg[iMsg++] = (byte)DatabaseSectionId.RepRange;
      msg[iMsg++] = (byte)Id;
      return msg;
    }

    public bool RspDataSet(byte[] buff)
    {
      int iRsp = 0;
      DatabaseSectionId Code = (DatabaseSectionId)buff[iRsp++];
      if (Code != DatabaseSectionId.RepRange)
        return false;
      // Id is replaced by the index in the reply. A reply for another index therefore renumbers
      // this section, and later messages use the new number.
      Id = buff[iRsp++];
      Minimum = 0;
      Minimum |= buff[iRsp++];
      Minimum |= (uint)buff[iRsp++] << 8;
      Minimum |= (uint)buff[iRsp++] << 16;
      Minimum |= (uint)buff[iRsp++] << 24;
      Maximum = 0;
      Maximum |= buff[iRsp++];
      Maximum |= (uint)buff[iRsp++] << 8;
      Maximum |= (uint)buff[iRsp++] << 16;
      Maximum |= (uint)buff[iRsp++] << 24;
      return true;
    }

    #endregion

    #endregion

    #region ICloneable Members

    public object Clone()
    {
      return this.MemberwiseClone();
    }

    #endregion
  }

  [Serializable]
  public class DBC_MonoRange : IDataSection, ICloneable
	{
    DBConfiguration Data = null;
    private int Id;
    public bool Enabled;
    /// <summary>
    /// The defaults match the range that MsgDataSet writes: 0x000001 to 0xFFFFFF.
    /// </summary>
    public uint Minimum = 0x000001;
    public uint Maximum = 0xFFFFFF;

    public DBC_MonoRange(DBConfiguration database, int id)
    {
      Data = database;
      Id = id;
      // New one-way ranges start enabled. Two-way and strip ranges start disabled.
      Enabled = true;
    }

    #region IDataSection Members

    #region Member added for Programmer

    /// <summary>
    /// This always resets the range to enabled, 0x000001..0xFFFFFF, before encoding. So the
    /// disabled branch above and any edited values are overwritten, and the object itself changes.
    /// </summary>
    public byte[] MsgDataSet()
    {
      byte[] msg = new byte[10];
      int iMsg = 0;
      if (!Enabled)
      {
        Minimum = 0x00;
        Maximum = 0x00;
      }
      Enabled = true;
      Minimum = 0x01;
      Maximum = 0xffffff;

      msg[iMsg++] = (byte)DatabaseSectionId.RangeMono;
      msg[iMsg++] = (byte)Id;
      msg[iMsg++] = (byte)(Minimum & 0xFF);
      msg[iMsg++] = (byte)((Minimum & 0xFF00) >> 8);
      msg[iMsg++] = (byte)((Minimum & 0xFF0000) >> 16);
      msg[iMsg++] = (byte)((Minimum & 0xFF000000) >> 24);
      msg[iMsg++] = (byte)(Maximum & 0xFF);
      msg[iMsg++] = (byte)((Maximum & 0xFF00) >> 8);
      msg[iMsg++] = (byte)((Maximum & 0xFF0000) >> 16);
      msg[iMsg++] = (byte)((Maximum & 0xFF000000) >> 24);
      return msg;
    }

    public byte[] MsgDataGet()
    {
      byte[] msg = new byte[2];
      int iMsg = 0;

      msg[iMsg++] = (byte)DatabaseSectionId.RangeMono;
      msg[iMsg++] = (byte)Id;
      return msg;
    }

    /// <summary>
    /// Uses the same 10-byte layout as the set message. Id is overwritten from the reply, as in
    /// DBC_RepRange.
    /// </summary>
    public bool RspDataSet(byte[] buff)
    {
      int iRsp = 0;
      DatabaseSectionId Code = (DatabaseSectionId)buff[iRsp++];
      if (Code != DatabaseSectionId.RangeMono)
        return false;
      Id = buff[iRsp++];
      Minimum = 0;
      Minimum |= buff[iRsp++];
      Minimum |= (uint)buff[iRsp++] << 8;
      Minimum |= (uint)buff[iRsp++] << 16;
      Minimum |= (uint)buff[iRsp++] << 24;
      Maximum = 0;
      Maximum |= buff[iRsp++];
      Maximum |= (uint)buff[iRsp++] << 8;
      Maximum |= (uint)buff[iRsp++] << 16;
      Maximum |= (uint)buff[iRsp++] << 24;
      // A range of 0..0 is treated as disabled. Any other pair enables it.
      if ((Minimum == 0) && (Maximum == 0))
        Enabled = false;
      else
        Enabled = true;
      return true;
    }

    #endregion

    #endregion

    #region ICloneable Members

    public object Clone()
    {
      return this.MemberwiseClone();
    }

    #endregion
  }

  [Serializable]
  public class DBC_BidiRange : IDataSection, ICloneable
	{
    DBConfiguration Data = null;
    private int Id;
    public bool Enabled;
    public uint Minimum = 0x00;
    public uint Maximum = 0x00;

    /// <summary>
    /// Enabled is not set here, so it starts false with 0..0 bounds. RspDataSet also reads a 0..0
    /// reply as disabled, so the two agree.
    /// </summary>
    public DBC_BidiRange(DBConfiguration database, int id)
    {
      Data = database;
      Id = id;
    }

    #region IDataSection Members

    #region Member added for Programmer

    public byte[] MsgDataSet()
    {
      byte[] msg = new byte[10];
      int iMsg = 0;
      // A disabled two-way range is sent as 0..0, and the stored bounds are cleared, which changes
      // this object.
      if (!Enabled)
      {
        Minimum = 0x00;
        Maximum = 0x00;
      }

      msg[iMsg++] = (byte)DatabaseSectionId.RangeBidi;
      msg[iMsg++] = (byte)Id;
      msg[iMsg++] = (byte)(Minimum & 0xFF);
      msg[iMsg++] = (byte)((Minimum & 0xFF00) >> 8);
      msg[iMsg++] = (byte)((Minimum & 0xFF0000) >> 16);
      msg[iMsg++] = (byte)((Minimum & 0xFF000000) >> 24);
      msg[iMsg++] = (byte)(Maximum & 0xFF);
      msg[iMsg++] = (byte)((Maximum & 0xFF00) >> 8);
      msg[iMsg++] = (byte)((Maximum & 0xFF0000) >> 16);
      msg[iMsg++] = (byte)((Maximum & 0xFF000000) >> 24);
      return msg;
    }

    public byte[] MsgDataGet()
    {
      byte[] msg = new byte[2];
      int iMsg = 0;

      msg[iMsg++] = (byte)DatabaseSectionId.RangeBidi;
      msg[iMsg++] = (byte)Id;
      return msg;
    }

    /// <summary>
    /// An enabled range set to 0..0 comes back from a reply as disabled.
    /// </summary>
    public bool RspDataSet(byte[] buff)
    {
      int iRsp = 0;
      DatabaseSectionId Code = (DatabaseSectionId)buff[iRsp++];
      if (Code != DatabaseSectionId.RangeBidi)
        return false;
      Id = buff[iRsp++];
      Minimum = 0;
      Minimum |= buff[iRsp++];
      Minimum |= (uint)buff[iRsp++] << 8;
      Minimum |= (uint)buff[iRsp++] << 16;
      Minimum |= (uint)buff[iRsp++] << 24;
      Maximum = 0;
      Maximum |= buff[iRsp++];
      Maximum |= (uint)buff[iRsp++] << 8;
      Maximum |= (uint)buff[iRsp++] << 16;
      Maximum |= (uint)buff[iRsp++] << 24;
      if ((Minimum == 0) && (Maximum == 0))
        Enabled = false;
      else
        Enabled = true;
      return true;
    }

    #endregion

    #endregion

    #region ICloneable Members

    public object Clone()
    {
      return this.MemberwiseClone();
    }

    #endregion
  }

  [Serializable]
  public class DBC_StripRange : IDataSection, ICloneable
	{
    DBConfiguration Data = null;
    private int Id;
    public bool Enabled = false;
    /// <summary>
    /// StripCode is an int but is sent as its four raw bytes through a UInt32 cast.
    /// </summary>
    public int StripCode = 0;
    public int InputLine = 0;
    public int StripLine = 0;

    public DBC_StripRange(DBConfiguration database, int id)
    {
      Data = database;
      Id = id;
    }

    public void SetDefault()
    {
      Enabled = false;
      StripCode = 0;
      InputLine = 0;
      StripLine = 0;
    }

    /// <summary>
    /// Changes only the three fields given. StripLine keeps its value, and the return value is
    /// always true.
    /// </summary>
    public bool Set(bool Enabled, int StripCode, int InputLine)
    {
      this.Enabled = Enabled;
      this.StripCode = StripCode;
      this.InputLine = InputLine;
      return true;
    }

    #region IDataSection Members

    #region Member added for Programmer

    /// <summary>
    /// Layout, 14 bytes: code 0x22, id, code (4 bytes), the same code repeated (4), input byte,
    /// strip line, then two zero bytes.
    /// </summary>
    public byte[] MsgDataSet()
    {
      byte[] msg = new byte[14];
      int iMsg = 0;
      // Clearing here changes the object, so a disabled entry has lost its code and input once it
      // has been sent.
      if (!Enabled)
      {
        StripCode = 0;
        InputLine = 0;
      }

      msg[iMsg++] = (byte)DatabaseSectionId.RangeStrip;
      msg[iMsg++] = (byte)Id;
      if (Enabled)
      {
        // For example, StripCode 0x01020304 is written as 04 03 02 01, and the same four bytes are
        // then written again.
        msg[iMsg++] = (byte)((UInt32)StripCode & 0xFF);
        msg[iMsg++] = (byte)(((UInt32)StripCode & 0xFF00) >> 8);
        msg[iMsg++] = (byte)(((UInt32)StripCode & 0xFF0000) >> 16);
        msg[iMsg++] = (byte)(((UInt32)StripCode & 0xFF000000) >> 24);
        msg[iMsg++] = (byte)((UInt32)StripCode & 0xFF);
        msg[iMsg++] = (byte)(((UInt32)StripCode & 0xFF00) >> 8);
        msg[iMsg++] = (byte)(((UInt32)StripCode & 0xFF0000) >> 16);
        msg[iMsg++] = (byte)(((UInt32)StripCode & 0xFF000000) >> 24);
        // InputLine is 1-based here and 0 means none. The device gets the value 0-based, with 0xFF
        // meaning none. For example, input 1 is sent as 0 and input 0 as 0xFF.
        msg[iMsg++] = (byte)((InputLine == 0 ? 0xFF : (InputLine - 1)));
        msg[iMsg++] = (byte)StripLine;
      }
      else
      {
        // A disabled entry is sent as eight zero code bytes with input 0xFF. RspDataSet reads that
        // back as code 0, so disabled, with no input.
        msg[iMsg++] = 0x00;
        msg[iMsg++] = 0x00;
        msg[iMsg++] = 0x00;
        msg[iMsg++] = 0x00;
        msg[iMsg++] = 0x00;
        msg[iMsg++] = 0x00;
        msg[iMsg++] = 0x00;
        msg[iMsg++] = 0x00;
        msg[iMsg++] = 0xFF;
        msg[iMsg++] = 0x00;
      }
      // The last two bytes are always zero. RspDataSet does not read them.
      msg[iMsg++] = 0;
      msg[iMsg++] = 0;
      return msg;
    }

    public byte[] MsgDataGet()
    {
      byte[] msg = new byte[2];
      int iMsg = 0;

      msg[iMsg++] = (byte)DatabaseSectionId.RangeStrip;
      msg[iMsg++] = (byte)Id;
      return msg;
    }

    /// <summary>
    /// Only the first copy of the code is read, and the repeated copy is skipped. A code of 0 means
    /// the entry is disabled, and then the input is cleared too.
    /// </summary>
    public bool RspDataSet(byte[] buff)
    {
      int iRsp = 0;
      DatabaseSectionId Code = (DatabaseSectionId)buff[iRsp++];
      if (Code != DatabaseSectionId.RangeStrip)
        return false;
      Id = buff[iRsp++];
      StripCode = 0;
      // If the fourth code byte is 0x80 or more, StripCode is negative. A negative code is not 0,
      // so it still counts as enabled below.
      StripCode |= buff[iRsp++];
      StripCode |= buff[iRsp++] << 8;
      StripCode |= buff[iRsp++] << 16;
      StripCode |= buff[iRsp++] << 24;
      iRsp += 4;
      InputLine = buff[iRsp++];
      // This reverses the send mapping: 0xFF becomes 0 (no input), and any other value n becomes n
      // + 1. For example, 0 gives input 1.
      if (InputLine == 0xFF)
        InputLine = 0;
      else
        InputLine++;
      StripLine = buff[iRsp++];
      // Strip line values above 8 from the device are stored as 0.
      if (StripLine > 8)
        StripLine = 0;
      if (StripCode != 0)
        Enabled = true;
      else
      {
        Enabled = false;
        InputLine = 0;
      }
      return true;
    }

    #endregion

    #endregion

    #region ICloneable Members

    /// <summary>
    /// A shallow copy. The clone shares the DBConfiguration reference with this instance, and all
    /// its other fields are plain values.
    /// </summary>
    public object Clone()
    {
      return this.MemberwiseClone();
    }

    #endregion
  }
}
