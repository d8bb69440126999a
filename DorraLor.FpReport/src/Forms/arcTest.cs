/*
 * Loads the current job's records through FppFileManagerClass, keeps the cte_lx ones and draws
 * their edges as chord-and-sagitta arcs on pbxDraw, pausing between strokes so each construction
 * step can be watched. button2_Click and button3_Click work inline on a 48-value record. Buttons 4
 * to 10 pass a record to DrawArcCut, which scales it to the box and picks Draw48Case, Draw60Case
 * or Draw72Case by value count; these draw edges through Draw48Case2Edge or ComputeArcEdge. Each
 * curved edge turns chord length and sagitta into a radius. It then finds the center from a point
 * on the chord line, radius minus sagitta from the midpoint, turned by ±90° about that midpoint.
 * Finally it converts the endpoint directions into GDI+ start and sweep angles. All drawing goes
 * through CreateGraphics onto the control surface, and all of it shares the static _pen and maxY.
 */
#region Using directives

using FppCore;
using FppTranslator;
using FppUserManager;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using System.Xaml;
using C1.C1Report;
using FppFileManager;
using DorraLor.Core.FPPro;
using System.Windows.Media.Animation;
using System.Drawing.Imaging;
using System.Threading;
using FppUtilities;

#endregion


namespace DorraLor.FpReport.Forms
{
    /// <summary>
    /// Each wired button reloads the job's records and draws synchronously inside its click handler
    /// on the UI thread, so between clicks only the two static fields carry any state.
    /// </summary>
    public class arcTest : Form
    {
        #region private members
        /// <summary>
        /// Static, so one pen is shared by every instance and every DrawArcCut path: Draw48Case
        /// draws its path with it, Draw48Case2Edge and ComputeArcEdge draw their final arcs with
        /// it, and ComputeArcEdge also draws its straight edges with it, so changing its colour or
        /// width changes every cut outline at once.
        /// </summary>
        static Pen _pen = new Pen(Color.Black, 1F);
        /// <summary>
        /// Only Draw48Case2Edge writes it, raising it to the largest pt1.Y it has been given; being
        /// static and never reset here, it keeps growing across clicks and across forms for as long
        /// as the type stays loaded.
        /// </summary>
        static float maxY = 0;

        /// <summary>
        /// Dispose releases this container only when it has been set.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The only drawing surface. Its Width and Height (button2, button3) or its ClientRectangle
        /// (DrawArcCut callers) set the scale that fits a record into view, and because it is
        /// docked to fill, resizing the form changes that scale on the next click.
        /// </summary>
        private PictureBox pbxDraw;
        private Panel panel1;
        private Button button5;
        private Button button4;
        private Button button3;
        private Button button2;
        private TextBox textBox1;
        private Button button1;
        private Button button6;
        private Button button7;
        private Button button8;
        private Button button9;
        private Button button10;
        #endregion private members

