/*
 * Holds one power level's PowD values and converts them to and from byte messages: MsgDataSet
 * writes them, MsgDataGet requests them, and RspDataSet reads a reply in the same layout that
 * MsgDataSet writes.
 */
using System;
using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBFactory
{
    /// <summary>
    /// One power-level slot of the PowD table: 18 ushort values, one per frequency.
    /// </summary>
    [Serializable]
    public class Factory_PowD_Freq : IDataSection, ICloneable
    {
        private DBFactory Data;
        private int Id;
        /// <summary>
        /// One ushort per frequency point, sent and read in index order.
        /// </summary>
        public ushort[] Value = new ushort[DBFactory.FREQUENCY_POINTS];

        public Factory_PowD_Freq(DBFactory database, int id)
        {
            Data = database;
            Id = id;
        }

        #region IDataSection Members

        /// <summary>
        /// Layout: the PowD section code, the level Id, then each value low byte first; 0x1234 goes
        /// out as 0x34, 0x12.
        /// </summary>
        public byte[] MsgDataSet()
        {
            const int length = 2 + (2 * DBFactory.FREQUENCY_POINTS);
            byte[] rst = new byte[length];
            int index = 0;

            rst[index++] = (byte)DBFactory.FactoryDatabaseSectionId.TabPowD;
            rst[index++] = (byte)Id;
            for (int i = 0; i < Value.Length; i++)
            {
                rst[index++] = (byte)((Value[i] >> 0) & 0x00FF);
                rst[index++] = (byte)((Value[i] >> 8) & 0x00FF);
            }
            return rst;
        }

        public byte[] MsgDataGet()
        {
            const int length = 2;
            byte[] rst = new byte[length];
            int index = 0;

            rst[index++] = (byte)DBFactory.FactoryDatabaseSectionId.TabPowD;
            rst[index++] = (byte)Id;
            return rst;
        }

        /// <summary>
        /// Only the first byte is compared; the Id byte is skipped, and values are rebuilt low byte
        /// first. A mismatched code returns false with Value unchanged; a buffer shorter than the
        /// MsgDataSet length throws IndexOutOfRangeException after some values have already
        /// changed.
        /// </summary>
        public bool RspDataSet(byte[] buffer)
        {
            int index = 0;
            DBFactory.FactoryDatabaseSectionId id = (DBFactory.FactoryDatabaseSectionId)buffer[index++];
            if (id != DBFactory.FactoryDatabaseSectionId.TabPowD)
            {
                return false;
            }

            index++;
            for (int i = 0; i < Value.Length; i++)
            {
                Value[i] = 0;
                Value[i] |= buffer[index++];
                Value[i] |= (ushort)((buffer[index++] << 8));
            }
            return true;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
