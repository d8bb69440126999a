// Stand-in for ComponentOne C1.C1Preview render objects (RenderObject and its text, image,
// graphics, area and rich-text kinds): they hold what the 010 reports put in them, clone
// deeply and measure themselves through the simple layout of Layout.cs.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace C1.C1Preview
{
    public class RenderObjectCollection : List<RenderObject>
    {
        internal RenderObjectCollection CloneAll()
        {
            var c = new RenderObjectCollection();
            c.AddRange(this.Select(o => o.Clone()));
            return c;
        }
    }

    public class RenderFragment
    {
        internal RenderFragment(RectangleD bounds) { BoundsOnPage = bounds; }
        public RectangleD BoundsOnPage { get; }
    }

    public class RenderObject
    {
        public Style Style { get; private set; } = new Style();
        public RenderObjectCollection Children { get; private set; } = new RenderObjectCollection();
        public Unit X { get; set; }
        public Unit Y { get; set; }
        public Unit Width { get; set; } = Unit.Auto;
        public Unit Height { get; set; } = Unit.Auto;
        public BreakEnum BreakBefore { get; set; }
        public BreakEnum BreakAfter { get; set; }
        public SplitBehaviorEnum SplitVertBehavior { get; set; }
        /// <summary>Where the object was first placed by the last Generate (millimetres), or null.</summary>
        public RenderFragment FirstFragment { get; internal set; }

        /// <summary>Deep copy: style, children and (for tables) cells, rows and columns.</summary>
        public RenderObject Clone()
        {
            var c = (RenderObject)MemberwiseClone();
            c.Style = Style.Clone();
            c.Children = Children.CloneAll();
            c.FirstFragment = null;
            c.CloneParts();
            return c;
        }

        protected virtual void CloneParts() { }

        /// <summary>Size of the laid-out object in millimetres for the given width.</summary>
        public SizeD CalcSize(Unit width, Unit height)
        {
            double w = width.ToMm(UnitTypeEnum.Mm) ?? Layout.DefaultWidth;
            return new SizeD(w, height.ToMm(UnitTypeEnum.Mm) ?? Layout.Block(this, 0, w, UnitTypeEnum.Mm).H);
        }
    }

    public class RenderArea : RenderObject { }

    public class RenderField : RenderObject { }

    public class RenderText : RenderObject
    {
        public RenderText() { }
        public RenderText(string text) { Text = text; }
        public RenderText(C1PrintDocument document) { }
        public RenderText(string text, AlignHorzEnum textAlignHorz) { Text = text; Style.TextAlignHorz = textAlignHorz; }
        public RenderText(string text, Font font, Color textColor) { Text = text; Style.Font = font; Style.TextColor = textColor; }
        public RenderText(string text, Font font, AlignHorzEnum textAlignHorz) { Text = text; Style.Font = font; Style.TextAlignHorz = textAlignHorz; }
        public string Text { get; set; }
    }

    public class RenderImage : RenderObject
    {
        public RenderImage() { }
        public RenderImage(Image image) { Image = image; }
        public Image Image { get; set; }
    }

    /// <summary>A drawing surface: Graphics draws on a bitmap of its own.</summary>
    public class RenderGraphics : RenderObject
    {
        private Bitmap _bitmap;
        private Graphics _graphics;
        public Graphics Graphics => _graphics ?? (_graphics = Graphics.FromImage(_bitmap ?? (_bitmap = new Bitmap(500, 500))));
        public bool GraphicsSizeEqualToObjectSize { get; set; }
        protected override void CloneParts() { _bitmap = (Bitmap)_bitmap?.Clone(); _graphics = null; }
    }

    public class RenderRichText : RenderObject
    {
        public string Rtf { get; set; }
        public void Load(string fileName) { Rtf = File.ReadAllText(fileName); }
    }
}
