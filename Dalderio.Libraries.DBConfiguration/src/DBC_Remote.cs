/*
 * Holds one stored remote with its 32-bit code, type and flags, and encodes it as a
 * CentralinaRemotes section message. Setting Code recomputes Valid, and Name never stays empty
 * because it falls back to a default built from Id. The wire index is Id minus 1, and RspDataSet
 * adds the 1 back.
 */
using System;
using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBConfiguration
{
    [Serializable]
    public class DBC_Remote : IDataSection, ICloneable
    {
        /// <summary>
        /// Messages send Id - 1, so Id 1 becomes index 0; an Id of 0 would wrap to 255 in the byte
        /// cast.
        /// </summary>
        public int Id = -1;
        private bool _Valid = false;

        private UInt32 _Code = 0;

        private String _Name = "";

        // To understand the remote type
        public UInt16 Type = 0;

        public UInt16 Flags = 0;


        public DBC_Remote(int id)
        {
            Id = id;
            _Code = 0;
            _Name = DefaultName;
            _Valid = false;
        }

        public void Clear()
        {
            _Code = 0;
            _Name = DefaultName;
            Type = 0;
            Flags = 0;
            _Valid = false;
        }
        
        /// <summary>
        /// Built from the current Id, so Id 3 gives Telecomando3.
        /// </summary>
        private String DefaultName
        {
            get { 
                return "Telecomando" + Id; 
            }
        }

        public Boolean Valid
        {
            get { return _Valid; }
            set { _Valid = value; }
        }

        public UInt32 Code
        { 
            get { return _Code; }
            set 
            { 
                _Code = value;
                // Reassigning through the setter replaces an empty name with the default.
                this.Name = this.Name;
                // 0 and 0xFFFFFFFF both count as no code and leave the remote invalid; any other
                // value marks it valid.
                if (value != 0 && value != 0xFFFFFFFF)
                    Valid = true;
                else
                    Valid = false;
            }
        }

        public String Name 
        { 
            get { return _Name; } 
            set 
            { 
                _Name = value; 
                if (String.IsNullOrEmpty(_Name))
                    _Name = DefaultName;
            } 
        }

        /// <summary>
        /// Name is not part of the 10-byte message; Code, Type and Flags are written little-endian,
        /// lowest byte first.
        /// </summary>
        public byte[] MsgDataSet()
        {
            byte[] buff = new byte[10];
            int p = 0;
            buff[p++] = (byte)DatabaseSectionId.CentralinaRemotes;
            buff[p++] = (byte)(Id - 1);
            buff[p++] = (byte)(Code & 0xFF);
            buff[p++] = (byte)((Code & 0xFF00) >> 8);
            buff[p++] = (byte)((Code & 0xFF0000) >> 16);
            buff[p++] = (byte)((Code & 0xFF000000) >> 24);
            buff[p++] = (byte)(Type & 0x00FF);
            buff[p++] = (byte)((Type & 0xFF00) >> 8);
            buff[p++] = (byte)(Flags & 0x00FF);
            buff[p++] = (byte)((Flags & 0xFF00) >> 8);
            return buff;
        }

        public byte[] MsgDataGet()
        {
            byte[] buff = new byte[2];
            int p = 0;
            buff[p++] = (byte)DatabaseSectionId.CentralinaRemotes;
            buff[p++] = (byte)(Id - 1);
            return buff;
        }
        
        public bool RspDataSet(byte[] buff)
        {
	        int p = 0;

	        DatabaseSectionId dsi = (DatabaseSectionId)buff[p];
	        p += 1;
	        if (dsi != DatabaseSectionId.CentralinaRemotes)
		        return false;
        	
	        Id = (buff[p] + 1);
	        p += 1;
        	
	        // Each |= goes through the Code setter, so Valid is recomputed at every step and ends
	        // up reflecting the full 32-bit value.
	        Code = 0;
	        Code |= buff[p++];
	        Code |= (UInt32)(buff[p++] << 8);
	        Code |= (UInt32)(buff[p++] << 16);
	        Code |= (UInt32)(buff[p++] << 24);

	        Type = 0;
	        Type |= buff[p++];
	        Type |= (UInt16)(buff[p++] << 8);
        	
	        Flags = 0;
	        Flags |= buff[p++];
	        Flags |= (UInt16)(buff[p++] << 8);

	        return true;
        }

        public Object Clone()
        {
            return this.MemberwiseClone();
        }

       
    }
}
