/*
 * Holds a configuration block with sixteen remote slots and one options section, and turns the
 * options into byte messages and back. DBC_Centralina owns the remote array and a
 * DBC_CentralinaOptions instance, and gives every list call to that single options section.
 * MsgDataSet builds a 50-byte set message and MsgDataGet a 2-byte request. RspDataSet reads the
 * first response buffer back into the options fields. The remote slots are changed only through
 * the index-based helpers and are copied along with the options by Clone.
 */
using System;
using System.Collections.Generic;
using Dalderio.Libraries.Common;
using System.Linq;

namespace Dalderio.Libraries.DBConfiguration
{
    /// <summary>
    /// Index arguments to the remote helpers are 0-based positions in Remotes. An index of 16 or
    /// more leaves every slot unchanged, and the helpers that return a result give false.
    /// </summary>
    [Serializable]
    public class DBC_Centralina : IData, ICloneable
    {
        /// <summary>
        /// Reference to the owning configuration, also handed to Options. Clone copies the
        /// reference, so a clone points at the same configuration object.
        /// </summary>
        private DBConfiguration Data;
        public DBC_CentralinaOptions Options = null;
        /// <summary>
        /// The constructor fixes the length at 16, and every bound check reads Remotes.Length
        /// rather than a literal.
        /// </summary>
        public DBC_Remote[] Remotes;

        public DBC_Centralina(DBConfiguration database)
        {
            Data = database;
            Options = new DBC_CentralinaOptions(database);

            // Sixteen remote slots, numbered 1 to 16 in DBC_Remote while indexed 0 to 15 here.
            Remotes = new DBC_Remote[16];
            // Maps array position to remote number: ix 0 builds remote 1 and ix 15 builds remote
            // 16.
            for (int ix = 0; ix < Remotes.Length; ix++)
                Remotes[ix] = new DBC_Remote(ix + 1);
        }

        public void RemoteClear(int index)
        {
            // Only the upper bound is checked; a negative index throws.
            if (index < Remotes.Length)
                Remotes[index].Clear(); 
        }

