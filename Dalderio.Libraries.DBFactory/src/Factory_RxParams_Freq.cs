/*
 * Holds the receive parameters for one frequency point, a frequency plus two groups of ushort
 * values, and converts them to and from byte messages; RspDataSet reads the same layout that
 * MsgDataSet writes.
 */
using System;
using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBFactory
{
    [Serializable]
    public class Factory_RxParams_Freq : IDataSection, ICloneable
    {
        private DBFactory Data;
        private int Id;
        public double Freq;
        public ushort[] VarcFE = new ushort[3];
        public ushort[] Rssi = new ushort[4];

        public Factory_RxParams_Freq(DBFactory database, int id)
        {
            Data = database;
            Id = id;
            // Starts from the database's frequency for this index; a reply read by RspDataSet
            // overwrites it.
            Freq = Data.Frequency[id];
        }

        #region IDataSection Members

        public byte[] MsgDataSet()
        {
            // 2 header bytes, 8 for the double, and 14 for the 3 VarcFE plus 4 Rssi values at 2
            // bytes each, 24 in all.
            const int length = 2 + 8 + 14;
            byte[] rst = new byte[length];
            int index = 0;

            rst[index++] = (byte)DBFactory.FactoryDatabaseSectionId.RadioRx;
            rst[index++] = (byte)Id;

            // BitConverter uses the machine's byte order, while the ushort values below are always
            // written low byte first.
            byte[] val = BitConverter.GetBytes(Freq);
            Array.Copy(val, 0, rst, index, 8);
            index += 8;

            for (int i = 0; i < VarcFE.Length; i++)
            {
                rst[index++] = (byte)((VarcFE[i] >> 0) & 0x00FF);
                rst[index++] = (byte)((VarcFE[i] >> 8) & 0x00FF);
            }

            for (int i = 0; i < Rssi.Length; i++)
            {
                rst[index++] = (byte)((Rssi[i] >> 0) & 0x00FF);
                rst[index++] = (byte)((Rssi[i] >> 8) & 0x00FF);
            }
            return rst;
        }

        public byte[] MsgDataGet()
        {
            const int length = 2;
            byte[] rst = new byte[length];
            int index = 0;

            rst[index++] = (byte)DBFactory.FactoryDatabaseSectionId.RadioRx;
            rst[index++] = (byte)Id;
            return rst;
        }

        public bool RspDataSet(byte[] buffer)
        {
            // Reads Freq from bytes 2 to 9, VarcFE from 10 to 15 and Rssi from 16 to 23; only the
            // first byte is checked, and the Id byte is skipped.
            int index = 0;
            DBFactory.FactoryDatabaseSectionId id = (DBFactory.FactoryDatabaseSectionId)buffer[index++];

            // On a mismatched code, nothing is changed.
            if (id != DBFactory.FactoryDatabaseSectionId.RadioRx)
            {
                return false;
            }

            index++;
            Freq = BitConverter.ToDouble(buffer, index);
            index += 8;

            for (int i = 0; i < VarcFE.Length; i++)
            {
                VarcFE[i] = 0;
                VarcFE[i] |= buffer[index++];
                VarcFE[i] |= (ushort)((buffer[index++] << 8));
            }
            for (int i = 0; i < Rssi.Length; i++)
            {
                Rssi[i] = 0;
                Rssi[i] |= buffer[index++];
                Rssi[i] |= (ushort)((buffer[index++] << 8));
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
