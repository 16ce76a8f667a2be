/*
 * Drives FormGraphicData over sample factory data by selecting tree nodes and reading the chart
 * that each selection produces. A table node draws one series per column and a child node draws
 * only its own series. The names and values lambdas read the chart again after every selection,
 * because each selection replaces the series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Dalderio.Libraries.DBFactory;
using Dalderio.Tools.FactoryManager;
using Xunit;

namespace FactoryManager.Tests
{
    public class GraphTests
    {
        [Fact]
        public void EachTableDrawsItsSeries()
        {
            DBFactory db = Samples.Factory();
            using (FormGraphicData form = new FormGraphicData(db))
            {
                TreeView tree = Samples.All(form).OfType<TreeView>().Single();
                Chart chart = Samples.All(form).OfType<Chart>().Single();
                Func<string[]> names = () => chart.Series.Select(s => s.Name).ToArray();
                Func<int, double[]> values = i => chart.Series[i].Points.Select(p => p.YValues[0]).ToArray();
                TreeNode deviations = tree.Nodes[1].Nodes["Deviazioni"];
                TreeNode powers = tree.Nodes[1].Nodes["Potenze"];
                // The tree raises AfterSelect once it is on screen.
                form.Show();

                // The top-level TarF0 node draws a single series, one point per row of the Temp
                // table.
                tree.SelectedNode = tree.Nodes["TarF0"];
                Assert.Equal(new[] { "TarF0" }, names());
                Assert.Equal(db.Temp.Temp.Select(t => (double)t.TarF0), values(0));

                tree.SelectedNode = deviations;
                // The Deviazioni node draws two series in order: Nota from DevN and Tono from
                // DevT.
                Assert.Equal(new[] { "Nota", "Tono" }, names());
                Assert.Equal(db.TxParams.TxParams.Select(t => (double)t.DevN), values(0));
                Assert.Equal(db.TxParams.TxParams.Select(t => (double)t.DevT), values(1));

                tree.SelectedNode = deviations.Nodes["DevTono"];
                Assert.Equal(new[] { "Tono" }, names());

                tree.SelectedNode = powers;
                // Power series are named after each frequency with four decimals, one series per
                // frequency.
                Assert.Equal(db.Frequency.Select(f => f.ToString("0.0000")), names());
                // Stored powers are divided by 10, so sample value 10v + 4 at level v is drawn as
                // v + 0.4.
                Assert.Equal(db.PowE.PowE.Select(p => p.Value[4] / 10d), values(4));

                // Choosing the child at index 4 leaves only that frequency's series, which now
                // sits at index 0.
                tree.SelectedNode = powers.Nodes[4];
                Assert.Equal(new[] { db.Frequency[4].ToString("0.0000") }, names());
                Assert.Equal(db.PowE.PowE.Select(p => p.Value[4] / 10d), values(0));
            }
        }
    }
}
