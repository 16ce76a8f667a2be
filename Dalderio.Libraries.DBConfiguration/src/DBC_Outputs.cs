/*
 * Groups 16 output lines, numbered 0 to 15, and passes each IData operation to them in index
 * order, collecting one message per line. RspDataSet expects replies in that same order and stops
 * at the first line that rejects its reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBConfiguration
{
    [Serializable]
    public class DBC_Outputs : IData, ICloneable
    {
        /// <summary>
        /// Every loop uses Line.Length, so the line count is set here alone.
        /// </summary>
        public DBC_OutputLine[] Line = new DBC_OutputLine[16];
        
        public DBC_Outputs()
        {
            for (int i = 0; i < Line.Length; i++)
            {
                Line[i] = new DBC_OutputLine(i);
            }
        }

        #region IData Members

        public List<byte[]> MsgDataSet()
        {
            List<byte[]> items = new List<byte[]>();
            for (int i = 0; i < Line.Length; i++)
            {
                items.Add(Line[i].MsgDataSet());
            }
            return items;
        }

        public List<byte[]> MsgDataGet()
        {
            List<byte[]> items = new List<byte[]>();
            for (int i = 0; i < Line.Length; i++)
            {
                items.Add(Line[i].MsgDataGet());
            }
            return items;
        }

        /// <summary>
        /// The list needs at least Line.Length entries or ElementAt throws; lines after a rejected
        /// reply keep their previous values and false is returned.
        /// </summary>
        public bool RspDataSet(List<byte[]> list)
        {
            bool result = true;
            for (int i = 0; i < Line.Length; i++)
            {
                byte[] buff;
                result = true;
                buff = list.ElementAt(i);
                result = Line[i].RspDataSet(buff);
                if (result == false)
                    break;
            }
            return result;
        }

        public List<IDataSection> ListDataSection
        {
            get
            {
                List<IDataSection> list = new List<IDataSection>();
                for (int i = 0; i < Line.Length; i++)
                {
                    list.Add(Line[i]);
                }
                return list;
            }
        }

        public List<IDataSection> ListTargetData
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        /// <summary>
        /// MemberwiseClone copies only the reference to Line, so clone and original share the same
        /// line objects.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
