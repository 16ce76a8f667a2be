// STAND-IN for the .NET Framework's System.Windows.Forms.DataVisualization (the Windows Forms chart),
// built in its place off Windows: Mono's assembly throws NotImplementedException (Chart.BeginInit,
// ChartAreas.Add) and no served package gives that chart for net48. It holds only what FormGraphicData
// uses, and paints each series of the first chart area as a line with markers, with the axes' titles
// and custom labels and a legend; HitTest finds the data point under the mouse.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { FastLine, Line, Column }

    public enum MarkerStyle { None, Circle }

    public enum LegendStyle { Column }

    public enum ChartElementType { Nothing, DataPoint }

    public class DataPoint
    {
        /// <summary>
        /// XValue is internal here, so only this stub can read or set it; the real DataPoint
        /// exposes XValue as a public property.
        /// </summary>
        internal double XValue;

        public DataPoint()
        {
            YValues = new double[1];
        }

        public double[] YValues { get; set; }
        public bool IsValueShownAsLabel { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public void AddXY(double xValue, double yValue)
        {
            DataPoint point = new DataPoint();
            point.XValue = xValue;
            point.YValues[0] = yValue;
            Add(point);
        }
    }

    public class Series
    {
        public Series()
        {
            Points = new DataPointCollection();
            BorderWidth = 1;
            MarkerSize = 5;
        }

        public string Name { get; set; }
        /// <summary>
        /// ChartArea and Legend are stored but never read: every series is drawn in the first chart
        /// area and gets a legend entry whenever any legend exists, whereas the real chart places
        /// each series by these names.
        /// </summary>
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        /// <summary>
        /// ChartType is never read either: every series is drawn as a line, while the real chart
        /// draws Column as bars.
        /// </summary>
        public SeriesChartType ChartType { get; set; }
        public int BorderWidth { get; set; }
        public bool IsValueShownAsLabel { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; }
        public int MarkerBorderWidth { get; set; }
        public DataPointCollection Points { get; private set; }
    }

    public class CustomLabel
    {
        internal double FromPosition;
        internal double ToPosition;
        internal string Text;
    }

    public class CustomLabelsCollection : Collection<CustomLabel>
    {
        public void Add(double fromPosition, double toPosition, string text)
        {
            CustomLabel label = new CustomLabel();
            label.FromPosition = fromPosition;
            label.ToPosition = toPosition;
            label.Text = text;
            Add(label);
        }
    }

    public class LabelStyle
    {
        public int Angle { get; set; }
    }

    public class Axis
    {
        // The range and the pixels of its ends, as the chart last laid them out.
        internal double Low = 0, High = 1;
        internal float PixelLow = 0, PixelHigh = 1;

        public Axis()
        {
            Minimum = Maximum = Interval = double.NaN;
            IsLabelAutoFit = true;
            LabelStyle = new LabelStyle();
            CustomLabels = new CustomLabelsCollection();
        }

        public string Title { get; set; }
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double Interval { get; set; }
        public bool IsLabelAutoFit { get; set; }
        public LabelStyle LabelStyle { get; private set; }
        public CustomLabelsCollection CustomLabels { get; private set; }

        public double PixelPositionToValue(double position)
        {
            return Low + (position - PixelLow) * (High - Low) / (PixelHigh - PixelLow);
        }

        internal float ValueToPixel(double value)
        {
            return (float)(PixelLow + (value - Low) * (PixelHigh - PixelLow) / (High - Low));
        }

        // Takes the range that Minimum and Maximum fix, else the one of the data.
        internal void Fix(double low, double high, float pixelLow, float pixelHigh)
        {
            Low = double.IsNaN(Minimum) ? low : Minimum;
            High = double.IsNaN(Maximum) ? high : Maximum;
            if (High <= Low)
            {
                High = Low + 1;
            }
            PixelLow = pixelLow;
            PixelHigh = pixelHigh;
        }
    }

    public class ChartArea
    {
        public ChartArea()
        {
            AxisX = new Axis();
            AxisY = new Axis();
        }

        public string Name { get; set; }
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
    }

    public class Legend
    {
        public string Name { get; set; }
        public LegendStyle LegendStyle { get; set; }
    }

    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; internal set; }
        public object Object { get; internal set; }
    }

    /// <summary>A collection whose changes redraw its chart.</summary>
    public class ChartElementCollection<T> : Collection<T>
    {
        Chart _Chart;

        internal ChartElementCollection(Chart chart)
        {
            _Chart = chart;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _Chart.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _Chart.Invalidate();
        }
    }

    public class SeriesCollection : ChartElementCollection<Series>
    {
        internal SeriesCollection(Chart chart) : base(chart)
        {
        }

        public Series Add(string name)
        {
            Series series = new Series();
            series.Name = name;
            Add(series);
            return series;
        }
    }

    public class Chart : Control, ISupportInitialize
    {
        static readonly Color[] Palette = { Color.SteelBlue, Color.OrangeRed, Color.SeaGreen, Color.Goldenrod,
            Color.MediumOrchid, Color.Sienna, Color.Teal, Color.Crimson, Color.OliveDrab, Color.SlateGray };

        public Chart()
        {
            ChartAreas = new ChartElementCollection<ChartArea>(this);
            Legends = new ChartElementCollection<Legend>(this);
            Series = new SeriesCollection(this);
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public ChartElementCollection<ChartArea> ChartAreas { get; private set; }
        public ChartElementCollection<Legend> Legends { get; private set; }
        public SeriesCollection Series { get; private set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        Rectangle PlotArea()
        {
            int legend = (Legends.Count > 0) ? 130 : 0;
            return Rectangle.FromLTRB(70, 20, Math.Max(71, ClientSize.Width - 20 - legend), Math.Max(21, ClientSize.Height - 80));
        }

        // Lays out both axes of the first area over the data; null without an area.
        ChartArea Measure()
        {
            if (ChartAreas.Count == 0)
            {
                return null;
            }
            ChartArea area = ChartAreas[0];
            DataPoint[] points = Series.SelectMany(s => s.Points).ToArray();
            double xLow = 0, xHigh = 0, yLow = 0, yHigh = 1;
            if (points.Length > 0)
            {
                xLow = points.Min(p => p.XValue);
                xHigh = points.Max(p => p.XValue);
                yLow = points.Min(p => p.YValues[0]);
                yHigh = points.Max(p => p.YValues[0]);
            }
            double margin = (yHigh - yLow) / 10;
            Rectangle plot = PlotArea();
            // Unlike the real chart, which rounds its automatic bounds, the range here is the
            // data's own, widened by 0.5 on X and by a tenth of the span on Y; X from 1 to 5 and Y
            // from 10 to 20 give 0.5 to 5.5 and 9 to 21.
            area.AxisX.Fix(xLow - 0.5, xHigh + 0.5, plot.Left, plot.Right);
            area.AxisY.Fix(yLow - margin, yHigh + margin, plot.Bottom, plot.Top);
            return area;
        }

        /// <summary>
        /// Reports only DataPoint or Nothing and sets no Series or PointIndex, while the real
        /// HitTest also names axes, legends, the plot area and other elements.
        /// </summary>
        public HitTestResult HitTest(int x, int y)
        {
            HitTestResult result = new HitTestResult();
            ChartArea area = Measure();
            if (area == null)
            {
                return result;
            }
            foreach (Series series in Series)
            {
                float reach = Math.Max(series.MarkerSize / 2f, 3) + 2;
                foreach (DataPoint point in series.Points)
                {
                    if (Math.Abs(area.AxisX.ValueToPixel(point.XValue) - x) <= reach &&
                        Math.Abs(area.AxisY.ValueToPixel(point.YValues[0]) - y) <= reach)
                    {
                        result.ChartElementType = ChartElementType.DataPoint;
                        result.Object = point;
                        return result;
                    }
                }
            }
            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ChartArea area = Measure();
            if (area == null)
            {
                return;
            }
            Graphics g = e.Graphics;
            Rectangle plot = PlotArea();
            Axis x = area.AxisX;
            Axis y = area.AxisY;
            g.FillRectangle(Brushes.White, plot);

            double step = (y.Interval > 0) ? y.Interval : (y.High - y.Low) / 5;
            for (double value = Math.Ceiling(y.Low / step) * step; value <= y.High + step / 1000; value += step)
            {
                float pixel = y.ValueToPixel(value);
                string text = value.ToString("0.##");
                SizeF size = g.MeasureString(text, Font);
                g.DrawLine(Pens.Gainsboro, plot.Left, pixel, plot.Right, pixel);
                g.DrawString(text, Font, Brushes.Black, plot.Left - size.Width - 4, pixel - size.Height / 2);
            }
            foreach (CustomLabel label in x.CustomLabels)
            {
                double middle = (label.FromPosition + label.ToPosition) / 2;
                if (middle < x.Low || middle > x.High)
                {
                    continue;
                }
                float pixel = x.ValueToPixel(middle);
                SizeF size = g.MeasureString(label.Text, Font);
                g.DrawLine(Pens.Gainsboro, pixel, plot.Top, pixel, plot.Bottom);
                GraphicsState state = g.Save();
                g.TranslateTransform(pixel, plot.Bottom + 4);
                g.RotateTransform(x.LabelStyle.Angle);
                // A slanted label ends at its point; a straight one stands centred below it.
                g.DrawString(label.Text, Font, Brushes.Black, (x.LabelStyle.Angle < 0) ? -size.Width : -size.Width / 2, 0);
                g.Restore(state);
            }
            g.DrawRectangle(Pens.Gray, plot);
            if (!String.IsNullOrEmpty(x.Title))
            {
                SizeF size = g.MeasureString(x.Title, Font);
                g.DrawString(x.Title, Font, Brushes.Black, plot.Left + (plot.Width - size.Width) / 2, ClientSize.Height - size.Height - 4);
            }
            if (!String.IsNullOrEmpty(y.Title))
            {
                SizeF size = g.MeasureString(y.Title, Font);
                GraphicsState state = g.Save();
                g.TranslateTransform(4, plot.Top + (plot.Height + size.Width) / 2);
                g.RotateTransform(-90);
                g.DrawString(y.Title, Font, Brushes.Black, 0, 0);
                g.Restore(state);
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;
            for (int i = 0; i < Series.Count; i++)
            {
                Series series = Series[i];
                Color color = Palette[i % Palette.Length];
                PointF[] pixels = series.Points.Select(p => new PointF(x.ValueToPixel(p.XValue), y.ValueToPixel(p.YValues[0]))).ToArray();
                g.SetClip(plot);
                if (pixels.Length > 1)
                {
                    using (Pen pen = new Pen(color, series.BorderWidth))
                    {
                        g.DrawLines(pen, pixels);
                    }
                }
                g.ResetClip();
                for (int j = 0; j < pixels.Length; j++)
                {
                    float size = series.MarkerSize;
                    if (series.MarkerStyle == MarkerStyle.Circle)
                    {
                        using (Brush brush = new SolidBrush(color))
                        {
                            g.FillEllipse(brush, pixels[j].X - size / 2, pixels[j].Y - size / 2, size, size);
                        }
                    }
                    if (series.IsValueShownAsLabel || series.Points[j].IsValueShownAsLabel)
                    {
                        g.DrawString(series.Points[j].YValues[0].ToString("0.##"), Font, Brushes.Black, pixels[j].X + size / 2, pixels[j].Y - size / 2 - Font.Height);
                    }
                }
                if (Legends.Count > 0)
                {
                    float top = plot.Top + i * (Font.Height + 4);
                    using (Brush brush = new SolidBrush(color))
                    {
                        g.FillRectangle(brush, plot.Right + 15, top, 12, 12);
                    }
                    g.DrawString(series.Name, Font, Brushes.Black, plot.Right + 32, top - 1);
                }
            }
        }
    }
}
