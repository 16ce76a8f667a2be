/*
 * One reference-temperature calibration level, whose starting temperature comes from the database
 * table at its index. It is encoded as a 12-byte TabTemp message (section, index, 8-byte double,
 * 2-byte TarF0 low byte first) and decoded from a reply with the same layout.
 */
#pragma warning disable

using System;
using System.Text;

using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBFactory
{
	[Serializable]
	public class Factory_Temp_Level : IDataSection, ICloneable
	{
		private DBFactory Data;

		private int Id;
		//===============================================
		// Temperatura di Riferimento (0 - 50 °C)
		public double Temperature;
		public UInt16 TarF0;

		public Factory_Temp_Level(DBFactory database, int id)
		{
			Data = database;
			
			Id = id;
			
			// Requires Data.Temperature to have an entry at id; with the default table, id 4
			// starts at 20.0.
			Temperature = Data.Temperature[id];
		}
		
		public byte[] MsgDataSet()
		{
			byte[] buffer = new byte[1 + 1 + 8 + 2];

			int index = 0;
			buffer[index++] = (byte)DBFactory.FactoryDatabaseSectionId.TabTemp;
			buffer[index++] = (byte)Id;
			
			// The temperature is sent as the raw 8-byte double from BitConverter, in the machine's
			// byte order.
			byte[] tmp = BitConverter.GetBytes(Temperature);
			Array.Copy(tmp , 0, buffer, index, 8);
			index += 8;
			
			buffer[index++] = (byte)((TarF0 >> 00) & 0x00FF);
			buffer[index++] = (byte)((TarF0 >> 08) & 0x00FF);
			
			return buffer;
		}
		
		public byte[] MsgDataGet()
		{
			byte[] buffer = new byte[1 + 1];
			
			int index = 0;
			buffer[index++] = (byte)DBFactory.FactoryDatabaseSectionId.TabTemp;
			buffer[index++] = (byte)Id;
			
			return buffer;
		}
		
		public bool RspDataSet(byte[] buffer)
		{
			int index = 0;
			
			DBFactory.FactoryDatabaseSectionId sectionId = (DBFactory.FactoryDatabaseSectionId)buffer[index++];
			// Only the section byte is checked and the level index byte is skipped, so a reply
			// meant for another level is accepted. Buffers shorter than 12 bytes throw.
			if (sectionId != DBFactory.FactoryDatabaseSectionId.TabTemp)
			{
				return false;
			}
                        			
			index++;
			
			Temperature = BitConverter.ToDouble(buffer, index);
			index += 8;

			TarF0  = 0; TarF0  |= (UInt16)(buffer[index++]       );
			TarF0 |= (UInt16)(buffer[index++] << 8);
			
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
