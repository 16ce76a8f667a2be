/*
 * Groups 52 frequency-adjustment entries and passes the set, get and response calls on to them.
 * Every entry is tagged with section TabFreqF0 and numbered 0 to 51. MsgDataSet and MsgDataGet
 * return one byte array per entry, in index order. RspDataSet expects its replies in that same
 * order, so a reply list must line up entry for entry with the request list.
 */
#pragma warning disable

using System;
using System.Linq;

using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBFactory
{
	[Serializable]
	public class DBF_AdjFreq : IData, ICloneable
	{
		private DBFactory Data;
		
		/// <summary>
		/// Fixed at 52 slots. The index is also the entry id written into the second byte of every
		/// message, so it must stay below 256.
		/// </summary>
		public Factory_Adj_Freq[] Freq = new Factory_Adj_Freq[52];
			
		public DBF_AdjFreq(DBFactory database)
		{
			Data = database;
			
			for (int i = 0; i < Freq.Length; i++)
			{
				Freq[i] = new Factory_Adj_Freq(database, DBFactory.FactoryDatabaseSectionId.TabFreqF0, i);
			}			
		}
		
		#region MII Interface
		
		public System.Collections.Generic.List<byte[]> MsgDataSet()
		{
			System.Collections.Generic.List<byte[]> list = new System.Collections.Generic.List<byte[]>();
			
			foreach (Factory_Adj_Freq Item in Freq)
			{
				list.Add(Item.MsgDataSet());
			}
			
			return list;
		}
		
		public System.Collections.Generic.List<byte[]> MsgDataGet()
		{
			System.Collections.Generic.List<byte[]> list = new System.Collections.Generic.List<byte[]>();
			
			foreach (Factory_Adj_Freq Item in Freq)
			{
				list.Add(Item.MsgDataGet());
			}
			
			return list;
		}
		
		public bool RspDataSet(System.Collections.Generic.List<byte[]> list)
		{
			bool setResult = true;
			byte[] item = null;
			
			for (int i = 0; i < Freq.Length; i++)
			{
				// ElementAt throws if the list holds fewer than 52 replies. When a reply fails,
				// entries handled before it keep their new values and later entries keep their old
				// ones.
				item = list.ElementAt(i);		
				
				setResult = Freq[i].RspDataSet(item);
				
				if (setResult == false)
				{
					break;
				}
			}
		
			return setResult;
		}

		public System.Collections.Generic.List<IDataSection> ListDataSection
		{
			get 
			{
				System.Collections.Generic.List<IDataSection> list = new System.Collections.Generic.List<IDataSection>();
				
				for (int i = 0; i < Freq.Length; i++)
				{
					list.Add(Freq[i]);
				}
				return list;
			}
			
		}

		public System.Collections.Generic.List<IDataSection> ListTargetData
		{
			get
			{
				throw new NotImplementedException();
			}
		}
		#endregion

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public object Clone()
		{
			// The copy is shallow: it shares this Freq array and its entries, so editing an entry
			// through the clone also changes the original.
			return MemberwiseClone();
		}
	}
}
