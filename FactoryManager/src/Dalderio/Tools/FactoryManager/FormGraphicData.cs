/*
 * Shows the calibration tables held in a DBFactory as charts, with a tree of tables on the left
 * and the chart on the right. The constructor fills the tree from Data.Frequency and attaches the
 * handlers. Selecting a node clears the chart, adds series through the Add...Series helpers,
 * labels the X axis by frequency or temperature and sets the Y range. The radio buttons change the
 * chart type of the shown series. The three mouse handlers share selectedDataPoint to let a point
 * be dragged up or down, which changes only the chart's own copy of the value.
 */
namespace Dalderio.Tools.FactoryManager
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
	using Dalderio.Libraries.DBFactory;

    public class FormGraphicData : Form
    {
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Chart chart1;
        private Panel panel1;
        private TreeView treeView1;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        /// <summary>
        /// Supplies the frequencies, temperatures and tables that every helper indexes; it is set
        /// once in the constructor.
        /// </summary>
        private DBFactory Data;
		/// <summary>
		/// The point being dragged, or null when no drag is in progress.
		/// </summary>
		private DataPoint selectedDataPoint;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out a 2x2 table: a 169-pixel left column with the radio-button panel in an 82-pixel
        /// top row and the tree below it, and the chart spanning both rows on the right. The
        /// designer series "Series1" lasts only until a node with a known name is selected, because
        /// each such case clears the series.
        /// </summary>
        private void InitializeComponent()
        {
            ChartArea item = new ChartArea();
            Legend legend = new Legend();
            Series series = new Series();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormGraphicData));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.chart1 = new Chart();
            this.panel1 = new Panel();
            this.radioButton2 = new RadioButton();
            this.radioButton1 = new RadioButton();
            this.treeView1 = new TreeView();
            this.tableLayoutPanel1.SuspendLayout();
            this.chart1.BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 169f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel1.Controls.Add(this.chart1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.treeView1, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 82f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel1.Size = new Size(834, 361);
            this.tableLayoutPanel1.TabIndex = 0;
            this.chart1.BackColor = Color.Gainsboro;
            item.AxisX.IsLabelAutoFit = false;
            item.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(item);
            this.chart1.Dock = DockStyle.Fill;
            legend.LegendStyle = LegendStyle.Column;
            legend.Name = "Legend1";
            this.chart1.Legends.Add(legend);
            this.chart1.Location = new Point(172, 3);
            this.chart1.Name = "chart1";
            this.tableLayoutPanel1.SetRowSpan(this.chart1, 2);
            series.BorderWidth = 3;
            series.ChartArea = "ChartArea1";
            series.ChartType = SeriesChartType.FastLine;
            series.IsValueShownAsLabel = true;
            series.Legend = "Legend1";
            series.MarkerBorderWidth = 4;
            series.MarkerStyle = MarkerStyle.Circle;
            series.Name = "Series1";
            this.chart1.Series.Add(series);
            this.chart1.Size = new Size(659, 355);
            this.chart1.TabIndex = 0;
            this.chart1.Text = "chart1";
            this.panel1.BackColor = SystemColors.ControlDark;
            this.panel1.Controls.Add(this.radioButton2);
            this.panel1.Controls.Add(this.radioButton1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(163, 76);
            this.panel1.TabIndex = 1;
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new Point(4, 33);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new Size(85, 17);
            this.radioButton2.TabIndex = 0;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "radioButton1";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new Point(4, 10);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new Size(85, 17);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "radioButton1";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.treeView1.BackColor = SystemColors.ActiveBorder;
            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.Location = new Point(3, 85);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new Size(163, 273);
            this.treeView1.TabIndex = 2;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(834, 361);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = (Icon) resources.GetObject("$this.Icon");
            this.Name = "FormGraphicData";
            this.Text = "FormGraphicData";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.chart1.EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

		/// <summary>
		/// The tree node keys chosen here are the names that treeView1_AfterSelect switches on, so
		/// renaming a key on either side cuts the link.
		/// </summary>
		public FormGraphicData(DBFactory database)
        {
			
            // This must run first, because the tree, chart and radio buttons are created here.
            this.InitializeComponent();
			
			// Data must be set before the loop below reads Data.Frequency.
			Data = database;
			
			treeView1.Nodes.Clear();
			treeView1.Nodes.Add("TarF0","Taratura F0");
			// This node is added by text only, so its Name is empty and selecting it matches no
			// case in treeView1_AfterSelect.
			TreeNode DevTx = treeView1.Nodes.Add("Trasmettitore");
			TreeNode TxNota = DevTx.Nodes.Add("Deviazioni","Deviazioni");
			TxNota.Nodes.Add("DevNota","Nota");
			TxNota.Nodes.Add("DevTono","Tono");
			TreeNode PowerA = DevTx.Nodes.Add("Potenze","Potenze");
			// The tag -1 tells AddPwrASeries to draw every frequency, and each child carries its
			// own frequency index.
			PowerA.Tag = -1;
			// One child per frequency, so three frequencies give three "Power" nodes tagged 0, 1
			// and 2.
			for (int i = 0; i < Data.Frequency.Length; ++i)
			{
				// Four decimals, so 433.92 is shown as "433.9200".
				string s = Data.Frequency[i].ToString("0.0000");
				// All frequency children share the key "Power" and differ only by Tag, so the
				// handler reads the index from Tag and not from the name.
				TreeNode n = PowerA.Nodes.Add("Power",s);
				n.Tag = i;
			}
			
			treeView1.AfterSelect += treeView1_AfterSelect;
			
			// Each radio button carries the chart type it applies, and radioButton_CheckedChanged
			// casts the Tag back to that type.
			radioButton1.Tag = SeriesChartType.Line;
			radioButton2.Tag = SeriesChartType.Column;
				
			radioButton1.CheckedChanged += radioButton_CheckedChanged;
			radioButton2.CheckedChanged += radioButton_CheckedChanged;
			
			// Down picks a point, move drags it and up releases it, and all three go through
			// selectedDataPoint.
			chart1.MouseDown += chart1_MouseDown;
			chart1.MouseUp += chart1_MouseUp;
			chart1.MouseMove += chart1_MouseMove;
			
        }
        
		void chart1_MouseDown(object sender, MouseEventArgs e)
		{
			// HitTest takes pixel coordinates relative to the chart control.
			HitTestResult cur = chart1.HitTest(e.X,e.Y);
			// The selection is cleared on every press, so a click off any point ends a drag.
			selectedDataPoint = null;
			if (cur.ChartElementType == ChartElementType.DataPoint)
			{
				// When the element type is DataPoint, the hit object is that point, so the cast
				// holds.
				selectedDataPoint = (DataPoint)cur.Object;
				// While it is dragged the point shows its value, and MouseUp hides it again.
				selectedDataPoint.IsValueShownAsLabel = true;
				chart1.Cursor = Cursors.SizeNS;
			}
		}
		
		/// <summary>
		/// Drags the selected point while one is held, and otherwise only changes the cursor to a
		/// hand over points as hover feedback.
		/// </summary>
		void chart1_MouseMove(object sender, MouseEventArgs e)
		{
			if (selectedDataPoint != null)
			{
				// Clamping to the control's pixel range and then to the axis limits keeps a drag
				// outside the chart inside the fixed Y range, such as 0 to 1000.
				int yValue = e.Y;
				if (yValue < 0)
					yValue = 0;
				if (yValue > chart1.Size.Height - 1)
					yValue = chart1.Size.Height - 1;
				// This turns the pixel row into a Y-axis value, and higher rows give larger
				// values.
				double value = chart1.ChartAreas[0].AxisY.PixelPositionToValue(yValue);
				value = Math.Min(value, chart1.ChartAreas[0].AxisY.Maximum);
				value = Math.Max(value, chart1.ChartAreas[0].AxisY.Minimum);
				// Values are whole units; a drag to 347.6 stores 348.
				value = Math.Round(value, 0);
				// Only the chart point changes here, and nothing in this form writes it back to
				// Data.
				selectedDataPoint.YValues[0] = value;
				// The point's value was changed in place, so the chart is asked to repaint.
				chart1.Invalidate();
			}
			else
			{
				HitTestResult cur = chart1.HitTest(e.X,e.Y);
				if (cur.ChartElementType == ChartElementType.DataPoint)
				{
					chart1.Cursor = Cursors.Hand;
				}
				else
				{
					chart1.Cursor = Cursors.Default;
				}
			}
		}
		
		void chart1_MouseUp(object sender, MouseEventArgs e)
		{
			// A release with no point held does nothing.
			if (selectedDataPoint != null)
			{
				selectedDataPoint.IsValueShownAsLabel = false;
				selectedDataPoint = null;
				chart1.Invalidate();
				chart1.Cursor = Cursors.Default;
			}
		}
		
		/// <summary>
		/// Both radio buttons share this handler, and the sender tells which one fired.
		/// </summary>
		void radioButton_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rb = (RadioButton)sender;
			// CheckedChanged fires for both the button being cleared and the one being set, so
			// only the checked one applies its type.
			if (rb.Checked)
			{
				foreach(Series s in chart1.Series)
					s.ChartType = (SeriesChartType) rb.Tag;
					
			}
		}
        
        
		void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// The node's Name chooses the table, and each case clears the series first so that
			// tables never mix.
			switch (e.Node.Name) {
				case "TarF0" :
					chart1.Series.Clear();
					AddTempSeries();
					// Custom labels outlive Series.Clear, so every case that shows axis labels
					// writes its own set.
					SetTitleXTemp("°C");
					SetTitleY("A / D");
					// A/D tables use a fixed 0 to 1000 range in steps of 200. A case that sets no
					// range, such as "Rx", keeps the range the previous selection left.
					chart1.ChartAreas[0].AxisY.Interval = 200;
					chart1.ChartAreas[0].AxisY.Minimum = 0;
					chart1.ChartAreas[0].AxisY.Maximum = 1000;
					break;
				case "Rx" :
					chart1.Series.Clear();
					AddRssiSeries(-1);
					AddVarCSeries(-1);
					SetTitleY("A / D");
					SetTitleXFreq("MHz");
					break;
				case "Rssi" :
					chart1.Series.Clear();
					AddRssiSeries(-1);
					SetTitleY("A / D");
					SetTitleXFreq("MHz");
					// NaN puts the RSSI axis back on automatic scaling after a fixed range set by
					// an earlier table.
					chart1.ChartAreas[0].AxisY.Interval = Double.NaN;
					chart1.ChartAreas[0].AxisY.Minimum = Double.NaN;
					chart1.ChartAreas[0].AxisY.Maximum = Double.NaN;
					break;
				case "Rssi 0" :
					chart1.Series.Clear();
					AddRssiSeries(0);
					SetTitleY("A / D");
					SetTitleXFreq("MHz");
					chart1.ChartAreas[0].AxisY.Interval = Double.NaN;
					chart1.ChartAreas[0].AxisY.Minimum = Double.NaN;
					chart1.ChartAreas[0].AxisY.Maximum = Double.NaN;
					break;
				case "Rssi 1" :
					chart1.Series.Clear();
					AddRssiSeries(1);
					SetTitleY("A / D");
					SetTitleXFreq("MHz");
					chart1.ChartAreas[0].AxisY.Interval = Double.NaN;
					chart1.ChartAreas[0].AxisY.Minimum = Double.NaN;
					chart1.ChartAreas[0].AxisY.Maximum = Double.NaN;
					break;
				case "Rssi 2" :
					chart1.Series.Clear();
					AddRssiSeries(2);
					SetTitleY("A / D");
					SetTitleXFreq("MHz");
					chart1.ChartAreas[0].AxisY.Interval = Double.NaN;
					chart1.ChartAreas[0].AxisY.Minimum = Double.NaN;
					chart1.ChartAreas[0].AxisY.Maximum = Double.NaN;
					break;
				case "Rssi 3" :
					chart1.Series.Clear();
					AddRssiSeries(3);
					SetTitleY("A / D");
					SetTitleXFreq("MHz");
					chart1.ChartAreas[0].AxisY.Interval = Double.NaN;
					chart1.ChartAreas[0].AxisY.Minimum = Double.NaN;
					chart1.ChartAreas[0].AxisY.Maximum = Double.NaN;
					break;
				case "VarC" :
					chart1.Series.Clear();
					AddVarCSeries(-1);
					SetTitleY("A / D");
					SetTitleXFreq("MHz");
					chart1.ChartAreas[0].AxisY.Interval = 200;
					chart1.ChartAreas[0].AxisY.Minimum = 0;
					chart1.ChartAreas[0].AxisY.Maximum = 1000;
					break;
				case "VarC 0" :
					chart1.Series.Clear();
					AddVarCSeries(0);
					SetTitleY("A / D");
					SetTitleXFreq("MHz");
					chart1.ChartAreas[0].AxisY.Interval = 200;
					chart1.ChartAreas[0].AxisY.Minimum = 0;
					chart1.ChartAreas[0].AxisY.Maximum = 1000;
					break;
				case "VarC 1" :
					chart1.Series.Clear();
					AddVarCSeries(1);
					SetTitleY("A / D");
					SetTitleXFreq("MHz");
					chart1.ChartAreas[0].AxisY.Interval = 200;
					chart1.ChartAreas[0].AxisY.Minimum = 0;
					chart1.ChartAreas[0].AxisY.Maximum = 1000;
					break;
				case "VarC 2" :
					chart1.Series.Clear();
					AddVarCSeries(2);
					SetTitleY("A / D");
					SetTitleXFreq("MHz");
					chart1.ChartAreas[0].AxisY.Interval = 200;
					chart1.ChartAreas[0].AxisY.Minimum = 0;
					chart1.ChartAreas[0].AxisY.Maximum = 1000;
					break;
				case "Deviazioni" :
					chart1.Series.Clear();
					AddDevNSeries();
					AddDevTSeries();
					SetTitleY("P W M");
					SetTitleXFreq("MHz");
					chart1.ChartAreas[0].AxisY.Interval = 200;
					chart1.ChartAreas[0].AxisY.Minimum = 0;
					chart1.ChartAreas[0].AxisY.Maximum = 1000;
					break;
				case "DevNota" :
					chart1.Series.Clear();
					AddDevNSeries();
					SetTitleY("P W M");
					SetTitleXFreq("MHz");
					chart1.ChartAreas[0].AxisY.Interval = 200;
					chart1.ChartAreas[0].AxisY.Minimum = 0;
					chart1.ChartAreas[0].AxisY.Maximum = 1000;
					break;
				case "DevTono" :
					chart1.Series.Clear();
					AddDevTSeries();
					SetTitleY("P W M");
					SetTitleXFreq("MHz");
					chart1.ChartAreas[0].AxisY.Interval = 200;
					chart1.ChartAreas[0].AxisY.Minimum = 0;
					chart1.ChartAreas[0].AxisY.Maximum = 1000;
					break;
				// The power cases set no axis titles or custom labels, so those left by the
				// previous selection stay on screen.
				case "Potenze":
					chart1.Series.Clear();
					// For "Potenze" the tag is -1 and all frequencies are drawn, while "Power"
					// nodes pass a single index.
					AddPwrASeries((int)e.Node.Tag);
					// Power values are plotted in tenths, so the axis runs from 0 to 12 in steps
					// of 1.
					chart1.ChartAreas[0].AxisY.Interval = 1;
					chart1.ChartAreas[0].AxisY.Minimum = 0;
					chart1.ChartAreas[0].AxisY.Maximum = 12;
					break;
				case "Power":
					chart1.Series.Clear();
					AddPwrASeries((int)e.Node.Tag);
					chart1.ChartAreas[0].AxisY.Interval = 1;
					chart1.ChartAreas[0].AxisY.Minimum = 0;
					chart1.ChartAreas[0].AxisY.Maximum = 12;
					break;
			}
			// This runs after every selection, including a node whose name matches no case, which
			// restyles the series already shown.
			foreach (Series s in chart1.Series)
			{
				// Every series is reset to Line after a table change, whatever radio button is
				// checked.
				s.ChartType = SeriesChartType.Line;
				s.MarkerStyle = MarkerStyle.Circle;
				// Markers are 13 pixels, large enough to grab for a drag.
				s.MarkerSize = 13;
				s.BorderWidth = 3;
			}
		}
		
		void SetTitleY(string s)
		{
			chart1.ChartAreas[0].AxisY.Title = s;
		}
		
		/// <summary>
		/// Clears the old labels and puts one label under each frequency index, then sets the axis
		/// title.
		/// </summary>
		void SetTitleXFreq(string s)
		{
			String st;
			chart1.ChartAreas[0].AxisX.CustomLabels.Clear();
			for(int i = 0; i < Data.Frequency.Length; ++i)
			{
				st = Data.Frequency[i].ToString("0.0000");
				// Points sit at integer X indexes, so a label spanning i-0.5 to i+0.5 centres each
				// frequency on its point.
				chart1.ChartAreas[0].AxisX.CustomLabels.Add(i - 0.5, i + 0.5, st);
				// The -45 degree angle keeps long four-decimal labels from overlapping.
				chart1.ChartAreas[0].AxisX.LabelStyle.Angle = -45;
			}
			chart1.ChartAreas[0].AxisX.Title = s;
		}

		void SetTitleXTemp(string s)
		{
			String st;
			chart1.ChartAreas[0].AxisX.CustomLabels.Clear();
			for(int i = 0; i < Data.Temperature.Length; ++i)
			{
				st = Data.Temperature[i].ToString("0.0");
				chart1.ChartAreas[0].AxisX.CustomLabels.Add(i - 0.5, i + 0.5, st);
				chart1.ChartAreas[0].AxisX.LabelStyle.Angle = -45;
			}
			chart1.ChartAreas[0].AxisX.Title = s;
		}
		/// <summary>
		/// Adds one point per Temp entry. SetTitleXTemp labels the same indexes from
		/// Data.Temperature, so both arrays must line up.
		/// </summary>
		void AddTempSeries()
		{
			Series s = chart1.Series.Add("TarF0");
			// X is the table index and not a temperature; SetTitleXTemp labels each index with
			// Data.Temperature.
			for (double x = 0; x < Data.Temp.Temp.Length; ++x)
				s.Points.AddXY(x, Data.Temp.Temp[(int)x].TarF0);
		}
        /// <summary>
        /// An id of -1 adds every RSSI table, and any other id adds only that one. With four
        /// tables, id 2 adds just "Rssi 2". Data.RxParams.RxParams must hold at least one entry and
        /// at least as many entries as there are frequencies.
        /// </summary>
        void AddRssiSeries(int id)
        {
		// The number of RSSI tables is read from the first entry, and every frequency entry is
		// indexed the same way, so the rows must all be that long.
		for (int i = 0; i < Data.RxParams.RxParams[0].Rssi.Length; ++i)
		{
			if ( (id == -1) || (id == i) ) 
			{
				Series s = chart1.Series.Add("Rssi " + i);
				for (int j = 0; j < Data.Frequency.Length; ++j)
					s.Points.AddXY(j,Data.RxParams.RxParams[j].Rssi[i]);
			}
		}
        }
		/// <summary>
		/// Works like AddRssiSeries but reads the VarcFE rows, with -1 meaning all of them.
		/// </summary>
		void AddVarCSeries(int id)
		{
		for (int i = 0; i < Data.RxParams.RxParams[0].VarcFE.Length; ++i)
		{
			if ( (id == -1) || (id == i) ) 
			{
				// Series names here are "VarC0" with no space, unlike "Rssi 0".
				Series s = chart1.Series.Add("VarC" + i);
				for (int j = 0; j < Data.Frequency.Length; ++j)
					s.Points.AddXY(j,Data.RxParams.RxParams[j].VarcFE[i]);
			}
		}
        }
	
		/// <summary>
		/// Adds the "Nota" values per frequency and writes its own labels. In every case shown,
		/// SetTitleXFreq runs afterwards and replaces these labels with four-decimal ones.
		/// </summary>
		void AddDevNSeries()
		{
			Series s = chart1.Series.Add("Nota");
			for (int j = 0; j < Data.Frequency.Length; ++j)
				s.Points.AddXY(j,Data.TxParams.TxParams[j].DevN);
			chart1.ChartAreas[0].AxisX.CustomLabels.Clear();
			for(int i = 0; i < Data.Frequency.Length; ++i)
			{
				// Labels use the default number format here, while SetTitleXFreq uses four
				// decimals.
				chart1.ChartAreas[0].AxisX.CustomLabels.Add(i - 0.5, i + 0.5, Data.Frequency[i].ToString());
			}
			chart1.ChartAreas[0].AxisX.Title = "MHz";
		}

		/// <summary>
		/// Same as AddDevNSeries but for the "Tono" values, and its labels are also replaced when
		/// SetTitleXFreq runs afterwards.
		/// </summary>
		void AddDevTSeries()
		{
			Series s = chart1.Series.Add("Tono");
			for (int j = 0; j < Data.Frequency.Length; ++j)
				s.Points.AddXY(j,Data.TxParams.TxParams[j].DevT);
			chart1.ChartAreas[0].AxisX.CustomLabels.Clear();
			for(int i = 0; i < Data.Frequency.Length; ++i)
			{
				chart1.ChartAreas[0].AxisX.CustomLabels.Add(i - 0.5, i + 0.5, Data.Frequency[i].ToString());
			}
			chart1.ChartAreas[0].AxisX.Title = "MHz";
		}
		
		/// <summary>
		/// Adds one series per frequency, named by the frequency, or only the frequency with index
		/// f when f is not -1. Within a series, X is the PowE entry index, and Value is indexed by
		/// frequency.
		/// </summary>
		void AddPwrASeries(int f)
		{
		for (int i = 0; i < Data.Frequency.Length; ++i)
		{
			if ( (f == -1) || (f == i) ) {
				string title = Data.Frequency[i].ToString("0.0000");
				Series s = chart1.Series.Add(title);
				for (int v = 0; v < Data.PowE.PowE.Length; ++v)
					s.Points.AddXY(v, Data.PowE.PowE[v].Value[i] / 10d);
			}
		}
        }
    }
}
