/*
 * Models a 2D segment from start to end with its length v, unit components cx and cy, and line
 * coefficients m and q of y = m·x + q. The static helpers compare doubles within a tolerance,
 * convert between degrees and radians, and measure distance. The constructors and the methods
 * GetAngle, Rotate and SetLen use these helpers. GetAngle reads cx and cy, while Rotate and SetLen
 * rewrite end, cx, cy, m and q together so the fields stay consistent with each other.
 */
using System;
using System.Drawing;

namespace DorraLor.FpReport.Reports.Drawings
{
    class AVector
    {

        /// <summary>
        /// Pi value used by DEG and RAD, so RAD(180) returns 3.14 rather than Math.PI.
        /// </summary>
        static double M_PI = 3.14;

        public PointF start;
        public PointF end;
        public double v;
        public double cx;
        public double cy;
        /// <summary>
        /// Slope of the line through start and end. It is set to 0 when the segment is vertical or
        /// horizontal.
        /// </summary>
        public double m;
        /// <summary>
        /// Intercept of the line. It is 0 for a vertical segment and start.Y for a horizontal one.
        /// </summary>
        public double q;

        /// <summary>
        /// Leaves start and end at the default PointF, (0,0).
        /// </summary>
        public AVector()
        {
            v = 0;
            cx = 0;
            cy = 0;
            m = 0;
            q = 0;
        }

        public AVector(PointF pstart, PointF pend)
        {
            start = pstart;
            end = pend;
            // Both coordinates are equal within 0.01, so the length is zero. All derived values
            // are set to 0, which also avoids dividing by v below.
            if (EQ(start.X, end.X) == 1 && EQ(start.Y, end.Y) == 1)
            {
                v = 0;
                cx = 0;
                cy = 0;
                m = 0;
                q = 0;
                return;
            }
            v = GetDistanceFrom(start, end);
            // The components point from end toward start. For example, start (0,0) and end (3,4)
            // give v = 5, cx = -0.6 and cy = -0.8.
            cx = (start.X - end.X) / v;
            cy = (start.Y - end.Y) / v;
            // cx near zero means the segment is vertical and has no finite slope, so m and q are
            // both set to 0.
            if (EQ(cx, 0) == 1)
            {
                m = 0;
                q = 0;
                return;
            }

            // A horizontal segment lies on y = start.Y.
            if (EQ(cy, 0) == 1)
            {
                m = 0;
                q = start.Y;
                return;
            }

            // With start (0,0) and end (3,4), m = 4/3 and q = 0.
            m = (end.Y - start.Y) / (end.X - start.X);
            q = start.Y - m * start.X;

            return;
        }

        /// <summary>
        /// Same derivation as the PointF constructor. The doubles are first narrowed to float.
        /// </summary>
        public AVector(double xstart, double ystart, double xend, double yend)
        {
            start = new PointF((float)xstart, (float)ystart);
            end = new PointF((float)xend, (float)yend);
            if (EQ(end.X, start.X) == 1 && EQ(start.Y, end.Y) == 1)
            {
                v = 0;
                cx = 0;
                cy = 0;
                m = 0;
                q = 0;
                return;
            }
            v = GetDistanceFrom(start, end);
            cx = (start.X - end.X) / v;
            cy = (start.Y - end.Y) / v;
            if (EQ(cx, 0) == 1)
            {
                m = 0;
                q = 0;
                return;
            }

            if (EQ(cy, 0) == 1)
            {
                m = 0;
                q = start.Y;
                return;
            }

            m = (end.Y - start.Y) / (end.X - start.X);
            q = start.Y - m * start.X;

            return;
        }

