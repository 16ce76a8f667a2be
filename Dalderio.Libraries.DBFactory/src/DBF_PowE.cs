/*
 * Groups one PowE section per power level and passes each IData call to them in array order, so
 * the request lists and the response list pair up by position; section i is built with Id i.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBFactory
{
    /// <summary>
    /// Calibration table of 11 power-level sections; each section carries its own index as the
    /// second byte of every message.
    /// </summary>
    [Serializable]
    public class DBF_PowE : IData, ICloneable
    {
        private DBFactory Data;
        /// <summary>
        /// Filled by the constructor; its length drives every loop below.
        /// </summary>
        public Factory_PowE_Freq[] PowE = new Factory_PowE_Freq[DBFactory.POWER_LEVELS];

        public DBF_PowE(DBFactory database)
        {
            Data = database;
            for (int f = 0; f < PowE.Length; f++)
            {
                PowE[f] = new Factory_PowE_Freq(database, f);
            }
        }

        #region IData Members

        public List<byte[]> MsgDataSet()
        {
            List<byte[]> rst = new List<byte[]>();

            foreach (Factory_PowE_Freq itm in PowE)
            {
                rst.Add(itm.MsgDataSet());
            }
            return rst;
        }

        public List<byte[]> MsgDataGet()
        {
            List<byte[]> rst = new List<byte[]>();

            foreach (Factory_PowE_Freq itm in PowE)
            {
                rst.Add(itm.MsgDataGet());
            }
            return rst;
        }

        /// <summary>
        /// Feeds list element i to section i and stops at the first rejected buffer, returning
        /// false while earlier sections keep their new values; a list shorter than the array makes
        /// ElementAt throw.
        /// </summary>
        public bool RspDataSet(List<byte[]> list)
        {
            bool rst = true;
            byte[] buffer = null;

            for (int i = 0; i < PowE.Length; i++)
            {
                buffer = list.ElementAt(i);
                rst = PowE[i].RspDataSet(buffer);
                if (rst == false)
                {
                    break;
                }
            }
            return rst;
        }

        /// <summary>
        /// Returns a new list on each call, but it holds the same section objects, not copies.
        /// </summary>
        public List<IDataSection> ListDataSection
        {
            get
            {
                List<IDataSection> rsp = new List<IDataSection>();

                for (int i = 0; i < PowE.Length; i++)
                {
                    rsp.Add(PowE[i]);
                }
                return rsp;
            }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Shallow copy: the clone shares this PowE array and its sections, so edits made through
        /// either object show in both.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion

    }
}
