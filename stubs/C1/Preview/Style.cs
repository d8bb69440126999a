// Stand-in for ComponentOne C1.C1Preview styles (Style, LineDef, borders, offsets, image
// alignment): plain holders of what the 010 reports set; the layout reads fonts and alignment.
using System.Drawing;

namespace C1.C1Preview
{
    public class LineDef
    {
        public LineDef() : this("1pt", Color.Black) { }
        public LineDef(Unit width, Color color) { Width = width; Color = color; }
        public Unit Width { get; }
        public Color Color { get; }
        public static LineDef Default => new LineDef("1pt", Color.Black);
        public static LineDef DefaultBold => new LineDef("2pt", Color.Black);
        public static LineDef Empty => new LineDef(0, Color.Transparent);
    }

    /// <summary>The four sides of a frame (also used for grid lines).</summary>
    public class Borders
    {
        public LineDef Left { get; set; }
        public LineDef Top { get; set; }
        public LineDef Right { get; set; }
        public LineDef Bottom { get; set; }
        public LineDef All { get => Left; set { Left = Top = Right = Bottom = value; } }
        internal Borders Copy() => (Borders)MemberwiseClone();
    }

    public class Offsets
    {
        public Unit Left { get; set; }
        public Unit Top { get; set; }
        public Unit Right { get; set; }
        public Unit Bottom { get; set; }
        public Unit All { get => Left; set { Left = Top = Right = Bottom = value; } }
        internal Offsets Copy() => (Offsets)MemberwiseClone();
    }

    public class ImageAlign
    {
        public ImageAlignHorzEnum AlignHorz { get; set; } = ImageAlignHorzEnum.Center;
        public ImageAlignVertEnum AlignVert { get; set; } = ImageAlignVertEnum.Center;
        public bool KeepAspectRatio { get; set; } = true;
        public bool StretchHorz { get; set; }
        public bool StretchVert { get; set; }
        public bool BestFit { get; set; }
        public bool TileHorz { get; set; }
        public bool TileVert { get; set; }
        internal ImageAlign Copy() => (ImageAlign)MemberwiseClone();
    }

    /// <summary>
    /// Only Font, FontSize, FontBold and TextAlignHorz reach the layout and the PDF, through Size,
    /// Bold and the alignment. FontName, underline, colours, vertical alignment, padding, spacing,
    /// borders, indent, angle and images are kept but never used. There is also no parent style to
    /// inherit from, as C1 styles have.
    /// </summary>
    public class Style
    {
        public Borders Borders { get; private set; } = new Borders();
        public Borders GridLines { get; private set; } = new Borders();
        public ImageAlign ImageAlign { get; private set; } = new ImageAlign();
        public ImageAlign BackgroundImageAlign { get; private set; } = new ImageAlign();
        public Offsets Padding { get; private set; } = new Offsets();
        public Offsets Spacing { get; private set; } = new Offsets();
        public AlignHorzEnum TextAlignHorz { get; set; }
        public AlignVertEnum TextAlignVert { get; set; }
        public Font Font { get; set; }
        public string FontName { get; set; }
        public float FontSize { get; set; }
        public bool FontBold { get; set; }
        public bool FontUnderline { get; set; }
        public Color BackColor { get; set; }
        public Color TextColor { get; set; }
        public float TextAngle { get; set; }
        public Unit TextIndent { get; set; }
        public Image BackgroundImage { get; set; }
        public bool WordWrap { get; set; } = true;

        internal Style Clone()
        {
            var s = (Style)MemberwiseClone();
            s.Borders = Borders.Copy(); s.GridLines = GridLines.Copy();
            s.ImageAlign = ImageAlign.Copy(); s.BackgroundImageAlign = BackgroundImageAlign.Copy();
            s.Padding = Padding.Copy(); s.Spacing = Spacing.Copy();
            return s;
        }

        /// <summary>Font size in points and boldness, or null where this style sets no font.</summary>
        internal float? Size => Font != null ? Font.SizeInPoints : FontSize > 0 ? FontSize : (float?)null;
        internal bool Bold => FontBold || (Font != null && Font.Bold);
    }
}
