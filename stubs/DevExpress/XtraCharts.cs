// Stand-in for the DevExpress XtraCharts chart control (and DevExpress.Utils.DefaultBoolean): it holds what is set and paints it as text.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>
    /// DevExpress's DefaultBoolean also has a Default member; this stub has only True and False.
    /// </summary>
    public enum DefaultBoolean { True, False }
}

namespace DevExpress.XtraCharts
{
    using DevExpress.Utils;

    public enum ViewType { Line, Pie }
    public enum ScaleType { DateTime }
    public enum DateTimeMeasureUnit { Second, Hour }
    public enum DataFilterCondition { Equal, NotEqual }
    public enum SeriesPointKey { Value_1, Argument }
    public enum PieExplodeMode { UseFilters }
    public enum PieSeriesLabelPosition { TwoColumns }
    public enum ResolveOverlappingMode { Default }

    /// <summary>Holds its series, diagram and legend and paints each series' name and points as text.</summary>
    public class ChartControl : Control
    {
        XYDiagram diagram;

        public ChartControl()
        {
            Series = new SeriesCollection(this);
            Legend = new Legend();
            BackColor = Color.White;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        // Like the real control it has a size of its own, so one docked Left (Statistics' coverage pie) is seen.
        protected override Size DefaultSize { get { return new Size(300, 200); } }

        public SeriesCollection Series { get; }
        public Legend Legend { get; }

        /// <summary>An XYDiagram once the first series is a line series; a pie chart has none (null).</summary>
        public Diagram Diagram
        {
            get
            {
                // Unlike DevExpress, where a chart with a pie series has a SimpleDiagram, this
                // stub returns null for it.
                if (Series.Count == 0 || Series.Items[0].View is PieSeriesView) return null;
                return diagram ?? (diagram = new XYDiagram());
            }
        }

        /// <summary>
        /// Instead of plotting lines or pie slices as DevExpress does, this stub lists the axis
        /// titles, series names and point values as text. The legend, labels, series titles and
        /// filters are never drawn.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var lines = new List<string>();
            if (Diagram != null)
                lines.Add(AxisText("X", diagram.AxisX.Title) + AxisText("  Y", diagram.AxisY.Title));
            foreach (var series in Series.Items)
            {
                lines.Add(series.Name);
                foreach (var point in series.Points.Items)
                    lines.Add("  " + point.ArgumentText + ": " + string.Join("; ", Array.ConvertAll(point.Values, v => v.ToString(CultureInfo.InvariantCulture))));
            }
            // Top to bottom, then on in the next column when the control's height is used up.
            int lineHeight = Font.Height, x = 2, y = 2, columnWidth = 0;
            foreach (var line in lines)
            {
                if (y + lineHeight > ClientSize.Height && y > 2) { x += columnWidth + 12; y = 2; columnWidth = 0; }
                TextRenderer.DrawText(e.Graphics, line, Font, new Point(x, y), ForeColor);
                columnWidth = Math.Max(columnWidth, TextRenderer.MeasureText(line, Font).Width);
                y += lineHeight;
            }
        }

        static string AxisText(string axis, AxisTitle title)
        {
            return title.Visibility == DefaultBoolean.True ? axis + ": " + title.Text : "";
        }
    }

    public class SeriesCollection
    {
        internal readonly List<Series> Items = new List<Series>();
        readonly ChartControl chart;
        internal SeriesCollection(ChartControl chart) { this.chart = chart; }

        public int Count { get { return Items.Count; } }

        /// <summary>The series of that name, or null.</summary>
        public Series this[string name] { get { return Items.Find(s => s.Name == name); } }

        public int Add(Series series)
        {
            series.Chart = chart;
            Items.Add(series);
            chart.Invalidate();
            return Items.Count - 1;
        }
    }

    public class Series
    {
        internal ChartControl Chart;

        public Series(string name, ViewType viewType)
        {
            Name = name;
            Points = new SeriesPointCollection(this);
            View = viewType == ViewType.Pie ? new PieSeriesView() : new SeriesViewBase();
            Label = viewType == ViewType.Pie ? new PieSeriesLabel() : new SeriesLabelBase();
        }

        public string Name { get; }
        public SeriesPointCollection Points { get; }
        public SeriesViewBase View { get; }
        public SeriesLabelBase Label { get; }
        public ScaleType ArgumentScaleType { get; set; }
        /// <summary>
        /// Only stored; this stub draws no crosshair, so unlike DevExpress the pattern has no
        /// effect.
        /// </summary>
        public string CrosshairLabelPattern { get; set; }
        public DefaultBoolean LabelsVisibility { get; set; }
    }

