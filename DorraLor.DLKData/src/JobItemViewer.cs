/*
 * Draws a job production item as a 2D shape and lets the user select its elements by clicking.
 * SetDataSource turns the points of every component into one GraphicsPath and places a marker
 * between components. OnPaint and OnMouseClick walk that path with a GraphicsPathIterator and pair
 * the n-th marker-delimited subpath with the n-th entry of GetComponents(). Zoom, Translate and
 * Center change the stored path coordinates cumulatively, so they only take effect after
 * SetDataSource. The selected elements live in one collection that SetElementsSelected replaces
 * and announces through ElementsSelectionChanged, and painting reads it to pick the fill brush.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DorraLor.DLKData;

namespace DorraLor.DLKData
{
    public partial class JobItemViewer : Panel
    {
        #region Eventi pubblici

        /// <summary>
        /// Raised after every replacement of the selection, by a click or by Select, even when the
        /// new selection equals the old one. It is not raised when SetDataSource clears the
        /// selection.
        /// </summary>
        public event EventHandler ElementsSelectionChanged;

        #endregion

        #region Properietà pubbliche

        [Browsable(false)]
        public IJobProductionItem Item
        {
            // The item last passed to SetDataSource. It is null after the viewer is cleared or
            // after a load fails.
            get { return _jobItem; }
        }

        [Browsable(false)]
        public JobItemElementCollection Elements
        {
            // Returns the live selection collection, not a copy, so it reflects later clicks,
            // Select calls and data source changes.
            get { return _jobItemElementsSelected; }
        }

        private Pen _defPen = Pens.Black;
        [Browsable(false)]
        public Pen DefPen
        {
            get { return _defPen; }
            set
            {
                // A null value is ignored, so the pens passed to DrawPath in OnPaint are never
                // null.
                if (value != null)
                    _defPen = value;
            }
        }

        private Pen _fittingDashPen = Pens.Black;
        [Browsable(false)]
        public Pen FittingDashPen
        {
            get { return _fittingDashPen; }
            set
            {
                if (value != null)
                    _fittingDashPen = value;
            }
        }

        private Pen _fittingLinePen = Pens.Black;
        [Browsable(false)]
        public Pen FittingLinePen
        {
            get { return _fittingLinePen; }
            set
            {
                if (value != null)
                    _fittingLinePen = value;
            }
        }

        private Brush _defBrush = Brushes.Transparent;
        [Browsable(false)]
        public Brush DefBrush
        {
            get { return _defBrush; }
            // Brushes may be set to null. OnPaint then skips the fill for that case and still
            // draws the outline.
            set { _defBrush = value; }
        }

        /// <summary>
        /// Fills any non-fitting component whose codes match the current selection, and takes
        /// precedence over the type-specific brushes.
        /// </summary>
        private Brush _selBrush = Brushes.Transparent;
        [Browsable(false)]
        public Brush SelBrush
        {
            get { return _selBrush; }
            set { _selBrush = value; }
        }

        private Brush _pieceBrush = Brushes.Transparent;
        [Browsable(false)]
        public Brush PieceBrush
        {
            get { return _pieceBrush; }
            set { _pieceBrush = value; }
        }

        private Brush _glassBrush = Brushes.Transparent;
        [Browsable(false)]
        public Brush GlassBrush
        {
            get { return _glassBrush; }
            set { _glassBrush = value; }
        }

        private Brush _panelBrush = Brushes.Transparent;
        [Browsable(false)]
        public Brush PanelBrush
        {
            get { return _panelBrush; }
            set { _panelBrush = value; }
        }
        #endregion

        #region Campi privati

        private IJobProductionItem _jobItem;
        /// <summary>
        /// Holds every component in control coordinates after any Zoom, Translate or Center.
        /// SetDataSource sets or clears it together with _jobItem.
        /// </summary>
        private GraphicsPath _path;
        private readonly JobItemElementCollection _jobItemElementsSelected = new JobItemElementCollection();

        #endregion

        #region Costruttori

        public JobItemViewer()
        {
            InitializeComponent();
            // Double buffering avoids flicker from the Refresh calls that follow zooming, panning
            // and selection.
            DoubleBuffered = true;
        }

        #endregion

        #region Metodi privati

        /// <summary>
        /// Replaces the selection with the non-null elements given and raises
        /// ElementsSelectionChanged. It does not repaint, so callers must Refresh.
        /// </summary>
        private void SetElementsSelected(IEnumerable<IJobItemElement> jobItemElements)
        {
            _jobItemElementsSelected.Items.Clear();
            _jobItemElementsSelected.Items.TrimExcess();
            foreach (var jobItemElement in jobItemElements)
            {
                if (jobItemElement != null)
                {
                    _jobItemElementsSelected.Items.Add(jobItemElement);
                }
            }
            if (ElementsSelectionChanged != null)
            {
                ElementsSelectionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Wraps one element in an array. A null element gives an empty selection because nulls are
        /// skipped.
        /// </summary>
        private void SetElementsSelected(IJobItemElement jobItemElement)
        {
            SetElementsSelected(new[] { jobItemElement });
        }

        #endregion

        #region Metodi pubblici

        /// <summary>
        /// Rebuilds the drawing from scratch and empties the selection. Any earlier Zoom, Translate
        /// or Center is lost, so call Center again afterwards.
        /// </summary>
        public void SetDataSource(IJobProductionItem jobItem, bool refresh)
        {
            try
            {
                // A null item clears the viewer: the path is disposed, the item is forgotten and
                // the selection is emptied.
                if (jobItem == null)
                {
                    if (_path != null)
                    {
                        _path.Reset();
                        _path.Dispose();
                        _path = null;
                    }
                    _jobItem = null;
                    _jobItemElementsSelected.Items.Clear();
                    _jobItemElementsSelected.Items.TrimExcess();
                }
                else
                {
                    _jobItem = jobItem;
                    _path = new GraphicsPath();
                    _jobItemElementsSelected.Items.Clear();
                    _jobItemElementsSelected.Items.TrimExcess();
                    // Tracks the largest Y seen, starting at 0, so the flipped drawing can be
                    // shifted back into positive coordinates.
                    var height = 0d;
                    foreach (var component in _jobItem.GetComponents())
                    {
                        // A marker placed before each component's figure lets the iterators in
                        // OnPaint and OnMouseClick step through the path one component at a time,
                        // in GetComponents() order.
                        _path.SetMarkers();
                        var points = component.Points;
                        // Crea un aray temporaneo
                        var pathPoints = new PointF[points.Count];
                        var index = 0;
                        foreach (var cPoint in points)
                        {
                            height = Math.Max(height, cPoint.Y);
                            pathPoints[index].X = (float)cPoint.X;
                            // Y is negated because screen Y grows downward. For example, a point
                            // at Y=500 becomes -500.
                            pathPoints[index].Y = (float)-cPoint.Y;
                            index++;
                        }
                        if (component.Type == JobType.FittingDash || component.Type == JobType.FittingLine)
                        {
                            if (pathPoints.Length >= 2)
                            {
                                var gp = new GraphicsPath();
                                // Points are taken in pairs as separate segments. With 5 points,
                                // segments 0-1 and 2-3 are added and point 4 is unused.
                                for (var i = 1; i < pathPoints.Length; i += 2)
                                {
                                    gp.StartFigure();
                                    gp.AddLine(pathPoints[i - 1], pathPoints[i]);
                                }
                                // Passing connect=false keeps the segments from joining the
                                // previous figure.
                                _path.AddPath(gp, false);
                            }
                        }
                        else
                        {
                            // A polygon needs at least three points; shorter outlines add an
                            // open figure so the component keeps its own marker.
                            if (pathPoints.Length > 2)
                            {
                                _path.AddPolygon(pathPoints);
                            }
                            else if (pathPoints.Length > 0)
                            {
                                _path.AddLines(pathPoints);
                            }
                        }
                    }
                    // Shifting by the largest Y moves the highest point to y=0. For example, Y
                    // values from 0 to 500 flip to -500..0 and then become 0..500. If every Y is
                    // negative, height stays 0 and nothing moves.
                    var matrix = new Matrix();
                    matrix.Translate(0, (float)height);
                    _path.Transform(matrix);
                }
                if (refresh)
                {
                    Refresh();
                }
            }
            catch
            {
                // On any failure the viewer returns to the empty state before the exception is
                // rethrown.
                if (_path != null)
                {
                    _path.Reset();
                    _path.Dispose();
                    _path = null;
                }
                _jobItem = null;
                _jobItemElementsSelected.Items.Clear();
                _jobItemElementsSelected.Items.TrimExcess();
                throw;
            }
        }

        public void SetDataSource(IJobProductionItem jobItem)
        {
            SetDataSource(jobItem, false);
        }

        /// <summary>
        /// Gives the bounds in current path coordinates, including every Zoom and Translate so far.
        /// Returns an empty rectangle when nothing is loaded.
        /// </summary>
        public RectangleF GetBounds()
        {
            return _path == null ? new RectangleF() : _path.GetBounds();
        }

        /// <summary>
        /// Moves the stored path itself, so offsets add up across calls. Does nothing when no item
        /// is loaded.
        /// </summary>
        public void Translate(float offsetX, float offsetY, bool refresh)
        {
            if (_path != null)
            {
                var matrix = new Matrix();
                matrix.Translate(offsetX, offsetY);
                _path.Transform(matrix);
                if (refresh)
                {
                    Refresh();
                }
            }
        }

        public void Translate(float offsetX, float offsetY)
        {
            Translate(offsetX, offsetY, false);
        }

        /// <summary>
        /// Scales about the origin, not the drawing's centre, so existing offsets scale too. For
        /// example, (10,20) with factor 2 becomes (20,40). Use Translate afterwards to reposition.
        /// </summary>
        public void Zoom(float factor, bool refresh)
        {
            if (_path != null)
            {
                var matrix = new Matrix();
                matrix.Scale(factor, factor);
                _path.Transform(matrix);
                if (refresh)
                {
                    Refresh();
                }
            }
        }

        public void Zoom(float factor)
        {
            Zoom(factor, false);
        }

        /// <summary>
        /// Fits the drawing into the client area minus a margin, keeps its aspect ratio and centres
        /// it.
        /// </summary>
        public void Center(double scaleFactor, bool refresh)
        {
            // scaleFactor is the margin on each side, as a fraction of the client width and
            // height.
            if ((scaleFactor < 0) || (scaleFactor > 1))
            {
                throw new ArgumentOutOfRangeException("scaleFactor", "The scale factor value must be between 0.0 and 1.0");
            }
            if (_path != null)
            {
                var area = ClientRectangle;
                var pathBounds = _path.GetBounds();
                // Example: a 400x300 client with factor 0.1 gives offsets 40 and 30. Inflate then
                // shrinks each side, leaving an area at (40,30) of size 320x240.
                var offsetX = (int)(area.Width * scaleFactor);
                var offsetY = (int)(area.Height * scaleFactor);
                area.Inflate(-offsetX, -offsetY);
                var scaleX = area.Width / pathBounds.Width;
                var scaleY = area.Height / pathBounds.Height;
                // The smaller ratio keeps the whole drawing inside the area. For example, an
                // 800x400 path gives ratios 0.4 and 0.6, so it is scaled by 0.4 to 320x160.
                var scale = Math.Min(scaleX, scaleY);
                Zoom(scale);
                pathBounds = _path.GetBounds();
                // Bounds are read again after zooming. With the numbers above, y is (240-160)/2 +
                // 30 = 70 minus the bounds' top. A dimension that still exceeds the area aligns to
                // the area's edge instead.
                var x = Math.Max((area.Width - pathBounds.Width) / 2, 0) + area.X - pathBounds.X;
                var y = Math.Max((area.Height - pathBounds.Height) / 2, 0) + area.Y - pathBounds.Y;
                // Zoom and Translate run without repainting, so only one Refresh happens below.
                Translate(x, y);
                if (refresh)
                {
                    Refresh();
                }
            }
        }

        public void Center(double scaleFactor)
        {
            Center(scaleFactor, false);
        }

        /// <summary>
        /// Paints in two passes: filled and outlined shapes first, then fittings over them.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if ((_path != null) && (_jobItem != null))
            {
                var g = e.Graphics;
                var gi = new GraphicsPathIterator(_path);
                var subpath = new GraphicsPath();
                var components = _jobItem.GetComponents();
                // The loop stops when either the components or the markers run out, because the
                // two are paired by position.
                for (var i = 0; (i < components.Count) && (gi.NextMarker(subpath) > 0); i++)
                {
                    if (components[i].Type != JobType.FittingDash && components[i].Type != JobType.FittingLine)
                    {
                        var subpathClone = (GraphicsPath)subpath.Clone();
                        // Selection wins over the type brushes. ContainsCode is checked against
                        // the whole selected collection.
                        if (components[i].ContainsCode(_jobItemElementsSelected))
                        {
                            if (_selBrush != null)
                            {
                                g.FillPath(_selBrush, subpathClone);
                            }
                        }
                        else if (components[i].Type == JobType.Glass)
                        {
                            if (_glassBrush != null)
                            {
                                g.FillPath(_glassBrush, subpathClone);
                            }
                        }
                        else if (components[i].Type == JobType.Panel)
                        {
                            if (_panelBrush != null)
                            {
                                g.FillPath(_panelBrush, subpathClone);
                            }
                        }
                        else if (components[i].Type == JobType.Piece)
                        {
                            if (_pieceBrush != null)
                            {
                                g.FillPath(_pieceBrush, subpathClone);
                            }
                        }
                        else
                        if (_defBrush != null)
                        {
                            g.FillPath(_defBrush, subpathClone);
                        }
                        // Every non-fitting component gets a DefPen outline, whether or not it was
                        // filled.
                        g.DrawPath(_defPen, subpathClone);
                    }
                }
                // Rewind restarts the iterator for the second pass. Drawing fittings after all
                // fills keeps later fills from covering them.
                gi.Rewind();
                for (var i = 0; (i < components.Count) && (gi.NextMarker(subpath) > 0); i++)
                {
                    if (components[i].Type == JobType.FittingDash)
                    {
                        g.DrawPath(_fittingDashPen, (GraphicsPath)subpath.Clone());
                    }
                    else if (components[i].Type == JobType.FittingLine)
                    {
                        g.DrawPath(_fittingLinePen, (GraphicsPath)subpath.Clone());
                    }
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (_path != null)
                {
                    var gi = new GraphicsPathIterator(_path);
                    var subpath = new GraphicsPath();
                    var components = _jobItem.GetComponents();
                    var jobItemElements = new List<IJobItemElement>();
                    for (var i = 0; (i < components.Count) && (gi.NextMarker(subpath) > 0); i++)
                    {
                        // Fittings are never hit-tested. IsVisible tests the filled interior in
                        // the same control coordinates as the mouse, which is why the path is
                        // stored already transformed.
                        if (!(components[i].Type == JobType.FittingDash || components[i].Type == JobType.FittingLine) && subpath.IsVisible(e.X, e.Y))
                        {
                            IJobItemElement element = null;
                            // Each code of the hit component is resolved through FindElement.
                            // Codes that find nothing, or find a null element, add nothing.
                            foreach (var cCode in components[i].Codes)
                            {
                                element = null;

                                if (_jobItem.FindElement(cCode, out element) && element != null)
                                {
                                    jobItemElements.Add(element);
                                }
                            }
                            // Only the first hit component in GetComponents() order is used, even
                            // where shapes overlap.
                            break;
                        }
                    }

                    // A click on empty space sets an empty selection and still raises
                    // ElementsSelectionChanged.
                    SetElementsSelected(jobItemElements);
                    Refresh();
                }
            }
            else
            {
                // Left clicks never reach the base method, so the MouseClick event fires only for
                // other buttons.
                base.OnMouseClick(e);
            }
        }

        /// <summary>
        /// Replaces the selection with a single element, or with none when null. Repaints only when
        /// refresh is true.
        /// </summary>
        public void Select(IJobItemElement jobItemElement, bool refresh)
        {
            SetElementsSelected(jobItemElement);
            if (refresh)
            {
                Refresh();
            }
        }

        public void Select(IJobItemElement jobItemElement)
        {
            Select(jobItemElement, false);
        }

        #endregion
    }
}
