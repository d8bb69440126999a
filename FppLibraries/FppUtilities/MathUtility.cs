using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace FppUtilities
{
    /// <summary>
    /// Floating point comparisons that treat values closer than a tolerance as equal. The default
    /// tolerance is 0.01, in whatever unit the caller passes.
    /// </summary>
    public static class MathUtility
    {
        private const double DEFAULT_TOLERANCE = 0.01;

        /// <summary>
        /// Check on value with a tolerance factor
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <param name="toleranceType"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool CheckTolerance(double v1, double v2, ToleranceCheckTypeEnum toleranceType, double tolerance = DEFAULT_TOLERANCE)
        {
            // With tolerance 0.01, GreaterThan(1.005, 1.0) is false because 1.005 is not at least
            // 1.01, while GreaterOrEqual(0.995, 1.0) is true.
            switch (toleranceType)
            {
                case ToleranceCheckTypeEnum.Equal: return (Math.Abs(v1 - v2) < tolerance);
                case ToleranceCheckTypeEnum.NotEqual: return (Math.Abs(v1 - v2) >= tolerance);
                case ToleranceCheckTypeEnum.GreaterThan: return (v1 >= v2 + tolerance);
                case ToleranceCheckTypeEnum.GreaterOrEqual: return (v1 >= v2 - tolerance);
                case ToleranceCheckTypeEnum.LessThan: return (v1 < v2 - tolerance);
                case ToleranceCheckTypeEnum.LessOrEqual: return (v1 < v2 + tolerance);
            }

            // Reached only for an enum value that has no case above.
            return false;
        }

        /// <summary>
        /// Checks if v1 and v2 are the same
        /// </summary>
        /// <param name="v1">First number</param>
        /// <param name="v2">Second number</param>
        /// <param name="tolerance">Tolerance value</param>
        /// <returns></returns>
        public static bool Equal(double v1, double v2, double tolerance = DEFAULT_TOLERANCE)
        {
            return (Math.Abs(v1 - v2) < tolerance);
        }
        /// <summary>
        /// The short named methods apply the same rules as the matching CheckTolerance cases.
        /// </summary>
        public static bool EQ(double v1, double v2, double tolerance = DEFAULT_TOLERANCE)
        {
            return (Math.Abs(v1 - v2) < tolerance);
        }
        public static bool NE(double v1, double v2, double tolerance = DEFAULT_TOLERANCE)
        {
            return (Math.Abs(v1 - v2) >= tolerance);
        }
        public static bool GT(double v1, double v2, double tolerance = DEFAULT_TOLERANCE)
        {
            return (v1 >= v2 + tolerance);
        }
        public static bool GE(double v1, double v2, double tolerance = DEFAULT_TOLERANCE)
        {
            return (v1 >= v2 - tolerance);
        }
        public static bool LT(double v1, double v2, double tolerance = DEFAULT_TOLERANCE)
        {
            return (v1 < v2 - tolerance);
        }
        public static bool LE(double v1, double v2, double tolerance = DEFAULT_TOLERANCE)
        {
            return (v1 < v2 + tolerance);
        }

        /// <summary>
        /// Converts radians to degree for angle
        /// </summary>
        /// <param name="angle">Angle value</param>
        /// <returns></returns>
        public static double ConvertFromRadiansToDegree(double angle)
        {
            return angle * (180.0 / Math.PI);
        }

        /// <summary>
        /// Converts degree to radians for angle
        /// </summary>
        /// <param name="angle">Angle value</param>
        /// <returns></returns>
        public static double ConvertFromDegreeToRadians(double angle)
        {
            return angle * (Math.PI / 180.0);
        }

        /// <summary>
        /// Truncates the floating part of a given value.
        /// </summary>
        /// <param name="Value">Value to parse</param>
        /// <param name="precision">Max number of precision digit</param>
        /// <returns>Truncated value</returns>
        public static float Truncate(float Value, int precision = 1)
        {
            // The cast to int drops digits toward zero rather than rounding, so 2.79 with
            // precision 1 gives 2.7 and -2.79 gives -2.7. Values above about 2.1e9 divided by
            // 10^precision overflow the int cast.
            return (float)((int)(Value * Math.Pow(10, precision)) / Math.Pow(10, precision));
        }

        /// <summary>
        /// Checks the max value of a list of floats
        /// </summary>
        /// <param name="list">List of floats</param>
        /// <returns></returns>
        public static float MaxValue(params float[] list)
        {
            // An empty list returns float.MinValue.
            float max = float.MinValue;
            for (int i = 0; i < list.Count(); i++)
            {
                max = Math.Max(list[i], max);
            }

            return max;
        }

        /// <summary>
        /// Checks the min value of a list of floats
        /// </summary>
        /// <param name="list">List of floats</param>
        /// <returns></returns>
        public static float MinValue(params float[] list)
        {
            // An empty list returns float.MaxValue.
            float min = float.MaxValue;
            for (int i = 0; i < list.Count(); i++)
            {
                min = Math.Min(list[i], min);
            }

            return min;
        }

        /// <summary>
        /// Checks the Max value for the X coordintate in a list of points
        /// </summary>
        /// <param name="points">List of points</param>
        /// <returns></returns>
        public static PointF PointWithMaxXValue(params PointF[] points)
        {
            // The search starts from the first given point, so only an empty list returns
            // (0,0). The same holds for Y in the next method.
            PointF point = points.Length > 0 ? points[0] : new PointF();
            foreach (PointF p in points)
            {
                if (point.X < p.X)
                    point = p;
            }

            return point;
        }

        /// <summary>
        /// Checks the Max value for the Y coordinate in a list of points
        /// </summary>
        /// <param name="points">List of points</param>
        /// <returns></returns>
        public static PointF PointWithMaxYValue(params PointF[] points)
        {
            PointF point = points.Length > 0 ? points[0] : new PointF();
            foreach (PointF p in points)
            {
                if (point.Y < p.Y)
                    point = p;
            }

            return point;
        }

        /// <summary>
        /// Checks the Min value for the X coordinate in a list of points
        /// </summary>
        /// <param name="points">List of points</param>
        /// <returns></returns>
        public static PointF PointWithMinXValue(params PointF[] points)
        {
            // The search starts from X = float.MaxValue, so an empty list returns a point with X
            // at float.MaxValue and Y at 0.
            PointF point = new PointF();
            point.X = float.MaxValue;
            foreach (PointF p in points)
            {
                if (point.X > p.X)
                    point = p;
            }

            return point;
        }

        /// <summary>
        /// Checks the Min value for the Y coordinate in a list of points
        /// </summary>
        /// <param name="points">List of points</param>
        /// <returns></returns>
        public static PointF PointWithMinYValue(params PointF[] points)
        {
            PointF point = new PointF();
            point.Y = float.MaxValue;
            foreach (PointF p in points)
            {
                if (point.Y > p.Y)
                    point = p;
            }

            return point;
        }
    }
}
