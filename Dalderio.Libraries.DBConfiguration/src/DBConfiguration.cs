/*
 * Holds the whole device configuration, persists it and parts of it with BinaryFormatter, and
 * brings inconsistent settings back into valid ranges. The DBConfiguration constructor creates
 * each section with a reference to the configuration. The save methods serialize into a
 * MemoryStream, then copy that into a file that FileMode.Create has already created or truncated.
 * The load methods install MyDeserializationBinder, which rejects any type outside a fixed set of
 * assemblies and core types. Saving and loading networks encrypts net names, passwords and subnet
 * names on the way out and decrypts them on the way back, through the same key and IV. The IData
 * members join the sections' messages and sections in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalderio.Libraries.Common;

using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Resources;

namespace Dalderio.Libraries.DBConfiguration
{
    internal sealed class MyDeserializationBinder : SerializationBinder
    {
        /// <summary>
        /// The type name is tried first against the executing assembly and only then against the
        /// assembly named in the stream, so a type of this library recorded under another assembly
        /// name still binds here. An unresolved or disallowed type throws SerializationException,
        /// which the load methods' catch blocks turn into a null result.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            String exeAssembly = System.Reflection.Assembly.GetExecutingAssembly().FullName;

            Type type = Type.GetType(String.Format("{0}, {1}",typeName, exeAssembly));
            if (type == null)
                type = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
            if (type == null || !IsAllowed(type))
                throw new SerializationException(String.Format("Tipo non ammesso: {0}, {1}", typeName, assemblyName));
            return type;
        }

        /// <summary>
        /// Checks recursively: an array by its element type, a generic type by every argument and
        /// then by its generic definition. For example, List&lt;DBC_Net&gt; passes because DBC_Net
        /// comes from this assembly and List&lt;&gt; is in System.Collections.Generic in the core
        /// library. Types from any other assembly are refused.
        /// </summary>
        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type.IsGenericType)
            {
                foreach (Type arg in type.GetGenericArguments())
                    if (!IsAllowed(arg))
                        return false;
                type = type.GetGenericTypeDefinition();
            }
            System.Reflection.Assembly assembly = type.Assembly;
            if (assembly == typeof(DBConfiguration).Assembly || assembly == typeof(IData).Assembly)
                return true;
            if (assembly != typeof(object).Assembly)
                return false;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
                type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Nullable<>) ||
                (type.Namespace == "System.Collections.Generic" && !typeof(Delegate).IsAssignableFrom(type));
        }
    }

    [Serializable()]
    public class DBConfiguration : IData
    {
		// Campi
		private ConfiguratorStatus _ConfiguratorStatus;
		public ConfiguratorStatus ConfiguratorStatus
		{
			get { return this._ConfiguratorStatus; }
			set { this._ConfiguratorStatus = value; }
		}
		/// <summary>
		/// These public fields are serialized along with the sections by SaveData.
		/// </summary>
		public TargetStatus TargetStatus;
		public string TargetSerialNum = string.Empty;
		public string TargetFwVersion = string.Empty;
		public bool TargetConnected;

		// Dati
		private DBC_General _General;
		public DBC_General General
		{
			get { return this._General; }
			set { this._General = value; }
		}
		private DBC_Radio _Radio;
		public DBC_Radio Radio
		{
			get { return this._Radio; }
		}
		private DBC_Rep _Rep;
		public DBC_Rep Rep
		{
			get { return this._Rep; }
		}
		private DBC_Networks _Network;
		public DBC_Networks Network
		{
			get { return this._Network; }
			set { this._Network = value; }
		}
		private DBC_Centralina _Centralina;
		public DBC_Centralina Centralina
		{
			get { return this._Centralina; }
		}
		/// <summary>
		/// Built here with no owner reference, unlike the sections created in the constructor.
		/// </summary>
		private DBC_Inputs _Inputs = new DBC_Inputs();
		public DBC_Inputs Inputs
		{
			get { return this._Inputs; }
		}
		private DBC_Outputs _Outputs = new DBC_Outputs();
		public DBC_Outputs Outputs
		{
			get { return this._Outputs; }
		}
		private DBC_Protections _Protections;
		public DBC_Protections Protections
		{
			get { return this._Protections; }
		}

		// Metodi
		public DBConfiguration()
		{
            // Each section receives this instance as its owner. For Network that reference is not
            // serialized, so it is absent after a load.
            this._General = new DBC_General(this);
            this._Radio = new DBC_Radio(this);
            this._Rep = new DBC_Rep(this);
            this._Network = new DBC_Networks(this);
            this._Centralina = new DBC_Centralina(this);
            this._Protections = new DBC_Protections(this);
        }

        /// <summary>
        /// Serializes one net as is, with no encryption, so its subnets are written too. Returns
        /// false if serialization throws; the file has already been created by then.
        /// </summary>
        public bool SaveNetData(DBC_Net net, string filename)
        {
            bool result = true;
            MemoryStream streamMem = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            using (FileStream stream = new FileStream(filename, FileMode.Create))
            {
                try
                {
                    formatter.Serialize(streamMem, net);
                    streamMem.WriteTo(stream);
                }
                catch (Exception)
                {
                    result = false;
                }
                finally
                {
                    stream.Close();
                }
            }
            return result;
        }

        
        /// <summary>
        /// Builds a new helper on each call. Decrypt below must use the same key and IV for text
        /// from this method to come back unchanged.
        /// </summary>
        protected string Encrypt(string s)
        {
            byte[] iv = new byte[16];
            byte[] key = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_");

            SymmetricCryptography<System.Security.Cryptography.RijndaelManaged> sc = new SymmetricCryptography<System.Security.Cryptography.RijndaelManaged>();
            sc.Key = key;
            sc.IV = iv;
            return sc.Encrypt(s);
            

        }

        /// <summary>
        /// Mirrors Encrypt with the same key and IV; text not produced by Encrypt makes the call
        /// fail inside LoadNetworkData, whose catch returns null.
        /// </summary>
        protected string Decrypt(string s)
        {
            byte[] iv = new byte[16];
            byte[] key = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_");

            SymmetricCryptography<System.Security.Cryptography.RijndaelManaged> sc = new SymmetricCryptography<System.Security.Cryptography.RijndaelManaged>();
            sc.Key = key;
            sc.IV = iv;             
            return sc.Decrypt(s);
            
        }

        /// <summary>
        /// Works on a Clone of the argument and encrypts three kinds of field before serializing:
        /// each net name, each net password and each subnet name. LoadNetworkData decrypts exactly
        /// these fields, so adding an encrypted field here needs the matching Decrypt there.
        /// </summary>
        public bool SaveNetworksData(DBC_Networks myDB, string filename)
        {
            bool result = true;
            MemoryStream streamMem = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            DBC_Networks myDBToSave = (DBC_Networks)myDB.Clone();

            foreach (DBC_Net net in myDBToSave.Net)
            {
                net.NameCode.Name = Encrypt(net.NameCode.Name);
                net.Password = Encrypt(net.Password);
                foreach (DBC_SubNet subnet in net.SubNet)
                {
                    subnet.NameCode.Name = Encrypt(subnet.NameCode.Name);
                }
            }
            using (FileStream stream = new FileStream(filename, FileMode.Create))
            {
                try
                {
                    formatter.Serialize(streamMem, myDBToSave);
                    streamMem.WriteTo(stream);
                }
                catch (Exception)
                {
                    result = false;
                }
                finally
                {
                    stream.Close();
                }
            }
            return result;
        }


        /// <summary>
        /// Returns null when the file cannot be opened, when deserialization throws or the binder
        /// rejects a type, and when any Decrypt fails. The nets returned have no owner reference,
        /// because that field is not serialized.
        /// </summary>
        public DBC_Networks LoadNetworkData(string filename)
        {
            DBC_Networks myDBloaded = null;
            try
            {
                using (FileStream stream = new FileStream(filename, FileMode.Open))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    try
                    {
                        // Fields are decrypted in the same order and places as SaveNetworksData
                        // encrypts them.
                        stream.Seek(0, SeekOrigin.Begin);
                        formatter.Binder = new MyDeserializationBinder();
                        DBC_Networks myLoadedDB = (DBC_Networks)formatter.Deserialize(stream);
                        DBC_Networks myLoadedDBToCopy = (DBC_Networks)myLoadedDB.Clone();

                        foreach (DBC_Net net in myLoadedDBToCopy.Net)
                        {
                            net.NameCode.Name = Decrypt(net.NameCode.Name);
                            net.Password = Decrypt(net.Password);
                            foreach (DBC_SubNet subnet in net.SubNet)
                            {
                                subnet.NameCode.Name = Decrypt(subnet.NameCode.Name);
                            }
                        }

                        myDBloaded = myLoadedDBToCopy;
                    }
                    catch
                    {
                        myDBloaded = null;
                    }
                    finally
                    {
                        stream.Close();
                    }
                }
            }
            catch
            {
                // File doesn't exists
                myDBloaded = null;
            }
            return myDBloaded;
        }


        // Salvataggio dati
        public bool SaveData(DBConfiguration myDB, string filename)
        {
            // Serializes the whole configuration, including the networks, without the encryption
            // used by SaveNetworksData. Returns false on a serialization error; the file has
            // already been created or truncated by then.
            bool result = true;
            MemoryStream streamMem = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();

            using (FileStream stream = new FileStream(filename, FileMode.Create))
            {
                try
                {
                    formatter.Serialize(streamMem, myDB);
                    streamMem.WriteTo(stream);
                }
                catch (Exception)
                {
                    result = false;
                }
                finally
                {
                    stream.Close();
                }
            }
            return result;
        }

        // Caricamento dati
        public DBConfiguration LoadData(string filename)
        {
            // Opening the file is outside the try, so a missing file throws to the caller instead
            // of returning null. Only failures while deserializing, including a type the binder
            // rejects, return null.
            using (FileStream stream = new FileStream(filename, FileMode.Open))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                try
                {
                    stream.Seek(0, SeekOrigin.Begin);
                    formatter.Binder = new MyDeserializationBinder();
                    DBConfiguration myLoadedDB = (DBConfiguration)formatter.Deserialize(stream);
                    // A loaded configuration with no SpareData, or with SpareData but no DelayRip,
                    // gets a fresh default section before it is returned.
                    if (myLoadedDB.General.SpareData == null ||
                        myLoadedDB.General.SpareData.DelayRip == null)
                    {
                        myLoadedDB.General.SpareData = new DBC_GeneralSpareData(myLoadedDB);
                    }
                    return myLoadedDB;
                }
                catch
                {
                    return null;
                }
                finally
                {
                    stream.Close();
                }
            }
        }

		// Aggiustamento dati non congruenti.
		public bool AdjustData()
		{
			// Returns true if any option, protocol or PerCode2 value was changed. The later resets
			// of input and output line types do not set this flag.
			bool result = false;
			// First, each enum value at or above its MaxValue member goes back to a default, so
			// the switches below see only values in range.
			if (this.General.Options.Type >= DalderioType.DalderioTypeMaxValue)
			{
				this.General.Options.Type = DalderioType.DalderioStandard;
				result = true;
			}
			if (this.General.Options.Equip >= DalderioEquipment.EquipMaxValue)
			{
				this.General.Options.Equip = DalderioEquipment.EquipNone;
				result = true;
			}
			if (this.General.Protocol.Protocol >= DalderioProtocol.ProtocolMaxValue)
			{
				this.General.Protocol.Protocol = DalderioProtocol.ProtocolProteus;
				result = true;
			}
			if (this.General.Protocol.ViaTx >= DalderioViaTx.ViaTxMaxValue)
			{
                this.General.Protocol.ViaTx = DalderioViaTx.ViaTxDiretta;
                result = true;
			}
			if (this.General.Protocol.FinalEcho >= CassiopeFinalEcho.EchoMaxValue)
			{
				this.General.Protocol.FinalEcho = CassiopeFinalEcho.EchoOff;
				result = true;
			}
			// ViaTx follows the type. Standard and Rep are forced to direct, Ripetuto to repeated,
			// and any other type is left as it is.
			switch (this.General.Options.Type)
			{
				case DalderioType.DalderioStandard:
					if (this.General.Protocol.ViaTx != DalderioViaTx.ViaTxDiretta)
					{
						this.General.Protocol.ViaTx = DalderioViaTx.ViaTxDiretta;
						result = true;
					}
					break;
				case DalderioType.DalderioRipetuto:
					if (this.General.Protocol.ViaTx != DalderioViaTx.ViaTxRipetuta)
					{
						this.General.Protocol.ViaTx = DalderioViaTx.ViaTxRipetuta;
						result = true;
					}
					break;
				case DalderioType.DalderioRep:
					if (this.General.Protocol.ViaTx != DalderioViaTx.ViaTxDiretta)
					{
						this.General.Protocol.ViaTx = DalderioViaTx.ViaTxDiretta;
						result = true;
					}
					break;
			}
			// Rep functions are kept only for the Rep type; Standard and Ripetuto have both
			// switched off.
			switch (this.General.Options.Type)
			{
				case DalderioType.DalderioStandard:
				case DalderioType.DalderioRipetuto:
					if (this.General.Protocol.RepBidiFunction)
					{
						this.General.Protocol.RepBidiFunction = false;
						result = true;
					}
					if (this.General.Protocol.RepMonoFunction)
					{
						this.General.Protocol.RepMonoFunction = false;
						result = true;
					}
					break;
				case DalderioType.DalderioRep:
					break;
			}
			// The Upr52 protocol does not keep final echo on; it is forced off.
			if ((this.General.Protocol.Protocol == DalderioProtocol.ProtocolUpr52) &&
				(this.General.Protocol.FinalEcho == CassiopeFinalEcho.EchoOn))
			{
				this.General.Protocol.FinalEcho = CassiopeFinalEcho.EchoOff;
				result = true;
			}
			// Equipaggiamento
			bool bExtEquip;
			// PerCode2 is cleared when it conflicts with the equipment: non-zero with no
			// equipment, or zero with Equip8In_8Out. bExtEquip ends true only when a non-zero
			// PerCode2 survives this check. For example, PerCode2 5 with EquipNone becomes 0 with
			// bExtEquip false.
			if (((this.General.Protocol.PerCode2 != 0) && (this.General.Options.Equip == DalderioEquipment.EquipNone)) ||
				((this.General.Protocol.PerCode2 == 0) && (this.General.Options.Equip == DalderioEquipment.Equip8In_8Out)))
			{
				bExtEquip = false;
				this.General.Protocol.PerCode2 = 0;
				result = true;
			}
			else if(this.General.Protocol.PerCode2 == 0)
			{
				bExtEquip = false;
			}
			else
			{
				bExtEquip = true;
			}
			// With EquipNone every path yields 8 inputs and 8 outputs. With equipment, extended
			// equipment gives 16/16; otherwise Upr52 gives 12/12 and the other protocols 8/8.
			int nIns = 8, nOuts = 8;
			if (this.General.Options.Equip == DalderioEquipment.EquipNone)
			{
				switch (this.General.Protocol.Protocol)
				{
					case DalderioProtocol.ProtocolProteus:
					case DalderioProtocol.ProtocolProteusX:
					case DalderioProtocol.ProtocolUpr51:
					case DalderioProtocol.ProtocolUpr52:
					case DalderioProtocol.ProtocolUpr53:
					case DalderioProtocol.ProtocolSinData1:
					case DalderioProtocol.ProtocolSinData2:
						nIns = 8;
						nOuts = 8;
						break;
				}
			}
			else
			{
				switch (this.General.Protocol.Protocol)
				{
					case DalderioProtocol.ProtocolUpr51:
					case DalderioProtocol.ProtocolUpr53:
						if (!bExtEquip)
						{
							nIns = 8; nOuts = 8;
						}
						else
						{
							nIns = 16; nOuts = 16;
						}
						break;
					case DalderioProtocol.ProtocolUpr52:
						if (!bExtEquip)
						{
							nIns = 12; nOuts = 12;
						}
						else
						{
							nIns = 16; nOuts = 16;
						}
						break;
					case DalderioProtocol.ProtocolProteus:
					case DalderioProtocol.ProtocolProteusX:
					case DalderioProtocol.ProtocolSinData1:
					case DalderioProtocol.ProtocolSinData2:
					default:
						if (!bExtEquip)
						{
							nIns = 8; nOuts = 8;
						}
						else
						{
							nIns = 16; nOuts = 16;
						}
						break;
				}
			}
			this.General.Options.InputsCount = nIns;
			this.General.Options.OutputsCount = nOuts;
			// Alarm and zone-status inputs are set to Unused while the Centralina options are
			// disabled.
			for (int index = 0; index < this.Inputs.Line.Length; index++)
			{
				switch (this.Inputs.Line[index].Type)
				{
					case InputType.Alarm:
					case InputType.StatusZoneAB:
					case InputType.StatusZoneA:
					case InputType.StatusZoneB:
                        if (!this.Centralina.Options.Enabled)
						{
							this.Inputs.Line[index].Type = InputType.Unused;
						}
						break;
				}
			}
			// EnableRep outputs are set to Unused when neither rep function is on, which the step
			// above enforces for the Standard and Ripetuto types.
			for (int index = 0; index < this.Outputs.Line.Length; index++)
			{
				switch (this.Outputs.Line[index].Type)
				{
					case OutputType.EnableRep:
						if (!this.General.Protocol.RepBidiFunction &&
							!this.General.Protocol.RepMonoFunction)
						{
							this.Outputs.Line[index].Type = OutputType.Unused;
						}
						break;
				}
			}
			return result;
		}

        #region IData Members

        /// <summary>
        /// Joins the sections' messages in a fixed order. The network section is not included,
        /// unlike in ListDataSection.
        /// </summary>
        public List<byte[]> MsgDataSet()
        {
            List<byte[]> list = new List<byte[]>();
            list.AddRange(this._General.MsgDataSet());
            list.AddRange(this._Radio.MsgDataSet());
            list.AddRange(this._Rep.MsgDataSet());
            list.AddRange(this._Centralina.MsgDataSet());
            list.AddRange(this._Inputs.MsgDataSet());
            list.AddRange(this._Outputs.MsgDataSet());
            list.AddRange(this._Protections.MsgDataSet());
            return list;
        }

        public List<byte[]> MsgDataGet()
        {
            List<byte[]> list = new List<byte[]>();
            list.AddRange(this._General.MsgDataGet());
            list.AddRange(this._Radio.MsgDataGet());
            list.AddRange(this._Rep.MsgDataGet());
            list.AddRange(this._Centralina.MsgDataGet());
            list.AddRange(this._Inputs.MsgDataGet());
            list.AddRange(this._Outputs.MsgDataGet());
            list.AddRange(this._Protections.MsgDataGet());
            return list;
        }
        public bool RspDataSet(List<byte[]> list)
        {
            throw new NotImplementedException();
        }

        public List<IDataSection> ListDataSection
        {
            get
            {
                List<IDataSection> list = new List<IDataSection>();
                list.AddRange(this._General.ListDataSection);
                list.AddRange(this._Radio.ListDataSection);
                list.AddRange(this._Rep.ListDataSection);
                list.AddRange(this._Network.ListDataSection);
                list.AddRange(this._Centralina.ListDataSection);
                list.AddRange(this._Inputs.ListDataSection);
                list.AddRange(this._Outputs.ListDataSection);
                list.AddRange(this._Protections.ListDataSection);
                return list;
            }
        }

        /// <summary>
        /// Keeps only sections that produce a set or get message; MsgDataGet is called only when
        /// MsgDataSet returns null. Nets return null for both, so they never appear in this list.
        /// </summary>
        public List<IDataSection> ListTargetData
        {
            get
            {
                List<IDataSection> list = this.ListDataSection;
                List<IDataSection> newList = new List<IDataSection>();
                foreach (IDataSection section in list)
                {
                    if ((section.MsgDataSet() != null) || (section.MsgDataGet() != null))
                    {
                        newList.Add(section);
                    }
                }
                return newList;
            }
        }

        #endregion
    }
}
