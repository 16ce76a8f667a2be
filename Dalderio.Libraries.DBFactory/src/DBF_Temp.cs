/*
 * Holds one temperature calibration level per power level, 11 in all (DBFactory.POWER_LEVELS), and
 * passes set, get and response handling to them in index order. The replies given to RspDataSet
 * must follow the order of the requests from MsgDataGet. Reply i is applied to level i without
 * checking its id.
 */
#pragma warning disable

using System;
using System.Linq;

using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBFactory
{
	[Serializable]
	public class DBF_Temp : IData, ICloneable
	{
		private DBFactory Data;
		
		/// <summary>
		/// Each level takes its id from its index. Its constructor reads the matching reference
		/// temperature from the database, so the database's Temperature array needs at least 11
		/// values before this runs.
		/// </summary>
		public Factory_Temp_Level[] Temp = new Factory_Temp_Level[DBFactory.POWER_LEVELS];
			
		public DBF_Temp(DBFactory database)
		{
			Data = database;
			
			for (int i = 0; i < Temp.Length; i++)
			{
				Temp[i] = new Factory_Temp_Level(database, i);
			}			
		}
		
		#region MII Interface
		
		public System.Collections.Generic.List<byte[]> MsgDataSet()
		{
			System.Collections.Generic.List<byte[]> list = new System.Collections.Generic.List<byte[]>();
			
			foreach (Factory_Temp_Level Item in Temp)
			{
				list.Add(Item.MsgDataSet());
			}
			
			return list;
		}
		
		public System.Collections.Generic.List<byte[]> MsgDataGet()
		{
			System.Collections.Generic.List<byte[]> list = new System.Collections.Generic.List<byte[]>();
			
			foreach (Factory_Temp_Level Item in Temp)
			{
				list.Add(Item.MsgDataGet());
			}
			
			return list;
		}
		
		public bool RspDataSet(System.Collections.Generic.List<byte[]> list)
		{
			bool setResult = true;
			byte[] item = null;
			
			for (int i = 0; i < Temp.Length; i++)
			{
				// Fewer than 11 replies makes ElementAt throw. The loop stops at the first reply
				// whose section byte is not TabTemp, and later levels stay untouched.
				item = list.ElementAt(i);		
				
				setResult = Temp[i].RspDataSet(item);
				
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
				
				for (int i = 0; i < Temp.Length; i++)
				{
					list.Add(Temp[i]);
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
			return MemberwiseClone();
		}
	}
}
