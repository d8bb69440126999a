using System.Drawing;
using C1.C1Preview;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Sizes of the report tables: fix is a length in millimetres, relative a C1 position
    /// expression such as "prev.right" (placed against the previous object).
    /// </summary>
    public static class Tween
    {
        public static Unit fix(double value)
        {
            return new Unit(value, UnitTypeEnum.Mm);
        }

        public static Unit relative(string expression)
        {
            return new Unit(expression);
        }
    }

    /// <summary>Row and column of a cell, kept by title in the CE label tables.</summary>
    public class Coord
    {
        public int Riga { get; set; }
        public int Colonna { get; set; }

        public Coord(int riga, int colonna)
        {
            Riga = riga;
            Colonna = colonna;
        }
    }

    /// <summary>
    /// The angle cell of the cutting lists: a one-row table with the left angle, a drawing of the
    /// piece with its cut ends and the right angle. On a manual machine each angle is shown as its
    /// complement to 90 (the saw's scale), as in the glass and panel lists.
    /// </summary>
    public static class DrawingUtils
    {
        private const int PIECE_W = 100, PIECE_H = 24;

        public static void RenderAngTemplate(ref RenderTable table, int width, int height, int fontSize, double angleSx, double angleDx,
                                             bool drawPiece, bool setBackColor, bool manualMachine)
        {
            table.Cols[0].Width = width * 0.35;
            table.Cols[1].Width = width * 0.30;
            table.Cols[2].Width = width * 0.35;
            if (height > 0)
                table.Rows[0].Height = height;
            SetAngleCell(table.Cells[0, 0], angleSx, manualMachine, fontSize, setBackColor, AlignHorzEnum.Right);
            SetAngleCell(table.Cells[0, 2], angleDx, manualMachine, fontSize, setBackColor, AlignHorzEnum.Left);
            if (drawPiece)
                table.Cells[0, 1].RenderObject = PieceDrawing(angleSx, angleDx);
            if (setBackColor)
                table.Cells[0, 1].Style.BackColor = Color.LightGray;
        }

        /// <summary>
        /// The angle cell of the horizontal cutting list: the piece drawing carries the length
        /// (text) and, on a second row, the cut-off saw position (qtTrunc), each bold as asked.
        /// </summary>
        public static void RenderAngTemplateHORIZ(ref RenderTable table, int width, int fontSize, double angleSx, double angleDx, bool manualMachine,
                                                  string text, bool textBold, string qtTrunc, bool qtBold)
        {
            table.Cols[0].Width = width * 0.25;
            table.Cols[1].Width = width * 0.50;
            table.Cols[2].Width = width * 0.25;
            SetAngleCell(table.Cells[0, 0], angleSx, manualMachine, fontSize, false, AlignHorzEnum.Right);
            SetAngleCell(table.Cells[0, 2], angleDx, manualMachine, fontSize, false, AlignHorzEnum.Left);
            SetText(table.Cells[0, 1], text, textBold, fontSize, AlignHorzEnum.Center);
            table.Cells[0, 1].Style.BackgroundImage = PieceBitmap(angleSx, angleDx);
            if (!string.IsNullOrEmpty(qtTrunc))
            {
                table.Cells[1, 0].SpanCols = 3;
                SetText(table.Cells[1, 0], qtTrunc, qtBold, fontSize, AlignHorzEnum.Center);
            }
        }

        private static void SetAngleCell(TableCell cell, double angle, bool manualMachine, int fontSize, bool setBackColor, AlignHorzEnum align)
        {
            SetText(cell, (manualMachine ? 90 - angle : angle).ToString(), false, fontSize, align);
            if (setBackColor)
                cell.Style.BackColor = Color.LightGray;
        }

        private static void SetText(TableCell cell, string text, bool bold, int fontSize, AlignHorzEnum align)
        {
            cell.Text = text;
            cell.Style.FontSize = fontSize;
            cell.Style.FontBold = bold;
            cell.Style.TextAlignHorz = align;
            cell.Style.TextAlignVert = AlignVertEnum.Center;
        }

        private static RenderImage PieceDrawing(double angleSx, double angleDx)
        {
            return new RenderImage(PieceBitmap(angleSx, angleDx));
        }

        /// <summary>
        /// The piece seen from above: a bar whose ends are cut at the given angles (90 = square
        /// cut, 45 = mitre, the cut leaning inwards at the top).
        /// </summary>
        private static Bitmap PieceBitmap(double angleSx, double angleDx)
        {
            Bitmap bmp = new Bitmap(PIECE_W, PIECE_H);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                float dxL = Offset(angleSx), dxR = Offset(angleDx);
                PointF[] outline =
                {
                    new PointF(1, PIECE_H - 2), new PointF(PIECE_W - 2, PIECE_H - 2),
                    new PointF(PIECE_W - 2 - dxR, 1), new PointF(1 + dxL, 1)
                };
                g.DrawPolygon(Pens.Black, outline);
            }
            return bmp;
        }

        /// <summary>Horizontal run of the cut over the piece height; none for a square cut.</summary>
        private static float Offset(double angle)
        {
            if (angle <= 0 || angle >= 90)
                return 0;
            float run = (float)((PIECE_H - 3) / System.Math.Tan(angle * System.Math.PI / 180));
            return System.Math.Min(run, PIECE_W / 2 - 2);
        }
    }
}
