using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace FppUtilities
{
    public enum TEntityTypeEnum { NONE, LINE_ID, ARC_ID, CIRCLE_ID, FCIRCLE_ID, POLYLINE_ID, VERTEX_ID, BOX_ID, ATTDEF_ID, TEXT_ID }

    public enum TEntitiesListMirroring { HMIRROR, VMIRROR }

    public enum SegmentIntersectType { IT_RECTA, IT_SEGMENT, IT_SEGMENT_1, IT_SEGMENT_2 }

    /// <summary>
    /// One drawing entity read from a DXF file. A LINE runs from (X1,Y1) to (X2,Y2); an ARC runs
    /// counter-clockwise from (X1,Y1) to (X2,Y2) around (Xc,Yc) with radius R; a filled circle
    /// (FCIRCLE) has centre (Xc,Yc) and radius R; a BOX spans (X1,Y1)-(X2,Y2); a TEXT or an
    /// attribute (ATTDEF) stands at (X1,Y1), R holding a text's angle.
    /// </summary>
    public class TEntity
    {
        public TEntityTypeEnum Type;
        public double X1, Y1, X2, Y2, Xc, Yc, R;
        public string Text;
        public string Layer;
        public bool Selected;
        public int HAlign, VAlign, Colour;
        public double LineWidth;

        public TEntity Copy()
        {
            return (TEntity)MemberwiseClone();
        }

        /// <summary>Points whose extent is the entity's (an arc adds the axis points it passes).</summary>
        internal IEnumerable<PointD> Extent()
        {
            switch (Type)
            {
                case TEntityTypeEnum.FCIRCLE_ID:
                    yield return new PointD(Xc - R, Yc - R);
                    yield return new PointD(Xc + R, Yc + R);
                    break;
                case TEntityTypeEnum.ARC_ID:
                    yield return new PointD(X1, Y1);
                    yield return new PointD(X2, Y2);
                    double a1 = Angle(X1 - Xc, Y1 - Yc), a2 = Angle(X2 - Xc, Y2 - Yc);
                    double sweep = (a2 - a1 + 360) % 360;
                    for (int q = 0; q < 360; q += 90)
                        if ((q - a1 + 360) % 360 < sweep)
                            yield return new PointD(Xc + R * Math.Cos(q * Math.PI / 180), Yc + R * Math.Sin(q * Math.PI / 180));
                    break;
                case TEntityTypeEnum.TEXT_ID:
                case TEntityTypeEnum.ATTDEF_ID:
                    yield return new PointD(X1, Y1);
                    break;
                default:
                    yield return new PointD(X1, Y1);
                    yield return new PointD(X2, Y2);
                    break;
            }
        }

        internal static double Angle(double dx, double dy)
        {
            return (Math.Atan2(dy, dx) * 180 / Math.PI + 360) % 360;
        }
    }

    internal struct PointD
    {
        public double X, Y;
        public PointD(double x, double y) { X = x; Y = y; }
    }

    /// <summary>
    /// Rotation (by the angle between two systems' X axes, in degrees) and translation that
    /// bring one coordinate system onto another.
    /// </summary>
    public class ROTOTRAS
    {
        public double Angle;
        public double Dx, Dy;
        public double Ox, Oy;
    }

    /// <summary>A coordinate system: its origin and the directions of its X and Y axes.</summary>
    public class TCoordinateSystem
    {
        public double Ox, Oy, Xx, Xy, Yx, Yy;

        public TCoordinateSystem(double ox, double oy, double xx, double xy, double yx, double yy)
        {
            Ox = ox; Oy = oy; Xx = xx; Xy = xy; Yx = yx; Yy = yy;
        }

        /// <summary>
        /// The transform that carries the given system onto this one: rotation about the given
        /// system's origin by the angle between the X axes, then the move between the origins.
        /// </summary>
        public void GetRotoTras(ref ROTOTRAS rototras, TCoordinateSystem from)
        {
            rototras.Angle = TEntity.Angle(Xx, Xy) - TEntity.Angle(from.Xx, from.Xy);
            rototras.Ox = from.Ox;
            rototras.Oy = from.Oy;
            rototras.Dx = Ox - from.Ox;
            rototras.Dy = Oy - from.Oy;
        }
    }

    /// <summary>
    /// A vector from an origin (X, Y) to a vertex; also the plane distance helpers the DXF
    /// reader and the segment code use.
    /// </summary>
    public class Vector
    {
        public double X, Y;
        private double _dx, _dy;

        public void MakeVector(double x1, double y1, double x2, double y2)
        {
            X = x1; Y = y1;
            _dx = x2 - x1; _dy = y2 - y1;
        }

        /// <summary>Turns the vector about its origin, counter-clockwise, by degrees.</summary>
        public void Rotate(double degrees)
        {
            double a = degrees * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
            double dx = _dx * c - _dy * s;
            _dy = _dx * s + _dy * c;
            _dx = dx;
        }

        public void GetVertex(ref double x, ref double y)
        {
            x = X + _dx;
            y = Y + _dy;
        }

        /// <summary>Distance of two points; below the precision it counts as 0.</summary>
        public static float Distance(float x1, float y1, float x2, float y2, double precision)
        {
            return (float)DistanceIndouble(x1, y1, x2, y2, precision);
        }

        public static float Distance(PointF p1, PointF p2, double precision)
        {
            return Distance(p1.X, p1.Y, p2.X, p2.Y, precision);
        }

        public static double DistanceIndouble(double x1, double y1, double x2, double y2, double precision)
        {
            double d = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
            return d < precision ? 0 : d;
        }

        /// <summary>Whether (x, y) lies on the segment (x1,y1)-(x2,y2) within the tolerance.</summary>
        public static bool isOnSegment(double x1, double y1, double x2, double y2, double x, double y, double tolerance)
        {
            return Math.Abs(DistanceIndouble(x1, y1, x, y, 0) + DistanceIndouble(x2, y2, x, y, 0) - DistanceIndouble(x1, y1, x2, y2, 0)) <= tolerance;
        }
    }

    /// <summary>
    /// The entities of a DXF drawing, with their extent (xmin..ymax, kept up to date while adding
    /// and recomputed by GetLimits), the transforms the reports apply (mirror, rotate, move to a
    /// layer's own coordinate system) and the drawing into a rectangle of a Graphics.
    /// </summary>
    public class TentitiesList : IEnumerable<TEntity>
    {
        private readonly List<TEntity> _entities = new List<TEntity>();
        public double xmin, ymin, xmax, ymax;
        private double _scale = 1, _offX, _offY;

        public TentitiesList()
        {
            ResetLimits();
        }

        public int Count { get { return _entities.Count; } }

        public int EntitiesNumber { get { return _entities.Count; } }

        public int EnumEntities()
        {
            return _entities.Count;
        }

        public TEntity ElementAt(int index)
        {
            return _entities[index];
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return _entities.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void AddEntity(TEntityTypeEnum type, double x1, double y1, double x2, double y2, double xc, double yc, double r, string text,
                              string layer, bool selected, int hAlign, int vAlign, int colour, double xOffset = 0, double yOffset = 0, double lineWidth = 1)
        {
            AddEntity(new TEntity
            {
                Type = type, X1 = x1 + xOffset, Y1 = y1 + yOffset, X2 = x2 + xOffset, Y2 = y2 + yOffset, Xc = xc, Yc = yc, R = r,
                Text = text ?? "", Layer = layer ?? "", Selected = selected, HAlign = hAlign, VAlign = vAlign, Colour = colour, LineWidth = lineWidth
            }, false);
        }

        /// <summary>Adds the entity itself, or a copy of it.</summary>
        public void AddEntity(TEntity entity, bool copy)
        {
            TEntity e = copy ? entity.Copy() : entity;
            _entities.Add(e);
            foreach (PointD p in e.Extent())
                Extend(p);
        }

        /// <summary>A TEXT at (x, y) on the layer.</summary>
        public void CreateText(double x, double y, string text, string layer)
        {
            AddEntity(TEntityTypeEnum.TEXT_ID, x, y, 0, 0, 0, 0, 0, text, layer, false, 0, 0, 0);
        }

        /// <summary>
        /// A polyline segment: a LINE, or for a non-zero bulge (tan of a quarter of the included
        /// angle, positive counter-clockwise) the ARC it describes.
        /// </summary>
        public void Connect(double x1, double y1, double x2, double y2, double bulge, string layer)
        {
            if (bulge == 0)
            {
                AddEntity(TEntityTypeEnum.LINE_ID, x1, y1, x2, y2, 0, 0, 0, "", layer, false, 0, 0, 0);
                return;
            }
            double chord = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
            if (chord == 0)
                return;
            double theta = 4 * Math.Atan(Math.Abs(bulge));
            double r = chord / (2 * Math.Sin(theta / 2));
            double h = r * Math.Cos(theta / 2);
            double mx = (x1 + x2) / 2, my = (y1 + y2) / 2;
            double nx = -(y2 - y1) / chord, ny = (x2 - x1) / chord;
            double side = bulge > 0 ? 1 : -1;
            double xc = mx + side * h * nx, yc = my + side * h * ny;
            if (bulge > 0)
                AddEntity(TEntityTypeEnum.ARC_ID, x1, y1, x2, y2, xc, yc, r, "", layer, false, 0, 0, 0);
            else
                AddEntity(TEntityTypeEnum.ARC_ID, x2, y2, x1, y1, xc, yc, r, "", layer, false, 0, 0, 0);
        }

        /// <summary>Removes the attributes of the layer whose tag (without trailing ':') is the given one.</summary>
        public void DeleteAttributes(string layer, string tag)
        {
            _entities.RemoveAll(e => e.Type == TEntityTypeEnum.ATTDEF_ID && e.Layer == layer && e.Text.TrimEnd(':') == tag);
        }

        public void DeleteEntity(TEntity entity)
        {
            _entities.Remove(entity);
        }

        /// <summary>Removes every entity.</summary>
        public void Clear()
        {
            _entities.Clear();
            ResetLimits();
        }

        /// <summary>Removes the drawing entities and keeps the attribute definitions.</summary>
        public void ClearEntities()
        {
            _entities.RemoveAll(e => e.Type != TEntityTypeEnum.ATTDEF_ID);
            GetLimits();
        }

        /// <summary>Adds copies (or the entities themselves) of the given layer, or of all for null, to target.</summary>
        public void AppendTo(ref TentitiesList target, string layer, bool copy)
        {
            foreach (TEntity e in _entities.ToList())
                if (layer == null || e.Layer == layer)
                    target.AddEntity(e, copy);
        }

        public void GetLimits()
        {
            ResetLimits();
            foreach (TEntity e in _entities)
                foreach (PointD p in e.Extent())
                    Extend(p);
        }

        public void Mirror(TEntitiesListMirroring mirroring)
        {
            bool h = mirroring == TEntitiesListMirroring.HMIRROR;
            foreach (TEntity e in _entities)
            {
                if (h) { e.X1 = -e.X1; e.X2 = -e.X2; e.Xc = -e.Xc; }
                else { e.Y1 = -e.Y1; e.Y2 = -e.Y2; e.Yc = -e.Yc; }
                // A mirrored arc runs the other way round: swap its ends to keep it counter-clockwise.
                if (e.Type == TEntityTypeEnum.ARC_ID)
                    Swap(e);
            }
            GetLimits();
        }

        /// <summary>Turns the drawing counter-clockwise about the origin, by degrees.</summary>
        public void Rotate(double degrees)
        {
            foreach (TEntity e in _entities)
                Rotate(e, degrees, 0, 0);
            GetLimits();
        }

        /// <summary>
        /// The layer's own coordinate system: origin at the lower left corner of the layer's
        /// extent, axes along the drawing's. False when the layer has no entities.
        /// </summary>
        public bool GetLocalCoordinateSystem(ref TCoordinateSystem cs, string layer)
        {
            List<PointD> points = _entities.Where(e => e.Layer == layer).SelectMany(e => e.Extent()).ToList();
            if (points.Count == 0)
                return false;
            cs = new TCoordinateSystem(points.Min(p => p.X), points.Min(p => p.Y), 1, 0, 0, 1);
            return true;
        }

        /// <summary>Applies the roto-translation to the entities of the layer.</summary>
        public void OrientAndMove(ROTOTRAS rototras, string layer)
        {
            foreach (TEntity e in _entities.Where(x => x.Layer == layer))
            {
                Rotate(e, rototras.Angle, rototras.Ox, rototras.Oy);
                e.X1 += rototras.Dx; e.X2 += rototras.Dx; e.Xc += rototras.Dx;
                e.Y1 += rototras.Dy; e.Y2 += rototras.Dy; e.Yc += rototras.Dy;
            }
            GetLimits();
        }

        /// <summary>
        /// Scale and offset that fit the extent into the rectangle (at the given percentage of
        /// it), centred, with the Y axis pointing up.
        /// </summary>
        public void AutoScale(Rectangle rect, int percent)
        {
            double w = Math.Max(xmax - xmin, 1e-6), h = Math.Max(ymax - ymin, 1e-6);
            if (xmax < xmin) { w = h = 1; }
            _scale = Math.Min(rect.Width / w, rect.Height / h) * percent / 100.0;
            _offX = rect.X + (rect.Width - w * _scale) / 2 - (xmax < xmin ? 0 : xmin) * _scale;
            _offY = rect.Y + (rect.Height + h * _scale) / 2 + (xmax < xmin ? 0 : ymin) * _scale;
        }

        /// <summary>
        /// Draws the entities with the last AutoScale; texts are fontHeight drawing units high.
        /// A penWidth above 0 replaces the entities' own line widths; gray draws all in gray.
        /// </summary>
        public void Draw(ref Graphics graphics, int x, int y, int width, int height, double fontHeight, float penWidth = 0, bool gray = false)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (TEntity e in _entities)
            {
                Color color = gray ? Color.Gray : AciColor(e.Colour);
                using (Pen pen = new Pen(color, penWidth > 0 ? penWidth : (float)Math.Max(1, e.LineWidth)))
                using (Brush brush = new SolidBrush(color))
                {
                    switch (e.Type)
                    {
                        case TEntityTypeEnum.LINE_ID:
                            graphics.DrawLine(pen, Px(e.X1), Py(e.Y1), Px(e.X2), Py(e.Y2));
                            break;
                        case TEntityTypeEnum.ARC_ID:
                            float r = (float)(e.R * _scale);
                            if (r < 0.5f)
                                break;
                            double a1 = TEntity.Angle(e.X1 - e.Xc, e.Y1 - e.Yc), a2 = TEntity.Angle(e.X2 - e.Xc, e.Y2 - e.Yc);
                            double sweep = (a2 - a1 + 360) % 360;
                            // Screen Y points down: a counter-clockwise arc is drawn with negative angles.
                            graphics.DrawArc(pen, Px(e.Xc) - r, Py(e.Yc) - r, 2 * r, 2 * r, (float)-a1, (float)-(sweep == 0 ? 360 : sweep));
                            break;
                        case TEntityTypeEnum.FCIRCLE_ID:
                            float rc = (float)(e.R * _scale);
                            graphics.FillEllipse(brush, Px(e.Xc) - rc, Py(e.Yc) - rc, 2 * rc, 2 * rc);
                            break;
                        case TEntityTypeEnum.BOX_ID:
                            graphics.FillRectangle(brush, Px(Math.Min(e.X1, e.X2)), Py(Math.Max(e.Y1, e.Y2)),
                                                   (float)(Math.Abs(e.X2 - e.X1) * _scale), (float)(Math.Abs(e.Y2 - e.Y1) * _scale));
                            break;
                        case TEntityTypeEnum.TEXT_ID:
                        case TEntityTypeEnum.ATTDEF_ID:
                            float size = (float)Math.Max(1, fontHeight * _scale);
                            using (Font font = new Font(FontFamily.GenericSansSerif, size, GraphicsUnit.Pixel))
                            {
                                GraphicsState state = graphics.Save();
                                graphics.TranslateTransform(Px(e.X1), Py(e.Y1));
                                if (e.Type == TEntityTypeEnum.TEXT_ID && e.R != 0)
                                    graphics.RotateTransform((float)-e.R);
                                graphics.DrawString(e.Text, font, brush, 0, -size);
                                graphics.Restore(state);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>A bitmap of the given size, white, with the drawing fitted into it.</summary>
        public Image CreateImage(int width, int height)
        {
            Bitmap bmp = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(Color.White);
            AutoScale(new Rectangle(0, 0, width, height), 100);
            Draw(ref g, 0, 0, width, height, 2.0);
            g.Dispose();
            return bmp;
        }

        private float Px(double x) { return (float)(_offX + x * _scale); }
        private float Py(double y) { return (float)(_offY - y * _scale); }

        private void ResetLimits()
        {
            xmin = ymin = double.MaxValue;
            xmax = ymax = double.MinValue;
        }

        private void Extend(PointD p)
        {
            xmin = Math.Min(xmin, p.X); ymin = Math.Min(ymin, p.Y);
            xmax = Math.Max(xmax, p.X); ymax = Math.Max(ymax, p.Y);
        }

        private static void Swap(TEntity e)
        {
            double t = e.X1; e.X1 = e.X2; e.X2 = t;
            t = e.Y1; e.Y1 = e.Y2; e.Y2 = t;
        }

        private static void Rotate(TEntity e, double degrees, double ox, double oy)
        {
            double a = degrees * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
            void Turn(ref double px, ref double py)
            {
                double dx = px - ox, dy = py - oy;
                px = ox + dx * c - dy * s;
                py = oy + dx * s + dy * c;
            }
            Turn(ref e.X1, ref e.Y1);
            Turn(ref e.X2, ref e.Y2);
            Turn(ref e.Xc, ref e.Yc);
            if (e.Type == TEntityTypeEnum.TEXT_ID)
                e.R += degrees;
        }

        /// <summary>The AutoCAD colour index: the seven standard colours, black for the rest.</summary>
        private static Color AciColor(int index)
        {
            switch (index)
            {
                case 1: return Color.Red;
                case 2: return Color.Yellow;
                case 3: return Color.Green;
                case 4: return Color.Cyan;
                case 5: return Color.Blue;
                case 6: return Color.Magenta;
                case 8: return Color.Gray;
                default: return Color.Black;
            }
        }
    }
}
