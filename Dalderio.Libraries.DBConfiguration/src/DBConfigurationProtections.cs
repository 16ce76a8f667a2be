/*
 * Holds the device's two password slots and converts them to and from byte messages, as the other
 * configuration sections do. DBC_Protections creates slots 0 and 1, builds MsgDataSet and
 * MsgDataGet over them in slot order, and hands replies back to each slot by position in
 * RspDataSet. Each DBC_Password encodes its section id, slot id and a 16-byte ASCII field, where
 * an empty field means the password is disabled.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalderio.Libraries.Common;
using System.Linq;

namespace Dalderio.Libraries.DBConfiguration
{
    
    [Serializable]
    public class DBC_Protections : IData, ICloneable
    {
        private DBConfiguration Data;
        /// <summary>
        /// The array index is passed to each slot as its Id and is sent in every message of that
        /// slot.
        /// </summary>
        public DBC_Password[] Password = new DBC_Password[2];

        public DBC_Protections(DBConfiguration database)
        {
            Data = database;
            for (int ix = 0; ix < Password.Length; ix++)
                Password[ix] = new DBC_Password(database, ix, 16);
        }

        public List<byte[]> MsgDataSet()
        {
            List<byte[]> list = new List<byte[]>();
            // The loop body is empty; the index advances inside the Add call, so slot 0's message
            // is added first.
            for (int ix = 0; ix < Password.Length; list.Add(Password[ix++].MsgDataSet())) ;
            return list;
        }

        public List<byte[]> MsgDataGet()
        {
            List<byte[]> list = new List<byte[]>();
            for (int ix = 0; ix < Password.Length; list.Add(Password[ix++].MsgDataGet())) ;
            return list;
        }

        /// <summary>
        /// Replies are matched to slots by position. Parsing stops at the first mismatched section
        /// id and returns false, and a list with fewer entries than slots throws from ElementAt.
        /// </summary>
        public bool RspDataSet(List<byte[]> list)
        {
            bool result = true;
            for (int ix = 0; ix < Password.Length; ix++)
            {
                byte[] buff = list.ElementAt(ix);
                result = Password[ix].RspDataSet(buff);
                if (!result) break;
            }
            return result;
        }

        public List<IDataSection> ListDataSection
        {
            get
            {
                List<IDataSection> list = new List<IDataSection>();
                for (int ix = 0; ix < Password.Length; ix++)
                    list.Add(Password[ix]);
                return list;
            }
        }

        public List<IDataSection> ListTargetData
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Unlike the shallow copy used by the general section, the clone gets its own array of
        /// cloned slots, so changing a password on the clone leaves the original unchanged.
        /// </summary>
        public object Clone()
        {
            DBC_Protections clone = (DBC_Protections)this.MemberwiseClone();
            clone.Password = new DBC_Password[Password.Length];
            for (int ix = 0; ix < Password.Length; ix++)
                clone.Password[ix] = (DBC_Password)Password[ix].Clone();
            return clone;
        }

    }

    // ============================================================
    [Serializable]
    public class DBC_Password : IDataSection, ICloneable
    {
        private DBConfiguration Data;

        public int      Id  = 0;    // 0-1
        public bool     Enabled = false;
        public string   Password = "";
        public int      MaxLength = 16;

        public DBC_Password(DBConfiguration database, int id, int maxlength)
        {
            Data = database;
            Id = id;
            MaxLength = maxlength;
            // Slots start disabled, with a default password built from a fixed prefix and Id + 1,
            // so slot 0 ends in 1.
            Default();
        }

        /// <summary>
        /// Unlike Default, Clear leaves the password empty.
        /// </summary>
        public void Clear()
        {
            Enabled = false;
            Password = "";
        }

        public void Default()
        {
            Enabled = false;
            Password = "Dorronix" + (Id + 1);
        }

        public byte[] MsgDataSet()
        {
            byte[] msg = new byte[2 + 16];

            int ix = 0;
            ASCIIEncoding ascii = new ASCIIEncoding();

            msg[ix++] = (byte)DatabaseSectionId.Password;
            msg[ix++] = (byte)Id;
            Array.Clear(msg, 2, 16);
            // Passwords longer than 16 characters are cut to 16; the remaining bytes stay zero. A
            // disabled slot is sent as an empty field, which reads back as disabled.
            if (Enabled)
                Array.Copy(ascii.GetBytes(Password), 0, msg, 2, Password.Length > 16 ? 16 : Password.Length);

            return msg;
        }

        public byte[] MsgDataGet()
        {
            byte[] msg = new byte[2];

            int ix = 0;
            msg[ix++] = (byte)DatabaseSectionId.Password;
            msg[ix++] = (byte)Id;

            return msg;
        }

        /// <summary>
        /// Needs at least 2 bytes, or indexing throws. The slot's Id is replaced by the reply's
        /// sub-index byte, and Enabled then follows from whether the trimmed field is non-empty.
        /// </summary>
        public bool RspDataSet(byte[] buff)
        {
            int ix;

            ix = 0;
            DatabaseSectionId sid = (DatabaseSectionId)buff[ix++];
            if (sid != DatabaseSectionId.Password)
                return false;

            Id = buff[ix++];

            Password = "";
            try
            {
                ASCIIEncoding ascii = new ASCIIEncoding();
                // NUL padding is trimmed from both ends. If the buffer is shorter than 18 bytes,
                // GetString throws, Password stays empty, and the slot reads as disabled.
                Password = ascii.GetString(buff, 2, 16).Trim('\0');
            }
            catch (Exception e)
            {

            }

            Enabled = !string.IsNullOrEmpty(Password);

            return true;
        }

        /// <summary>
        /// Shallow copy; apart from the shared configuration reference, the fields are values or
        /// immutable strings, so the copy is independent.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
