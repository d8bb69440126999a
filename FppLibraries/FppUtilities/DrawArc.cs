using System.Drawing;
using System.Drawing.Drawing2D;

namespace FppUtilities
{
    /// <summary>
    /// Side of an arc edge on which its label is placed.
    /// </summary>
    public enum EdgeSideEnum
    {
        isCenterList
    }

    public static class DrawArc
    {
        /// <summary>
        /// The point turned by angle degrees about center, as Matrix.RotateAt turns it (clockwise on
        /// screen for a positive angle, because Y points down).
        /// </summary>
        public static PointF RotateAt(PointF center, float angle, PointF point)
        {
            using (Matrix matrix = new Matrix())
            {
                matrix.RotateAt(angle, center);
                PointF[] points = { point };
                matrix.TransformPoints(points);
                return points[0];
            }
        }
    }
}