        /// <summary>
        /// Axis-aligned pairs return the absolute difference without calling Sqrt. For example,
        /// (1,1) to (4,5) gives 5.
        /// </summary>
        public static double GetDistanceFrom(PointF pstart, PointF pend)
        {
            if ((EQ(pstart.X, pend.X) == 1))
            {
                if ((EQ(pstart.Y, pend.Y) == 1))
                {
                    return 0;
                }
                else
                {
                    return System.Math.Abs(pend.Y - pstart.Y);
                }
            }
            else if ((EQ(pstart.Y, pend.Y) == 1))
            {
                return System.Math.Abs(pend.X - pstart.X);
            }
            return System.Math.Sqrt((pend.X - pstart.X) * (pend.X - pstart.X) + (pend.Y - pstart.Y) * (pend.Y - pstart.Y));
        }

        /// <summary>
        /// Returns 1 when v1 is at least v2 minus the tolerance, so GE(-0.005, 0) returns 1.
        /// </summary>
        public static int GE(double v1, double v2, double tolerance = 0.01)
        {
            if (v1 >= (v2 - tolerance))
                return 1;
            else
                return 0;
        }

        /// <summary>
        /// Returns 1 only when the difference is strictly below the tolerance.
        /// </summary>
        public static int EQ(double v1, double v2, double tolerance = 0.01)
        {
            if (System.Math.Abs(v1 - v2) < tolerance)
                return 1;
            else
                return 0;
        }

        public static double DEG(double arad)
        {
            return 180 * arad / M_PI;
        }

        public static double RAD(double adeg)
        {
            return M_PI * adeg / 180;
        }

        /// <summary>
        /// The angle comes from Acos(cx), which covers 0 to pi. When cy is below zero the result is
        /// mirrored as 6.28 minus that value. For example, cx = -0.6 and cy = -0.8 give 6.28 -
        /// 2.214 = 4.066 rad, which is about 233 degrees.
        /// </summary>
        public double GetAngle()
        {
            double AngRad;

            if (GE(cy, 0) == 1)
            {
                AngRad = System.Math.Acos(cx);
            }
            else
            {
                AngRad = 6.28 - System.Math.Acos(cx);
            }
            return DEG(AngRad);
        }

        public int Rotate(double angle)
        {
            double AngRad;

            if (GE(cy, 0) == 1)
            {
                AngRad = System.Math.Acos(cx);
            }
            else
            {
                AngRad = 6.28 - System.Math.Acos(cx);
            }

            // Adds the requested degrees to the current angle and keeps the length v. The end
            // point is then placed at start plus the new components times v.
            cx = System.Math.Cos(AngRad + RAD(angle));
            cy = System.Math.Sin(AngRad + RAD(angle));

            end.X = (float)(start.X + cx * v);
            end.Y = (float)(start.Y + cy * v);

            // Same slope and intercept classification as the constructors.
            if (EQ(cx, 0) == 1)
            {
                m = 0;
                q = 0;
            }
            else if ((EQ(cy, 0) == 1))
            {
                m = 0;
                q = start.Y;
            }
            else
            {
                m = (end.Y - start.Y) / (end.X - start.X);
                q = start.Y - m * start.X;
            }
            return 1;
        }

        /// <summary>
        /// v takes the absolute value of NewLen. When cx is near zero, end moves along +Y by v.
        /// Otherwise end is placed along GetAngle's direction at NewLen, and cx, cy, m and q are
        /// recomputed from the new end.
        /// </summary>
        public int SetLen(double NewLen)
        {
            v = System.Math.Abs(NewLen);
            if (EQ(cx, 0) == 1)
            {
                end.Y = (float)(start.Y + v);
                cy = (start.Y - end.Y) / v;
                m = 0;
                q = 0;
            }
            else
            {
                double AngRad = RAD(GetAngle());

                end.X = (float)(start.X + NewLen * System.Math.Cos(AngRad));
                end.Y = (float)(start.Y + NewLen * System.Math.Sin(AngRad));
                cx = (start.X - end.X) / v;
                cy = (start.Y - end.Y) / v;
                if (EQ(cy, 0) == 1)
                {
                    m = 0;
                    q = start.Y;
                }
                else
                {
                    m = (end.Y - start.Y) / (end.X - start.X);
                    q = start.Y - m * start.X;
                }
            }
            return 1;
        }

    }
}
