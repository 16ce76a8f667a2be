/*
 * One transmit frequency point: its frequency, defaulted from the database table at its index, and
 * two deviation bytes, exchanged as a 12-byte RadioTx message (section, index, 8-byte double,
 * DevN, DevT).
 */
#pragma warning disable

using System;
using System.Text;

using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBFactory
{
	[Serializable]
	public class Factory_TxParams_Freq : IDataSection, ICloneable
	{
		private DBFactory Data;
		
		private int Id;
		//===============================================
		public double Freq;
		public byte DevN;
		public byte DevT;
		
		public Factory_TxParams_Freq(DBFactory database, int id)
		{
			Data = database;
			Id = id;
			
			// With the default table, id 0 starts at 156.000 and id 9 at 430.000; an id beyond the
			// table throws.
			Freq = Data.Frequency[id];
		}

		#region IDataSection
		
		public byte[] MsgDataSet()
		{
			byte[] buffer = new byte[1 + 1 + 8 + 1 + 1];

			int index = 0;
			buffer[index++] = (byte)DBFactory.FactoryDatabaseSectionId.RadioTx;
			buffer[index++] = (byte)Id;
			
			// Sent as the raw 8-byte double, in the machine's byte order.
			byte[] tmp = BitConverter.GetBytes(Freq);
			Array.Copy(tmp , 0, buffer, index, 8);
			index += 8;
			
			buffer[index++] = DevN;
			buffer[index++] = DevT;
			
			return buffer;
		}
		
		public byte[] MsgDataGet()
		{
			byte[] buffer = new byte[1 + 1];
			
			int index = 0;
			buffer[index++] = (byte)DBFactory.FactoryDatabaseSectionId.RadioTx;
			buffer[index++] = (byte)Id;
			
			return buffer;
		}
		
		public bool RspDataSet(byte[] buffer)
		{
			int index = 0;
			
			DBFactory.FactoryDatabaseSectionId sectionId = (DBFactory.FactoryDatabaseSectionId)buffer[index++];
			// Only the section byte is checked; the index byte is skipped. The reply needs at
			// least 12 bytes.
			if (sectionId != DBFactory.FactoryDatabaseSectionId.RadioTx)
			{
				return false;
			}
                        			
			index++;
			
			Freq = BitConverter.ToDouble(buffer, index);
			index += 8;
			DevN = buffer[index++];
			DevT = buffer[index++];
			
			return true;
		}

		#endregion
		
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
