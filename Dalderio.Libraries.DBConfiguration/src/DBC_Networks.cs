/*
 * Models up to 16 networks, each holding a limited list of subnets, with every net and subnet
 * named by a name/code record. DBC_Networks gives out net ids from a counter that starts at 1 and
 * goes back to 1 only in Clear; DBC_Net does the same for its subnets. Each net keeps a
 * back-reference to the owning DBConfiguration, marked so that serialization skips it, while each
 * subnet keeps a serialized reference to its net. The name/code record builds its starting name
 * from a prefix and the id. The save/load classes at the end hold plain name, code and info
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBConfiguration
{
    [Serializable()]
    public class DBC_Networks : IData, ICloneable
    {
        /// <summary>
        /// Not serialized, so after deserialization this is null. Each net created later by Add
        /// receives this value as its owner.
        /// </summary>
        [NonSerialized]
        private DBConfiguration Data;

        /// <summary>
        /// MAX_NET only sets the starting capacity. The 16-net limit is enforced by the Count
        /// checks in both Add overloads.
        /// </summary>
        private List<DBC_Net> _Net = new List<DBC_Net>(MAX_NET);
        public List<DBC_Net> Net
        {
            get { return this._Net; }
            set { this._Net = value; }
        }
        /// <summary>
        /// Increases by one for each net created. Only Clear resets it, so an id is not handed out
        /// twice before a Clear.
        /// </summary>
        private int netId = 1;

        public DBC_Networks(DBConfiguration database)
        {
            this.Data = database;
        }

        const int MAX_NET = 16;
        const int MAX_SUBNET = 16;
        /// <summary>
        /// Assigns a new list rather than emptying the old one, so a list obtained earlier from Net
        /// keeps its nets.
        /// </summary>
        public void Clear()
        {
            this._Net = new List<DBC_Net>(MAX_NET);
            this.netId = 1;
        }

        /// <summary>
        /// Returns null once 16 nets exist. For example, after two earlier Adds the next net gets
        /// id 3 and the default name prefix plus 3.
        /// </summary>
        public DBC_Net Add()
        {
            DBC_Net net = null;
            if (this._Net.Count < MAX_NET)
            {
                net = new DBC_Net(Data, "Centrale", this.netId++, MAX_SUBNET);
                this._Net.Add(net);
            }
            return net;
        }

        /// <summary>
        /// The net is created and listed first, then configured. An empty or null name keeps the
        /// default name and code 0. An empty or null password leaves the net unprotected and
        /// unlocked whatever the unlocked argument says.
        /// </summary>
        public DBC_Net Add(string name, int code, string password, bool unlocked)
        {
            DBC_Net net = null;
            if (this._Net.Count < MAX_NET)
            {
                net = new DBC_Net(Data, "Centrale", this.netId++, MAX_SUBNET);
                this._Net.Add(net);
                if ((name != null) && (name.Length > 0))
                {
                    net.NameCode.Name = name;
                    net.NameCode.Code = code;
                }
                // The protected state is chosen by the password alone; the caller's unlocked flag
                // only applies when a password is set.
                if ((password != null) && (password.Length > 0))
                {
                    net.Password = password;
                    net.Protected = true;
                    net.Unlocked = unlocked;
                }
                else
                {
                    net.Protected = false;
                    net.Unlocked = true;
                }
            }
            return net;
        }

        #region IData Members

        public List<byte[]> MsgDataSet()
        {
            throw new NotImplementedException();
        }

        public List<byte[]> MsgDataGet()
        {
            throw new NotImplementedException();
        }

        public bool RspDataSet(List<byte[]> list)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds a new list on each read, holding the nets in their Net order.
        /// DBConfiguration.ListDataSection adds these between its Rep and Centralina sections.
        /// </summary>
        public List<IDataSection> ListDataSection
        {
            get
            {
                List<IDataSection> list = new List<IDataSection>();
                foreach (DBC_Net net in this._Net)
                    list.Add(net);
                return list;
            }
        }

        public List<IDataSection> ListTargetData
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone copies the fields only, so the clone refers to the same net list and the
        /// same net objects as this instance.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }

    [Serializable()]
    public class DBC_Net : IDataSection, ICloneable
    {
        /// <summary>
        /// Skipped by serialization like the owner field of DBC_Networks, so a loaded net has no
        /// owner until one is assigned.
        /// </summary>
        [NonSerialized]
        private DBConfiguration _Data;

        private DBC_NetNameCode _NameCode;
        public DBC_NetNameCode NameCode
        {
            get { return this._NameCode; }
        }
        private List<DBC_SubNet> _SubNet;
        /// <summary>
        /// The constructor overwrites this default of 16 with its subnet_max argument.
        /// </summary>
        private int _SubNetLimit = 16;

        /// <summary>
        /// Returns null once the list holds _SubNetLimit items. Ids come from subnetId, so the
        /// first subnet after construction or Clear gets id 1.
        /// </summary>
        public DBC_SubNet AddSubNet()
        {
            if (this.SubNet.Count >= this._SubNetLimit)
                return null;
            DBC_SubNet item = new DBC_SubNet(this, this.subnetId++);
            this.SubNet.Add(item);
            return item;
        }

        /// <summary>
        /// The name and code are applied only for a non-empty name; otherwise the subnet keeps its
        /// default name and code 0.
        /// </summary>
        public DBC_SubNet AddSubNet(string name, int code)
        {
            if (this.SubNet.Count >= this._SubNetLimit)
                return null;
            DBC_SubNet subNet = new DBC_SubNet(this, this.subnetId++);
            this.SubNet.Add(subNet);
            if ((name != null) && (name.Length > 0))
            {
                subNet.NameCode.Name = name;
                subNet.NameCode.Code = code;
            }
            return subNet;
        }


		/// <summary>
		/// The setter can install a list of any size. The add methods compare against its Count, so
		/// a list already at the limit blocks further adds.
		/// </summary>
		public List<DBC_SubNet> SubNet
		{
			get { return this._SubNet; }
			set { this._SubNet = value; }
		}
        
		private string _Password = string.Empty;
		public string Password
		{
			get { return this._Password; }
			set { this._Password = value; }
		}
		private string _Info = string.Empty;
		public string Info
		{
			get { return this._Info; }
			set { this._Info = value; }
        }
        
		private bool _Protected;
		public bool Protected
		{
			get { return this._Protected; }
			set { this._Protected = value; }
		}
		private bool _UnLocked;
		public bool Unlocked
		{
			get { return this._UnLocked; }
			set { this._UnLocked = value; }
		}
		private int subnetId = 1;

		/// <summary>
		/// The name/code record is built before Clear runs, and Clear leaves it untouched. Clear
		/// then replaces the list created just above and sets protection off, unlocked on and empty
		/// password and info.
		/// </summary>
		public DBC_Net(DBConfiguration database, string prefix, int id, int subnet_max)
		{
			this._Data = database;
			this._SubNetLimit = subnet_max;
			this._NameCode = new DBC_NetNameCode (prefix,id);
			this._SubNet = new List<DBC_SubNet>(subnet_max);
			this.Clear();
		}
		
		/// <summary>
		/// Does not reset NameCode, so the net keeps its id, name and code.
		/// </summary>
		public void Clear()
		{
            this._Protected = false;
            this._UnLocked = true;
			this._Password = string.Empty;
			this._Info = string.Empty;
			this.SubNet = new List<DBC_SubNet>(this._SubNetLimit);
			this.subnetId = 1;
        }
        #region IDataSection Members

        /// <summary>
        /// Null here, together with MsgDataGet below, makes DBConfiguration.ListTargetData leave
        /// every net out of its result.
        /// </summary>
        public byte[] MsgDataSet()
        {
            return null;
        }

        public byte[] MsgDataGet()
        {
            return null;
        }

        /// <summary>
        /// Returns true without reading the buffer.
        /// </summary>
        public bool RspDataSet(byte[] buffer)
        {
            return true;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }

    [Serializable()]
    public class DBC_SubNet : ICloneable
    {
        /// <summary>
        /// Serialized together with the subnet, so serializing a subnet also serializes its parent
        /// net.
        /// </summary>
        private DBC_Net _Net;
        public DBC_Net Net
        {
            get { return this._Net; }
        }
        /// <summary>
        /// Taken from the name/code record, where the constructor stored the id.
        /// </summary>
        public int Id
        {
            get { return this._NameCode.Id; }
        }
		public bool Valid
		{
			get { return this._NameCode.Valid; }
			set { this._NameCode.Valid = value; }
		}
		private DBC_NetNameCode _NameCode;
		public DBC_NetNameCode NameCode
		{
			get { return this._NameCode; }
		}

		public DBC_SubNet(DBC_Net net, int id)
		{
            this._Net = net;
            this._NameCode = new DBC_NetNameCode("Periferia", id); 
        }

        #region ICloneable Members

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }

    /// <summary>
    /// Valid starts false and Code starts at 0, because the constructor does not set them.
    /// </summary>
    [Serializable()]
    public class DBC_NetNameCode : ICloneable
    {
		private bool _Valid;
		public bool Valid
		{
			get { return this._Valid; }
			set { this._Valid = value; }
		}
		private bool _Used;
		public bool Used
		{
			get { return this._Used; }
			set { this._Used = value; }
		}
		private int _Id;
		public int Id
		{
			get { return this._Id; }
			set { this._Id = value; }
		}
		private int _Code;
		public int Code
		{
			get { return this._Code; }
			set { this._Code = value; }
		}

		private string _Prefix = string.Empty;
		private string _Name = string.Empty;

		/// <summary>
		/// Built on each read. For a subnet with id 3 this gives "Periferia3".
		/// </summary>
		public string DefaultName
		{
			get { return this._Prefix + this._Id; }
		}
		public string Name
		{
			get { return this._Name; }
			set { this._Name = value; }
        }

		/// <summary>
		/// The name starts as DefaultName, so a freshly created net or subnet is named by prefix
		/// and id until a name is assigned.
		/// </summary>
		public DBC_NetNameCode(string prefix, int id)
		{
			this._Prefix = prefix;
            this._Id = id;
			this._Used = false;
            this._Name = this.DefaultName;
		}

		/// <summary>
		/// Does not return the name to DefaultName; it sets a fixed text instead, and the id and
		/// prefix are kept.
		/// </summary>
		public void Clear()
		{
			this._Valid = false;
            this._Name = "NON CONFIGURATO";
			this._Code = 0;
			this._Used = false;
		}

        #region ICloneable Members

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }

    public class SaveLoadNetworks
    {
        private List<SaveLoadNet> _Net = new List<SaveLoadNet>(0);
     
        public SaveLoadNetworks()
        {
        }


    }

    /// <summary>
    /// Plain data with public fields; the constructor only copies its three arguments.
    /// </summary>
    public class SaveLoadNet
    {
        public String Name;
        public int Code;
        public string Info;

        public SaveLoadNet(string name, int code, string info)
        {
            this.Name = name;
            this.Code = code;
            this.Info = info;
        }
    }

    public class SaveLoadSubNet
    {
        public String Name = string.Empty;
        public int Code;
      
		public SaveLoadSubNet()
        {
        }
    }
}
