/*
 * Holds one receive-parameter section per frequency point and passes each IData call to them in
 * array order, so the request lists and the response list pair up by position. Each section is
 * built with its array index as Id, and its constructor reads the matching entry of the database's
 * Frequency list, so that list must already hold one value per point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBFactory
{
    [Serializable]
    public class Factory_RxParams : IData, ICloneable
    {
        private DBFactory Data;
        public Factory_RxParams_Freq[] RxParams = new Factory_RxParams_Freq[DBFactory.FREQUENCY_POINTS];

        public Factory_RxParams(DBFactory database)
        {
            Data = database;
            for (int f = 0; f < RxParams.Length; f++)
            {
                RxParams[f] = new Factory_RxParams_Freq(database, f);
            }
        }

        #region IData Members

        public List<byte[]> MsgDataSet()
        {
            List<byte[]> rst = new List<byte[]>();

            foreach (Factory_RxParams_Freq itm in RxParams)
            {
                rst.Add(itm.MsgDataSet());
            }
            return rst;
        }

        public List<byte[]> MsgDataGet()
        {
            List<byte[]> rst = new List<byte[]>();

            foreach (Factory_RxParams_Freq itm in RxParams)
            {
                rst.Add(itm.MsgDataGet());
            }
            return rst;
        }

        /// <summary>
        /// Stops at the first section that rejects its buffer and returns false; earlier sections
        /// keep what they read, and a list shorter than the array makes ElementAt throw.
        /// </summary>
        public bool RspDataSet(List<byte[]> list)
        {
            bool rst = true;
            byte[] buffer = null;

            for (int i = 0; i < RxParams.Length; i++)
            {
                buffer = list.ElementAt(i);
                rst = RxParams[i].RspDataSet(buffer);
                if (rst == false)
                {
                    break;
                }
            }
            return rst;
        }

        public List<IDataSection> ListDataSection
        {
            get
            {
                List<IDataSection> rsp = new List<IDataSection>();

                for (int i = 0; i < RxParams.Length; i++)
                {
                    rsp.Add(RxParams[i]);
                }
                return rsp;
            }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Shallow copy: the clone shares the RxParams array and its sections.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion

    }
}
