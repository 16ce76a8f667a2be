/*
 * Converts the radio options section to and from a 10-byte layout: section id, a zero byte, MaxTx,
 * MaxTxChannel, TxDelay, TxOnCarrier, TxModeWhenLineACOnly and three zero bytes. MsgDataGet builds
 * the 2-byte request, and RspDataSet copies bytes 2 to 6 of a reply back into the fields.
 */
using System;

namespace Dalderio.Libraries.DBConfiguration
{
    [Serializable]
    public class DBC_RadioOptions : Common.IDataSection, ICloneable
    {
        private DBConfiguration Data;

        public int TxDelay;
        public int TxOnCarrier;
        public RadioTxModeWhenLineACOnly TxModeWhenLineACOnly;
        public int MaxTx = 10;
        public int MaxTxChannel = 2;

        public DBC_RadioOptions(DBConfiguration database)
        {
            Data = database;
        }

        public byte[] MsgDataSet()
        {
            byte[] buffer = new byte[10];

            int idx = 0;

            buffer[idx++] = (byte)DatabaseSectionId.RadioOptions;
            buffer[idx++] = (byte)0x00;
            buffer[idx++] = (byte)MaxTx;
            buffer[idx++] = (byte)MaxTxChannel;
            // Each value is cast to a single byte, so only 0 to 255 come back unchanged through
            // RspDataSet.
            buffer[idx++] = (byte)TxDelay;
            buffer[idx++] = (byte)TxOnCarrier;
            buffer[idx++] = (byte)TxModeWhenLineACOnly;
            buffer[idx++] = (byte)0x00;
            buffer[idx++] = (byte)0x00;
            buffer[idx++] = (byte)0x00;

            return buffer;
        }

        public byte[] MsgDataGet()
        {
            byte[] buffer = new byte[2];

            int idx = 0;

            buffer[idx++] = (byte)DatabaseSectionId.RadioOptions;
            buffer[idx++] = (byte)0x00;

            return buffer;
        }

        /// <summary>
        /// Returns false without changing any field if the first byte is not RadioOptions;
        /// otherwise needs at least 7 bytes and ignores the second byte and anything after the
        /// seventh.
        /// </summary>
        public bool RspDataSet(byte[] buffer)
        {
            int idx = 0;
            DatabaseSectionId Id = (DatabaseSectionId)buffer[idx++];

            if (Id != DatabaseSectionId.RadioOptions)
            {
                return false;
            }
            idx++;
            MaxTx = (int)buffer[idx++];
            MaxTxChannel = (int)buffer[idx++];
            TxDelay = (int)buffer[idx++];
            TxOnCarrier = (int)buffer[idx++];
            TxModeWhenLineACOnly = (RadioTxModeWhenLineACOnly)buffer[idx++];
            return true;
        }


        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
