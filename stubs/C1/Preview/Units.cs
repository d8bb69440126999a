// Stand-in for ComponentOne C1.C1Preview measures and enums (Unit, SizeD, RectangleD and the
// alignment/break/sizing enums) as the 010 reports use them.
using System;
using System.Globalization;

namespace C1.C1Preview
{
    public enum UnitTypeEnum { Document, Display, Mm, Millimeter, Point, Inch }
    public enum AlignHorzEnum { Left, Center, Right }
    public enum AlignVertEnum { Top, Center, Bottom }
    public enum ImageAlignHorzEnum { Left, Center, Right }
    public enum ImageAlignVertEnum { Top, Center, Bottom }
    public enum BreakEnum { None, Page, After }
    public enum PageBreakBehaviorEnum { Auto, MustBreak, Before, NewPage }
    public enum SplitBehaviorEnum { Never, SplitIfNeeded, SplitIfLarge }
    public enum TableSizingModeEnum { Fixed, Auto, AutoSize, Expand, GrowToContent, Resize }
    public enum OutputRangeTypeEnum { AllPages }

    /// <summary>A length: a value in a unit ("Document" is the document's DefaultUnit), a percentage or Auto.</summary>
    public struct Unit
    {
        private readonly int _kind; // 0 absolute, 1 auto, 2 percent, 3 expression
        public double Value { get; }
        public UnitTypeEnum Units { get; }

        public Unit(double value) : this(value, UnitTypeEnum.Document) { }
        public Unit(double value, UnitTypeEnum units) { Value = value; Units = units; _kind = 0; }

        /// <summary>
        /// Parses "auto", "20%", "2mm", "1.5cm", "1in", "1pt", "3pix", a plain number (document
        /// units) or a position expression on other objects ("prev.right", "parent.width-2mm"),
        /// which, like Auto, leaves the place to the layout.
        /// </summary>
        public Unit(string text)
        {
            string s = (text ?? "").Trim().ToLowerInvariant();
            _kind = 0; Units = UnitTypeEnum.Document;
            double mult = 1;
            if (s == "auto") { _kind = 1; Value = 0; return; }
            if (System.Text.RegularExpressions.Regex.IsMatch(s, @"\b(prev|next|parent|self|page)\.[a-z]")) { _kind = 3; Value = 0; return; }
            int end = s.Length;
            while (end > 0 && !char.IsDigit(s[end - 1]) && s[end - 1] != '.') end--;
            switch (s.Substring(end).Trim())
            {
                case "": break;
                case "%": _kind = 2; break;
                case "mm": Units = UnitTypeEnum.Mm; break;
                case "cm": Units = UnitTypeEnum.Mm; mult = 10; break;
                case "in": Units = UnitTypeEnum.Inch; break;
                case "pt": Units = UnitTypeEnum.Point; break;
                case "pix": case "px": Units = UnitTypeEnum.Display; break;
                default: throw new FormatException("Bad unit: " + text);
            }
            Value = double.Parse(s.Substring(0, end), CultureInfo.InvariantCulture) * mult;
        }

        public static Unit Auto => new Unit("auto");
        internal bool IsAuto => _kind == 1;

        /// <summary>The value in another unit ("Document" counts as millimetres).</summary>
        public double ConvertUnit(UnitTypeEnum units) => Value * MmPer(Units) / MmPer(units);

        /// <summary>Millimetres, with plain document units read in docUnit; null for Auto and for a percentage with no base.</summary>
        internal double? ToMm(UnitTypeEnum docUnit, double percentBase = double.NaN)
        {
            if (_kind == 1 || _kind == 3) return null;
            if (_kind == 2) return double.IsNaN(percentBase) ? (double?)null : percentBase * Value / 100;
            return Value * MmPer(Units == UnitTypeEnum.Document ? docUnit : Units);
        }

        private static double MmPer(UnitTypeEnum u) =>
            u == UnitTypeEnum.Inch ? 25.4 : u == UnitTypeEnum.Point ? 25.4 / 72 : u == UnitTypeEnum.Display ? 25.4 / 96 : 1;

        public static implicit operator Unit(double value) => new Unit(value);
        public static implicit operator Unit(string text) => new Unit(text);
        public static explicit operator double(Unit u) => u.Value;
        public static Unit operator +(Unit a, double b) => new Unit(a.Value + b, a.Units);
        public static double operator -(Unit a, Unit b) => a.Value - b.Value;
        public static Unit operator *(Unit a, double b) => new Unit(a.Value * b, a.Units);
    }

    public struct SizeD
    {
        public SizeD(double width, double height) { Width = width; Height = height; }
        public double Width { get; }
        public double Height { get; }
    }

    public struct RectangleD
    {
        public RectangleD(double left, double top, double width, double height) { Left = left; Top = top; Width = width; Height = height; }
        public double Left { get; }
        public double Top { get; }
        public double Width { get; }
        public double Height { get; }
    }
}