    public class SeriesPointCollection
    {
        internal readonly List<SeriesPoint> Items = new List<SeriesPoint>();
        readonly Series series;
        internal SeriesPointCollection(Series series) { this.series = series; }

        public int Add(SeriesPoint point)
        {
            Items.Add(point);
            if (series.Chart != null) series.Chart.Invalidate();
            return Items.Count - 1;
        }

        public void Clear()
        {
            Items.Clear();
            if (series.Chart != null) series.Chart.Invalidate();
        }
    }

    public class SeriesPoint
    {
        internal readonly object Argument;
        internal readonly double[] Values;

        public SeriesPoint(DateTime argument, params double[] values) { Argument = argument; Values = values; }
        public SeriesPoint(string argument, params double[] values) { Argument = argument; Values = values; }

        public string ToolTipHint { get; set; }

        internal string ArgumentText
        {
            get { return Argument is DateTime ? ((DateTime)Argument).ToString("yyyy-MM-dd HH:mm:ss") : (string)Argument; }
        }
    }

    public class SeriesViewBase { internal SeriesViewBase() { } }

    public class PieSeriesView : SeriesViewBase
    {
        internal PieSeriesView() { }
        public SeriesTitleCollection Titles { get; } = new SeriesTitleCollection();
        /// <summary>
        /// The filters are kept but never applied, so unlike DevExpress no slice is pulled out of
        /// the pie.
        /// </summary>
        public SeriesPointFilterCollection ExplodedPointsFilters { get; } = new SeriesPointFilterCollection();
        public int ExplodedDistancePercentage { get; set; }
        public bool RuntimeExploding { get; set; }
        public PieExplodeMode ExplodeMode { get; set; }
    }

    public class SeriesTitleCollection
    {
        internal readonly List<SeriesTitle> Items = new List<SeriesTitle>();
        internal SeriesTitleCollection() { }
        public SeriesTitle this[int index] { get { return Items[index]; } }
        public int Add(SeriesTitle title) { Items.Add(title); return Items.Count - 1; }
    }

    public class SeriesTitle
    {
        public string Text { get; set; }
    }

    public class SeriesPointFilterCollection
    {
        internal readonly List<SeriesPointFilter> Items = new List<SeriesPointFilter>();
        internal SeriesPointFilterCollection() { }
        public int Add(SeriesPointFilter filter) { Items.Add(filter); return Items.Count - 1; }
    }

    public class SeriesPointFilter
    {
        internal readonly SeriesPointKey Key;
        internal readonly DataFilterCondition Condition;
        internal readonly object Value;

        public SeriesPointFilter(SeriesPointKey key, DataFilterCondition condition, object value)
        {
            Key = key; Condition = condition; Value = value;
        }
    }

    public class SeriesLabelBase
    {
        internal SeriesLabelBase() { }
        /// <summary>
        /// Kept but unused; points are always painted as their argument and raw values, not through
        /// this pattern as DevExpress labels are.
        /// </summary>
        public string TextPattern { get; set; }
        public ResolveOverlappingMode ResolveOverlappingMode { get; set; }
    }

    public class PieSeriesLabel : SeriesLabelBase
    {
        internal PieSeriesLabel() { }
        public PieSeriesLabelPosition Position { get; set; }
    }

    public abstract class Diagram { internal Diagram() { } }

    public class XYDiagram : Diagram
    {
        internal XYDiagram() { }
        public AxisX AxisX { get; } = new AxisX();
        public AxisY AxisY { get; } = new AxisY();
    }

    public class AxisX
    {
        internal AxisX() { }
        public AxisTitle Title { get; } = new AxisTitle();
        public DateTimeScaleOptions DateTimeScaleOptions { get; } = new DateTimeScaleOptions();
    }

    public class AxisY
    {
        internal AxisY() { }
        public AxisTitle Title { get; } = new AxisTitle();
    }

    public class AxisTitle
    {
        internal AxisTitle() { }
        public DefaultBoolean Visibility { get; set; } = DefaultBoolean.False;
        public StringAlignment Alignment { get; set; }
        public string Text { get; set; }
        public DefaultBoolean EnableAntialiasing { get; set; }
    }

    public class DateTimeScaleOptions
    {
        internal DateTimeScaleOptions() { }
        public DateTimeMeasureUnit MeasureUnit { get; set; }
    }

    public class Legend
    {
        internal Legend() { }
        public DefaultBoolean Visibility { get; set; }
    }
}
