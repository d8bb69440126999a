/*
 * Models a 2D line segment from two end points. It is classed as null, vertical, horizontal or
 * oblique under a 0.01 tolerance, and keeps a slope m and intercept q for the line through it.
 * MakeSegment fills every public field from the end points. The other methods read those fields
 * from the segments passed to them, not from the current instance, except OrientSegment, which
 * reorders the instance's own end points. CheckSegmentsContact sorts the end points of two
 * collinear segments and returns a contact code plus an optional point; CalcIntersection solves
 * the two line equations and then filters the point by segment membership. These methods rely on
 * type, m and q as MakeSegment sets them.
 */
using System;

namespace DorraLor.FpReport
{
    public class Segment
    {
        //Static Variable
        private const double DEFAULT_TOLERANCE = 0.01;

        /// <summary>
        /// Values stored in type; code that branches on type has to handle all four, including the
        /// null segment.
        /// </summary>
        private const int SEGMENTO_NULLO = 0;
        private const int SEGMENTO_VERTICALE = 1;
        private const int SEGMENTO_ORIZZONTALE = 2;
        private const int SEGMENTO_OBLIQUO = 3;

        /// <summary>
        /// Result codes of CheckSegmentsContact. SAME_LINE is returned when the segments meet only
        /// at a shared end point; OVERLAPPED when they share a stretch with neither inside the
        /// other.
        /// </summary>
        private const int NO_CONTACT = 0;
        private const int SAME_LINE = 1;
        private const int OVERLAPPED = 2;
        private const int COINCIDENCE = 3;
        private const int S1_IN_S2 = 4;
        private const int S2_IN_S1 = 5;
        private const double PRECISION = 0.01;

        /// <summary>
        /// Holds one of the SEGMENTO_ codes set by MakeSegment.
        /// </summary>
        public int type;
        public double length;
        public double x1;
        public double y1;
        public double x2;
        public double y2;
        /// <summary>
        /// m and q describe y = m*x + q only for oblique segments. Horizontal ones keep m = 0 and q
        /// equal to the start y; vertical ones keep both at 0, so their x position lives only in x1
        /// and x2.
        /// </summary>
        public double m;
        public double q;

        /// <summary>
        /// The tests run in order null, vertical, horizontal, oblique, and the first match returns.
        /// Example: (0,0)-(4,2) fails the first three, so m = 2/4 = 0.5 and q = 0 - 0.5*0 = 0.
        /// (2,1)-(2,5) becomes vertical with m = q = 0 and x1 = x2 = 2.
        /// </summary>
        private void MakeSegment(double x1, double y1, double x2, double y2)
        {
            this.x1 = x1; this.y1 = y1;
            this.x2 = x2; this.y2 = y2;
            // Coordinates are narrowed to float for the distance call, so length carries float
            // precision.
            length = Vector.Distance((float)x1, (float)y1, (float)x2, (float)y2, DEFAULT_TOLERANCE);
            // The zero-length test comes first because a point would also pass both the vertical
            // and the horizontal tolerance checks.
            if (MathUtility.Equal(length, 0, DEFAULT_TOLERANCE))
            {
                type = SEGMENTO_NULLO;
                length = m = q = 0;
                return;
            }
            if (MathUtility.Equal(x1, x2, DEFAULT_TOLERANCE))
            {
                type = SEGMENTO_VERTICALE;
                m = q = 0;
                // Both x values are replaced by their average, so a nearly vertical segment
                // becomes exactly vertical; CalcIntersection then reads its x from x1 alone.
                this.x1 = this.x2 = (x1 + x2) / 2;
                return;
            }
            if (MathUtility.Equal(y1, y2, DEFAULT_TOLERANCE))
            {
                type = SEGMENTO_ORIZZONTALE;
                // Setting q to the y value lets horizontal segments use the same y = m*x + q
                // formula as oblique ones in CalcIntersection.
                m = 0;
                q = y1;
                this.y1 = this.y2 = (y1 + y2) / 2;
                return;
            }
            type = SEGMENTO_OBLIQUO;
            // x2 - x1 is nonzero here, because the vertical case has already returned.
            m = (y2 - y1) / (x2 - x1);
            q = y1 - m * x1;
        }

