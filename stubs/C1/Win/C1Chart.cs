// Stand-in for ComponentOne C1.Win.C1Chart: a plain control holding the chart settings 010 sets
// (styles, legend, area, labels, groups, data series); GetImage draws the series as a simple
// stacked bar or pie.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// Keeps the chart settings as plain properties; of them, GetImage reads only the control's
    /// size and back colour and, from the first chart group, its visibility, chart type and each
    /// series' first Y value and line colour.
    /// </summary>
    public enum AlignHorzEnum { Left, Center, Right }
    public enum AttachMethodEnum { DataIndex }
    public enum BorderStyleEnum { None, Solid, DashDot }
    public enum Chart2DTypeEnum { Bar, Pie }
    public enum CompassEnum { North, East }
    public enum FillTypeEnum { Solid, Hatch }
    public enum HatchStyleEnum { None, BackwardDiagonal, DiagonalCross, LightDownwardDiagonal }
    public enum LabelCompassEnum { North, East }

    public class ChartBorder
    {
        public BorderStyleEnum BorderStyle { get; set; }
        public int Thickness { get; set; }
        public Color Color { get; set; }
    }

    public class ChartStyle
    {
        public ChartBorder Border { get; } = new ChartBorder();
        public Color BackColor { get; set; }
        public Font Font { get; set; }
        public HatchStyleEnum HatchStyle { get; set; }
        public AlignHorzEnum HorizontalAlignment { get; set; }
    }

    public class Legend
    {
        public ChartStyle Style { get; } = new ChartStyle();
        public CompassEnum Compass { get; set; }
        public bool Visible { get; set; }
    }

    public class Axis { public bool Visible { get; set; } = true; }

    public class Area
    {
        public ChartStyle Style { get; } = new ChartStyle();
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public bool Inverted { get; set; }
    }

    public class AttachMethodData
    {
        public int GroupIndex { get; set; }
        public int PointIndex { get; set; }
        public int SeriesIndex { get; set; }
    }

    public class Label
    {
        public string Text { get; set; }
        public LabelCompassEnum Compass { get; set; }
        public bool Connected { get; set; }
        public int Offset { get; set; }
        public bool Visible { get; set; }
        public AttachMethodEnum AttachMethod { get; set; }
        public AttachMethodData AttachMethodData { get; } = new AttachMethodData();
    }

    public class LabelsCollection : List<Label>
    {
        public Label AddNewLabel() { var l = new Label(); Add(l); return l; }
    }

    public class ChartLabels
    {
        public ChartStyle DefaultLabelStyle { get; } = new ChartStyle();
        public LabelsCollection LabelsCollection { get; } = new LabelsCollection();
    }

    public class FillStyle
    {
        public FillTypeEnum FillType { get; set; }
        public HatchStyleEnum HatchStyle { get; set; }
    }

    public class LineStyle { public Color Color { get; set; } = Color.Black; }

    public class ChartDataArray
    {
        private object[] _values = new object[0];
        public int Length { get => _values.Length; set => System.Array.Resize(ref _values, value); }
        public object this[int index] { get => _values[index]; set => _values[index] = value; }
    }

    public class ChartDataSeries
    {
        public FillStyle FillStyle { get; } = new FillStyle();
        public LineStyle LineStyle { get; } = new LineStyle();
        public string Label { get; set; }
        public ChartDataArray PointData { get; } = new ChartDataArray();
        internal float Value => PointData.Length > 0 && PointData[0] is PointF p ? p.Y : 0;
    }

    public class ChartDataSeriesCollection : List<ChartDataSeries>
    {
        public ChartDataSeries AddNewSeries() { var s = new ChartDataSeries(); Add(s); return s; }
    }

    public class ChartData { public ChartDataSeriesCollection SeriesList { get; } = new ChartDataSeriesCollection(); }

    public class PieProperties { public int OtherOffset { get; set; } }

    public class ChartGroup
    {
        public Chart2DTypeEnum ChartType { get; set; }
        public ChartData ChartData { get; } = new ChartData();
        public bool Is100Percent { get; set; }
        public bool ShowOutline { get; set; }
        public bool Stacked { get; set; }
        public bool Use3D { get; set; }
        public PieProperties Pie { get; } = new PieProperties();
        public bool Visible { get; set; } = true;
    }

    public class ChartGroupsCollection : List<ChartGroup> { }

    public class C1Chart : Control
    {
        public C1Chart() { ChartGroups.Add(new ChartGroup()); ChartGroups.Add(new ChartGroup()); }
        public ChartStyle Style { get; } = new ChartStyle();
        public Legend Legend { get; } = new Legend();
        public Area ChartArea { get; } = new Area();
        public ChartLabels ChartLabels { get; } = new ChartLabels();
        public ChartGroupsCollection ChartGroups { get; } = new ChartGroupsCollection();

        /// <summary>A bitmap of the control's size with the first group's series as one stacked bar (or a pie), in their line colours.</summary>
        public Image GetImage()
        {
            // Unlike the library chart's image, this one has no axes, legend, labels, outlines,
            // hatching or 3D, and it draws only the first group.
            var bmp = new Bitmap(System.Math.Max(1, Width), System.Math.Max(1, Height));
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Style.BackColor);
                var group = ChartGroups[0];
                var series = group.ChartData.SeriesList;
                float total = series.Sum(s => System.Math.Max(0, s.Value)), at = 0;
                if (!group.Visible || total <= 0) return bmp;
                foreach (var s in series)
                {
                    // With Y values 1, 1 and 2, the parts are 0.25, 0.25 and 0.5: bars start at 0,
                    // 0.25 and 0.5 of the width, or pie sweeps of 90, 90 and 180 degrees start at
                    // 0. A negative Y counts as 0.
                    float part = System.Math.Max(0, s.Value) / total;
                    using (var b = new SolidBrush(s.LineStyle.Color))
                        if (group.ChartType == Chart2DTypeEnum.Pie) g.FillPie(b, 0, 0, Height - 1, Height - 1, at * 360, part * 360);
                        else g.FillRectangle(b, at * Width, 0, part * Width, Height);
                    at += part;
                }
            }
            return bmp;
        }
    }
}
