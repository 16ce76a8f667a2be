/*
 * Converts one radio channel's settings to and from a fixed byte layout. MsgDataSet packs the
 * fields into a 20-byte message, MsgDataGet builds the 2-byte request naming the section and
 * channel Id, and RspDataSet reads a reply in the same 20-byte layout back into the fields.
 * Multi-byte values go low byte first.
 */
using System;

namespace Dalderio.Libraries.DBConfiguration
{
    [Serializable]
    public class DBC_RadioChan : Common.IDataSection, ICloneable
    {
        /// <summary>
        /// MsgDataSet reads General.Options.Type through this reference, so it must be set with
        /// those members present before that call.
        /// </summary>
        private DBConfiguration Data;

        public int Id;
        public RadioChanMode Mode;
        public uint FreqTx;
        public uint FreqRx;
        public int PowerTx;
        public int Subaudio;
        public bool Dev25KHz;
        public int DelayRep = 800;
        public int AdjDevN = 100;
        public int AdjDevT = 100;

        public DBC_RadioChan(DBConfiguration database, int id)
        {
            Data = database;
            Id = id;
            Mode = RadioChanMode.VHF;
            FreqTx = 0;
            FreqRx = 0;
            PowerTx = 3;
            Subaudio = 0;
            Dev25KHz = false;
            DelayRep = 800;
            AdjDevN = 100;
            AdjDevT = 100;
        }

        public byte[] MsgDataSet()
        {
            byte[] buffer = new byte[20];

            int idx = 0;

            buffer[idx++] = (byte)DatabaseSectionId.RadioChannel;
            buffer[idx++] = (byte)Id;
            buffer[idx++] = (byte)Mode;
            // Byte 3 is 1 only when the shared configuration's type is DalderioRipetuto;
            // RspDataSet skips this byte and never changes that type.
            if (Data.General.Options.Type == DalderioType.DalderioRipetuto)
            {
                buffer[idx++] = (byte)(0x01);
            }
            else
            {
                buffer[idx++] = (byte)(0x00);
            }

            buffer[idx++] = (byte)Subaudio;
            buffer[idx++] = (byte)PowerTx;
            // FreqRx, then FreqTx, go low byte first: 0x12345678 is sent as 78 56 34 12.
            buffer[idx++] = (byte)((FreqRx & 0x000000ff) >> 0);
            buffer[idx++] = (byte)((FreqRx & 0x0000ff00) >> 8);
            buffer[idx++] = (byte)((FreqRx & 0x00ff0000) >> 16);
            buffer[idx++] = (byte)((FreqRx & 0xff000000) >> 24);
            buffer[idx++] = (byte)((FreqTx & 0x000000ff) >> 0);
            buffer[idx++] = (byte)((FreqTx & 0x0000ff00) >> 8);
            buffer[idx++] = (byte)((FreqTx & 0x00ff0000) >> 16);
            buffer[idx++] = (byte)((FreqTx & 0xff000000) >> 24);
            // Sent in units of 100 with the remainder dropped: 850 is sent as 8 and read back as
            // 800, so only multiples of 100 up to 25500 come back unchanged.
            buffer[idx++] = (byte)(DelayRep / 100);
            buffer[idx++] = Dev25KHz ? (byte)(0x01) : (byte)(0x00);
            // Only the low 16 bits of AdjDevN and AdjDevT are sent, so only 0 to 65535 come back
            // unchanged.
            buffer[idx++] = (byte)(AdjDevN & 0xff);
            buffer[idx++] = (byte)((AdjDevN & 0xff00) >> 8);
            buffer[idx++] = (byte)(AdjDevT & 0xff);
            buffer[idx++] = (byte)((AdjDevT & 0xff00) >> 8);

            return buffer;
        }

        public byte[] MsgDataGet()
        {
            byte[] buffer = new byte[2];

            int idx = 0;

            buffer[idx++] = (byte)DatabaseSectionId.RadioChannel;
            buffer[idx++] = (byte)Id;

            return buffer;
        }

        /// <summary>
        /// Returns false and leaves every field as it was if the first byte is not RadioChannel.
        /// Otherwise buff needs at least 20 bytes, or indexing throws after some fields are already
        /// overwritten.
        /// </summary>
        public bool RspDataSet(byte[] buff)
        {
            int idx = 0;
            DatabaseSectionId sectionId = (DatabaseSectionId)buff[idx++];

            if (sectionId != DatabaseSectionId.RadioChannel)
            {
                return false;
            }
            this.Id = buff[idx++];
            Mode = (RadioChanMode)buff[idx++];
            idx++;
            Subaudio = buff[idx++];
            PowerTx = buff[idx++];
            FreqRx = 0;
            FreqRx |= buff[idx++];
            FreqRx |= (uint)buff[idx++] << 8;
            FreqRx |= (uint)buff[idx++] << 16;
            FreqRx |= (uint)buff[idx++] << 24;
            FreqTx = 0;
            FreqTx |= buff[idx++];
            FreqTx |= (uint)buff[idx++] << 8;
            FreqTx |= (uint)buff[idx++] << 16;
            FreqTx |= (uint)buff[idx++] << 24;
            DelayRep = 0;
            DelayRep |= buff[idx++];
            DelayRep *= 100;
            // Only a byte of exactly 1 sets Dev25KHz; any other value clears it.
            Dev25KHz = (buff[idx++] == (byte)(1)) ? true : false;
            AdjDevN = 0;
            AdjDevN |= ((int)buff[idx++]);
            AdjDevN |= ((int)buff[idx++] << 8);
            AdjDevT = 0;
            AdjDevT |= ((int)buff[idx++]);
            AdjDevT |= ((int)buff[idx++] << 8);
            return true;
        }


        /// <summary>
        /// Shallow copy: the clone shares the same DBConfiguration reference.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
