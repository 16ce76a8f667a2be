/*
 * Supplies shared fixtures: factory data whose values come from loop indexes so tests can predict
 * them, a new temp directory on each call so test files stay apart, and a depth-first walk of a
 * control tree that tests filter by type to find controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Dalderio.Libraries.DBFactory;

// Windows Forms under Mono (fontconfig) crashes when controls are built on several threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FactoryManager.Tests
{
    /// <summary>Factory data with known values, a fresh folder for files, the controls of a window.</summary>
    static class Samples
    {
        public static DBFactory Factory()
        {
            DBFactory db = new DBFactory();
            db.Target.SerialNumber = "SN-0042";
            db.Target.BoardSerialNumber = "BRD-7";
            db.Target.HwId = 3;
            db.Bias.Value = 1234;
            // Point i gets DevN 10 + i, DevT 60 + i, VarcFE[1] 500 + i and Rssi[2] 700 + i; point
            // 17 gets 27, 77, 517 and 717.
            for (int i = 0; i < DBFactory.FREQUENCY_POINTS; i++)
            {
                db.TxParams.TxParams[i].DevN = (byte)(10 + i);
                db.TxParams.TxParams[i].DevT = (byte)(60 + i);
                db.RxParams.RxParams[i].VarcFE[1] = (ushort)(500 + i);
                db.RxParams.RxParams[i].Rssi[2] = (ushort)(700 + i);
            }
            for (int v = 0; v < DBFactory.POWER_LEVELS; v++)
            {
                db.Temp.Temp[v].TarF0 = (ushort)(300 + 10 * v);
                for (int i = 0; i < DBFactory.FREQUENCY_POINTS; i++)
                {
                    // PowE is 10v + i, so level 7 point 4 gives 74; Watt depends only on the
                    // level, and TarF0 is 300 + 10v.
                    db.PowE.PowE[v].Value[i] = (ushort)(v * 10 + i);
                    db.Watt.Watt[v].Value[i] = (ushort)(900 + v);
                }
            }
            db.AdjFreq.Freq[5].Offset_F0 = -17;
            return db;
        }

        public static string Folder()
        {
            // The "N" format gives 32 hex digits without dashes, so each call makes its own
            // folder; the folder is never deleted.
            string dir = Path.Combine(Path.GetTempPath(), "fm-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Each child comes before its own descendants, in Controls order, which fixes the index
        /// order tests rely on.
        /// </summary>
        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control inner in All(child))
                    yield return inner;
            }
        }
    }
}
