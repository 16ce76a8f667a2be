/*
 * Holds the unit's identity record and converts it to and from the 43-byte Target section message.
 * The record has two serial-number strings, three hardware bytes and a timestamp. MsgDataSet
 * writes fixed 16-byte ASCII slots and stamps the current local time instead of the stored date
 * fields. RspDataSet fills every field, date included, from a reply laid out in the same order.
 * The explicit IData members and both list properties wrap this single section so it can sit in
 * the database-wide lists.
 */
#pragma warning disable

using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBFactory
{
	[Serializable]
	public class DBF_Target : IData, IDataSection, ICloneable
	{
		private DBFactory Data;

		public string 	BoardSerialNumber = "";
		public string 	SerialNumber = "";
		
		public byte 	HwId;
		public byte 	HwConfiguration;
		public byte		HwVariant;

		public int 	Year;
		public int 	Month;
		public int 	Day;

		public int 	Hour;
		public int 	Minute;
		public int 	Second;		
		
		public ushort 	Value;

		public DBF_Target(DBFactory database)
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
		
		// IDataSection
		public byte[] MsgDataSet()
		{
			// 43 bytes: section id, a spare byte, two 16-byte serial slots, HwId, HwConfiguration,
			// HwVariant, then day, month, year, hour, minute and second.
			byte[] buffer = new byte[1 + 1 + 16 + 16 + 1 + 1 + 1 + 1 + 1 + 1 + 1 + 1 + 1];
			int index = 0;
			
			buffer[index++] = (byte)DBFactory.FactoryDatabaseSectionId.Target;
			buffer[index++] = 0x00; // Free
			
			// Scrive la stringa direttamente nel buffer
			Array.Clear(buffer, index, 16);
			// ASCII gives one byte per character, so capping the count at the string length and at
			// 16 copies only what fits. A 20-character serial loses its last 4 characters; a
			// 10-character one leaves 6 zero bytes of padding.
			Array.Copy(Encoding.ASCII.GetBytes(BoardSerialNumber) , 0, buffer, index , (BoardSerialNumber.Length > 16 ? 16 : BoardSerialNumber.Length));
			index += 16;
			//===============================================================================================
			
			// Scrive la stringa direttamente nel buffer
			Array.Clear(buffer, index, 16);
			Array.Copy(Encoding.ASCII.GetBytes(SerialNumber) , 0, buffer, index , (SerialNumber.Length > 16 ? 16 : SerialNumber.Length));
			index += 16;
			
			buffer[index++] = HwId;
			buffer[index++] = HwConfiguration;
			buffer[index++] = HwVariant;

			// Calcolo data di oggi (come radiocomunicazione)
			DateTime d = DateTime.Now;
			
			// The field order is day, month, year. The year goes out as an offset from 2000 in one
			// byte, and RspDataSet adds the 2000 back.
			buffer[index++] = (byte)d.Day;
			buffer[index++] = (byte)d.Month;
			buffer[index++] = (byte)(d.Year - 2000);
			
			buffer[index++] = (byte)d.Hour;
			buffer[index++] = (byte)d.Minute;
			buffer[index++] = (byte)d.Second;
			
			return buffer;
		}
		
		public byte[] MsgDataGet()
		{
			byte[] buffer = new byte[1 + 1];
			
			int index = 0;
			buffer[index++] = (byte)DBFactory.FactoryDatabaseSectionId.Target;
			buffer[index++] = 0x00;

			return buffer;
		}
		
		public bool RspDataSet(byte[] buffer)
		{
			int index = 0;
			
			// Only the section byte is checked; the second byte is skipped. A buffer shorter than
			// 43 bytes ends in an index exception on the single-byte reads further down.
			DBFactory.FactoryDatabaseSectionId sectionId = (DBFactory.FactoryDatabaseSectionId)buffer[index++];
			if (sectionId != DBFactory.FactoryDatabaseSectionId.Target)
			{
				return false;
			}                        			
			index++;
			
			BoardSerialNumber = "";
			try
			{
				// Trimming the zero padding returns a serial written by MsgDataSet at its original
				// length. If the buffer is too short, the catch leaves the string empty and
				// reading continues.
				BoardSerialNumber = Encoding.ASCII.GetString(buffer, index, 16).Trim('\0');
			}
			catch (Exception excp)
			{
				
			}
			
			index += 16;
			
			SerialNumber = "";
			try
			{
				SerialNumber = Encoding.ASCII.GetString(buffer, index, 16).Trim('\0');
			}
			catch (Exception excp)
			{
				
			}
			index += 16;
						
			HwId = buffer[index++];
			HwConfiguration = buffer[index++];
			HwVariant = buffer[index++];
			
			Day = buffer[index++];
			Month = buffer[index++];
			// A stored byte n becomes the year 2000 + n, mirroring the subtraction in MsgDataSet.
			Year = buffer[index++] + 2000;
			
			Hour = buffer[index++];
			Minute = buffer[index++];
			Second = buffer[index++];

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
