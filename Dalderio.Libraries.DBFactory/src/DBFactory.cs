/*
 * Root of the factory calibration database. It builds and owns every section object, gives each
 * one a back-reference to itself, and supplies the default frequency and temperature tables that
 * per-point entries read when they are constructed. It merges the sections' set and get messages
 * into single lists in ascending section-id order, and flattens their sections for callers that
 * walk them one by one. It saves or loads the whole object graph as a binary-serialized file, and
 * loading goes through a binder that limits which types the file may name.
 */
#pragma warning disable

using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBFactory
{
	[SerializableAttribute()]
	public class DBFactory : IData
	{
		/// <summary>
		/// Each value is written as the first byte of every section message and checked again on
		/// reply, so the numbers must stay below 256.
		/// </summary>
		public enum FactoryDatabaseSectionId : int
		{
			Target			= 0 ,	// Anagrafica
			RadioRx			= 1 ,	// Frequenze in ricezione
			RadioTx			= 2 ,	// Frequenze in trasmissione + modulazioni
			TabWatt			= 3 ,	// Tabella Potenza in Watt
			TabPowE			= 4 ,	// Tabella Potenza ELETTRICA
			TabPowD			= 5 ,	// Tabella Potenza DIGITALE
			TabPowR			= 6 ,
			Bias 			= 7 ,	// Bias
			TabTemp			= 8 ,	// Tabella Temperatura
			TabFreqF0		= 9 ,	// Tabella Frequenze - Offset F0
		}

		// Configurazione fissa del terminale
		public const int POWER_LEVELS = 11;
		/// <summary>
		/// Must equal the length of the default Frequency table, because Factory_TxParams_Freq
		/// reads Frequency[id] for ids 0 to 17.
		/// </summary>
		public const int FREQUENCY_POINTS = 18;

		private DBF_Target 		_Target;
		private Factory_RxParams		_RxParams;
		private Factory_TxParams		_TxParams;
		private DBF_Bias		_Bias;
		private DBF_PowE		_PowE;
		private DBF_PowD		_PowD;
		private DBF_PowR		_PowR;
		private DBF_Watt		_Watt;
		private DBF_Temp		_Temp;
		private DBF_AdjFreq		_AdjFreq;
		
		/// <summary>
		/// 18 default points, index-aligned with the TxParams entries; TxParams entry 9 starts at
		/// 430.000.
		/// </summary>
		private double[] _Frequency = {
			156.000,
			158.300, 160.500, 162.800, 165.000, 167.300, 169.500,
			171.800, 174.000, 430.000, 435.000, 441.000, 445.000,
			450.000, 455.000, 460.000, 465.000, 470.000            
                };

		/// <summary>
		/// 11 reference temperatures from 0 to 50 in steps of 5, one per power level; level 4
		/// starts at 20.0.
		/// </summary>
		private double[] _Temperature = { 0.0, 5.0, 10.0, 15.0, 20.0, 25.0, 30.0, 35.0, 40.0, 45.0, 50.0 };

		/// <summary>
		/// Field initializers have already filled _Frequency and _Temperature when this body runs,
		/// and the per-point constructors depend on that.
		/// </summary>
		public DBFactory()
		{
			_Target 		= new DBF_Target(this);
			_RxParams 		= new Factory_RxParams(this);
			_TxParams 		= new Factory_TxParams(this);
			_Watt   		= new DBF_Watt(this);
			_PowE   		= new DBF_PowE(this);
			_PowD   		= new DBF_PowD(this);
			_PowR   		= new DBF_PowR(this);
			_Bias    		= new DBF_Bias(this);
			_Temp    		= new DBF_Temp(this);
			_AdjFreq    		= new DBF_AdjFreq(this);
		}
		
		public double[] Frequency
		{
			get { return _Frequency;  }
			set { _Frequency = value; }
		}
		
		public double[] Temperature
		{
			get { return _Temperature;  }
			set { _Temperature = value; }
		}

		// Target
		public DBF_Target Target
		{
			get { return _Target;  }
			set { _Target = value; }
		}

		// Freq Rx
		public Factory_RxParams RxParams
		{
			get { return _RxParams;  }
			set { _RxParams = value; }
		}

		// Freq Tx
		public Factory_TxParams TxParams
		{
			get { return _TxParams;  }
			set { _TxParams = value; }
		}

		// Temp
		public DBF_Temp Temp
		{
			get { return _Temp;  }
			set { _Temp = value; }
		}

		// Tab Watt
		public DBF_Watt Watt
		{
			get { return _Watt;  }
			set { _Watt = value; }
		}
		
		// Tab PowE
		public DBF_PowE PowE
		{
			get { return _PowE;  }
			set { _PowE = value; }
		}

		// Tab PowD
		public DBF_PowD PowD
		{
			get { return _PowD;  }
			set { _PowD = value; }
		}

		// Tab PowR
		public DBF_PowR PowR
		{
			get { return _PowR;  }
			set { _PowR = value; }
		}

		// Bias
		public DBF_Bias Bias
		{
			get { return _Bias;  }
			set { _Bias = value; }
		}
		
		// AdjTab
		public DBF_AdjFreq AdjFreq
		{
			get { return _AdjFreq;  }
			set { _AdjFreq = value; }
		}
		
		/// <summary>
		/// For each point the Rx value is copied in first and then the Tx value, so when both
		/// differ the Tx value is kept. With 430.0 stored, Rx 430.0125 and Tx 430.025, the point
		/// ends at 430.025 and the method returns true. It returns false only when every point
		/// already matched both. Both parameter tables need at least Frequency.Length entries.
		/// </summary>
		public bool AdjustDataAfterReadTarget()
		{
			bool found = false;
			for (int i = 0; i < Frequency.Length; i++)
			{
				if (Frequency[i] != RxParams.RxParams[i].Freq)
				{
					Frequency[i] = RxParams.RxParams[i].Freq;
					found = true;
				}
				
				if (Frequency[i] != TxParams.TxParams[i].Freq)
				{
					Frequency[i] = TxParams.TxParams[i].Freq;
					found = true;
				}
			}
			
			return found;
		}

		#region Database File Access

		/// <summary>
		/// Serializes myDB, which need not be this instance, fully in memory before writing.
		/// FileMode.Create has already truncated the file, so a serialization error leaves it empty
		/// and the method returns false. Errors while opening the file are thrown to the caller.
		/// </summary>
		public bool SaveData(DBFactory myDB, string filename)
		{
			bool result = true;

			MemoryStream stmMemory = new MemoryStream();

			BinaryFormatter bnFormatter = new BinaryFormatter();

			using (FileStream fileWriter = new FileStream(filename, FileMode.Create))
			{
				try
				{
					// Serializzo dati su memoria
					bnFormatter.Serialize(stmMemory, myDB);
					
					// Li salvo su file
					stmMemory.WriteTo(fileWriter);
				}
				catch (Exception exc)
				{
					result = false;
				}
				finally
				{
					fileWriter.Close();
				}
			}

			return result;
		}

		/// <summary>
		/// Carica il database di produzione da file
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public DBFactory LoadData(String filename)
		{
			using (FileStream fileReader = new FileStream(filename, FileMode.Open))
			{
				try
				{
					BinaryFormatter bnFormatter = new BinaryFormatter();

					// Binder oggetto
					fileReader.Seek(0, SeekOrigin.Begin);
					// The binder is set before Deserialize so that every type named in the file is
					// checked by MyDeserializationBinder.
					bnFormatter.Binder = new MyDeserializationBinder();
					DBFactory database = (DBFactory)bnFormatter.Deserialize(fileReader);
					
					if (database != null)
					{
							// Any of the three power tables left null after deserialization is
							// replaced by a default instance tied to the loaded database, not to
							// this one.
							if (database.PowE == null)
							{
								database.PowE = new DBF_PowE(database);
							}
							
							if (database.PowD == null)
							{
								database.PowD = new DBF_PowD(database);
							}
							
							if (database.PowR == null)
							{
								database.PowR = new DBF_PowR(database);
							}
					}

					return database;
				}
				catch
				{
					// Any deserialization or binder failure returns null. A missing or unopenable
					// file still throws, because the FileStream constructor sits outside the try.
					return null;
				}
				finally
				{
					fileReader.Close();
				}
			}
		}

	

		#endregion
		
		#region MII Interface
		/// <summary>
		/// Messages follow ascending section id, from Target (0) through TabFreqF0 (9), the same
		/// order MsgDataGet uses.
		/// </summary>
		public System.Collections.Generic.List<byte[]> MsgDataSet()
		{
			System.Collections.Generic.List<byte[]> list = new System.Collections.Generic.List<byte[]>();

			// The cast selects the list-returning IData members. DBF_Target and DBF_Bias also
			// expose a public single-array MsgDataSet that would otherwise be chosen.
			list.AddRange(((IData)_Target).MsgDataSet());
			list.AddRange(((IData)_RxParams).MsgDataSet());
			list.AddRange(((IData)_TxParams).MsgDataSet());
			list.AddRange(((IData)_Watt).MsgDataSet());
			list.AddRange(((IData)_PowE).MsgDataSet());
			list.AddRange(((IData)_PowD).MsgDataSet());
			list.AddRange(((IData)_PowR).MsgDataSet());
			list.AddRange(((IData)_Bias).MsgDataSet());
			list.AddRange(((IData)_Temp).MsgDataSet());
			list.AddRange(((IData)_AdjFreq).MsgDataSet());
			
			return list;
		}
		
		public System.Collections.Generic.List<byte[]> MsgDataGet()
		{
			System.Collections.Generic.List<byte[]> list = new System.Collections.Generic.List<byte[]>();

			list.AddRange(((IData)_Target).MsgDataGet());
			list.AddRange(((IData)_RxParams).MsgDataGet());
			list.AddRange(((IData)_TxParams).MsgDataGet());
			list.AddRange(((IData)_Watt).MsgDataGet());
			list.AddRange(((IData)_PowE).MsgDataGet());
			list.AddRange(((IData)_PowD).MsgDataGet());
			list.AddRange(((IData)_PowR).MsgDataGet());
			list.AddRange(((IData)_Bias).MsgDataGet());
			list.AddRange(((IData)_Temp).MsgDataGet());
			list.AddRange(((IData)_AdjFreq).MsgDataGet());
			
			return list;
		}
		
		public bool RspDataSet(System.Collections.Generic.List<byte[]> list)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Lists the sections in the same section order as the message lists.
		/// </summary>
		public System.Collections.Generic.List<IDataSection> ListDataSection
		{
			get
			{
				System.Collections.Generic.List<IDataSection> list = new System.Collections.Generic.List<IDataSection>();
				
				list.AddRange(_Target.ListDataSection);
				list.AddRange(_RxParams.ListDataSection);
				list.AddRange(_TxParams.ListDataSection);
				list.AddRange(_Watt.ListDataSection);
				list.AddRange(_PowE.ListDataSection);
				list.AddRange(_PowD.ListDataSection);
				list.AddRange(_PowR.ListDataSection);
				list.AddRange(_Bias.ListDataSection);
				list.AddRange(_Temp.ListDataSection);
				list.AddRange(_AdjFreq.ListDataSection);
				
				return list;
			}
			
		}

		public System.Collections.Generic.List<IDataSection> ListTargetData
		{
			get
			{
				System.Collections.Generic.List<IDataSection> list = ListDataSection;
				System.Collections.Generic.List<IDataSection> ret = new System.Collections.Generic.List<IDataSection>();
				
				foreach (IDataSection sect in list)
				{
					// Keeps a section if either builder returns non-null. MsgDataGet is called
					// only when MsgDataSet returned null, and each call builds a fresh message
					// array just to test it.
					if ((sect.MsgDataSet() != null) || (sect.MsgDataGet() != null))
					{
						ret.Add(sect);
					}
				}
            	
				return ret;
			}
		}

		#endregion
	}
	
	// Evita il caricamento degli assembly
	sealed class MyDeserializationBinder : SerializationBinder
	{
		/// <summary>
		/// Ignores assemblyName and looks the name up first in this assembly, then in the core
		/// library. A name found in neither, or one that fails IsAllowed, throws
		/// SerializationException, which makes LoadData return null.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			System.Reflection.Assembly own = System.Reflection.Assembly.GetExecutingAssembly();
			Type type = Type.GetType(typeName + ", " + own.FullName);
			if (type == null)
			{
				type = typeof(object).Assembly.GetType(typeName);
			}
			if (type == null || !IsAllowed(type, own))
			{
				throw new SerializationException("Tipo non ammesso: " + typeName);
			}
			return type;
		}

		/// <summary>
		/// Arrays are judged by their element type. Generics pass only if every type argument
		/// passes and the definition comes from this assembly or from System.Collections.Generic in
		/// the core library. Otherwise only primitives, string, decimal, DateTime and this
		/// assembly's own types pass, so List&lt;double&gt; passes while a type from any other
		/// assembly fails.
		/// </summary>
		private static bool IsAllowed(Type type, System.Reflection.Assembly own)
		{
			if (type.IsArray)
			{
				return IsAllowed(type.GetElementType(), own);
			}
			if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime))
			{
				return true;
			}
			if (type.IsGenericType)
			{
				foreach (Type arg in type.GetGenericArguments())
				{
					if (!IsAllowed(arg, own))
					{
						return false;
					}
				}
				Type def = type.GetGenericTypeDefinition();
				return def.Assembly == own
					|| (def.Assembly == typeof(object).Assembly && def.Namespace == "System.Collections.Generic");
			}
			return type.Assembly == own;
		}
	}
}
