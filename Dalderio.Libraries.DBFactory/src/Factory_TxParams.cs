/*
 * Holds the 18 transmit parameter entries, one per frequency point, and passes set, get and
 * response handling to them in index order. RspDataSet applies reply i to entry i, so the caller
 * must keep the replies in request order.
 */
#pragma warning disable

using System;
using System.Linq;

using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBFactory
{
	[Serializable]
	public class Factory_TxParams : IData, ICloneable
	{
		private DBFactory Data;
		
		public Factory_TxParams_Freq[] TxParams = new Factory_TxParams_Freq[DBFactory.FREQUENCY_POINTS];
			
		public Factory_TxParams(DBFactory database)
		{
			Data = database;
			
			for (int i = 0; i < TxParams.Length; i++)
			{
				// Each entry reads its starting Freq from database.Frequency at the same index, so
				// the database's frequency table must already hold 18 values.
				TxParams[i] = new Factory_TxParams_Freq(database , i);
			}			
		}
		
		#region MII Interface

		public System.Collections.Generic.List<byte[]> MsgDataSet()
		{
			System.Collections.Generic.List<byte[]> list = new System.Collections.Generic.List<byte[]>();
			
			foreach (Factory_TxParams_Freq Item in TxParams)
			{
				list.Add(Item.MsgDataSet());
			}
			
			return list;
		}
		
		public System.Collections.Generic.List<byte[]> MsgDataGet()
		{
			System.Collections.Generic.List<byte[]> list = new System.Collections.Generic.List<byte[]>();
			
			foreach (Factory_TxParams_Freq Item in TxParams)
			{
				list.Add(Item.MsgDataGet());
			}
			
			return list;
		}
		
		public bool RspDataSet(System.Collections.Generic.List<byte[]> list)
		{
			bool setResult = true;
			byte[] item = null;
			
			for (int i = 0; i < TxParams.Length; i++)
			{
				// Fewer than 18 replies make ElementAt throw. The first reply not tagged RadioTx
				// stops the loop and returns false, and earlier entries stay updated.
				item = list.ElementAt(i);		
				
				setResult = TxParams[i].RspDataSet(item);
				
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
				
				for (int i = 0; i < TxParams.Length; i++)
				{
					list.Add(TxParams[i]);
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
			// Shallow copy: the clone shares the TxParams array and its entries.
			return MemberwiseClone();
		}
	}
}
