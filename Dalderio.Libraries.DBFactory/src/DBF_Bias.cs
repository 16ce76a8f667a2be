#pragma warning disable

using System;
using System.Linq;
using System.Collections.Generic;

using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBFactory
{
	[Serializable()]
	public class DBF_Bias : IData, IDataSection, ICloneable
	{
		private DBFactory Data;

		/// <summary>
		/// Sent as 2 bytes, low byte first. For example, 500 (0x01F4) goes out as 0xF4, 0x01.
		/// </summary>
		public ushort 	Value;
		
		public DBF_Bias(DBFactory database)
		{
			Data = database;
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public object Clone()
		{
			return MemberwiseClone();
		}
		
		/// <summary>
		/// Layout is 4 bytes: section, a fixed zero byte, then Value.
		/// </summary>
		public byte[] MsgDataSet()
		{
			byte[] buffer = new byte[1 + 1 + 2];

			int index = 0;
			buffer[index++] = (byte)DBFactory.FactoryDatabaseSectionId.Bias;
			buffer[index++] = 0;
			
			buffer[index++] = (byte)((Value >> 00) & 0x00FF);
			buffer[index++] = (byte)((Value >> 08) & 0x00FF);
			
			return buffer;
		}
		
		public byte[] MsgDataGet()
		{
			byte[] buffer = new byte[1 + 1];
			
			int index = 0;
			buffer[index++] = (byte)DBFactory.FactoryDatabaseSectionId.Bias;
			buffer[index++] = 0;

			return buffer;
		}
		
		/// <summary>
		/// Needs at least 4 bytes. Only the section byte is checked; the second byte is ignored.
		/// </summary>
		public bool RspDataSet(byte[] buffer)
		{
			int index = 0;
			
			DBFactory.FactoryDatabaseSectionId sectionId = (DBFactory.FactoryDatabaseSectionId)buffer[index++];
			if (sectionId != DBFactory.FactoryDatabaseSectionId.Bias)
			{
				return false;
			}                        			
			index++;
			
			Value  = 0; Value  |= (UInt16)(buffer[index++]       );
			Value |= (UInt16)(buffer[index++] << 8);
			
			return true;
		}
		
		/// <summary>
		/// Aggiunge il vettore di byte da scrivere sull'apparato
		/// </summary>
		/// <returns></returns>
		List<byte[]> IData.MsgDataSet()
		{
			List<byte[]> Msg = new List<byte[]>();
			Msg.Add(MsgDataSet());
			return Msg;
		}
		
		/// <summary>
		/// Messaggio di richiesta contenuto
		/// </summary>
		/// <returns></returns>
		List<byte[]> IData.MsgDataGet()
		{
			List<byte[]> Msg = new List<byte[]>();
			Msg.Add(MsgDataGet());
			return Msg;
		}
		
		/// <summary>
		/// Legge il contenuto specifico
		/// </summary>
		/// <param name="list"></param>
		/// <returns></returns>
		public bool RspDataSet(List<byte[]> list)
		{
			return RspDataSet(list.ElementAt(0));
		}

		public List<IDataSection> ListDataSection
		{
			get 
			{
				List<IDataSection> list = new List<IDataSection>();
				list.Add(this);
				return list;
			}
			
		}

		public List<IDataSection> ListTargetData
		{
			get
			{
				List<IDataSection> ret = new List<IDataSection>();
				ret.Add(this);
				return ret;
			}
		}
	}
}
