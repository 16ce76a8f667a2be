/*
 * Collects the radio settings of a DBConfiguration into three sections, the two band channels and
 * then the options, and serves them through IData. The constructor builds every section against
 * the same database, passing each channel its array index. The message builders and the reply
 * parser all walk ListDataSection, so the i-th message or reply always belongs to the i-th
 * section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalderio.Libraries.Common;

namespace Dalderio.Libraries.DBConfiguration
{
    /// <summary>
    /// Radio sections: one channel per band (ids 0 and 1), then the options. Every message list
    /// and the reply list are in that same order.
    /// </summary>
    [Serializable]
    public class DBC_Radio : IData, ICloneable
    {
        private DBConfiguration Data;

        public DBC_RadioChan[] Chan = new DBC_RadioChan[2];
        public DBC_RadioOptions Options = null;

        public DBC_Radio(DBConfiguration database)
        {
            Data = database;
            for (int i = 0; i < Chan.Length; i++)
            {
                Chan[i] = new DBC_RadioChan(database, i);
            }
            Options = new DBC_RadioOptions(database);
        }

        #region IData Members

        public List<byte[]> MsgDataSet()
        {
            List<byte[]> items = new List<byte[]>();
            foreach (IDataSection section in ListDataSection)
            {
                items.Add(section.MsgDataSet());
            }
            return items;
        }

        public List<byte[]> MsgDataGet()
        {
            List<byte[]> items = new List<byte[]>();
            foreach (IDataSection section in ListDataSection)
            {
                items.Add(section.MsgDataGet());
            }
            return items;
        }

        /// <summary>
        /// Stops at the first reply whose section does not match, so later sections keep their
        /// old values.
        /// </summary>
        public bool RspDataSet(List<byte[]> list)
        {
            bool result = true;
            List<IDataSection> sections = ListDataSection;
            for (int i = 0; i < sections.Count; i++)
            {
                // Replies are matched by position, so the list needs an entry for every section
                // reached before a failure, or ElementAt throws; extra entries are ignored.
                result = sections[i].RspDataSet(list.ElementAt(i));
                if (result == false)
                    break;
            }
            return result;
        }

        public List<IDataSection> ListDataSection
        {
            get
            {
                // A new list is built on each call, so callers can change it without touching Chan
                // or Options.
                List<IDataSection> list = new List<IDataSection>();
                for (int i = 0; i < Chan.Length; i++)
                {
                    list.Add(Chan[i]);
                }
                list.Add(Options);
                return list;
            }
        }

        #endregion

        public Object Clone()
        {
            // Shallow copy: the clone shares the Chan array, its channels and Options with the
            // original.
            return this.MemberwiseClone();
        }
    }
}