        /// <summary>
        /// Stores the name exactly as given, with no length or null check here. A negative index
        /// throws, as in RemoteClear.
        /// </summary>
        public bool RemoteSetName(int index, string Name)
        {
            if (index < Remotes.Length)
            {
                Remotes[index].Name = Name;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores only the code, so the slot keeps its earlier Type and Flags.
        /// </summary>
        public bool RemoteSetCode(int index, uint Code)
        {
            if (index < Remotes.Length)
            {
                // Codes 0 and 0xFFFFFFFF are rejected as no code. The slot is cleared, and the
                // method returns false even though the slot changed.
                if (Code == 0 || Code == 0xFFFFFFFF)
                {
                    Remotes[index].Clear();
                    return false;
                }
                Remotes[index].Code = Code; 
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets code, type and flags together, with the same rejection of 0 and 0xFFFFFFFF as the
        /// single-field overload.
        /// </summary>
        public bool RemoteSetCode(int index, uint Code, ushort Type, ushort Flags)
        {
            if (index < Remotes.Length)
            {
                if (Code == 0 || Code == 0xFFFFFFFF)
                {
                    Remotes[index].Clear();
                    return false;
                }
                Remotes[index].Code = Code;
                Remotes[index].Type = Type;
                Remotes[index].Flags = Flags;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports the slot's Valid flag, or false past the end; a negative index throws.
        /// </summary>
        public bool RemoteIsValid(int index)
        {
            return index < Remotes.Length ? Remotes[index].Valid : false;
        }

        /// <summary>
        /// Returns the Valid flag of the first slot with this code; slots holding the same code
        /// after it are never checked.
        /// </summary>
        public bool RemoteIsValid(uint Code)
        {
            for (int i = 0; i < Remotes.Length; i++)
            {
                if (Remotes[i].Code == Code)
                    return Remotes[i].Valid;
            }
            // Also reached when no slot holds the code.
            return false;
        }

        /// <summary>
        /// Only the options section is exchanged as messages; remotes are kept in memory and are
        /// not part of this list.
        /// </summary>
        public List<byte[]> MsgDataSet()
        {
            List<byte[]> list = new List<byte[]>();
            list.Add(Options.MsgDataSet());
            return list;
        }

        /// <summary>
        /// A single two-byte request for the options section, in the same list position as the set
        /// message.
        /// </summary>
        public List<byte[]> MsgDataGet()
        {
            List<byte[]> list = new List<byte[]>();
            list.Add(Options.MsgDataGet());
            return list;
        }

        public bool RspDataSet(List<byte[]> list)
        {
            bool result = true;

            // Reads only the first entry and ignores any others. An empty list makes ElementAt
            // throw ArgumentOutOfRangeException.
            int index = 0;
            byte[] buff = list.ElementAt(index);
            // The result is whatever Options returns, so a wrong section id byte gives false and
            // leaves the options unchanged.
            result = Options.RspDataSet(buff);

            return result;
        }

        /// <summary>
        /// Builds a new list on each call, holding the live Options object rather than a copy; the
        /// remotes are never listed.
        /// </summary>
        public List<IDataSection> ListDataSection
        {
            get
            {
                List<IDataSection> list = new List<IDataSection>();
                list.Add(Options);
                return list;
            }
        }

        public List<IDataSection> ListTargetData
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gives the clone its own options object and its own remote array. Each slot is filled
        /// with that slot's Clone result, so replacing slots in the clone does not touch the
        /// original array.
        /// </summary>
        public object Clone()
        {
            DBC_Centralina clone = (DBC_Centralina)this.MemberwiseClone();
            clone.Options = (DBC_CentralinaOptions)Options.Clone();
            clone.Remotes = new DBC_Remote[Remotes.Length];
            for (int ix = 0; ix < Remotes.Length; ix++)
                clone.Remotes[ix] = (DBC_Remote)Remotes[ix].Clone();
            return clone;
        }

    }

    // ============================================================
    [Serializable]
    public class DBC_CentralinaOptions : IDataSection, ICloneable
    {
        private DBConfiguration Data;

        /// <summary>
        /// These defaults stay in effect until RspDataSet overwrites every field from a response.
        /// </summary>
        public bool Enabled = false;
        public int EnterTimeZoneA = 5;
        public int EnterTimeZoneB = 5;
        public int ExitTime = 5;
        public int SpontNum = 0;
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value.
        /// </summary>
        public EnableType EnableType;
        public bool AcusticEnabled = true;
        public int AcusticOn = 30;
        public int AcusticOff = 30;
        public int AcusticCycles = 3;
        public int AcusticReset = 30;
        public int ForceActivationWhithAlarms = 0;

        public DBC_CentralinaOptions(DBConfiguration database)
        {
            Data = database;
        }

        /// <summary>
        /// The sub-index byte is always 0. Each int is split with shifts and masks, so negative
        /// values go out in two's complement: -1 is sent as FF FF FF FF and RspDataSet reads it
        /// back as -1.
        /// </summary>
        public byte[] MsgDataSet()
        {
            // 50 bytes: two header bytes, then twelve 32-bit little-endian fields in the order
            // they are read back.
            byte[] msg = new byte[4 + 46];

            int ix = 0;
            uint temp;
            msg[ix++] = (byte)DatabaseSectionId.CentralinaOptions;
            msg[ix++] = 0;
            // Booleans take a full 4-byte field, holding 1 or 0.
            temp = ((uint)(Enabled ? 1 : 0));
            msg[ix++] = (byte)((temp & 0x000000FF));
            msg[ix++] = (byte)((temp & 0x0000FF00) >> 8);
            msg[ix++] = (byte)((temp & 0x00FF0000) >> 16);
            msg[ix++] = (byte)((temp & 0xFF000000) >> 24);
            // EnterTimeZoneA takes offsets 6 to 9, right after the Enabled field at offsets 2 to
            // 5; the default 5 is sent as 05 00 00 00.
            msg[ix++] = (byte)(EnterTimeZoneA & 0xFF);
            msg[ix++] = (byte)(0x00FF & (EnterTimeZoneA >> 8));
            msg[ix++] = (byte)(0x00FF & (EnterTimeZoneA >> 16));
            msg[ix++] = (byte)(0x00FF & (EnterTimeZoneA >> 24));
            msg[ix++] = (byte)(EnterTimeZoneB & 0xFF);
            msg[ix++] = (byte)(0x00FF & (EnterTimeZoneB >> 8));
            msg[ix++] = (byte)(0x00FF & (EnterTimeZoneB >> 16));
            msg[ix++] = (byte)(0x00FF & (EnterTimeZoneB >> 24));
            msg[ix++] = (byte)(ExitTime & 0xFF);
            msg[ix++] = (byte)(0x00FF & (ExitTime >> 8));
            msg[ix++] = (byte)(0x00FF & (ExitTime >> 16));
            msg[ix++] = (byte)(0x00FF & (ExitTime >> 24));
            msg[ix++] = (byte)(SpontNum & 0xFF);
            msg[ix++] = (byte)(0x00FF & (SpontNum >> 8));
            msg[ix++] = (byte)(0x00FF & (SpontNum >> 16));
            msg[ix++] = (byte)(0x00FF & (SpontNum >> 24));
            // The enum goes out through its int value and takes a full 4-byte field like the other
            // values.
            msg[ix++] = (byte)(((int)EnableType & 0xFF));
            msg[ix++] = (byte)(0x00FF & ((int)EnableType >> 8));
            msg[ix++] = (byte)(0x00FF & ((int)EnableType >> 16));
            msg[ix++] = (byte)(0x00FF & ((int)EnableType >> 24));
            temp = (uint)(AcusticEnabled ? 1 : 0);
            msg[ix++] = (byte)((temp & 0x000000FF));
            msg[ix++] = (byte)((temp & 0x0000FF00) >> 8);
            msg[ix++] = (byte)((temp & 0x00FF0000) >> 16);
            msg[ix++] = (byte)((temp & 0xFF000000) >> 24);
            msg[ix++] = (byte)(AcusticOn & 0xFF);
            msg[ix++] = (byte)(0x00FF & (AcusticOn >> 8));
            msg[ix++] = (byte)(0x00FF & (AcusticOn >> 16));
            msg[ix++] = (byte)(0x00FF & (AcusticOn >> 24));
            msg[ix++] = (byte)(AcusticOff & 0xFF);
            msg[ix++] = (byte)(0x00FF & (AcusticOff >> 8));
            msg[ix++] = (byte)(0x00FF & (AcusticOff >> 16));
            msg[ix++] = (byte)(0x00FF & (AcusticOff >> 24));
            msg[ix++] = (byte)(AcusticCycles & 0xFF);
            msg[ix++] = (byte)(0x00FF & (AcusticCycles >> 8));
            msg[ix++] = (byte)(0x00FF & (AcusticCycles >> 16));
            msg[ix++] = (byte)(0x00FF & (AcusticCycles >> 24));
            msg[ix++] = (byte)(AcusticReset & 0xFF);
            msg[ix++] = (byte)(0x00FF & (AcusticReset >> 8));
            msg[ix++] = (byte)(0x00FF & (AcusticReset >> 16));
            msg[ix++] = (byte)(0x00FF & (AcusticReset >> 24));
            msg[ix++] = (byte)(ForceActivationWhithAlarms & 0xFF);
            msg[ix++] = (byte)(0x00FF & (ForceActivationWhithAlarms >> 8));
            msg[ix++] = (byte)(0x00FF & (ForceActivationWhithAlarms >> 16));
            msg[ix++] = (byte)(0x00FF & (ForceActivationWhithAlarms >> 24));
            return msg;
        }

        /// <summary>
        /// Only the header is sent, with the same section id and sub-index 0 as the set message.
        /// </summary>
        public byte[] MsgDataGet()
        {
            byte[] msg = new byte[1 + 1];

            int ix = 0;
            msg[ix++] = (byte)DatabaseSectionId.CentralinaOptions;
            msg[ix++] = 0;

            return msg;
        }

        /// <summary>
        /// Needs all 50 bytes; a shorter buffer throws. Boolean fields are true only when the value
        /// is exactly 1, so any other nonzero value reads as false.
        /// </summary>
        public bool RspDataSet(byte[] buff)
        {
            int ix;

            ix = 0;
            // This is checked before any field is assigned, so a mismatch returns false with all
            // options left as they were.
            DatabaseSectionId sid = (DatabaseSectionId)buff[ix++];
            if (sid != DatabaseSectionId.CentralinaOptions)
                return false;

            // The sub-index byte is stepped over and its value is not checked.
            int subIndex = buff[ix++];

            uint temp;
            temp = 0;
            temp |= (uint)buff[ix++];
            temp |= (uint)buff[ix++] << 8;
            temp |= (uint)buff[ix++] << 16;
            temp |= (uint)buff[ix++] << 24;
            Enabled = (temp == 1);
            // Each int is reset to zero and then rebuilt by OR-ing shifted bytes from lowest to
            // highest. The byte at shift 24 lands in the sign bit, so bytes 05 00 00 80 produce a
            // negative number.
            EnterTimeZoneA = 0;
            EnterTimeZoneA |= (int)buff[ix++];
            EnterTimeZoneA |= (int)buff[ix++] << 8;
            EnterTimeZoneA |= (int)buff[ix++] << 16;
            EnterTimeZoneA |= (int)buff[ix++] << 24;
            EnterTimeZoneB = 0;
            EnterTimeZoneB |= (int)buff[ix++];
            EnterTimeZoneB |= (int)buff[ix++] << 8;
            EnterTimeZoneB |= (int)buff[ix++] << 16;
            EnterTimeZoneB |= (int)buff[ix++] << 24;
            ExitTime = 0;
            ExitTime |= (int)buff[ix++];
            ExitTime |= (int)buff[ix++] << 8;
            ExitTime |= (int)buff[ix++] << 16;
            ExitTime |= (int)buff[ix++] << 24;
            SpontNum = 0;
            SpontNum |= (int)buff[ix++];
            SpontNum |= (int)buff[ix++] << 8;
            SpontNum |= (int)buff[ix++] << 16;
            SpontNum |= (int)buff[ix++] << 24;
            temp = 0;
            temp |= (uint)buff[ix++];
            temp |= (uint)buff[ix++] << 8;
            temp |= (uint)buff[ix++] << 16;
            temp |= (uint)buff[ix++] << 24;
            // The 32-bit value is cast to EnableType without a range check, so values outside the
            // enum are kept as they are.
            EnableType = (EnableType)temp;
            temp = 0;
            temp |= (uint)buff[ix++];
            temp |= (uint)buff[ix++] << 8;
            temp |= (uint)buff[ix++] << 16;
            temp |= (uint)buff[ix++] << 24;
            AcusticEnabled = (temp == 1) ? true : false;
            AcusticOn = 0;
            AcusticOn |= (int)buff[ix++];
            AcusticOn |= (int)buff[ix++] << 8;
            AcusticOn |= (int)buff[ix++] << 16;
            AcusticOn |= (int)buff[ix++] << 24;
            AcusticOff = 0;
            AcusticOff |= (int)buff[ix++];
            AcusticOff |= (int)buff[ix++] << 8;
            AcusticOff |= (int)buff[ix++] << 16;
            AcusticOff |= (int)buff[ix++] << 24;
            AcusticCycles = 0;
            AcusticCycles |= (int)buff[ix++];
            AcusticCycles |= (int)buff[ix++] << 8;
            AcusticCycles |= (int)buff[ix++] << 16;
            AcusticCycles |= (int)buff[ix++] << 24;
            AcusticReset = 0;
            AcusticReset |= (int)buff[ix++];
            AcusticReset |= (int)buff[ix++] << 8;
            AcusticReset |= (int)buff[ix++] << 16;
            AcusticReset |= (int)buff[ix++] << 24;
            ForceActivationWhithAlarms = 0;
            ForceActivationWhithAlarms |= (int)buff[ix++];
            ForceActivationWhithAlarms |= (int)buff[ix++] << 8;
            ForceActivationWhithAlarms |= (int)buff[ix++] << 16;
            ForceActivationWhithAlarms |= (int)buff[ix++] << 24;

            return true;
        }

        /// <summary>
        /// All fields are value types except Data, so a member-wise copy is enough here; the clone
        /// and the original share the configuration reference.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