        #region constructors
        /// <summary>
        /// Used when nothing is to be shown under the drawings, so the picture box starts with its
        /// plain white background.
        /// </summary>
        public arcTest ()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
           
        }
        /// <summary>
        /// Shows im as the picture box's Image. The buttons paint over the control surface through
        /// CreateGraphics and gr.Clear hides the image, which comes back whenever the control
        /// repaints.
        /// </summary>
        public arcTest (Image im)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            pbxDraw.Image = im;
        }

        #endregion constructors

        #region form actions

        /// <summary>
        /// Hooked to the Load event in InitializeComponent; it performs no work, so nothing is
        /// drawn until a button is clicked.
        /// </summary>
        private void test_Load (object sender, EventArgs e)
        {
           
        }

        #endregion form actions

        #region private actions
        /// <summary>
        /// Draws two arcs of the first cte_lx record with every construction step visible. For each
        /// arc it draws the preceding segment, the chord, guides through the chord midpoint, the
        /// offset point and its rotated copy, the full circle and finally the arc. The first arc
        /// uses the value triples at 39, 42 and 45, the second those at 12, 15 and 18. Its twelve
        /// 500 ms pauses run on the UI thread, so the form stays unresponsive for about six
        /// seconds.
        /// </summary>
        private void button2_Click (object sender, EventArgs e)
        {
            // CreateGraphics draws straight onto the control surface and nothing is kept in
            // pbxDraw.Image, so covering the form with another window or resizing it erases the
            // result.
            Graphics gr = pbxDraw.CreateGraphics();
            gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            double bulgeArc1, radiusArc1, fiangle;
            float midY;
            float asse;
            bool isOk = true;

            // ElementAtOrDefault(0) gives null when the job holds no cte_lx record.
            FPProItemData arcPiece = new FppFileManagerClass(FPProIni.System.JobPath, CurrentJob.JobName, FPProIni.System.TmpPath + @"\bmp", out isOk).FpProDataList.Where(x => (x.readerType == FPReaderType.cte_lx)).ToList().ElementAtOrDefault(0);

            gr.Clear(Color.LightCyan);
            // Only a 48-value record whose index 41 is zero within 0.01 gets drawn. Anything else,
            // or no record, leaves just the cleared background.
            if (arcPiece != null && arcPiece.ValuesNumber == 48 && MathUtility.CheckTolerance(arcPiece.Values[41], 0, ToleranceCheckTypeEnum.isEqual, 0.01d))
            {
                PointF pt1 = new PointF();
                PointF pt2 = new PointF();
                double margin = 0;
                double maxWidth = 0;
                double maxHeight = 0;
                // Steps through the twelve triples at 12, 15 … 45, taking each triple's first
                // value as x and second as y, so the highest index read is 46. Both maxima start
                // at 0, so negative coordinates never count toward the fit.
                for (int i = 12; i < 48; i += 3)
                {
                    maxWidth = Math.Max(maxWidth, arcPiece.Values[i]);
                    maxHeight = Math.Max(maxHeight, arcPiece.Values[i + 1]);
                }
                // margin is one uniform scale that makes the largest x and y fit: with an 878×725
                // box, maxWidth 400 and maxHeight 500 give 2.195 and 1.45, and the smaller 1.45
                // wins. If every x is 0 or negative, double division by 0 yields infinity and the
                // height ratio decides alone.
                margin = pbxDraw.Width / maxWidth;
                margin = Math.Min(margin, pbxDraw.Height / maxHeight);


                // The triples at 39, 42 and 45 give pt1, pt2 and pt3. The third entry of a triple
                // is not read as a coordinate; pt2's, at index 44, supplies the sagitta below.
                pt1.X = (float)(arcPiece.Values[39] * margin);
                pt1.Y = (float)(arcPiece.Values[40] * margin);
                pt2.X = (float)(arcPiece.Values[42] * margin);
                pt2.Y = (float)(arcPiece.Values[43] * margin);

                // Abs makes a negative stored value bulge the same way as a positive one, so its
                // sign never reaches this drawing.
                radiusArc1 = Math.Abs(arcPiece.Values[44] * margin);
                // The chord runs from pt2 to pt3 in scaled units, so radius, chord and sagitta all
                // share one scale.
                double chordArc1 = Vector.DistanceIndouble(arcPiece.Values[42] * margin, arcPiece.Values[43] * margin, arcPiece.Values[45] * margin, arcPiece.Values[46] * margin, 0.01);
                // Chord–sagitta radius, with radiusArc1 acting as the sagitta and chordArc1 as the
                // chord length. Values of 2 and 8 give 5 in bulgeArc1.
                bulgeArc1 = (radiusArc1 * radiusArc1 + (chordArc1 / 2) * (chordArc1 / 2)) / (2 * radiusArc1);

                // Each pause lets the previous stroke show before the next one; this black line is
                // the edge leading into the arc, and the red line drawn next is the chord itself.
                Thread.Sleep(500);
                gr.DrawLine(Pens.Black, pt1, pt2);

                PointF pt3 = new PointF();
                pt3.X = (float)(arcPiece.Values[45] * margin);
                pt3.Y = (float)(arcPiece.Values[46] * margin);
                Thread.Sleep(500);
                gr.DrawLine(Pens.Red, pt2, pt3);
                // asse and midY are the chord midpoint; the two light-gray lines through it are
                // full-width and full-height guides drawn only for inspection.
                asse = (pt2.X + pt3.X) / 2f;
                midY = (pt3.Y + pt2.Y) / 2f;


                gr.DrawLine(Pens.LightGray, new PointF(0, midY), new PointF(pbxDraw.Width, midY));
                gr.DrawLine(Pens.LightGray, new PointF(asse, 0f), new PointF(asse, pbxDraw.Height));
                Thread.Sleep(500);

                // vet runs from the midpoint to pt2 with Y flipped, so that up is positive as in
                // ordinary math axes rather than screen axes.
                PointF vet = new PointF();
                vet.X = pt2.X - asse;
                vet.Y = midY - pt2.Y;

                // Math.Atan only returns −90° to 90°, so fiangle gives the chord's slope but not
                // which way along it vet points. A vertical chord makes vet.X zero and the float
                // division an infinity, hence ±90°; pt2 equal to pt3 gives 0/0, which is NaN.
                fiangle = (float)FppUtilities.MathUtility.ConvertFromRadiansToDegree(Math.Atan(vet.Y / vet.X));
                // s is the center's distance from the chord midpoint, radius minus sagitta: chord
                // 8 with sagitta 2 gives radius 5 and s = 3, and 3² + 4² = 5² confirms the center
                // is 5 from both chord ends.
                float s = (float)bulgeArc1 - (float)radiusArc1;
                // my turns 90° about the chord midpoint; applied to a point on the chord line it
                // moves it onto the perpendicular bisector, where the center of any circle through
                // both chord ends lies.
                Matrix my = new Matrix();
                my.RotateAt(90f, new PointF(asse, midY));
                // The value named dY is added to X and the one named dX subtracted from Y, so ptp3
                // lies on the chord line, s away from the midpoint, back in screen axes.
                float dY = (float)s * (float)Math.Cos(MathUtility.ConvertFromDegreeToRadians(fiangle));
                float dX = (float)s * (float)Math.Sin(MathUtility.ConvertFromDegreeToRadians(fiangle));
                PointF ptp3 = new PointF(dY + asse, midY - dX);
                // This violet stroke is the unrotated offset; the same segment drawn again under
                // gr.Transform shows it turned onto the bisector.
                gr.DrawLine(Pens.BlueViolet, new PointF(asse, midY), ptp3);




                // Setting Transform rotates only the next DrawLine; resetting it right after keeps
                // every later stroke in plain pixel coordinates.
                gr.Transform = my;

                gr.DrawLine(Pens.BlueViolet, new PointF(asse, midY), ptp3);
                gr.ResetTransform();

                // Running the segment through a GraphicsPath and my yields the rotated end as data
                // rather than only as pixels; PathPoints[1] is that end, the center newPt.
                GraphicsPath gp = new GraphicsPath();
                gp.AddLine(new PointF(asse, midY), ptp3);
                gp.Transform(my);
                PointF newPt = gp.PathPoints[1];
                PointF middlePt = new PointF();
                // At 90° this reduces to X = asse + |midY − ptp3.Y| and Y = midY + (ptp3.X −
                // asse). It is a hand-worked rotation, drawn in dark green so it can be compared
                // with the matrix result. Math.Cos of 90° in radians is about 6e-17, not exactly
                // zero.
                middlePt.X = asse + (float)Math.Abs(((ptp3.X - asse) * (float)Math.Cos(MathUtility.ConvertFromDegreeToRadians(90d)) - (midY - ptp3.Y) * (float)Math.Sin(MathUtility.ConvertFromDegreeToRadians(90d))));
                middlePt.Y = midY + (float)((ptp3.X - asse) * (float)Math.Sin(MathUtility.ConvertFromDegreeToRadians(90d)) + (midY - ptp3.Y) * (float)Math.Cos(MathUtility.ConvertFromDegreeToRadians(90d)));
                gr.DrawLine(Pens.DarkGreen, new PointF(asse, midY), middlePt);

                Thread.Sleep(500);
                // Guides through newPt, the point the circle and the arc are centred on.
                gr.DrawLine(Pens.LightGray, new PointF(0, newPt.Y), new PointF(pbxDraw.Width, newPt.Y));
                gr.DrawLine(Pens.LightGray, new PointF(newPt.X, 0f), new PointF(newPt.X, pbxDraw.Height));
                Thread.Sleep(500);
                // The full circle in chocolate around newPt. The int cast applies before the
                // multiplication, so the box side is twice the truncated radius: a radius of 5.7
                // gives a 10×10 box.
                gr.DrawEllipse(Pens.Chocolate, new RectangleF(new PointF(newPt.X - (float)bulgeArc1, newPt.Y - (float)bulgeArc1), new Size(((int)bulgeArc1 * 2), ((int)bulgeArc1 * 2))));
                // The pt3 offsets are taken as center minus point, the pt2 offsets as point minus
                // center in x and center minus point in y; only their ratios reach Math.Atan.
                float dxArc1pt1 = newPt.X - pt3.X;
                float dyArc1pt1 = newPt.Y - pt3.Y;
                float dxArc1pt2 = pt2.X - newPt.X;
                float dyArc1pt2 = newPt.Y - pt2.Y;
                // The pt3 ratio equals the screen slope from newPt to pt3, and adding 180° gives
                // the clockwise GDI+ angle when pt3 lies left of the center: pt3 40 left of and 40
                // above newPt gives 45 + 180 = 225°.
                double startArc1 = (MathUtility.ConvertFromRadiansToDegree(Math.Atan(dyArc1pt1 / dxArc1pt1)) + 180);
                // The pt2 ratio is in Y-up axes, so 360 minus its angle is the GDI+ angle of a
                // point right of the center: 30 right and 30 above gives 315°, and with start 225
                // the sweep is 90°.
                double sweepArc1 = 360 - (MathUtility.ConvertFromRadiansToDegree(Math.Atan(dyArc1pt2 / dxArc1pt2))) - startArc1;

                Thread.Sleep(500);
                // DrawArc takes the circle's own square, and a positive sweep runs clockwise on
                // screen from startArc1, so the black arc lies on the chocolate circle.
                gr.DrawArc(Pens.Black, new RectangleF(new PointF(newPt.X - (float)bulgeArc1, newPt.Y - (float)bulgeArc1), new Size(((int)bulgeArc1 * 2), ((int)bulgeArc1 * 2))), (float)startArc1, (float)sweepArc1);

                PointF pt12 = new PointF();
                PointF pt22 = new PointF();
                // The second arc repeats the construction with the triples at 12, 15 and 18: edge
                // pt12 to pt22, sagitta from index 17, chord from pt22 to the point at 18 and 19.
                // It has no hand-rotated check line; only newPt1 from the GraphicsPath is used.
                pt12.X = (float)(arcPiece.Values[12] * margin);
                pt12.Y = (float)(arcPiece.Values[13] * margin);
                pt22.X = (float)(arcPiece.Values[15] * margin);
                pt22.Y = (float)(arcPiece.Values[16] * margin);

                double radiusArc2 = Math.Abs(arcPiece.Values[17] * margin);
                double chordArc2 = Vector.DistanceIndouble(arcPiece.Values[15] * margin, arcPiece.Values[16] * margin, arcPiece.Values[18] * margin, arcPiece.Values[19] * margin, 0.01);
                // Same chord–sagitta radius as bulgeArc1; a zero at index 17 with a nonzero chord
                // makes the double division give positive infinity.
                double bulgeArc2 = (radiusArc2 * radiusArc2 + (chordArc2 / 2) * (chordArc2 / 2)) / (2 * radiusArc2);
                Thread.Sleep(500);
                gr.DrawLine(Pens.Black, pt12, pt22);

                PointF pt12pt3 = new PointF();
                pt12pt3.X = (float)(arcPiece.Values[18] * margin);
                pt12pt3.Y = (float)(arcPiece.Values[19] * margin);
                Thread.Sleep(500);
                gr.DrawLine(Pens.Red, pt22, pt12pt3);

                float asse1 = (pt22.X + pt12pt3.X) / 2f;
                float midY1 = (pt12pt3.Y + pt22.Y) / 2f;

                gr.DrawLine(Pens.LightGray, new PointF(0f, midY1), new PointF(pbxDraw.Width, midY1));
                gr.DrawLine(Pens.LightGray, new PointF(asse1, 0f), new PointF(asse1, pbxDraw.Height));
                Thread.Sleep(500);
                PointF vet1 = new PointF();
                vet1.X = pt22.X - asse1;
                vet1.Y = midY1 - pt22.Y;

                // As for the first arc, Atan folds the chord direction into ±90° and s1 is radius
                // minus sagitta.
                float fiangle1 = (float)FppUtilities.MathUtility.ConvertFromRadiansToDegree(Math.Atan(vet1.Y / vet1.X));
                float s1 = (float)(bulgeArc2 - radiusArc2);
                Matrix my2 = new Matrix();
                my2.RotateAt(90f, new PointF(asse1, midY1));
                float dY2 = s1 * (float)Math.Cos(MathUtility.ConvertFromDegreeToRadians(fiangle1));
                float dX2 = s1 * (float)Math.Sin(MathUtility.ConvertFromDegreeToRadians(fiangle1));
                PointF ptp12pt31 = new PointF(dY2 + asse1, midY1 - dX2);
                gr.DrawLine(Pens.BlueViolet, new PointF(asse1, midY1), ptp12pt31);




                gr.Transform = my2;

                gr.DrawLine(Pens.BlueViolet, new PointF(asse1, midY1), ptp12pt31);
                gr.ResetTransform();

                GraphicsPath gp1 = new GraphicsPath();
                gp1.AddLine(new PointF(asse1, midY1), ptp12pt31);
                gp1.Transform(my2);
                PointF newPt1 = gp1.PathPoints[1];

                Thread.Sleep(500);
                gr.DrawLine(Pens.LightGray, new PointF(0, newPt1.Y), new PointF(pbxDraw.Width, newPt1.Y));
                gr.DrawLine(Pens.LightGray, new PointF(newPt1.X, 0f), new PointF(newPt1.X, pbxDraw.Height));
                Thread.Sleep(500);

                // The circle's box side again doubles the truncated radius.
                gr.DrawEllipse(Pens.Chocolate, new RectangleF(new PointF(newPt1.X - (float)bulgeArc2, newPt1.Y - (float)bulgeArc2), new Size(((int)bulgeArc2 * 2), ((int)bulgeArc2 * 2))));
                float dxArc1pt13 = newPt1.X - pt12pt3.X;
                float dyArc1pt13 = newPt1.Y - pt12pt3.Y;
                float dxArc1pt23 = pt22.X - newPt1.X;
                float dyArc1pt23 = newPt1.Y - pt22.Y;
                // Same angle rules as the first arc, with the sweep computed in two steps: pt12pt3
                // has to lie left of newPt1 and pt22 right of it for the angles to land in the
                // intended half-planes.
                double startArc3 = (MathUtility.ConvertFromRadiansToDegree(Math.Atan(dyArc1pt13 / dxArc1pt13)) + 180);
                double sweepArc3 = 360 - (MathUtility.ConvertFromRadiansToDegree(Math.Atan(dyArc1pt23 / dxArc1pt23)));
                sweepArc3 = sweepArc3 - startArc3;
                Thread.Sleep(500);
                gr.DrawArc(Pens.Black, new RectangleF(new PointF(newPt1.X - (float)bulgeArc2, newPt1.Y - (float)bulgeArc2), new Size(((int)bulgeArc2 * 2), ((int)bulgeArc2 * 2))), (float)startArc3, (float)sweepArc3);

            }

        }

        /// <summary>
        /// Works like the first half of button2_Click on the cte_lx record whose id equals the
        /// literal, then labels it: (1#) at the middle of the drawn arc, (1) and (1') near the
        /// chord. Its angles run from pt2 to pt3, whereas button2_Click starts at pt3.
        /// SingleOrDefault throws InvalidOperationException if two cte_lx records carry that id.
        /// </summary>
        private void button3_Click (object sender, EventArgs e)
        {
            Graphics gr = pbxDraw.CreateGraphics();
            gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            double bulgeArc1, radiusArc1, fiangle;
            float midY;
            float asse;
            bool isOk = true;

            FPProItemData arcPiece = new FppFileManagerClass(FPProIni.System.JobPath, CurrentJob.JobName, FPProIni.System.TmpPath + @"\bmp", out isOk).FpProDataList.Where(x => (x.readerType == FPReaderType.cte_lx)).ToList().SingleOrDefault(elt => elt.id == "20.0006.00.TEL.A");
            // No match returns before gr.Clear, so whatever was drawn earlier stays on screen.
            if (arcPiece == null)
            {
                return;
            }
            string s = string.IsNullOrEmpty(arcPiece.id) ? "" : "ok";

            gr.Clear(Color.LightCyan);
            // The null check is already done, so only the count of 48 and a zero at index 41
            // decide whether anything is drawn.
            if (arcPiece.ValuesNumber == 48 && MathUtility.CheckTolerance(arcPiece.Values[41], 0, ToleranceCheckTypeEnum.isEqual, 0.01d))
            {
                PointF pt1 = new PointF();
                PointF pt2 = new PointF();
                double margin = 0;
                double maxWidth = 0;
                double maxHeight = 0;
                // Same fit as in button2_Click: twelve triples from index 12, smaller of the width
                // and height ratios.
                for (int i = 12; i < 48; i += 3)
                {
                    maxWidth = Math.Max(maxWidth, arcPiece.Values[i]);
                    maxHeight = Math.Max(maxHeight, arcPiece.Values[i + 1]);
                }
                margin = pbxDraw.Width / maxWidth;
                margin = Math.Min(margin, pbxDraw.Height / maxHeight);


                pt1.X = (float)(arcPiece.Values[39] * margin);
                pt1.Y = (float)(arcPiece.Values[40] * margin);
                pt2.X = (float)(arcPiece.Values[42] * margin);
                pt2.Y = (float)(arcPiece.Values[43] * margin);

                radiusArc1 = Math.Abs(arcPiece.Values[44] * margin);
                double chordArc1 = Vector.DistanceIndouble(arcPiece.Values[42] * margin, arcPiece.Values[43] * margin, arcPiece.Values[45] * margin, arcPiece.Values[46] * margin, 0.01);
                bulgeArc1 = (radiusArc1 * radiusArc1 + (chordArc1 / 2) * (chordArc1 / 2)) / (2 * radiusArc1);

                // Six 500 ms pauses in all, about three seconds with the UI thread held.
                System.Threading.Thread.Sleep(500);
                gr.DrawLine(Pens.Black, pt1, pt2);

                PointF pt3 = new PointF();
                pt3.X = (float)(arcPiece.Values[45] * margin);
                pt3.Y = (float)(arcPiece.Values[46] * margin);
                System.Threading.Thread.Sleep(500);
                gr.DrawLine(Pens.Red, pt2, pt3);
                asse = ((pt2.X + pt3.X) / 2);
                midY = ((pt3.Y + pt2.Y) / 2);


                gr.DrawLine(Pens.LightGray, new PointF(0, midY), new PointF(pbxDraw.Width, midY));
                gr.DrawLine(Pens.LightGray, new PointF(asse, 0), new PointF(asse, pbxDraw.Height));
                System.Threading.Thread.Sleep(500);
                PointF vet = new PointF();
                vet.X = pt2.X - asse;
                vet.Y = midY - pt2.Y;

                fiangle = (float)MathUtility.ConvertFromRadiansToDegree(Math.Atan((vet.Y / vet.X)));
                float s1 = (float)(bulgeArc1 - radiusArc1);
                Matrix my = new Matrix();
                my.RotateAt(90, new PointF(asse, midY));
                float dY = (float)s1 * (float)Math.Cos(MathUtility.ConvertFromDegreeToRadians(fiangle));
                float dX = (float)s1 * (float)Math.Sin(MathUtility.ConvertFromDegreeToRadians(fiangle));
                PointF ptp3 = new PointF((float)(dY + asse), (float)(midY - dX));
                gr.DrawLine(Pens.BlueViolet, new PointF(asse, midY), ptp3);




                gr.Transform = my;

                gr.DrawLine(Pens.BlueViolet, new PointF(asse, midY), ptp3);
                gr.ResetTransform();

                GraphicsPath gp = new GraphicsPath();
                gp.AddLine(new PointF(asse, midY), ptp3);
                gp.Transform(my);
                PointF newPt = gp.PathPoints[1];
                PointF middlePt = new PointF();
                // The same hand-worked 90° turn as in button2_Click but without Math.Abs on X, so
                // X works out to asse − (midY − ptp3.Y) and the dark-green point can fall on
                // either side of asse.
                middlePt.X = (float)(asse + ((ptp3.X - asse) * (float)Math.Cos(MathUtility.ConvertFromDegreeToRadians(90)) - (midY - ptp3.Y) * (float)Math.Sin(MathUtility.ConvertFromDegreeToRadians(90))));
                middlePt.Y = (float)(midY + (ptp3.X - asse) * (float)Math.Sin(MathUtility.ConvertFromDegreeToRadians(90)) + (midY - ptp3.Y) * (float)Math.Cos(MathUtility.ConvertFromDegreeToRadians(90)));
                gr.DrawLine(Pens.DarkGreen, new PointF(asse, midY), middlePt);

                System.Threading.Thread.Sleep(500);
                gr.DrawLine(Pens.LightGray, new PointF(0, newPt.Y), new PointF(pbxDraw.Width, newPt.Y));
                gr.DrawLine(Pens.LightGray, new PointF(newPt.X, 0), new PointF(newPt.X, pbxDraw.Height));
                System.Threading.Thread.Sleep(500);

                gr.DrawEllipse(Pens.Chocolate, new RectangleF(new PointF((float)(newPt.X - (float)bulgeArc1), (float)(newPt.Y - (float)bulgeArc1)), new Size(((int)bulgeArc1 * 2), ((int)bulgeArc1 * 2))));
                // Offsets from newPt in Y-up axes. The start is 180° plus the absolute Atan angle
                // to pt2, the GDI+ angle of a point left of and above the center; the end is 360°
                // minus the Atan angle to pt3, the GDI+ angle of a point to its right.
                float dxArc1pt1 = (float)(pt2.X - newPt.X);
                float dyArc1pt1 = (float)(newPt.Y - pt2.Y);
                float dxArc1pt2 = (float)(pt3.X - newPt.X);
                float dyArc1pt2 = (float)(newPt.Y - pt3.Y);
                double startArc1 = (180 + Math.Abs(MathUtility.ConvertFromRadiansToDegree(Math.Atan(dyArc1pt1 / dxArc1pt1))));
                double endArc1 = 360 - MathUtility.ConvertFromRadiansToDegree(Math.Atan(dyArc1pt2 / dxArc1pt2));
                // Sweep is end minus start: start 225 and end 315 cover 90° clockwise.
                double sweepArc1 = endArc1 - startArc1;
                System.Threading.Thread.Sleep(500);

                // midAng is halfway along the arc: end 315 with sweep 90 gives 270, straight above
                // the center in GDI+ terms. The label sits bulgeArc1 away, and Abs on the sine
                // plus the subtraction keep it above newPt whatever the angle.
                float midAng = (float)endArc1 - ((float)sweepArc1/2f);
                float dxArct1 = (float)Math.Cos(MathUtility.ConvertFromDegreeToRadians(midAng)) * (float)bulgeArc1;
                float dyArct1 = (float)Math.Abs( Math.Sin(MathUtility.ConvertFromDegreeToRadians(midAng))) * (float)bulgeArc1;
                PointF ptArc1_Enum = new PointF(newPt.X + dxArct1, newPt.Y - dyArct1);
                // DrawString puts the text's top-left corner at the given point, so each label
                // hangs below and right of its anchor.
                gr.DrawString("(1#)", new Font("calibri", (float)14, FontStyle.Regular, GraphicsUnit.Pixel), Brushes.Black, ptArc1_Enum);

                // (1) goes radiusArc1, the sagitta, from the chord midpoint along fiangle, which
                // keeps it on the chord line; (1') is that point passed to DrawArc.RotateAt with
                // the midpoint and −90°.
                float dxArc1Enum = (float)radiusArc1 * (float)Math.Cos(FppUtilities.MathUtility.ConvertFromDegreeToRadians(fiangle));
                float dyArc1Enum = (float)radiusArc1 * (float)Math.Sin(FppUtilities.MathUtility.ConvertFromDegreeToRadians(fiangle));
                PointF ptArc1Enum = new PointF( dxArc1Enum + asse, midY - dyArc1Enum);
                gr.DrawString("(1)", new Font("calibri", (float)14, FontStyle.Regular, GraphicsUnit.Pixel), Brushes.Black, ptArc1Enum);

                PointF ptArc1EnumPrimo = DrawArc.RotateAt(new PointF((float)asse,(float)midY), -90f, ptArc1Enum);

                gr.DrawString("(1')", new Font("calibri", (float)14, FontStyle.Regular, GraphicsUnit.Pixel), Brushes.Black, ptArc1EnumPrimo);




                // The arc is drawn last, after the labels, over the same square as the circle.
                gr.DrawArc(Pens.Black, new RectangleF(new PointF((float)newPt.X - (float)bulgeArc1, (float)newPt.Y - (float)bulgeArc1), new Size(((int)bulgeArc1 * 2), ((int)bulgeArc1 * 2))), (float)startArc1, (float)sweepArc1);

            }

        }

        /// <summary>
        /// Draws the cte_lx record whose id equals the literal through DrawArcCut; no such record
        /// or a blank id draws nothing and leaves the screen as it was. As in button3_Click, two
        /// records with that id make SingleOrDefault throw.
        /// </summary>
        private void button4_Click (object sender, EventArgs e)
        {


            bool isOk = true;
            FPProItemData arcPiece = new FppFileManagerClass(FPProIni.System.JobPath, CurrentJob.JobName, FPProIni.System.TmpPath + @"\bmp", out isOk).FpProDataList.Where(x => (x.readerType == FPReaderType.cte_lx)).ToList().SingleOrDefault(elt => elt.id == "09.0168.00.TEL.A");
            if (arcPiece != null && !string.IsNullOrWhiteSpace(arcPiece.id))
            {
                DrawArcCut(arcPiece, pbxDraw.CreateGraphics(), pbxDraw.ClientRectangle);
            }
        }

       /// <summary>
       /// Clears the box, fits the record into boxView and hands it to the drawer chosen by
       /// ValuesNumber. The fit loop reads one x,y pair per triple from index 12; for 48, 60, 72
       /// and 84 values the last pair read is at N − 3 and N − 2.
       /// </summary>
       private static void DrawArcCut (FPProItemData arcPiece, Graphics gr, RectangleF boxView)
        {
            gr.Clear(Color.LightCyan);

            // HighQuality smoothing antialiases every later line, arc and ellipse, including those
            // the per-edge helpers draw on this Graphics; PageUnit Pixel keeps the scaled values
            // equal to device pixels.
            gr.SmoothingMode = SmoothingMode.HighQuality;
            gr.PageUnit = GraphicsUnit.Pixel;
            double maxWidth = 0;
            double margin;
            double maxHeight = 0;
            for (int i = 12; i < arcPiece.ValuesNumber; i += 3)
            {
                maxWidth = Math.Max(maxWidth, arcPiece.Values[i]);
                maxHeight = Math.Max(maxHeight, arcPiece.Values[i + 1]);
            }
            // For a 60-value record a negative value at 56, the sagitta of the third outer edge in
            // Draw60Case, widens the fit: maxWidth 400 with −50 there becomes 450, shrinking the
            // scale by 400/450.
            if (arcPiece.ValuesNumber == 60 && arcPiece.Values[56] < 0)
            {
                maxWidth += Math.Abs( arcPiece.Values[56] );
            }

            // The same smaller-of-two-ratios fit as in button2_Click, but against the passed
            // boxView rather than the control's outer size.
            margin = boxView.Width / maxWidth;
            margin = Math.Min(margin, boxView.Height / maxHeight);

            for (int i = 12; i < arcPiece.ValuesNumber; i++)
            {
                // Scaling is done in place on arcPiece.Values from index 12 up, so the Draw…Case
                // methods read pixel coordinates. A record must not go through this method twice.
                // Entries below 12, such as the angles at 10 and 11, keep their raw values.
                arcPiece.Values[i] = arcPiece.Values[i] * margin;
            }

            // The four tests are independent and a count matches at most one; any other count
            // leaves just the cleared box. An 84-value record is drawn by Draw72Case, which reads
            // only up to index 70.
            if (arcPiece.ValuesNumber == 48)
            {
                Draw48Case(arcPiece, gr, boxView);
            }
            if (arcPiece.ValuesNumber == 60)
            {
                Draw60Case(arcPiece, gr, boxView);
            }
            if (arcPiece.ValuesNumber == 72)
            {
                Draw72Case(arcPiece, gr, boxView);
            }
            if (arcPiece.ValuesNumber == 84)
            {
                Draw72Case(arcPiece, gr, boxView);
            }
        }

        /// <summary>
        /// Draws two four-point chains from a scaled 60-value record: an outer one from the triples
        /// at 48 to 57, labelled ARC1 to ARC3, and an inner one from the triples at 12 to 21
        /// without labels. Each triple gives a point and the sagitta of the edge to the next point;
        /// the chains end at pt41 and pt41_, whose third values are not read. A royal-blue line
        /// joins pt23 to pt41.
        /// </summary>
        private static void Draw60Case (FPProItemData arcPiece, Graphics gr, RectangleF boxView)
        {
            PointF pt12 = new PointF((float)arcPiece.Values[48], (float)arcPiece.Values[49]);

            float sagitta12 = Math.Abs((float)arcPiece.Values[50]);
            PointF pt23 = new PointF((float)arcPiece.Values[51], (float)arcPiece.Values[52]);
            float sagitta23 = Math.Abs((float)arcPiece.Values[53]);
            PointF pt34 = new PointF((float)arcPiece.Values[54], (float)arcPiece.Values[55]);
            float sagitta34 = Math.Abs((float)arcPiece.Values[56]);
            PointF pt41 = new PointF((float)arcPiece.Values[57], (float)arcPiece.Values[58]);

            PointF pt11 = new PointF((float)arcPiece.Values[12], (float)arcPiece.Values[13]);
            float sagitta11 = Math.Abs((float)arcPiece.Values[14]);
            PointF pt21 = new PointF((float)arcPiece.Values[15], (float)arcPiece.Values[16]);
            float sagitta21 = Math.Abs((float)arcPiece.Values[17]);
            PointF pt31 = new PointF((float)arcPiece.Values[18], (float)arcPiece.Values[19]);
            float sagitta31 = Math.Abs((float)arcPiece.Values[20]);
            PointF pt41_ = new PointF((float)arcPiece.Values[21], (float)arcPiece.Values[22]);
            float maxHeight = MathUtility.MaxValue( pt12.Y, pt23.Y, pt34.Y, pt41.Y, pt11.Y, pt21.Y, pt31.Y , pt41_.Y);
            PointF ptArc1_Enum = new PointF();
            PointF ptOri1Arc1_Enum = new PointF();
            PointF ptArc2Enum = new PointF();
            PointF ptOri2Arc2_Enum = new PointF();
            // angScalaChr is the turn ComputeArcEdge applies to each offset point, so its sign
            // chooses the chord side the center falls on. It starts at 90° and becomes −90° when
            // pt12 is right of pt41, pt12 above pt23 and pt41 above pt34.
            float angScalaChr = 90f;
            if (pt12.X > pt41.X && pt12.Y < pt23.Y && pt41.Y < pt34.Y)
            {
                angScalaChr = -90f;
            }

            ComputeArcEdge(gr, pt12, pt23, sagitta12, angScalaChr, FppUtilities.EdgeSideEnum.isCenterList, ref ptArc1_Enum, ref ptOri1Arc1_Enum, ref boxView, "pt1", "", "ARC1");
            ComputeArcEdge(gr, pt23, pt34, sagitta23, angScalaChr, FppUtilities.EdgeSideEnum.isCenterList, ref ptArc1_Enum, ref ptOri1Arc1_Enum, ref boxView, "pt2", "", "ARC2");
            // The inner edges pass no enumArc, so no label text appears for them, though their
            // label points still overwrite ptArc2Enum.
            ComputeArcEdge(gr, pt11, pt21, sagitta11, angScalaChr , FppUtilities.EdgeSideEnum.isCenterList, ref ptArc2Enum,  ref ptOri2Arc2_Enum, ref boxView, "pt1");
            ComputeArcEdge(gr, pt21, pt31, sagitta21, angScalaChr , FppUtilities.EdgeSideEnum.isCenterList, ref ptArc2Enum, ref ptOri2Arc2_Enum, ref boxView, "pt2");
            // The sign is checked again before the third edges: && binds tighter than ||, so this
            // asks for pt34 and pt41 on the same side of the box's vertical center line, then pt34
            // above and pt41 below the horizontal one. Otherwise the earlier value stands.
            float xMid = boxView.Width / 2f;
            float yMid = boxView.Height / 2f;
            if (pt34.X > xMid && pt41.X > xMid || pt34.X < xMid && pt41.X < xMid)
            {
                if (pt34.Y < yMid && pt41.Y > yMid)
                    angScalaChr = -90f;
            }
            gr.DrawLine(Pens.RoyalBlue, pt23, pt41);

            ComputeArcEdge(gr, pt34, pt41, sagitta34, angScalaChr, FppUtilities.EdgeSideEnum.isCenterList, ref ptArc1_Enum, ref ptOri1Arc1_Enum , ref boxView, "pt3", "", "ARC3");
            ComputeArcEdge(gr, pt31, pt41_, sagitta31, angScalaChr, FppUtilities.EdgeSideEnum.isCenterList, ref ptArc1_Enum, ref ptOri2Arc2_Enum, ref boxView, "pt3");

            float distPt = Vector.Distance(pt23, pt41, 0.01);
        }

        /// <summary>
        /// Draws one four-edge chain from the triples at 57, 60, 63, 66 and 69 of a scaled record,
        /// labelling the edges ARC1 to ARC4; the triple at 69 gives only the end point. angScalaChr
        /// is −90° whichever way the test goes, so every center comes from a −90° turn in
        /// ComputeArcEdge.
        /// </summary>
        private static void Draw72Case (FPProItemData arcPiece, Graphics gr, RectangleF boxView)
        {
            PointF pt12 = new PointF((float)arcPiece.Values[57], (float)arcPiece.Values[58]);

            float sagitta12 = Math.Abs((float)arcPiece.Values[59]);
            PointF pt23 = new PointF((float)arcPiece.Values[60], (float)arcPiece.Values[61]);
            float sagitta23 = Math.Abs((float)arcPiece.Values[62]);
            PointF pt34 = new PointF((float)arcPiece.Values[63], (float)arcPiece.Values[64]);
            float sagitta34 = Math.Abs((float)arcPiece.Values[65]);
            PointF pt41 = new PointF((float)arcPiece.Values[66], (float)arcPiece.Values[67]);
            float sagitta41 = Math.Abs((float)arcPiece.Values[68]);
            PointF pt42 = new PointF((float)arcPiece.Values[69], (float)arcPiece.Values[70]);


            PointF pt11 = new PointF((float)arcPiece.Values[21], (float)arcPiece.Values[22]);

            PointF ptArc2Enum = new PointF();
            PointF ptOri2Arc2_Enum = new PointF();

            float angScalaChr = -90f;
            if (pt12.X > pt41.X && pt12.Y < pt23.Y && pt41.Y < pt34.Y)
            {
                angScalaChr = -90f;
            }

            ComputeArcEdge(gr, pt12, pt23, sagitta12, angScalaChr, FppUtilities.EdgeSideEnum.isCenterList, ref ptArc2Enum, ref ptOri2Arc2_Enum, ref boxView, "pt1", "", "ARC1");
            ComputeArcEdge(gr, pt23, pt34, sagitta23, angScalaChr, FppUtilities.EdgeSideEnum.isCenterList, ref ptArc2Enum, ref ptOri2Arc2_Enum, ref boxView, "pt2", "", "ARC2");
            ComputeArcEdge(gr, pt34, pt41, sagitta34, angScalaChr, FppUtilities.EdgeSideEnum.isCenterList, ref ptArc2Enum, ref ptOri2Arc2_Enum, ref boxView, "pt3", "", "ARC3");
            ComputeArcEdge(gr, pt41, pt42, sagitta41, angScalaChr, FppUtilities.EdgeSideEnum.isCenterList, ref ptArc2Enum, ref ptOri2Arc2_Enum, ref boxView, "pt4", "", "ARC4");

        }

        /// <summary>
        /// Handles a scaled 48-value record in one of two ways, chosen by whether index 41 is zero
        /// within 0.01. With zero it writes only the angles stored at 10 and 11, truncated to one
        /// decimal, beside pt3 and pt1; being below 12 they were never scaled. Otherwise it draws
        /// four edges through Draw48Case2Edge, the chain from 12 to 18 and the one from 39 to 45,
        /// plus mirrored lines from each edge's label point to its chord midpoint.
        /// </summary>
        private static void Draw48Case (FPProItemData arcPiece, Graphics gr, RectangleF boxView)
        {
            float sagittaArc1, sagittaArc2;
            GraphicsPath gp = new GraphicsPath();
            if (MathUtility.CheckTolerance(arcPiece.Values[41], 0, ToleranceCheckTypeEnum.isEqual, 0.01d))
            {
                //versione con sole perimetrali di taglio
                PointF ptEnum4Ref = new PointF((float)arcPiece.Values[39], (float)arcPiece.Values[40]);
                PointF ptEnum5Ref = new PointF((float)arcPiece.Values[42], (float)arcPiece.Values[43]);
                PointF ptEnum6Ref = new PointF((float)arcPiece.Values[45], (float)arcPiece.Values[46]);

                PointF pt1 = new PointF((float)arcPiece.Values[12], (float)arcPiece.Values[13]);
                PointF pt2 = new PointF((float)arcPiece.Values[15], (float)arcPiece.Values[16]);
                PointF pt3 = new PointF((float)arcPiece.Values[18], (float)arcPiece.Values[19]);
                sagittaArc1 = Math.Abs((float)arcPiece.Values[41]);
                gp.StartFigure();
                gp.CloseFigure();

                Font f = new Font(FppUtilities.FppUtility.RepStyle.RepFontName, FppUtilities.FppUtility.ConvertMmToPrinterResPoints(3f), FontStyle.Regular);
                float a1 = MathUtility.Truncate((float)arcPiece.Values[10], 1);
                float a3 = MathUtility.Truncate((float)arcPiece.Values[11], 1);
                gr.DrawString(a3 + "°", f, Brushes.Black, pt3);
                gr.DrawString(a1 + "°", f, Brushes.Black, pt1);

            }
            else
            {
                PointF ptArc1Ref = new PointF((float)arcPiece.Values[39], (float)arcPiece.Values[40]);
                PointF ptArc2Ref = new PointF((float)arcPiece.Values[42], (float)arcPiece.Values[43]);
                PointF ptArc3Ref = new PointF((float)arcPiece.Values[45], (float)arcPiece.Values[46]);
                sagittaArc1 = Math.Abs((float)arcPiece.Values[41]);
                float sagittaArc3 = Math.Abs((float)arcPiece.Values[44]);

                PointF pt1 = new PointF((float)arcPiece.Values[12], (float)arcPiece.Values[13]);
                PointF pt2 = new PointF((float)arcPiece.Values[15], (float)arcPiece.Values[16]);
                PointF pt3 = new PointF((float)arcPiece.Values[18], (float)arcPiece.Values[19]);
                sagittaArc2 = Math.Abs((float)arcPiece.Values[14]);
                float sagittaArc4 = Math.Abs((float)arcPiece.Values[17]);
                float maxHeight = MathUtility.MaxValue(ptArc1Ref.Y, ptArc2Ref.Y, ptArc3Ref.Y, pt1.Y, pt2.Y, pt3.Y);
                float minHeight = MathUtility.MinValue(ptArc1Ref.Y, ptArc2Ref.Y, ptArc3Ref.Y, pt1.Y, pt2.Y, pt3.Y);
                // m mirrors Y across half of maxHeight: y' = maxHeight − y, so with maxHeight 300
                // a point at y 40 lands at 260. Setting m on gr and resetting it straight away
                // leaves later drawing unchanged. Only the edgePath paths are mirrored, explicitly
                // through Transform.
                Matrix m = new Matrix(1, 0, 0, -1, 0, maxHeight);
                gr.Transform = m;
                // gr1 and gr2 start at (0,0). Draw48Case2Edge writes the chord midpoint into gr2
                // and the label point into gr1, except for a zero sagitta, where it returns early
                // and both keep the previous edge's values.
                PointF gr1 = new PointF();
                PointF gr2 = new PointF();
                gr.ResetTransform();
                GraphicsPath edgePath = new GraphicsPath();
                Draw48Case2Edge(gr, ref pt1, ref pt2, (float)sagittaArc2, FppUtilities.EdgeSideEnum.isCenterList, boxView, ref gr2, ref gr1);
                // Each path line runs from the label point to the chord midpoint in unmirrored
                // coordinates; Transform(m) flips it, while the construction Draw48Case2Edge has
                // already drawn stays unflipped.
                edgePath.AddLine(gr1, gr2);
                edgePath.Transform(m);
                System.Threading.Thread.Sleep(200);
                gr.DrawPath(Pens.Goldenrod, edgePath);
                edgePath = null;
                // This second path collects two lines, from the pt2–pt3 edge and the first
                // reference edge, and is mirrored once after both are added.
                edgePath = new GraphicsPath();
                Draw48Case2Edge(gr, ref pt2, ref pt3, (float)sagittaArc4, FppUtilities.EdgeSideEnum.isCenterList, boxView, ref gr2, ref gr1);
                edgePath.AddLine(gr1, gr2);
                System.Threading.Thread.Sleep(200);


                Draw48Case2Edge(gr, ref ptArc1Ref, ref ptArc2Ref, (float)sagittaArc1, FppUtilities.EdgeSideEnum.isCenterList, boxView, ref gr2, ref gr1);
                edgePath.AddLine(gr1, gr2);
                edgePath.Transform(m);
                System.Threading.Thread.Sleep(200);
                gr.DrawPath(Pens.Goldenrod, edgePath);
                edgePath = null;
                // The last reference edge gets its own path, drawn in chartreuse.
                edgePath = new GraphicsPath();
                Draw48Case2Edge(gr, ref ptArc2Ref, ref ptArc3Ref, (float)sagittaArc3, FppUtilities.EdgeSideEnum.isCenterList, boxView, ref gr2, ref gr1);
               edgePath.AddLine(gr1, gr2);
                System.Threading.Thread.Sleep(200);

                edgePath.Transform(m);

                gr.DrawPath(Pens.Chartreuse, edgePath);
                // gr1 gets the same flip by hand, so the red 2×2 marker sits on the mirrored label
                // end of the chartreuse line.
                gr1.Y = -gr1.Y;
                gr1.Y += maxHeight;
                gr.DrawEllipse(Pens.Red, new Rectangle((int)gr1.X, (int)gr1.Y, 2, 2));


            }
            gr.DrawPath(_pen, gp);


        }

        /// <summary>
        /// Draws one edge of a 48-value record: a plain black line for a zero sagitta, otherwise
        /// the step-by-step center construction followed by the arc in _pen. It reports the chord
        /// midpoint through chrOrigin and a label point through ptArcEnum. Up to thirteen 200 ms
        /// pauses hold the UI thread.
        /// </summary>
        private static void Draw48Case2Edge (Graphics gr, ref PointF pt1, ref PointF pt2, float sagittaArc1, FppUtilities.EdgeSideEnum edgeSideEnum, RectangleF boxView,
            ref PointF chrOrigin, ref PointF ptArcEnum)
        {
            if (pt1.Y > (double)maxY)
            {
                maxY = Math.Max( pt1.Y , maxY);
            }
            // Returning here happens before chrOrigin and ptArcEnum are written, so the caller's
            // values stay as they were.
            if (sagittaArc1 == 0)
            {
                gr.DrawLine(Pens.Black, pt1, pt2);
                return;
            }
            float bulgeArc1;
            // sagitta1 holds the chord length, and bulgeArc1 is the radius from chord and sagitta:
            // chord 8 with sagitta 2 gives (4 + 16) / 4 = 5.
            float sagitta1 = Vector.Distance(pt1, pt2, 0.01);
            bulgeArc1 = (float)((sagittaArc1 * sagittaArc1 + (sagitta1 / 2) * (sagitta1 / 2)) / (2 * sagittaArc1));

            PointF asse_ = new PointF((float)((pt1.X + pt2.X) / 2), (float)((pt2.Y + pt1.Y) / 2));

            gr.DrawLine(Pens.LightGreen, new PointF(0, asse_.Y), new PointF(boxView.Width, asse_.Y));
            Thread.Sleep(200);
            gr.DrawLine(Pens.LightGreen, pt2, pt1);
            Thread.Sleep(200);
            gr.DrawLine(Pens.LightGreen, new PointF(asse_.X, 0), new PointF(asse_.X, boxView.Height));
                      // The midpoint marker uses asse_ as its top-left corner, so it sits below
                      // and right of the midpoint, while the endpoint markers are shifted by 2 to
                      // be centred.
                      gr.DrawEllipse( Pens.Black,  new RectangleF(new PointF( asse_.X, asse_.Y), new Size(4, 4)));
                      Thread.Sleep(200);
                      gr.DrawEllipse( Pens.Black,  new RectangleF(new PointF( pt1.X - 2, pt1.Y -2), new Size(4, 4)));
                      Thread.Sleep(200);
            gr.DrawString("Pt1", new System.Drawing.Font("calibri", (float)(12)), Brushes.Black, new PointF((float)(pt1.X - 2), (float)(pt1.Y - 2)));
            Thread.Sleep(200);
            gr.DrawEllipse(Pens.Black, new RectangleF(new PointF(pt2.X - 2, pt2.Y - 2), new Size(4, 4)));
            Thread.Sleep(200);
            PointF vet = new PointF();
            // vet points toward pt1 if it lies above the midpoint on screen and toward pt2
            // otherwise, in Y-up axes. A horizontal chord puts pt1 level with the midpoint, so pt2
            // is used and fiangle is 0.
            if (pt1.Y < asse_.Y)
            {
                vet.X = pt1.X - asse_.X;
                vet.Y = asse_.Y - pt1.Y;
            }
            else
            {
                vet.X = pt2.X - asse_.X;
                vet.Y = asse_.Y - pt2.Y;
            }


            // fiangle stays in radians here and goes straight into Math.Cos and Math.Sin.
            float fiangle = (float)Math.Atan((vet.Y / vet.X));
            float s1;
            if (sagittaArc1 == 0)
            {
                s1 = bulgeArc1;
            }
            else
            {
                s1 = bulgeArc1 - sagittaArc1;
            }

            // pp is the chord-line point s1 = radius − sagitta from the midpoint, brought back to
            // screen axes by subtracting its Y.
            PointF pp = new PointF((float)(s1 * Math.Cos(fiangle)), (float)(s1 * Math.Sin(fiangle)));
            if (pt1.Y < asse_.Y)
            {
                pp.X += asse_.X;
                pp.Y = asse_.Y - pp.Y;
            }
            else
            {
                pp.X = pp.X + asse_.X;
                pp.Y = asse_.Y - pp.Y;
            }

            gr.DrawLine(Pens.BlueViolet, pp, asse_);
            Thread.Sleep(200);
            PointF newPt;
            // The turn is −90° when pt1 lies right of pt2 and +90° otherwise, so the edge's
            // direction decides which side of the chord the center newPt lands on.
            if (pt1.X > pt2.X)
            {
                newPt = DrawArc.RotateAt(asse_, -90f, pp);
            }
            else
            {
                newPt = DrawArc.RotateAt(asse_, 90f, pp);
            }

            gr.DrawLine(Pens.BlueViolet, newPt, asse_);
            Thread.Sleep(200);
            gr.DrawLine(Pens.LightGray, new PointF(0, newPt.Y), new PointF(boxView.Width, newPt.Y));
            Thread.Sleep(200);
            gr.DrawLine(Pens.LightGray, pt2, pt1);
            Thread.Sleep(200);
            gr.DrawLine(Pens.LightGray, new PointF(newPt.X, 0), new PointF(newPt.X, boxView.Height));
            Thread.Sleep(200);
            // Offsets from newPt in Y-up axes; the absolute Atan angles below are mapped into
            // GDI+'s clockwise 0–360° by quadrant.
            float dxArct1pt1 = (float)(pt1.X - newPt.X);
            float dyArct1pt1 = (float)(newPt.Y - pt1.Y);
            float dxArct1pt2 = (float)(pt2.X - newPt.X);
            float dyArct1pt2 = (float)(newPt.Y - pt2.Y);

            // Above-right maps to 360 − a, above-left to 180 + a, below-left to 180 − a, and
            // below-right keeps a: pt1 30 right of and 30 above newPt gives a = 45 and a start of
            // 315°.
            float startArc1 = Math.Abs((float)MathUtility.ConvertFromRadiansToDegree(Math.Atan(dyArct1pt1 / dxArct1pt1)));
            if (pt1.X > newPt.X && pt1.Y < MathUtility.Truncate( newPt.Y , 1))
            {
                startArc1 = 360f - startArc1;
            }
            else if (pt1.X < newPt.X && pt1.Y < newPt.Y)
            {
                startArc1 = 180f + startArc1;
            }
            else if (pt1.X < newPt.X && pt1.Y > newPt.Y)
            {
                startArc1 = 180f - startArc1;
            }

            // The end angle uses the same quadrant mapping for pt2, without Truncate on newPt.Y in
            // its first test.
            float endArc1 = 0;
            endArc1 = Math.Abs((float)MathUtility.ConvertFromRadiansToDegree(Math.Atan(dyArct1pt2 / dxArct1pt2)));
            if (pt2.X > newPt.X && pt2.Y < newPt.Y)
            {
                endArc1 = 360f - endArc1;
            }
            else if (pt2.X < newPt.X && pt2.Y < newPt.Y)
            {
                endArc1 = 180f + endArc1;
            }
            else if (pt2.X < newPt.X && pt2.Y > newPt.Y)
            {
                endArc1 = 180f - endArc1;
            }


            // Sweep is end minus start; a negative result makes DrawArc run counterclockwise, so
            // start 315 and end 45 give −270° through the left side.
            float sweepArc1 = endArc1-startArc1;
            RectangleF rec = new RectangleF(new PointF((float)newPt.X - bulgeArc1, (float)newPt.Y - bulgeArc1),
                    new SizeF(bulgeArc1 * 2, bulgeArc1 * 2));
            gr.DrawArc(_pen, rec, startArc1, sweepArc1);
            // The label point lies sagittaArc1 along fiangle from the midpoint, on the chord line;
            // the maroon stroke shows it and the black stroke its turn, which is +90° whatever
            // turn the center got.
            float dXArc1Enum = sagittaArc1 * (float)Math.Cos(fiangle);
            float dYArc1Enum = sagittaArc1 * (float)Math.Sin(fiangle);
            PointF ptArc1Enum = new PointF((float)(dXArc1Enum + asse_.X), (float)(asse_.Y - dYArc1Enum));
            gr.DrawLine(Pens.Maroon, asse_, ptArc1Enum);
            Thread.Sleep(200);

            PointF ptArc1EnumRight = DrawArc.RotateAt(asse_, 90f, ptArc1Enum);
            gr.DrawLine(Pens.Black, asse_, ptArc1EnumRight);
            Thread.Sleep(200);

            // Results go back through the refs: the turned label point to ptArcEnum and the
            // midpoint to chrOrigin.
            ptArcEnum = ptArc1EnumRight;
            chrOrigin = asse_;

        }

        /// <summary>
        /// Finds the center and the start and end angles of one edge the same way ComputeArcEdge
        /// does and returns the radius, but draws only the construction strokes and the enumArc
        /// label, not the arc. The center is the offset point turned by rotAng, so the caller picks
        /// its side. A zero sagitta is not handled separately: float division makes the radius
        /// positive infinity for a nonzero chord.
        /// </summary>
        private static float ComputeWeldedArcEdge60 (Graphics gr, PointF pt1, PointF pt2, float sagitta, float rotAng, FppUtilities.EdgeSideEnum edgeSideEnum, 
            ref  PointF ptArcEnum, ref  PointF ptOrigiEnumArc,
            ref RectangleF viewBox, string pt1Ref, string pt2Ref = "", string enumArc = "")
        {

            float bulge;
            float distance = Vector.Distance(pt1, pt2, 0.01);
            bulge = (float)((sagitta * sagitta + (distance / 2) * (distance / 2)) / (2 * sagitta));

            PointF origi = new PointF((float)((pt1.X + pt2.X) / 2), (float)((pt2.Y + pt1.Y) / 2));

            gr.DrawLine(Pens.LightGreen, new PointF(0, origi.Y), new PointF(viewBox.Width, origi.Y));
            Thread.Sleep(200);
            gr.DrawLine(Pens.LightGreen, pt2, pt1);
            Thread.Sleep(200);
            gr.DrawLine(Pens.LightGreen, new PointF(origi.X, 0), new PointF(origi.X, viewBox.Height));
            gr.DrawEllipse(Pens.Black, new RectangleF(new PointF(origi.X, origi.Y), new Size(4, 4)));
            Thread.Sleep(200);
            gr.DrawEllipse(Pens.Black, new RectangleF(new PointF(pt1.X - 2, pt1.Y - 2), new Size(4, 4)));
            Thread.Sleep(200);
            gr.DrawString(pt1Ref, new System.Drawing.Font("calibri", (float)(12)), Brushes.Black, new PointF((float)(pt1.X - 2), (float)(pt1.Y - 2)));
            Thread.Sleep(200);
            gr.DrawEllipse(Pens.Black, new RectangleF(new PointF(pt2.X - 2, pt2.Y - 2), new Size(4, 4)));
            Thread.Sleep(200);
            PointF vet = new PointF();
            if (pt1.Y < origi.Y)
            {
                vet.X = (pt1.X - origi.X);
                vet.Y = (origi.Y - pt1.Y);
            }
            else
            {
                vet.X = (pt2.X - origi.X);
                vet.Y = (origi.Y - pt2.Y);
            }


            float fiangle = (float)Math.Atan((vet.Y / vet.X));
            float s1;
            s1 = bulge - sagitta;

            PointF pp = new PointF((float)(s1 * Math.Cos(fiangle)), (float)(s1 * Math.Sin(fiangle)));
            if (pt1.Y < origi.Y)
            {
                pp.X += origi.X;
                pp.Y = origi.Y - pp.Y;
            }
            else
            {
                pp.X = pp.X + origi.X;
                pp.Y = origi.Y - pp.Y;
            }
            gr.DrawLine(Pens.OrangeRed, pp, origi);
            Thread.Sleep(200);
            PointF newPt = FppUtilities.DrawArc.RotateAt( origi , rotAng, pp);
            gr.DrawLine(Pens.Gray, origi, newPt);
            Thread.Sleep(200);

            float dxArct1pt1 = (float)(pt1.X - newPt.X);
            float dyArct1pt1 = (float)(newPt.Y - pt1.Y);
            float dxArct1pt2 = (float)(pt2.X - newPt.X);
            float dyArct1pt2 = (float)(newPt.Y - pt2.Y);

            float startArc1 = MathUtility.Truncate( Math.Abs((float)MathUtility.ConvertFromRadiansToDegree(Math.Atan(dyArct1pt1 / dxArct1pt1))), 1);
            if (startArc1 == 0 && dxArct1pt1 < 0)
            {
                startArc1 = 180;
            }
            else if (pt1.X >= newPt.X && pt1.Y < MathUtility.Truncate(newPt.Y , 1))
            {
                startArc1 = 360f - startArc1;
            }
            else if (pt1.X < newPt.X && pt1.Y < MathUtility.Truncate(newPt.Y , 1))
            {
                startArc1 = 180f + startArc1;
            }
            else if (pt1.X < newPt.X && pt1.Y > MathUtility.Truncate(newPt.Y , 1))
            {
                startArc1 = 180f - startArc1;
            }


            float endArc1 = MathUtility.Truncate ( Math.Abs((float)MathUtility.ConvertFromRadiansToDegree(Math.Atan(dyArct1pt2 / dxArct1pt2))), 1);
            if (endArc1 == 0 && dxArct1pt2 < 0)
            {
                endArc1 = 180;
            }
            else if (pt2.X >= newPt.X && pt2.Y < MathUtility.Truncate( newPt.Y , 1))
            {
                endArc1 = 360f - endArc1;
            }
            else if (pt2.X < newPt.X && pt2.Y < MathUtility.Truncate( newPt.Y , 1))
            {
                endArc1 = 180f + endArc1;
            }
            else if (pt2.X < newPt.X && pt2.Y > MathUtility.Truncate(newPt.Y , 1))
            {
                endArc1 = 180f - endArc1;
            }


            float sweepArc1 = endArc1 - startArc1;

            if (pt1.X > newPt.X && pt2.X > newPt.X && pt1.Y < newPt.Y && pt2.Y > newPt.Y)
            {
                sweepArc1 = 360f - startArc1 + endArc1;
            }


            RectangleF rec = new RectangleF(new PointF((float)newPt.X - bulge, (float)newPt.Y - bulge),
                      new SizeF(bulge * 2, bulge * 2));
            float dXArc1Enum = sagitta * (float)Math.Cos(fiangle);
            float dYArc1Enum = sagitta * (float)Math.Sin(fiangle);
            PointF ptArc1Enum = new PointF((float)(dXArc1Enum + origi.X), (float)(origi.Y - dYArc1Enum));

            // The label is turned opposite to rotAng, +90° for −90° and −90° for anything else,
            // and enumArc is written at the result.
            if (rotAng == -90)
            {
                ptArcEnum = DrawArc.RotateAt(origi, 90, ptArc1Enum);
            }
            else
            {
                ptArcEnum = DrawArc.RotateAt(origi, -90, ptArc1Enum);
            }
            ptOrigiEnumArc = origi;
            gr.DrawString(enumArc, new Font("calibri", (float)14, FontStyle.Regular, GraphicsUnit.Pixel), Brushes.Black, ptArcEnum);
            // Returns bulge, the radius computed at the top.
            return bulge;


        }

        /// <summary>
        /// Draws one edge between pt1 and pt2: a straight _pen line for a zero sagitta, otherwise
        /// the visible center construction and then the arc. The center newPt is the point radius −
        /// sagitta from the chord midpoint along the chord, turned by rotAng about that midpoint,
        /// so rotAng's sign picks its chord side. Endpoint directions become GDI+ angles truncated
        /// to one decimal. Midpoint and label point return through ptOrigiEnumArc and ptArcEnum.
        /// Eight 200 ms pauses hold the UI thread for each curved edge.
        /// </summary>
        private static void ComputeArcEdge (Graphics gr, PointF pt1, PointF pt2, float sagitta, float rotAng, FppUtilities.EdgeSideEnum edgeSideEnum, 
            ref  PointF ptArcEnum, ref  PointF ptOrigiEnumArc,
            ref RectangleF viewBox, string pt1Ref, string pt2Ref = "", string enumArc = "")
        {
            // With no bulge the midpoint becomes ptArcEnum, ptOrigiEnumArc is left as passed in,
            // and neither construction nor label is drawn.
            if (sagitta == 0)
            {
                gr.DrawLine(_pen, pt1, pt2);
                ptArcEnum = new PointF((pt1.X + pt2.X) / 2, (pt2.Y + pt1.Y) / 2);
                return;
            }
            float bulge;
            float distance = Vector.Distance(pt1, pt2, 0.01);
            // Radius from chord and sagitta, as in Draw48Case2Edge: chord 8 and sagitta 2 give 5.
            bulge = (float)((sagitta * sagitta + (distance / 2) * (distance / 2)) / (2 * sagitta));

            PointF origi = new PointF((float)((pt1.X + pt2.X) / 2), (float)((pt2.Y + pt1.Y) / 2));

            gr.DrawLine(Pens.LightGreen, new PointF(0, origi.Y), new PointF(viewBox.Width, origi.Y));
            Thread.Sleep(200);
            gr.DrawLine(Pens.LightGreen, pt2, pt1);
            Thread.Sleep(200);
            gr.DrawLine(Pens.LightGreen, new PointF(origi.X, 0), new PointF(origi.X, viewBox.Height));
            gr.DrawEllipse(Pens.Black, new RectangleF(new PointF(origi.X, origi.Y), new Size(4, 4)));
            Thread.Sleep(200);
            gr.DrawEllipse(Pens.Black, new RectangleF(new PointF(pt1.X - 2, pt1.Y - 2), new Size(4, 4)));
            Thread.Sleep(200);
            gr.DrawString(pt1Ref, new System.Drawing.Font("calibri", (float)(12)), Brushes.Black, new PointF((float)(pt1.X - 2), (float)(pt1.Y - 2)));
            Thread.Sleep(200);
            gr.DrawEllipse(Pens.Black, new RectangleF(new PointF(pt2.X - 2, pt2.Y - 2), new Size(4, 4)));
            Thread.Sleep(200);
            // vet points from the midpoint to whichever end lies higher on screen, in Y-up axes,
            // and Atan reduces it to the chord's slope in radians.
            PointF vet = new PointF();
            if (pt1.Y < origi.Y)
            {
                vet.X = (pt1.X - origi.X);
                vet.Y = (origi.Y - pt1.Y);
            }
            else
            {
                vet.X = (pt2.X - origi.X);
                vet.Y = (origi.Y - pt2.Y);
            }


            float fiangle = (float)Math.Atan((vet.Y / vet.X));
            float s1;
            // s1 is the center's distance from the chord: radius 5 and sagitta 2 give 3, so pp
            // sits 3 from the midpoint along the chord before the turn.
            s1 = bulge - sagitta;

            PointF pp = new PointF((float)(s1 * Math.Cos(fiangle)), (float)(s1 * Math.Sin(fiangle)));
            if (pt1.Y < origi.Y)
            {
                pp.X += origi.X;
                pp.Y = origi.Y - pp.Y;
            }
            else
            {
                pp.X = pp.X + origi.X;
                pp.Y = origi.Y - pp.Y;
            }
            gr.DrawLine(Pens.OrangeRed, pp, origi);
            Thread.Sleep(200);
            // The turned point is the center; the gray stroke from the midpoint shows where it
            // landed.
            PointF newPt = FppUtilities.DrawArc.RotateAt( origi , rotAng, pp);
            gr.DrawLine(Pens.Gray, origi, newPt);
            Thread.Sleep(200);

            float dxArct1pt1 = (float)(pt1.X - newPt.X);
            float dyArct1pt1 = (float)(newPt.Y - pt1.Y);
            float dxArct1pt2 = (float)(pt2.X - newPt.X);
            float dyArct1pt2 = (float)(newPt.Y - pt2.Y);

            // The absolute Atan angle in degrees, truncated to one decimal, is placed in GDI+'s
            // clockwise frame by quadrant. A ratio of −0 gives 0 and loses the side: dx −40 with
            // dy 0 reads as 0°, so a zero angle with negative dx becomes 180° explicitly.
            float startArc1 = MathUtility.Truncate ( Math.Abs((float)MathUtility.ConvertFromRadiansToDegree(Math.Atan(dyArct1pt1 / dxArct1pt1))) , 1);
            if (startArc1 == 0 && dxArct1pt1 < 0)
            {
                startArc1 = 180;
            }
            else if (pt1.X >= newPt.X && pt1.Y < MathUtility.Truncate( newPt.Y , 1))
            {
                startArc1 = 360f - startArc1;
            }
            else if (pt1.X < newPt.X && pt1.Y < MathUtility.Truncate( newPt.Y , 1))
            {
                startArc1 = 180f + startArc1;
            }
            else if (pt1.X < newPt.X && pt1.Y > MathUtility.Truncate( newPt.Y , 1))
            {
                startArc1 = 180f - startArc1;
            }


            // The same mapping, including the 180° case for a point straight left, is applied to
            // pt2.
            float endArc1 = MathUtility.Truncate ( Math.Abs((float)MathUtility.ConvertFromRadiansToDegree(Math.Atan(dyArct1pt2 / dxArct1pt2))) , 1);
            if (endArc1 == 0 && dxArct1pt2 < 0)
            {
                endArc1 = 180;
            }
            else if (pt2.X >= newPt.X && pt2.Y < MathUtility.Truncate( newPt.Y , 1))
            {
                endArc1 = 360f - endArc1;
            }
            else if (pt2.X < newPt.X && pt2.Y < MathUtility.Truncate( newPt.Y , 1))
            {
                endArc1 = 180f + endArc1;
            }
            else if (pt2.X < newPt.X && pt2.Y > MathUtility.Truncate( newPt.Y , 1))
            {
                endArc1 = 180f - endArc1;
            }


            float sweepArc1 = endArc1 - startArc1;

            // When both ends are right of the center with pt1 above and pt2 below, end − start
            // would go the long way through 180°; 360 − start + end runs clockwise through 0°
            // instead. Start 300 and end 60 give −240 before and 120 after. A start of exactly 0
            // is left unchanged.
            if (pt1.X > newPt.X && pt2.X > newPt.X
                && pt1.Y < newPt.Y && pt2.Y > newPt.Y  && startArc1 != 0f)
            {
                sweepArc1 = 360f - startArc1 + endArc1;
            }


            RectangleF rec = new RectangleF(new PointF((float)newPt.X - bulge, (float)newPt.Y - bulge),
                      new SizeF(bulge * 2, bulge * 2));
            // The arc uses the square of side 2·bulge around newPt.
            gr.DrawArc(_pen, rec, startArc1, sweepArc1);
            // The label point starts sagitta from the midpoint on the chord line and is turned by
            // the opposite angle to the center's turn; enumArc is drawn with its top-left corner
            // there.
            float dXArc1Enum = sagitta * (float)Math.Cos(fiangle);
            float dYArc1Enum = sagitta * (float)Math.Sin(fiangle);
            PointF ptArc1Enum = new PointF((float)(dXArc1Enum + origi.X), (float)(origi.Y - dYArc1Enum));

            if (rotAng == -90)
            {
                ptArcEnum = DrawArc.RotateAt(origi, 90, ptArc1Enum);
            }
            else
            {
                ptArcEnum = DrawArc.RotateAt(origi, -90, ptArc1Enum);
            }
            ptOrigiEnumArc = origi;
            gr.DrawString(enumArc, new Font("calibri", (float)14, FontStyle.Regular, GraphicsUnit.Pixel), Brushes.Black, ptArcEnum);
        }

        /// <summary>
        /// Draws the first cte_lx record through DrawArcCut; which Draw…Case runs depends on the
        /// record's value count, not on the button's caption.
        /// </summary>
        private void button5_Click (object sender, EventArgs e)
        {

            bool isOk = true;
            // Buttons 5 to 10 differ only in list position: 0 for buttons 5, 8, 9 and 10, 4 for
            // button 6 and 2 for button 7. A job with fewer cte_lx records draws nothing.
            FPProItemData arcPiece = new FppFileManagerClass(FPProIni.System.JobPath, CurrentJob.JobName, FPProIni.System.TmpPath + @"\bmp", out isOk).FpProDataList.Where(x => (x.readerType == FPReaderType.cte_lx)).ToList().ElementAtOrDefault(0);
            if (arcPiece != null && !string.IsNullOrWhiteSpace(arcPiece.id))
            {
                DrawArcCut(arcPiece, pbxDraw.CreateGraphics(), pbxDraw.ClientRectangle);
            }
        }

        private void button6_Click (object sender, EventArgs e)
        {

            bool isOk = true;
            FPProItemData arcPiece = new FppFileManagerClass(FPProIni.System.JobPath, CurrentJob.JobName, FPProIni.System.TmpPath + @"\bmp", out isOk).FpProDataList.Where(x => (x.readerType == FPReaderType.cte_lx)).ToList().ElementAtOrDefault(4);
            // A blank or whitespace id is skipped like an absent record, leaving the previous
            // drawing on screen.
            if (arcPiece != null && !string.IsNullOrWhiteSpace(arcPiece.id))
            {
                DrawArcCut(arcPiece, pbxDraw.CreateGraphics(), pbxDraw.ClientRectangle);
            }
        }

        /// <summary>
        /// DrawArcCut gets the picture box's current client rectangle, so the fit follows the size
        /// of the docked box at the moment of the click.
        /// </summary>
        private void button7_Click (object sender, EventArgs e)
        {

            bool isOk = true;
            FPProItemData arcPiece = new FppFileManagerClass(FPProIni.System.JobPath, CurrentJob.JobName, FPProIni.System.TmpPath + @"\bmp", out isOk).FpProDataList.Where(x => (x.readerType == FPReaderType.cte_lx)).ToList().ElementAtOrDefault(2);
            if (arcPiece != null && !string.IsNullOrWhiteSpace(arcPiece.id))
            {
                DrawArcCut(arcPiece, pbxDraw.CreateGraphics(), pbxDraw.ClientRectangle);
            }
        }

        private void button8_Click (object sender, EventArgs e)
        {

            bool isOk = true;
            FPProItemData arcPiece = new FppFileManagerClass(FPProIni.System.JobPath, CurrentJob.JobName, FPProIni.System.TmpPath + @"\bmp", out isOk).FpProDataList.Where(x => (x.readerType == FPReaderType.cte_lx)).ToList().ElementAtOrDefault(0);
            if (arcPiece != null && !string.IsNullOrWhiteSpace(arcPiece.id))
            {
                DrawArcCut(arcPiece, pbxDraw.CreateGraphics(), pbxDraw.ClientRectangle);
            }
        }

        private void button9_Click (object sender, EventArgs e)
        {

            bool isOk = true;
            FPProItemData arcPiece = new FppFileManagerClass(FPProIni.System.JobPath, CurrentJob.JobName, FPProIni.System.TmpPath + @"\bmp", out isOk).FpProDataList.Where(x => (x.readerType == FPReaderType.cte_lx)).ToList().ElementAtOrDefault(0);
            if (arcPiece != null && !string.IsNullOrWhiteSpace(arcPiece.id))
            {
                DrawArcCut(arcPiece, pbxDraw.CreateGraphics(), pbxDraw.ClientRectangle);
            }
        }

        /// <summary>
        /// Captioned for the 72-value case, it still passes the first cte_lx record, and Draw72Case
        /// runs only when that record has 72 or 84 values.
        /// </summary>
        private void button10_Click (object sender, EventArgs e)
        {

            bool isOk = true;
            FPProItemData arcPiece = new FppFileManagerClass(FPProIni.System.JobPath, CurrentJob.JobName, FPProIni.System.TmpPath + @"\bmp", out isOk).FpProDataList.Where(x => (x.readerType == FPReaderType.cte_lx)).ToList().ElementAtOrDefault(0);
            if (arcPiece != null && !string.IsNullOrWhiteSpace(arcPiece.id))
            {
                DrawArcCut(arcPiece, pbxDraw.CreateGraphics(), pbxDraw.ClientRectangle);
            }
        }
        #endregion private actions

        #region designer

        /// <summary>
        /// Disposes the designer container when disposing and it exists, then lets the base Form
        /// release its controls.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the picture box fills the left and a 137-pixel panel on the right
        /// holds the buttons and text box. Layout stays suspended while properties are set and
        /// resumes at the end; BeginInit and EndInit bracket the picture box's setup.
        /// </summary>
        private void InitializeComponent ()
        {
            this.pbxDraw = new PictureBox();
            this.panel1 = new Panel();
            this.button9 = new Button();
            this.button8 = new Button();
            this.button7 = new Button();
            this.button6 = new Button();
            this.button5 = new Button();
            this.button4 = new Button();
            this.button3 = new Button();
            this.button2 = new Button();
            this.textBox1 = new TextBox();
            this.button1 = new Button();
            this.button10 = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.pbxDraw)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbxDraw
            // 
            this.pbxDraw.BackColor = Color.White;
            this.pbxDraw.BorderStyle = BorderStyle.Fixed3D;
            // Dock Fill overrides the Location and Size set here; with the 1015-wide client and
            // the 137-wide panel the filled width is 878, matching the Size given.
            this.pbxDraw.Dock = DockStyle.Fill;
            this.pbxDraw.Location = new Point(0, 0);
            this.pbxDraw.Name = "pbxDraw";
            this.pbxDraw.Size = new Size(878, 725);
            this.pbxDraw.TabIndex = 0;
            this.pbxDraw.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button10);
            this.panel1.Controls.Add(this.button9);
            this.panel1.Controls.Add(this.button8);
            this.panel1.Controls.Add(this.button7);
            this.panel1.Controls.Add(this.button6);
            this.panel1.Controls.Add(this.button5);
            this.panel1.Controls.Add(this.button4);
            this.panel1.Controls.Add(this.button3);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Dock = DockStyle.Right;
            this.panel1.Location = new Point(878, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(137, 725);
            this.panel1.TabIndex = 7;
            // 
            // button9
            // 
            this.button9.Location = new Point(3, 389);
            this.button9.Name = "button9";
            this.button9.Size = new Size(124, 36);
            this.button9.TabIndex = 16;
            this.button9.Text = "Case60  5";
            this.button9.UseVisualStyleBackColor = true;
            this.button9.Click += new EventHandler(this.button9_Click);
            // 
            // button8
            // 
            this.button8.Location = new Point(3, 347);
            this.button8.Name = "button8";
            this.button8.Size = new Size(124, 36);
            this.button8.TabIndex = 15;
            this.button8.Text = "Case60  4";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new EventHandler(this.button8_Click);
            // 
            // button7
            // 
            this.button7.Location = new Point(2, 307);
            this.button7.Name = "button7";
            this.button7.Size = new Size(124, 36);
            this.button7.TabIndex = 14;
            this.button7.Text = "Case60  3";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new EventHandler(this.button7_Click);
            // 
            // button6
            // 
            this.button6.Location = new Point(3, 265);
            this.button6.Name = "button6";
            this.button6.Size = new Size(124, 36);
            this.button6.TabIndex = 13;
            this.button6.Text = "Case60  2";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new EventHandler(this.button6_Click);
            // 
            // button5
            // 
            this.button5.Location = new Point(3, 223);
            this.button5.Name = "button5";
            this.button5.Size = new Size(124, 36);
            this.button5.TabIndex = 12;
            this.button5.Text = "Case60  1";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new EventHandler(this.button5_Click);
            // 
            // button4
            // 
            this.button4.Location = new Point(2, 169);
            this.button4.Name = "button4";
            this.button4.Size = new Size(124, 36);
            this.button4.TabIndex = 11;
            this.button4.Text = "Case 2 48 bulge negativo";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new EventHandler(this.button4_Click);
            // 
            // button3
            // 
            this.button3.Location = new Point(2, 125);
            this.button3.Name = "button3";
            this.button3.Size = new Size(125, 38);
            this.button3.TabIndex = 10;
            this.button3.Text = "case1-1";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Location = new Point(2, 86);
            this.button2.Name = "button2";
            this.button2.Size = new Size(124, 33);
            this.button2.TabIndex = 9;
            this.button2.Text = "Case 1";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new Point(29, 60);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(38, 20);
            this.textBox1.TabIndex = 8;
            // 
            // button1
            // 
            this.button1.Location = new Point(3, 12);
            this.button1.Name = "button1";
            this.button1.Size = new Size(97, 42);
            this.button1.TabIndex = 7;
            this.button1.Text = " next arc  ";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button10
            // 
            this.button10.Location = new Point(3, 441);
            this.button10.Name = "button10";
            this.button10.Size = new Size(124, 36);
            this.button10.TabIndex = 17;
            this.button10.Text = "Case72  ";
            this.button10.UseVisualStyleBackColor = true;
            this.button10.Click += new EventHandler(this.button10_Click);
            // 
            // arcTest
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(64, 64, 64);
            this.ClientSize = new Size(1015, 725);
            // pbxDraw is added before panel1; docking lays out the later-added control first, so
            // panel1 takes its right-hand strip and the picture box fills what is left.
            this.Controls.Add(this.pbxDraw);
            this.Controls.Add(this.panel1);
            this.Name = "arcTest";
            this.Text = "arc tests";
            this.Load += new EventHandler(this.test_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbxDraw)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion designer

    }
}
