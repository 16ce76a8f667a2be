/*
 * One frequency-adjustment entry, identified by a section id and an index given at construction.
 * It packs its fields into a 14-byte little-endian set message and unpacks them from a reply with
 * the same layout. The get message is just the section and index bytes.
 */
#pragma warning disable

using System;
using System.Text;

using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBFactory
{
	[Serializable]
	public class Factory_Adj_Freq : IDataSection, ICloneable
	{
		private DBFactory Data;

		private int Id;
		private DBFactory.FactoryDatabaseSectionId Section;
		//======================================================
		public uint Frequency;
		public UInt16 FSynth_Hz;
		public Int16 Offset_F0;
		public Int16 Offset_CH;
		public byte TxOrRx;
		public byte Rounding;
		
		public Factory_Adj_Freq(DBFactory database, DBFactory.FactoryDatabaseSectionId section, int id)
		{
			Data = database;
			Section = section;
			Id = id;
		}
		
		public byte[] MsgDataSet()
		{
			// 14 bytes: section, id, a 4-byte Frequency, then FSynth_Hz, Offset_F0 and Offset_CH
			// at 2 bytes each, low byte first, then TxOrRx and Rounding.
			byte[] buffer = new byte[1 + 1 + 4 + 2 + 2 + 2 + 1 + 1];

			int index = 0;
			buffer[index++] = (byte)Section;
			buffer[index++] = (byte)Id;
			
			// BitConverter uses the machine's byte order, which is little-endian on common
			// platforms and matches the hand-packed low-byte-first fields after it.
			byte[] tmp = BitConverter.GetBytes(Frequency);
			Array.Copy(tmp , 0, buffer, index, 4);
			index += 4;

			buffer[index++] = (byte)((FSynth_Hz >> 00) & 0x00FF);
			buffer[index++] = (byte)((FSynth_Hz >> 08) & 0x00FF);
			
			// Negative offsets survive packing: -2 (0xFFFE) is sent as 0xFE, 0xFF.
			buffer[index++] = (byte)((Offset_F0 >> 00) & 0x00FF);
			buffer[index++] = (byte)((Offset_F0 >> 08) & 0x00FF);
			
			buffer[index++] = (byte)((Offset_CH >> 00) & 0x00FF);
			buffer[index++] = (byte)((Offset_CH >> 08) & 0x00FF);
			
			buffer[index++] = TxOrRx;
			buffer[index++] = Rounding;
			
			return buffer;
		}
		
		public byte[] MsgDataGet()
		{
			byte[] buffer = new byte[1 + 1];
			
			int index = 0;
			buffer[index++] = (byte)Section;
			buffer[index++] = (byte)Id;
			
			return buffer;
		}
		
		public bool RspDataSet(byte[] buffer)
		{
			int index = 0;
			
			DBFactory.FactoryDatabaseSectionId sectionId = (DBFactory.FactoryDatabaseSectionId)buffer[index++];
			// Compared with this entry's own Section, so the owning list decides which table
			// applies. The id byte that follows is skipped, not checked.
			if (sectionId != Section)
			{
				return false;
			}
                        			
			index++;
			
			Frequency = BitConverter.ToUInt32(buffer, index);
			index += 4;
			
			FSynth_Hz  = 0; FSynth_Hz  |= (UInt16)(buffer[index++]       );
			FSynth_Hz |= (UInt16)(buffer[index++] << 8);
			
			Offset_F0 = 0; Offset_F0 |= (Int16)(buffer[index++]       );
			// Shifting the high byte into 16 bits and casting to Int16 restores the sign: 0xFE
			// then 0xFF gives -256 | 0xFE = -2.
			Offset_F0 |= (Int16)(buffer[index++] << 8);

			Offset_CH   = 0; Offset_CH   |= (Int16)(buffer[index++]       );
			Offset_CH  |= (Int16)(buffer[index++] << 8);
			
			TxOrRx = buffer[index++];
			Rounding = buffer[index++];
			
			return true;
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
