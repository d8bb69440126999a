// Stand-in for ComponentOne C1.Win.C1Preview.C1PreviewPane: a plain control that keeps the
// document and view settings it is given and paints the texts of the document's generated pages.
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.C1Preview;

namespace C1.Win.C1Preview
{
    public enum PageLayoutEnum { SinglePage, TwoFacingPages }
    public enum ShowRulersFlags { None }

    public class C1PreviewPane : Control, ISupportInitialize
    {
        private object _document;
        public object Document { get => _document; set { _document = value; Invalidate(); } }
        public int Cols { get; set; }
        public PageLayoutEnum PageLayout { get; set; }
        public Size PagesPadding { get; set; }
        public Size SidesPadding { get; set; }
        public ShowRulersFlags ShowRulers { get; set; }
        public float[] ZoomSteps { get; set; }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Paints the generated pages one below the other, scaled to the control's width.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var docs = _document is C1MultiDocument m ? m.Items.Select(i => (C1PrintDocument)i.GetDocument())
                : new[] { _document as C1PrintDocument }.Where(d => d != null);
            float y = 0;
            foreach (var page in docs.SelectMany(d => d.Pages))
            {
                float k = Width / (float)page.Width;
                e.Graphics.FillRectangle(Brushes.White, 0, y, Width, (float)page.Height * k);
                foreach (var t in page.Texts)
                    using (var f = new Font(FontFamily.GenericSansSerif, System.Math.Max(1f, t.Size * k * 25.4f / 72), t.Bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel))
                        e.Graphics.DrawString(t.Text, f, Brushes.Black, (float)t.X * k, y + (float)t.Y * k);
                y += (float)page.Height * k + 8;
            }
        }
    }
}