        /// <summary>
        /// The Vector's X and Y give the start point, and the coordinates GetVertex writes into x1
        /// and y1 give the end point.
        /// </summary>
        public void MakeSegment(Vector v)
        {
            double x, y, x1, x2, y1, y2;

            x = y = x1 = x2 = y1 = y2 = 0;
            x = v.X; y = v.Y;
            v.GetVertex(ref x1, ref y1);
            MakeSegment(x, y, x1, y1);
        }

        /// <summary>
        /// Classifies how two segments lie when they are on the same line; segments on different
        /// lines give NO_CONTACT. xm and ym receive a point of the shared part only when both come
        /// in nonzero, so a caller passing 0, 0 gets only the code. The sorting below works on
        /// local copies, so s1 and s2 are not changed.
        /// </summary>
        public int CheckSegmentsContact(Segment s1, Segment s2, ref double xm, ref double ym)
        {
            double x1, y1, x2, y2;
            double x12, y12, x22, y22;
            double a, b;
            int RetVal = NO_CONTACT;
            bool bCoincidenti = false;
            a = b = x1 = y1 = x2 = y2 = x12 = y12 = x22 = y22 = 0;

            // Oblique lines count as the same line when slope and intercept each differ by less
            // than 0.1, a looser test than DEFAULT_TOLERANCE.
            if (s1.type == s2.type && s1.type == SEGMENTO_OBLIQUO)
            {
                if (Math.Abs(s1.m - s2.m) < 0.1 && Math.Abs(s1.q - s2.q) < 0.1)
                {
                    bCoincidenti = true;
                }
            }
            else
                if (s1.type == s2.type && MathUtility.Equal(s1.m, s2.m, DEFAULT_TOLERANCE) && MathUtility.Equal(s1.q, s2.q, DEFAULT_TOLERANCE))
                {
                    // Vertical segments have m = q = 0, so any two verticals pass here and the x
                    // test below decides. For horizontal ones q holds y, so this compares their
                    // heights. Two null segments also pass and reach the oblique branch.
                    bCoincidenti = true;
                }

            if (bCoincidenti)
            {
                // Copies are sorted so that each segment's first point is its left or lower end.
                x1 = s1.x1;
                y1 = s1.y1;
                x2 = s1.x2;
                y2 = s1.y2;
                x12 = s2.x1;
                y12 = s2.y1;
                x22 = s2.x2;
                y22 = s2.y2;

                //ordino le coordinate in modo che x1,y1 siano i punti piu a sx.

                if (x1 > x2)
                {
                    a = x1;
                    x1 = x2;
                    x2 = a;
                    a = y1;
                    y1 = y2;
                    y2 = a;
                }
                // For vertical segments x1 equals x2, so the swap above never fires and this one
                // puts the lower y first. For horizontal segments the y values already match.
                if (s1.type != SEGMENTO_OBLIQUO && y1 > y2)
                {
                    a = y1;
                    y1 = y2;
                    y2 = a;
                }
                if (x12 > x22)
                {
                    a = x12;
                    x12 = x22;
                    x22 = a;
                    a = y12;
                    y12 = y22;
                    y22 = a;
                }
                if (s2.type != SEGMENTO_OBLIQUO && y12 > y22)
                {
                    a = y12;
                    y12 = y22;
                    y22 = a;
                }

                //-- SEGMENTI VERTICALI --
                if (s1.type == SEGMENTO_VERTICALE)
                {
                    // Equal x means the two verticals share one line; otherwise nothing below runs
                    // and the result stays NO_CONTACT.
                    if (MathUtility.Equal(x1, x12, DEFAULT_TOLERANCE))
                    {
                        if (MathUtility.Equal(y1, y12, DEFAULT_TOLERANCE) && MathUtility.Equal(y2, y22, DEFAULT_TOLERANCE))
                        {
                            // COINCIDENCE does not return here; it reaches the final return with
                            // the same value.
                            RetVal = COINCIDENCE;
                            if (xm != 0 && ym != 0)
                            {
                                xm = x1;
                                ym = (y1 + y2) / 2;
                            }
                        }
                        else
                        {
                            // The containment tests run before the overlap tests. A segment that
                            // shares one end with the other and lies inside it is therefore
                            // reported as contained, not as touching.
                            if (MathUtility.Equal(y1, y12, DEFAULT_TOLERANCE) || (y12 > y1))
                            {
                                if (MathUtility.Equal(y2, y22, DEFAULT_TOLERANCE) || (y22 < y2))
                                {
                                    RetVal = S2_IN_S1;
                                    if (xm != 0 && ym != 0)
                                    {
                                        xm = x1;
                                        ym = (y12 + y22) / 2;
                                    }
                                    return RetVal;
                                }
                            }

                            // Mirror of the previous test: s2 starts at or below s1 and ends at or
                            // above it.
                            if (MathUtility.Equal(y1, y12, DEFAULT_TOLERANCE) || (y12 < y1))
                            {
                                if (MathUtility.Equal(y2, y22, DEFAULT_TOLERANCE) || (y22 > y2))
                                {
                                    RetVal = S1_IN_S2;
                                    if (xm != 0 && ym != 0)
                                    {
                                        xm = x1;
                                        ym = (y1 + y2) / 2;
                                    }
                                    return RetVal;
                                }
                            }

                            // s2 starts at or below s1's lower end and ends at or above it, so
                            // that end lies on s2. Touching at exactly that end gives SAME_LINE
                            // with the point (x1, y1); otherwise OVERLAPPED with the middle of y1
                            // and y22.
                            if (MathUtility.Equal(y1, y22, DEFAULT_TOLERANCE) || (y1 < y22))
                            {
                                if (MathUtility.Equal(y1, y12, DEFAULT_TOLERANCE) || (y1 > y12))
                                {
                                    if (MathUtility.Equal(y1, y22, DEFAULT_TOLERANCE) || MathUtility.Equal(y12, y2, DEFAULT_TOLERANCE))
                                    {
                                        RetVal = SAME_LINE;
                                        if (xm != 0 && ym != 0)
                                        {
                                            xm = x1;
                                            ym = y1;
                                        }
                                    }
                                    else
                                    {
                                        RetVal = OVERLAPPED;
                                        if (xm != 0 && ym != 0)
                                        {
                                            xm = x1;
                                            ym = (y1 + y22) / 2;
                                        }
                                    }
                                    return RetVal;
                                }
                            }
                            // Mirror case: s2's lower end lies within s1. A touch at an end gives
                            // SAME_LINE at s2's start; otherwise OVERLAPPED with the middle of y12
                            // and y2.
                            if ((MathUtility.Equal(y12, y2, DEFAULT_TOLERANCE) || y12 < y2) && (MathUtility.Equal(y12, y1, DEFAULT_TOLERANCE) || y12 > y1))
                            {
                                if (MathUtility.Equal(y1, y22, DEFAULT_TOLERANCE) || MathUtility.Equal(y12, y2, DEFAULT_TOLERANCE))
                                {
                                    RetVal = SAME_LINE;
                                    if (xm != 0 && ym != 0)
                                    {
                                        xm = x12;
                                        ym = y12;
                                    }
                                }
                                else
                                {
                                    RetVal = OVERLAPPED;
                                    if (xm != 0 && ym != 0)
                                    {
                                        xm = x1;
                                        ym = (y12 + y2) / 2;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                    //-- SEGMENTI ORIZZONTALI --
                    if (s1.type == SEGMENTO_ORIZZONTALE)
                    {
                        // Same sequence of tests as the vertical branch, with x taking the role of
                        // y.
                        if (MathUtility.Equal(y1, y12, DEFAULT_TOLERANCE))
                        {
                            if (MathUtility.Equal(x1, x12, DEFAULT_TOLERANCE) && MathUtility.Equal(x2, x22, DEFAULT_TOLERANCE))
                            {
                                RetVal = COINCIDENCE;
                                if (xm != 0 && ym != 0)
                                {
                                    xm = (x1 + x2) / 2;
                                    ym = y1;
                                }
                            }
                            else
                            {
                                // Example: s1 from x 0 to 10 and s2 from 2 to 5 at the same y give
                                // x12 = 2 > 0 and x22 = 5 < 10, so S2_IN_S1 with xm = (2 + 5) / 2
                                // = 3.5.
                                if (MathUtility.Equal(x1, x12, DEFAULT_TOLERANCE) || (x12 > x1))
                                {
                                    if (MathUtility.Equal(x2, x22, DEFAULT_TOLERANCE) || (x22 < x2))
                                    {
                                        RetVal = S2_IN_S1;
                                        if (xm != 0 && ym != 0)
                                        {
                                            xm = (x12 + x22) / 2;
                                            ym = y1;
                                        }
                                        return RetVal;
                                    }
                                }

                                if (MathUtility.Equal(x1, x12, DEFAULT_TOLERANCE) || (x12 < x1))
                                {
                                    if (MathUtility.Equal(x2, x22, DEFAULT_TOLERANCE) || (x22 > x2))
                                    {
                                        RetVal = S1_IN_S2;
                                        if (xm != 0 && ym != 0)
                                        {
                                            xm = (x1 + x2) / 2;
                                            ym = y1;
                                        }
                                        return RetVal;
                                    }
                                }

                                if (MathUtility.Equal(x1, x22, DEFAULT_TOLERANCE) || (x1 < x22))
                                {
                                    if (MathUtility.Equal(x1, x12, DEFAULT_TOLERANCE) || (x1 > x12))
                                    {
                                        if (MathUtility.Equal(x1, x22, DEFAULT_TOLERANCE) || MathUtility.Equal(x12, x2, DEFAULT_TOLERANCE))
                                        {
                                            RetVal = SAME_LINE;
                                            if (xm != 0 && ym != 0)
                                            {
                                                xm = x1;
                                                ym = y1;
                                            }
                                        }
                                        else
                                        {
                                            RetVal = OVERLAPPED;
                                            if (xm != 0 && ym != 0)
                                            {
                                                xm = (x1 + x22) / 2;
                                                ym = y1;
                                            }
                                        }
                                        return RetVal;
                                    }
                                }
                                // Example: s1 from 0 to 5 and s2 from 5 to 8 fail the earlier
                                // tests and pass here; since x12 equals x2 the result is SAME_LINE
                                // at (5, y). With s2 from 3 to 8 it is OVERLAPPED at xm = (3 + 5)
                                // / 2 = 4. Separate segments such as 0 to 2 against 5 to 8 pass no
                                // test and give NO_CONTACT.
                                if ((MathUtility.Equal(x12, x2, DEFAULT_TOLERANCE) || x12 < x2) && (MathUtility.Equal(x12, x1, DEFAULT_TOLERANCE) || x12 > x1))
                                {
                                    if (MathUtility.Equal(x1, x22, DEFAULT_TOLERANCE) || MathUtility.Equal(x12, x2, DEFAULT_TOLERANCE))
                                    {
                                        RetVal = SAME_LINE;
                                        if (xm != 0 && ym != 0)
                                        {
                                            xm = x12;
                                            ym = y12;
                                        }
                                    }
                                    else
                                    {
                                        RetVal = OVERLAPPED;
                                        if (xm != 0 && ym != 0)
                                        {
                                            xm = (x12 + x2) / 2;
                                            ym = y1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                        //-- SEGMENTO OBLIQUO --
                        if (MathUtility.Equal(x1, x12, DEFAULT_TOLERANCE) && MathUtility.Equal(x2, x22, DEFAULT_TOLERANCE))
                        {
                            // For oblique segments on one line, x alone orders points along the
                            // line, because the swaps above moved each y with its x.
                            RetVal = COINCIDENCE;
                            if (xm != 0 && ym != 0)
                            {
                                xm = (x1 + x2) / 2;
                                ym = (y1 + y2) / 2;
                            }
                        }
                        else
                        {
                            if (MathUtility.Equal(x1, x12, DEFAULT_TOLERANCE) || (x12 > x1))
                            {
                                if (MathUtility.Equal(x2, x22, DEFAULT_TOLERANCE) || (x22 < x2))
                                {
                                    RetVal = S2_IN_S1;
                                    if (xm != 0 && ym != 0)
                                    {
                                        xm = (x12 + x22) / 2;
                                        ym = (y12 + y22) / 2;
                                    }
                                    return RetVal;
                                }
                            }

                            if (MathUtility.Equal(x1, x12, DEFAULT_TOLERANCE) || (x12 < x1))
                            {
                                if (MathUtility.Equal(x2, x22, DEFAULT_TOLERANCE) || (x22 > x2))
                                {
                                    RetVal = S1_IN_S2;
                                    if (xm != 0 && ym != 0)
                                    {
                                        xm = (x1 + x2) / 2;
                                        ym = (y1 + y2) / 2;
                                    }
                                    return RetVal;
                                }
                            }

                            if (MathUtility.Equal(x1, x22, DEFAULT_TOLERANCE) || (x1 < x22))
                            {
                                if (MathUtility.Equal(x1, x12, DEFAULT_TOLERANCE) || (x1 > x12))
                                {
                                    // Here the end-touch test uses a fixed 0.1 gap in x rather
                                    // than DEFAULT_TOLERANCE.
                                    if (Math.Abs(x1 - x22) < 0.1 || Math.Abs(x12 - x2) < 0.1)
                                    {
                                        RetVal = SAME_LINE;
                                        if (xm != 0 && ym != 0)
                                        {
                                            xm = x1;
                                            ym = y1;
                                        }
                                    }
                                    else
                                    {
                                        RetVal = OVERLAPPED;
                                        if (xm != 0 && ym != 0)
                                        {
                                            xm = (x1 + x22) / 2;
                                            ym = (y1 + y22) / 2;
                                        }
                                    }
                                    return RetVal;
                                }
                            }
                            if ((MathUtility.Equal(x12, x2, DEFAULT_TOLERANCE) || x12 < x2) && (MathUtility.Equal(x12, x1, DEFAULT_TOLERANCE) || x12 > x1))
                            {
                                if (Math.Abs(x1 - x22) < 0.1 || Math.Abs(x12 - x2) < 0.1)
                                {
                                    RetVal = SAME_LINE;
                                    if (xm != 0 && ym != 0)
                                    {
                                        xm = x12;
                                        ym = y12;
                                    }
                                }
                                else
                                {
                                    RetVal = OVERLAPPED;
                                    if (xm != 0 && ym != 0)
                                    {
                                        xm = (x12 + x2) / 2;
                                        ym = (y12 + y2) / 2;
                                    }
                                }
                            }
                        }

            }
            // NO_CONTACT unless a branch above set a code.
            return RetVal;
        }

        /// <summary>
        /// Intersects the lines through s1 and s2. Depending on IType, it then requires the point
        /// to lie on both segments, on s1 only, on s2 only, or on neither (IT_RECTA). Two
        /// verticals, two horizontals and oblique pairs with slopes within DEFAULT_TOLERANCE return
        /// false at once. x and y are written only when the result is true.
        /// </summary>
        public bool CalcIntersection(Segment s1, Segment s2, ref double x, ref double y, SegmentIntersectType IType)
        {
            bool retVal = false;
            double Xis, Yis;
            Xis = Yis = 0;

            //calcolo intersezione dei segmenti obliqui
            if ((s1.type == SEGMENTO_OBLIQUO) && (s2.type == SEGMENTO_OBLIQUO) && (MathUtility.Equal(s1.m, s2.m, DEFAULT_TOLERANCE))) return false;
            else if ((s1.type == SEGMENTO_ORIZZONTALE) && (s2.type == SEGMENTO_ORIZZONTALE)) return false;
            else if ((s1.type == SEGMENTO_VERTICALE) && (s2.type == SEGMENTO_VERTICALE)) return false;
            // A vertical segment has no usable m and q, so its x is taken directly and the other
            // segment's line gives y. The early returns ensure the other segment is not also
            // vertical.
            if (s1.type == SEGMENTO_VERTICALE)
            {
                Xis = s1.x1;
                Yis = s2.m * Xis + s2.q;
            }
            else if (s2.type == SEGMENTO_VERTICALE)
            {
                Xis = s2.x1;
                Yis = s1.m * Xis + s1.q;
            }
            else
            {
                // For two non-null segments reaching here, the slopes differ, so the divisor is
                // nonzero. Example: y = x and y = -x + 4 give Xis = (4 - 0) / (1 - (-1)) = 2 and
                // Yis = 1*2 + 0 = 2.
                Xis = (s2.q - s1.q) / (s1.m - s2.m);
                Yis = s1.m * Xis + s1.q;

            }

            // Membership is checked with Vector.isOnSegment under DEFAULT_TOLERANCE; an IType
            // other than the four listed leaves the result false.
            if (IType == SegmentIntersectType.IT_SEGMENT)
            {

                if (Vector.isOnSegment(s1.x1, s1.y1, s1.x2, s1.y2, Xis, Yis, DEFAULT_TOLERANCE) &&
                    Vector.isOnSegment(s2.x1, s2.y1, s2.x2, s2.y2, Xis, Yis, DEFAULT_TOLERANCE))
                {
                    retVal = true;
                }
            }
            else if (IType == SegmentIntersectType.IT_SEGMENT_1)
            {
                if (Vector.isOnSegment(s1.x1, s1.y1, s1.x2, s1.y2, Xis, Yis, DEFAULT_TOLERANCE))
                {
                    retVal = true;
                }
            }
            else if (IType == SegmentIntersectType.IT_SEGMENT_2)
            {
                if (Vector.isOnSegment(s2.x1, s2.y1, s2.x2, s2.y2, Xis, Yis, DEFAULT_TOLERANCE))
                {
                    retVal = true;
                }
            }
            else if (IType == SegmentIntersectType.IT_RECTA)
            {
                retVal = true;
            }
            if (retVal)
            {
                x = Xis;
                y = Yis;
            }
            return retVal;
        }

        /// <summary>
        /// True when both segments share a direction type and, for oblique ones, have slopes within
        /// DEFAULT_TOLERANCE. It does not require them to lie on the same line; null segments and
        /// mixed types give false.
        /// </summary>
        public bool areAligned(Segment s1, Segment s2)
        {
            bool retVal = false;

            if ((s1.type == SEGMENTO_OBLIQUO) && (s2.type == SEGMENTO_OBLIQUO))
            {
                if (Math.Abs(s1.m - s2.m) < DEFAULT_TOLERANCE)
                {
                    retVal = true;
                }
            }
            else if ((s1.type == SEGMENTO_ORIZZONTALE) && (s2.type == SEGMENTO_ORIZZONTALE))
            {
                retVal = true;
            }
            else if ((s1.type == SEGMENTO_VERTICALE) && (s2.type == SEGMENTO_VERTICALE))
            {
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Puts the lower end first for vertical segments and the left end first for the others,
        /// swapping whole points for oblique ones so each y stays with its x. Returns true only if
        /// it swapped; a null segment is left as is. m and q stay valid because the line is
        /// unchanged.
        /// </summary>
        public bool OrientSegment()
        {
            bool retVal = false;
            double xt = 0;

            switch (type)
            {
                case SEGMENTO_VERTICALE:
                    if (y1 > y2)
                    {
                        xt = y1;
                        y1 = y2;
                        y2 = xt;
                        retVal = true;
                    }
                    break;
                case SEGMENTO_ORIZZONTALE:
                    if (x1 > x2)
                    {
                        xt = x1;
                        x1 = x2;
                        x2 = xt;
                        retVal = true;
                    }
                    break;
                case SEGMENTO_OBLIQUO:
                    if (x1 > x2)
                    {
                        xt = x1;
                        x1 = x2;
                        x2 = xt;
                        xt = y1;
                        y1 = y2;
                        y2 = xt;
                        retVal = true;
                    }
                    break;
            }
            return retVal;
        }

    }
}
