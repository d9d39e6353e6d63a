// Stand-in for the chart control of System.Windows.Forms.DataVisualization, whose Mono build
// throws NotImplementedException. It holds only the members SelveLio's Main uses, keeps the data,
// and paints each visible series as a line scaled to its axis range.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Spline }

    public enum Docking { Top }

    public enum AxisType { Primary, Secondary }

    public class Chart : Control, ISupportInitialize
    {
        public Chart()
        {
            ChartAreas = new NamedCollection<ChartArea>(this);
            Legends = new NamedCollection<Legend>(this);
            Series = new NamedCollection<Series>(this);
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        public NamedCollection<ChartArea> ChartAreas { get; private set; }
        public NamedCollection<Legend> Legends { get; private set; }
        public NamedCollection<Series> Series { get; private set; }

        public void BeginInit() { }

        public void EndInit() { Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle plot = new Rectangle(40, 20, Width - 80, Height - 40);
            e.Graphics.DrawRectangle(Pens.Gray, plot);

            float legendX = plot.Left;
            foreach (Series series in Series)
            {
                if (series.Color.A == 0)
                {
                    continue;
                }
                if (series.IsVisibleInLegend)
                {
                    string text = series.LegendText ?? series.Name;
                    using (Brush brush = new SolidBrush(series.Color))
                    {
                        e.Graphics.FillRectangle(brush, legendX, 4, 12, 12);
                    }
                    e.Graphics.DrawString(text, Font, Brushes.Black, legendX + 14, 2);
                    legendX += 20 + e.Graphics.MeasureString(text, Font).Width;
                }

                ChartArea area = ChartAreas[series.ChartArea];
                Axis axisY = series.YAxisType == AxisType.Secondary ? area.AxisY2 : area.AxisY;
                if (series.Points.Count < 2)
                {
                    continue;
                }
                PointF[] points = new PointF[series.Points.Count];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i].X = plot.Left + (float)((i - area.AxisX.Minimum) / (area.AxisX.Maximum - area.AxisX.Minimum) * plot.Width);
                    points[i].Y = plot.Bottom - (float)((series.Points[i] - axisY.Minimum) / (axisY.Maximum - axisY.Minimum) * plot.Height);
                }
                // Each series is drawn as straight segments with DrawLines whatever ChartType
                // holds, whereas the library draws a Spline series as a smooth curve.
                using (Pen pen = new Pen(series.Color, 2))
                {
                    e.Graphics.SetClip(plot);
                    e.Graphics.DrawLines(pen, points);
                    e.Graphics.ResetClip();
                }
            }
        }
    }

    public abstract class NamedElement
    {
        public string Name { get; set; }
        internal Chart Chart;
    }

    /// <summary>Elements in the order added, each also found by its Name.</summary>
    public class NamedCollection<T> : Collection<T> where T : NamedElement
    {
        private readonly Chart chart;

        internal NamedCollection(Chart chart)
        {
            this.chart = chart;
        }

        public T this[string name]
        {
            get
            {
                foreach (T item in this)
                {
                    if (item.Name == name)
                    {
                        return item;
                    }
                }
                throw new ArgumentException("No element is named '" + name + "'.");
            }
        }

        protected override void InsertItem(int index, T item)
        {
            item.Chart = chart;
            base.InsertItem(index, item);
            chart.Invalidate();
        }
    }

    public class Axis
    {
        public double Minimum { get; set; }
        public double Maximum { get; set; }
    }

    public class ChartArea : NamedElement
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public Axis AxisY2 { get; } = new Axis();
    }

    public class Legend : NamedElement
    {
        /// <summary>
        /// Docking is only stored; the painting code puts the legend in a row above the plot
        /// whatever its value, while the library lays the legend out by Docking.
        /// </summary>
        public Docking Docking { get; set; }
    }

    public class Series : NamedElement
    {
        public Series()
        {
            Points = new DataPointCollection(this);
        }

        public string ChartArea { get; set; }
        public SeriesChartType ChartType { get; set; }
        public Color Color { get; set; }
        public string Legend { get; set; }
        public AxisType YAxisType { get; set; }
        public string LegendText { get; set; }
        public bool IsVisibleInLegend { get; set; } = true;
        public DataPointCollection Points { get; private set; }
    }

    /// <summary>The Y values of a series; every change repaints the chart.</summary>
    public class DataPointCollection : Collection<double>
    {
        private readonly Series series;

        internal DataPointCollection(Series series)
        {
            this.series = series;
        }

        /// <summary>
        /// AddY stores the bare double, so Points[i] is a number here; in the library the
        /// collection holds DataPoint objects and AddY adds one.
        /// </summary>
        public void AddY(double y)
        {
            Add(y);
        }

        protected override void InsertItem(int index, double item)
        {
            base.InsertItem(index, item);
            Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed();
        }

        private void Changed()
        {
            if (series.Chart != null)
            {
                series.Chart.Invalidate();
            }
        }
    }
}
