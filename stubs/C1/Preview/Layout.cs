// Stand-in for the ComponentOne C1.C1Preview layout engine and PDF export: a simple flow layout
// (texts, rich texts by their plain text, by estimated character widths, table rows stacked, page
// breaks, page header and footer on every page) and a PDF of the laid-out texts written with PDFsharp.
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace C1.C1Preview
{
    internal static class Layout
    {
        internal const double DefaultWidth = 190;
        private const float DefaultFontSize = 10f;
        /// <summary>
        /// Every image and graphics object, and every table cell holding an image, gets this fixed
        /// height in millimetres whatever its picture, where C1 sizes an auto-height image from the
        /// image itself.
        /// </summary>
        private const double ImageHeight = 20;

        /// <summary>A horizontal strip of content: its height, its texts (Y relative to the strip) and the objects in it.</summary>
        internal class Band
        {
            public double H;
            public bool BreakBefore, BreakAfter;
            public readonly List<TextItem> Texts = new List<TextItem>();
            public readonly List<(RenderObject O, RectangleD R)> Frags = new List<(RenderObject, RectangleD)>();
        }

        internal static C1PageCollection Paginate(C1PrintDocument doc)
        {
            var du = doc.DefaultUnit;
            var pages = new C1PageCollection();
            var placed = new HashSet<RenderObject>();
            var bands = new List<Band>();
            Flow(doc.Body, Geometry(doc, doc.PageLayouts.Default).Left, Geometry(doc, doc.PageLayouts.Default).Width, bands, du);

            C1Page page = null;
            double y = 0, top = 0, bottom = 0;
            bool breakNext = false;
            void NewPage()
            {
                var first = doc.PageLayouts.FirstPage;
                var layout = pages.Count == 0 && first != null && (first.PageHeader != null || first.PageSettings != null) ? first : doc.PageLayouts.Default;
                var g = Geometry(doc, layout);
                page = new C1Page(pages.Count + 1, g.PageW, g.PageH);
                pages.Add(page);
                y = top = g.Top; bottom = g.Bottom;
                if (layout.PageHeader != null)
                {
                    var hb = Block(layout.PageHeader, g.Left, g.Width, du);
                    Place(page, hb, top, placed);
                    y = top += hb.H;
                }
                if (layout.PageFooter != null)
                {
                    var fb = Block(layout.PageFooter, g.Left, g.Width, du);
                    bottom -= fb.H;
                    Place(page, fb, bottom, placed);
                }
            }
            foreach (var b in bands)
            {
                // A band is never split across pages. If it does not fit below earlier content, it
                // moves to a fresh page. On a fresh page (y equal to top) it is placed whole, even
                // past the bottom margin. So SplitVertBehavior and RowsSplitBehavior have no
                // effect here, whereas C1 can split objects between pages.
                if (page == null || ((b.BreakBefore || breakNext) && y > top) || (y + b.H > bottom && y > top)) NewPage();
                Place(page, b, y, placed);
                y += b.H;
                breakNext = b.BreakAfter;
            }
            if (page == null) NewPage();
            return pages;
        }

        private static void Place(C1Page page, Band b, double y, HashSet<RenderObject> placed)
        {
            foreach (var t in b.Texts) page.Texts.Add(new TextItem { X = t.X, Y = t.Y + y, Text = t.Text, Size = t.Size, Bold = t.Bold });
            foreach (var f in b.Frags)
                if (placed.Add(f.O)) f.O.FirstFragment = new RenderFragment(new RectangleD(f.R.Left, f.R.Top + y, f.R.Width, f.R.Height));
        }

        private static (double PageW, double PageH, double Left, double Width, double Top, double Bottom) Geometry(C1PrintDocument doc, PageLayout layout)
        {
            var s = layout.PageSettings ?? doc.PageLayouts.Default?.PageSettings ?? new C1PageSettings();
            var du = doc.DefaultUnit;
            double w, h;
            if (s.PaperWidth.HasValue) { w = Mm(s.PaperWidth.Value, du); h = Mm(s.PaperHeight.Value, du); }
            else
            {
                switch (s.PaperKind)
                {
                    case System.Drawing.Printing.PaperKind.A3: w = 297; h = 420; break;
                    case System.Drawing.Printing.PaperKind.A5: w = 148; h = 210; break;
                    case System.Drawing.Printing.PaperKind.Letter: w = 215.9; h = 279.4; break;
                    default: w = 210; h = 297; break;
                }
            }
            if (s.Landscape) { var t = w; w = h; h = t; }
            double l = Mm(s.LeftMargin, du), r = Mm(s.RightMargin, du);
            return (w, h, l, Math.Max(10, w - l - r), Mm(s.TopMargin, du), h - Mm(s.BottomMargin, du));
        }

        private static double Mm(Unit u, UnitTypeEnum du) => u.ToMm(du) ?? 0;

        /// <summary>Adds the bands of an object, splitting tables and areas into rows and children where their height is free.</summary>
        private static void Flow(RenderObject o, double x, double w, List<Band> bands, UnitTypeEnum du)
        {
            int start = bands.Count;
            w = o.Width.ToMm(du, w) ?? w;
            if (o is RenderTable t && o.Height.IsAuto)
            {
                var cw = ColWidths(t, w, du);
                foreach (TableRow row in t.Rows.List.Where(r => r.Visible))
                {
                    int rowStart = bands.Count;
                    var filled = row.Cells.Where(c => c != null && (!string.IsNullOrEmpty(c.Text) || c.RenderObject != null || c.Image != null)).ToList();
                    if (filled.Count == 1 && filled[0].RenderObject != null && string.IsNullOrEmpty(filled[0].Text) && row.Height.IsAuto)
                    {
                        int ci = row.Cells.IndexOf(filled[0]);
                        Flow(filled[0].RenderObject, x + cw.Take(ci).Sum(), SpanWidth(cw, ci, filled[0].SpanCols), bands, du);
                    }
                    else bands.Add(RowBand(t, row, x, cw, du));
                    if (row.PageBreakBehavior != PageBreakBehaviorEnum.Auto && bands.Count > rowStart) bands[rowStart].BreakBefore = true;
                }
                AddFrag(o, x, w, bands, start);
            }
            else if (o.GetType() == typeof(RenderArea) && o.Height.IsAuto)
            {
                foreach (var c in o.Children) Flow(c, x, w, bands, du);
                AddFrag(o, x, w, bands, start);
            }
            else bands.Add(Block(o, x, w, du));
            if (bands.Count > start)
            {
                if (o.BreakBefore != BreakEnum.None) bands[start].BreakBefore = true;
                if (o.BreakAfter != BreakEnum.None) bands[bands.Count - 1].BreakAfter = true;
            }
        }

        private static void AddFrag(RenderObject o, double x, double w, List<Band> bands, int start)
        {
            if (bands.Count > start) bands[start].Frags.Insert(0, (o, new RectangleD(x, 0, w, bands.Skip(start).Sum(b => b.H))));
        }

        /// <summary>Lays an object out as one band at horizontal position x within width w.</summary>
        internal static Band Block(RenderObject o, double x, double w, UnitTypeEnum du)
        {
            var b = new Band();
            w = o.Width.ToMm(du, w) ?? w;
            switch (o)
            {
                case RenderTable t:
                    var cw = ColWidths(t, w, du);
                    foreach (TableRow row in t.Rows.List.Where(r => r.Visible)) Append(b, RowBand(t, row, x, cw, du));
                    break;
                case RenderText rt:
                    AddText(b, rt.Text, x, w, rt.Style.Size ?? DefaultFontSize, rt.Style.Bold, rt.Style.TextAlignHorz);
                    break;
                case RenderRichText rr:
                    AddText(b, new System.Windows.Forms.RichTextBox { Rtf = rr.Rtf ?? "" }.Text, x, w, rr.Style.Size ?? DefaultFontSize, rr.Style.Bold, rr.Style.TextAlignHorz);
                    break;
                case RenderImage _:
                case RenderGraphics _:
                    b.H = ImageHeight;
                    break;
            }
            foreach (var c in o.Children) Append(b, Block(c, x, w, du));
            b.H = o.Height.ToMm(du, b.H) ?? b.H;
            b.Frags.Insert(0, (o, new RectangleD(x, 0, w, b.H)));
            return b;
        }

        private static Band RowBand(RenderTable t, TableRow row, double x, double[] cw, UnitTypeEnum du)
        {
            var b = new Band();
            double cx = x;
            for (int c = 0; c < cw.Length; cx += cw[c], c++)
            {
                var cell = c < row.Cells.Count ? row.Cells[c] : null;
                if (cell == null) continue;
                double w = SpanWidth(cw, c, cell.SpanCols);
                var cb = new Band();
                if (!string.IsNullOrEmpty(cell.Text))
                {
                    var styles = new[] { cell.Style, cell.CellStyle, row.CellStyle, t.CellStyle, t.Style };
                    AddText(cb, cell.Text, cx, w, styles.Select(s => s.Size).FirstOrDefault(s => s.HasValue) ?? DefaultFontSize,
                        styles.Any(s => s.Bold), cell.Style.TextAlignHorz != AlignHorzEnum.Left ? cell.Style.TextAlignHorz : cell.CellStyle.TextAlignHorz);
                }
                if (cell.RenderObject != null) Append(cb, Block(cell.RenderObject, cx, w, du));
                if (cell.Image != null) cb.H = Math.Max(cb.H, ImageHeight);
                b.Texts.AddRange(cb.Texts);
                b.Frags.AddRange(cb.Frags);
                b.H = Math.Max(b.H, cb.H / Math.Max(1, cell.SpanRows));
            }
            b.H = row.Height.ToMm(du) ?? b.H;
            return b;
        }

        private static double[] ColWidths(RenderTable t, double w, UnitTypeEnum du)
        {
            var ws = t.Cols.List.Select(c => c.Visible ? c.Width.ToMm(du, w) : 0).ToArray();
            int auto = ws.Count(v => v == null);
            double rest = Math.Max(0, w - ws.Sum(v => v ?? 0));
            return ws.Select(v => v ?? rest / auto).ToArray();
        }

        private static double SpanWidth(double[] cw, int c, int span) => cw.Skip(c).Take(Math.Max(1, span)).Sum();

        private static void Append(Band dst, Band src)
        {
            foreach (var t in src.Texts) dst.Texts.Add(new TextItem { X = t.X, Y = t.Y + dst.H, Text = t.Text, Size = t.Size, Bold = t.Bold });
            foreach (var f in src.Frags) dst.Frags.Add((f.O, new RectangleD(f.R.Left, f.R.Top + dst.H, f.R.Width, f.R.Height)));
            dst.H += src.H;
        }

        /// <summary>Adds text lines, wrapped at an estimated half-em character width, one line height (1.25 em) each.</summary>
        private static void AddText(Band b, string text, double x, double w, float size, bool bold, AlignHorzEnum align)
        {
            double charW = size * 0.5 * 25.4 / 72, lineH = size * 1.25 * 25.4 / 72;
            // Wrapping counts characters, not words. With 10 pt text charW is 127/72, about 1.76
            // mm, so a 190 mm width holds 107 characters per line, and a longer line is cut
            // mid-word. Style.WordWrap is not read, unlike C1, which breaks at word boundaries and
            // can leave text unwrapped.
            int perLine = Math.Max(1, (int)(w / charW));
            foreach (var line in (text ?? "").Replace("\r\n", "\n").Split('\n'))
                for (int i = 0; i == 0 || i < line.Length; i += perLine)
                {
                    string part = line.Substring(i, Math.Min(perLine, line.Length - i));
                    double free = Math.Max(0, w - part.Length * charW);
                    b.Texts.Add(new TextItem { X = x + (align == AlignHorzEnum.Center ? free / 2 : align == AlignHorzEnum.Right ? free : 0), Y = b.H, Text = part, Size = size, Bold = bold });
                    b.H += lineH;
                }
        }
    }

    /// <summary>Writes laid-out pages as a PDF: each text at its place, in PDFsharp's built-in fallback font.</summary>
    internal static class PdfWriter
    {
        internal static void Write(string fileName, C1PageCollection pages)
        {
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
            using (var pdf = new PdfDocument())
            {
                foreach (var p in pages)
                {
                    var page = pdf.AddPage();
                    page.Width = XUnit.FromMillimeter(p.Width);
                    page.Height = XUnit.FromMillimeter(p.Height);
                    // Only texts reach the PDF: images, graphics, borders, grid lines, backgrounds
                    // and text colours are not drawn, and every text is black, while the C1 export
                    // draws them.
                    using (var g = XGraphics.FromPdfPage(page))
                        foreach (var t in p.Texts.Where(t => t.Text.Trim().Length > 0))
                            g.DrawString(t.Text, new XFont("Arial", t.Size, t.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular), XBrushes.Black,
                                XUnit.FromMillimeter(t.X).Point, XUnit.FromMillimeter(t.Y).Point, XStringFormats.TopLeft);
                }
                pdf.Save(fileName);
            }
        }
    }
}
