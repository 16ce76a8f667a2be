/*
 * Holds the settings of one output line and converts them to and from messages of the Output
 * database section. MsgDataSet builds a 12-byte write message after forcing the timing fields to
 * fixed values chosen by Type, MsgDataGet builds the 2-byte request naming the line, and
 * RspDataSet decodes a reply in the write layout. The configured Type travels unmapped in the last
 * byte while the third byte carries a remapped code, and decoding restores Type from that last
 * byte.
 */
using System;
using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBConfiguration
{
    [Serializable]
    public class DBC_OutputLine : IDataSection, ICloneable
    {
        /// <summary>
        /// Sent as the second byte of every message; the byte cast keeps only values 0 to 255.
        /// </summary>
        public int Id;
        public Boolean Enabled;

        public OutputType Type;
        public OutputMode Mode = OutputMode.NormalyUnActive;

        public UInt16 Ton;
        public UInt16 Toff;
        public byte Delay;
        public byte Cycles;

        public byte Flags;
        /// <summary>
        /// MsgDataSet overwrites this with the numeric Type before sending, and RspDataSet rebuilds
        /// Type from it.
        /// </summary>
        public byte Name;
	
        public DBC_OutputLine(int id)
        {
            Id = id;
        }

        /// <summary>
        /// Id and Enabled are left as they are.
        /// </summary>
        public void SetDefault()
        {
            Type = OutputType.Unused;
            Mode = OutputMode.NormalyUnActive;
        
        
            Ton = 0;
            Toff = 0;
            Delay = 0;
            Cycles = 0;
            Flags = 0x00;

            Name = (byte)0x00;
        }

        /// <summary>
        /// Layout: section id 0x40, Id, sent code, Mode, Ton low and high, Toff low and high,
        /// Delay, Cycles, Flags, Name. It rewrites Mode, Ton, Toff, Delay, Cycles, Flags and Name
        /// on this object, so caller values for those fields survive only where a case leaves them
        /// unchanged.
        /// </summary>
        public byte[] MsgDataSet()
        {
            byte[] buff = new byte[12];

            int p = 0;
            buff[p++] = (byte)DatabaseSectionId.Output;
            buff[p++] = (byte)Id;
        	
            OutputType outputType;
            // Keeps the configured type so it goes out unmapped in the last byte, while the switch
            // chooses the code for the third byte.
            Name = (byte)Type;
            // Example: Type Enable (4) sends code 2, Mode 1, Ton 5 as bytes 5 and 0, Flags 0x83
            // and Name 4.
            switch ((OutputType)Name)
            {
                case OutputType.Unused:
                    outputType = OutputType.Unused;
                    Mode = OutputMode.NormalyUnActive;
                    Ton = 0;
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x80;
                    break;

                case OutputType.DisableSpont:
                    outputType = OutputType.DisableSpont;
                    Mode = OutputMode.NormalyUnActive;
                    Ton = 0;
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x80;
                    break;
		
                // ResetHardware and AutoReset go out as 11 and 12, the numbers of InsDisZoneA and
                // InsDisZoneB in OutputType.
                case OutputType.ResetHardware:
                    outputType = OutputType.InsDisZoneA;
                    Mode = OutputMode.NormalyUnActive;
                    Ton = 1;
                    Toff = 1;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x80;
                    break;

                case OutputType.AutoReset:
                    outputType = OutputType.InsDisZoneB;
                    Mode = OutputMode.NormalyUnActive;
                    // Ton is unchanged
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x00;
                    break;

                case OutputType.Bistable:
                    outputType = OutputType.Bistable;
                    //Mode is unchanged
                    Ton = 0;
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x80;
                    break;

                // Sent with Bistable's code 1 but, unlike Bistable, keeps its own Ton.
                case OutputType.SinglePulse:
                    outputType = OutputType.Bistable;
                    //Mode is unchanged
                    //Ton is unchanged
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x80;
                    break;

                // InsDisZoneA, InsDisZoneB and InsDis share code 4 and Ton 5 and differ only in
                // Flags: 0x81, 0x82 and 0x83.
                case OutputType.InsDisZoneA:
                    outputType = OutputType.Enable;
                    Mode = OutputMode.NormalyUnActive;
                    Ton = 5;
                    Toff = 0; 
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x81;
                    break;

                case OutputType.InsDisZoneB:
                    outputType = OutputType.Enable;
                    Mode = OutputMode.NormalyUnActive;
                    Ton = 5;
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x82;
                    break;

                case OutputType.InsDis:
                    outputType = OutputType.Enable;
                    Mode = OutputMode.NormalyUnActive;
                    Ton = 5;
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x83;
                    break;
		
                case OutputType.Enable:
                    outputType = OutputType.SinglePulse;
                    Mode = OutputMode.NormalyUnActive;
                    Ton = 5;
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x83;
                    break;

                case OutputType.Disable:
                    outputType = OutputType.InsDis;
                    Mode = OutputMode.NormalyUnActive;
                    Ton = 5;
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x83;
                    break;

                case OutputType.Acustic:
                    outputType = OutputType.Disable;
                    Mode = OutputMode.NormalyUnActive;
                    Ton = 0;
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x00;
                    break;

                case OutputType.Buzzer:
                    outputType = OutputType.Acustic;
                    Mode = OutputMode.NormalyUnActive;
                    Ton = 0;
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x00;
                    break;

                case OutputType.DisableSensors:
                    outputType = OutputType.EnableRep;
                    //Mode is unchanged
                    //Ton is unchanged
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x00;
                    break;

                case OutputType.OnMissingResponce:
                    outputType = OutputType.OnMissingResponce;
                    //Mode is unchanged
                    //Ton is unchanged
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x00;
                    break;

                case OutputType.Reserved:
                    outputType = OutputType.Unused;
                    //Mode is unchanged
                    Ton = 0;
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x00;
                    break;

                // Also reached by EnableRep, which has no case of its own, and by any number
                // outside OutputType.
                default:
                    outputType = OutputType.Unused;
                    Mode = OutputMode.NormalyUnActive;
                    Ton = 0;
                    Toff = 0;
                    Delay = 0;
                    Cycles = 0;
                    Flags = 0x80;
                    break;
            }
        
            buff[p++] = (byte)outputType;
        	
	        buff[p++] = (byte)Mode;
	        // Ton and Toff go out little-endian: Ton 300 (0x012C) becomes 0x2C then 0x01.
	        buff[p++] = (byte)(Ton & 0x00FF);
	        buff[p++] = (byte)((Ton & 0xFF00) >> 8);
	        buff[p++] = (byte)(Toff & 0x00FF);
        	buff[p++] = (byte)((Toff & 0xFF00) >> 8);
        	buff[p++] = Delay;
            buff[p++] = Cycles;
            buff[p++] = Flags;
            buff[p++] = Name;
        	
            return buff;
        }
         
        public byte[] MsgDataGet()
        {
            byte[] buff = new byte[2];
            int p = 0;

            buff[p++] = (byte)DatabaseSectionId.Output;
            buff[p++] = (byte)Id;
            return buff;
        }
        
        /// <summary>
        /// Expects the 12-byte MsgDataSet layout; a wrong first byte returns false before any field
        /// changes, while a shorter array throws IndexOutOfRangeException partway through.
        /// </summary>
        public bool RspDataSet(byte[] buff)
        {
	        int p = 0;

	        DatabaseSectionId dsi = (DatabaseSectionId)buff[p++];
            if (dsi != DatabaseSectionId.Output)
                 return false;

            Id = (int)buff[p++];
            Type = (OutputType)buff[p++];
            Mode = (OutputMode)buff[p++];
            Ton = 0;
            Ton |= (UInt16)buff[p++];
            Ton |= (UInt16)(buff[p++] << 8);
            Toff = 0;
            Toff |= (UInt16)buff[p++];
            Toff |= (UInt16)(buff[p++] << 8);
            Delay = (byte)buff[p++];
            Cycles = (byte)buff[p++];
            Flags = (byte)buff[p++];
            Name = buff[p++];
            
            // A Name byte of 255 is read as 0, so the line comes back as Unused.
            if (Name == (byte)255)
                Name = (byte)0;
            // Type comes from Name and replaces the code read from the third byte, which does not
            // map back one to one.
            Type = (OutputType)Name;

            return true;
        }

        /// <summary>
        /// MemberwiseClone gives an independent copy because every field is a value type.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
