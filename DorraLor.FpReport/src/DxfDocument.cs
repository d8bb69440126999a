/*
 * Converts DXF drawing files into TentitiesList entity collections and renders those collections,
 * either into an Image or straight onto a Graphics surface. ReadDXFProfile and ReadDXF read the
 * text file from its ENTITIES line onward as group-code/value line pairs. A '0' code closes the
 * current entity and an entity name line starts the next one. Results are appended to the shared
 * EL field, which is not cleared first. ReadDXFProfile also keeps colours, adds BOX and FCIRCLE
 * extras, filters and renames layers, and can move the result into a local coordinate system. The
 * drawing methods take a list from DXFCache or from the caller, mirror and rotate it, recompute
 * its limits, then scale and draw it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using C1.C1Preview;

namespace FppUtilities
{
    public partial class DxfDocument
    {
        // Constants
        const string LINE_TAG = "LINE";
        /// <summary>
        /// Entity and section names are compared with whole trimmed lines. Inside the entities
        /// part, any line equal to one of these names switches the reader state, whatever line came
        /// before it.
        /// </summary>
        const string ARC_TAG = "ARC";
        const string CIRCLE_TAG = "CIRCLE";
        const string POLYLINE_TAG = "POLYLINE";
        const string VERTEX_TAG = "VERTEX";
        const string SEQEND_TAG = "SEQEND";
        const string SECTION_TAG = "SECTION";
        const string ENTITIES_TAG = "ENTITIES";
        const string ENDSEC_TAG = "ENDSEC";
        const string EOF_TAG = "EOF";
        const string ATTDEF_TAG = "ATTDEF";
        const string TEXT_TAG = "TEXT";
        const string BLOCKS_TAG = "BLOCKS";
        const string BLOCK_TAG = "BLOCK";
        const string ENDBLK_TAG = "ENDBLK";
        const string INSERT_TAG = "INSERT";

        /// <summary>
        /// These numbers match the DXF horizontal justification values that follow group code 72.
        /// </summary>
        const int THA_LEFT = 0;
        const int THA_CENTER = 1;
        const int THA_RIGHT = 2;
        const int THA_FIT = 5;

        /// <summary>
        /// These numbers match the DXF vertical justification values that follow group code 73.
        /// </summary>
        const int TVA_BASELINE = 0;
        const int TVA_BOTTOM = 1;
        const int TVA_MIDDLE = 2;
        const int TVA_TOP = 3;

        /// <summary>
        /// DXF group codes as they appear on the code line of each pair. Several share a value: 40
        /// is both radius and text height, 0 is both END_ID and START_ID, 70 is both flag and block
        /// type, and "2" serves three names. What a code means therefore depends on the entity
        /// being read.
        /// </summary>
        const string X1_ID = "10";
        const string Y1_ID = "20";
        const string Z1_ID = "30";
        const string X2_ID = "11";
        const string Y2_ID = "21";
        const string Z2_ID = "31";
        const string R_ID = "40";
        const string A1_ID = "50";
        const string A2_ID = "51";
        const string B_ID = "42";
        const string FLAG_ID = "70";
        const string END_ID = "0";
        const string LAYER_ID = "8";
        const string START_ID = "0";
        const string ENTITIES_ID = "2";
        const string START_ENTITIES_ID = "66";
        const string ATTDEF_TAG_ID = "2";
        const string ATTDEF_PROMPT_ID = "3";
        const string ATTDEF_VALUE_ID = "1";
        const string TEXT_VALUE_ID = "1";
        const string ATTDEF_TEXT_HEIGHT_ID = "40";
        const string TEXT_HEIGHT_ID = "40";
        const string ATTDEF_FLAG_ID = "70";
        const string TEXT_H_ALIGNMENT_ID = "72";
        const string TEXT_V_ALIGNMENT_ID = "73";
        const string BLOCK_NAME_ID = "2";
        const string BLOCK_TYPE_ID = "70";
        /// <summary>
        /// Z component of the extrusion direction. The readers multiply arc X coordinates by this
        /// value and use its sign to swap arc ends.
        /// </summary>
        const string Z_EXTRUSION_DIR_ID = "230";
        /// <summary>
        /// ReadDXFProfile parses the value that follows code 6 as an integer into its colour
        /// variable. The value that follows code 62 is only read past, in both readers.
        /// </summary>
        const string LINE_TYPE_NAME_ID = "6";
        const string COLOUR_NUMBER_ID = "62";
        /// <summary>
        /// Tolerance passed to Vector.Distance and MathUtility.Equal. Separate fixed thresholds
        /// (0.02 for lines, 0.1 and a ratio of 1000 for arcs) decide which geometry is kept.
        /// </summary>
        const double PRECISION = 0.01;

        /// <summary>
        /// Path read by ReadDXF. Load and Save both overwrite it before doing their work.
        /// </summary>
        public string filename;
        /// <summary>
        /// Entity list that the readers append to and that ReadDXFProfile filters. Nothing clears
        /// it before a read, so reading twice into the same DxfDocument accumulates entities from
        /// both files.
        /// </summary>
        public TentitiesList EL;

        // Methods

        public DxfDocument()
        {
            // Starts with an empty name and a fresh list, so EL is non-null before the first read.
            filename = "";
            EL = new TentitiesList();
        }

        public void Load(string dxffilename)
        {
            // ReadDXF takes its path from the filename field, so the field must be set before the
            // call. A missing file makes the StreamReader constructor inside ReadDXF throw out of
            // Load.
            filename = dxffilename;
            ReadDXF();
        }

        public void Save(string dxffilname)
        {
            filename = dxffilname;
            WriteDXF();
        }

        public Image CreateImageFromFile(string dxfFile, Size size, bool orientation, bool leftRight, bool upDown, double rotate, string LayerFilters = null)
        {
            // Unpacks the Size into width and height for the overload below.
            return this.CreateImageFromFile(dxfFile, size.Width, size.Height, orientation, leftRight, upDown, rotate, LayerFilters);
        }

        public Image CreateImageFromFile(string dxfFile, int width, int height, bool orientation, bool leftRight, bool upDown, double rotate, string LayerFilters = null)
        {
            // Forwards to DrawDXFProfile with x and y set to 0, passing LayerFilters on as its
            // LayerNames argument.
            return this.DrawDXFProfile(0, 0, width, height, dxfFile, orientation, leftRight, upDown, rotate, LayerFilters);
        }

        public Image DrawDXFProfile(int x, int y, int width, int height, string dxfFile, bool orientation, bool leftRight, bool upDown, double rotate, string LayerNames = null)
        {
            // The cache is queried before the file name is checked, so a null or empty name still
            // gets, and renders, whatever list GetDXFObject returns for it.
            TentitiesList global = DXFCache.GetDXFObject(dxfFile, orientation, LayerNames);
            
            if (dxfFile == "" || dxfFile == null)
            {
                // With no file name the list is rendered exactly as returned: no mirroring,
                // rotation or limit recalculation.
                return global.CreateImage(width, height);
            }

            // Mirroring and rotation are performed each time after cache read
            if (leftRight)
            {
                // Transforms run in a fixed order: horizontal mirror, then vertical mirror, then
                // rotation.
                global.Mirror(TEntitiesListMirroring.HMIRROR);
            }

            if (upDown)
            {
                global.Mirror(TEntitiesListMirroring.VMIRROR);
            }

            // Only a positive angle rotates. Zero and negative values leave the geometry
            // unrotated.
            if (rotate > 0)
            {
                global.Rotate(rotate);
            }
            // Limits are recomputed after the transforms, so the limits held by the list match the
            // mirrored and rotated geometry when CreateImage runs.
            global.GetLimits();
            return global.CreateImage(width, height);
        }

        public void DrawDXFProfileDirectlyFromCache(Graphics graphics, TentitiesList global, int x, int y, int width, int height, bool orientation, bool leftRight, bool upDown, double rotate, string LayerNames = null, double altezzaFont = 2.0, bool debug = false)
        {
            // Width and height arrive in document units and are turned into device pixels. Each is
            // converted to the Display unit type and multiplied by the device DPI. For example, a
            // width that converts to 2.0 at a DpiX of 96 gives nExtentX 192.
            double DpiX = graphics.DpiX;
            double DpiY = graphics.DpiY;
            Unit u = new Unit((double)width, UnitTypeEnum.Document);
            Unit u1 = new Unit((double)height, UnitTypeEnum.Document);

            // The converted value is cast to float before the multiplication, so the extent
            // carries only float precision before it is truncated to int below.
            double nExtentX = (float)u.ConvertUnit(UnitTypeEnum.Display) * DpiX;
            double nExtentY = (float)u1.ConvertUnit(UnitTypeEnum.Display) * DpiY;

            // A frame is drawn first, so the drawing lands on top of it. In debug mode it is a
            // 2-pixel red rectangle; otherwise it is a 1-pixel white one over the same area.
            if(debug)
            {
                graphics.DrawRectangle(new Pen(Color.Red, 2f), new Rectangle(x, y, (int)nExtentX, (int)nExtentY));
            }
            else
            {
                graphics.DrawRectangle(new Pen(Color.White, 1f), new Rectangle(x, y, (int)nExtentX, (int)nExtentY));
            }

            // From here on, width and height hold the pixel extents. AutoScale and Draw receive
            // these, not the document-unit values passed in.
            width = (int)nExtentX;
            height = (int)nExtentY;

            // Mirror and Rotate are called on the caller's list and their results are not used, so
            // any transform stays on that instance after this method returns.
            if (leftRight)
            {
                global.Mirror(TEntitiesListMirroring.HMIRROR);
            }

            if (upDown)
            {
                global.Mirror(TEntitiesListMirroring.VMIRROR);
            }

            if (rotate > 0)
            {
                global.Rotate(rotate);
            }
            // GetLimits must follow the transforms so that AutoScale sees the bounding box of the
            // geometry as it will be drawn.
            global.GetLimits();
            
            // AutoScale gets the pixel rectangle at x, y and the value 100. Draw then gets the
            // same position and size plus the font height altezzaFont.
            global.AutoScale(new Rectangle(x, y, width, height), 100);
            global.Draw(ref graphics, x, y, width, height, altezzaFont);
        }

        public void DrawDXFProfileDirectly(Graphics graphics, int x, int y, int width, int height, string dxfFile, bool orientation, bool leftRight, bool upDown, double rotate, string LayerNames = null, double altezzaFont = 2.0, bool debug = false)
        {
            double DpiX = graphics.DpiX;
            double DpiY = graphics.DpiY;
            Unit u = new Unit((double)width, UnitTypeEnum.Document);
            Unit u1 = new Unit((double)height, UnitTypeEnum.Document);

            double nExtentX = (float)u.ConvertUnit(UnitTypeEnum.Display) * DpiX;
            double nExtentY = (float)u1.ConvertUnit(UnitTypeEnum.Display) * DpiY;

            if (debug)
            {
                graphics.DrawRectangle(new Pen(Color.Red, 2f), new Rectangle(x, y, (int)nExtentX, (int)nExtentY));
            }
            else
            {
                graphics.DrawRectangle(new Pen(Color.White, 1f), new Rectangle(x, y, (int)nExtentX, (int)nExtentY));
            }

            // The list is fetched only after the frame has been drawn. orientation and LayerNames
            // are used only as arguments to this cache lookup.
            TentitiesList global = DXFCache.GetDXFObject(dxfFile, orientation, LayerNames);

            // Pixel extents replace the document-unit width and height, as in
            // DrawDXFProfileDirectlyFromCache.
            width = (int)nExtentX;
            height = (int)nExtentY;

            // An empty or null name draws the cached list directly. Mirrors, rotation, GetLimits
            // and AutoScale are all skipped.
            if (dxfFile == "" || dxfFile == null)
            {
                global.Draw(ref graphics, x, y, width, height, altezzaFont);
                return;
            }

            if (leftRight)
            {
                global.Mirror(TEntitiesListMirroring.HMIRROR);
            }

            if (upDown)
            {
                global.Mirror(TEntitiesListMirroring.VMIRROR);
            }

            if (rotate > 0)
            {
                global.Rotate(rotate);
            }
            // Same sequence as DrawDXFProfileDirectlyFromCache once the list has been obtained:
            // mirrors, positive rotation, limits, scaling, then drawing.
            global.GetLimits();

            global.AutoScale(new Rectangle(x, y, width, height), 100);
            global.Draw(ref graphics, x, y, width, height, altezzaFont);
        }

        /// <summary>
        /// Parses a DXF file into EL. It returns 0, or -1 when the name is null or empty or when no
        /// entity was read. A file cut off in the middle still returns 0 if some entities were
        /// read. The remaining parameters drive prefix filtering of layers, renaming of layers and
        /// an optional move into a local coordinate system after reading.
        /// </summary>
        public int ReadDXFProfile(string FileName = "", bool isCripted = false, string ForceLayerName = "", string LayerFilter = "", bool ApplyCS = false)
        {
            // err stays 1 until the file is opened. A value line missing at end of file sets it
            // back to 1. That stops any further entity emission, and it later skips GetLimits and
            // the coordinate-system step.
            int err = 1;
            int result = 0;
            // Number of vertices read for the current polyline. 0 marks the first vertex, whose
            // point is kept for closing.
            int nVertex = 0;
            int l = 0;
            // c becomes 1 when a '0' code line is read, which marks the current entity as
            // complete. l counts numeric values read plus '0' codes; VERTEX emission uses it.
            int c = 0;
            // Flag value from code 70 in the polyline header. Only the exact value 1 makes SEQEND
            // close the polyline.
            int s = 0;
            int ha = 0;
            int va = 0;
            // Colour taken from the value after code 6. Only the value 123 changes behaviour: it
            // adds BOX and FCIRCLE entities.
            int colour = 0;
            double x1 = 0;
            double y1 = 0;
            double x2 = 0;
            double y2 = 0;
            double r = 0;
            double a1 = 0;
            double a2 = 0;
            // bulge is read for the current vertex. b holds the bulge of the previous vertex and
            // is used for the segment that starts there, including the closing segment.
            double bulge = 0;
            // xp, yp hold the previous vertex and xs, ys the first one, so segments can be joined
            // and the polyline closed.
            double xp = 0;
            double yp = 0;
            double xs = 0;
            double ys = 0;
            // xo, yo receive the arc end point. ye is only a temporary used to swap the two arc
            // ends.
            double xo = 0;
            double yo = 0;
            double ye = 0;
            double b = 0;
            // Extrusion Z, reset to 1 for LINE, ARC and CIRCLE and overwritten by code 230.
            double z = 0;
            // Text after code 2. For ATTDEF it is the tag whose arrival triggers emission.
            string area = "";
            bool inEntities = false;
            bool fileMissing = false;
            // Layer from code 8, reset at each entity name except VERTEX. Vertices therefore
            // inherit the polyline's layer unless they carry their own.
            string layer = "";
            string line = "";
            string lnName = "";
            Vector vector = new Vector();
            // Both systems start from the same constructor values. The primary one can be replaced
            // from the drawing when ApplyCS is set; the secondary one keeps these values.
            var PrimaryLCoordinateSystem = new TCoordinateSystem(0,0,1,0,0,1);
            var SecondaryLCoordinateSystem = new TCoordinateSystem(0, 0, 1, 0, 0, 1);
            var rototras = new ROTOTRAS();

            // Current entity type. NONE means lines are skipped until an entity name appears.
            TEntityTypeEnum vtype = TEntityTypeEnum.NONE;

            // A null or empty name returns -1 straight away, before the fallback text is added and
            // before filtering.
            if (FileName == null )
            {
                return -1;
            }
            if (FileName.Length == 0)
            {
                return -1;
            }
            // A missing file is not an error here. It only sets fileMissing, so the fallback text
            // becomes "DXF MISS".
            if (File.Exists(FileName))
            {
                System.IO.StreamReader reader = new StreamReader(FileName);
                using (reader)
                {
                    err = 0;
                    // Each pass reads one line. Branches that expect a value read the following
                    // line themselves, so a pass consumes either a single name line or a whole
                    // code/value pair.
                    while (reader.Peek() >= 0)
                    {
                        line = reader.ReadLine();
                        line = line.Trim();
                        // Blank lines are skipped only in this reader; ReadDXF passes them
                        // through.
                        if ( line.Length > 0)
                        {
                            // Only lines after the first line equal to ENTITIES are interpreted.
                            // inEntities is never cleared, so any later section runs through the
                            // same state machine.
                            if (inEntities)
                            {
                                // By the time an entity name line is read, the '0' line before it
                                // has already been handled as END_ID, which is what emitted the
                                // previous entity. These blocks therefore only reset state, so the
                                // new entity waits for its own closing '0'.
                                if (line == LINE_TAG)
                                {
                                    vtype = TEntityTypeEnum.LINE_ID;
                                    layer = "";
                                    c = l = 0;
                                    // Extrusion defaults to 1, so without a 230 code arcs are
                                    // neither mirrored nor scaled.
                                    z = 1;
                                    colour = 0;
                                    continue;
                                }
                                if (line == ARC_TAG)
                                {
                                    vtype = TEntityTypeEnum.ARC_ID;
                                    layer = "";
                                    c = l = 0;
                                    z = 1;
                                    colour = 0;
                                    continue;
                                }
                                if (line == CIRCLE_TAG)
                                {
                                    vtype = TEntityTypeEnum.CIRCLE_ID;
                                    layer = "";
                                    c = l = 0;
                                    z = 1;
                                    colour = 0;
                                    continue;
                                }
                                // Resets vertex count, previous and first point, bulge and closure
                                // flag. Layer and colour read in the polyline header carry over to
                                // its vertices and to SEQEND, because VERTEX does not reset them.
                                if (line == POLYLINE_TAG)
                                {
                                    vtype = TEntityTypeEnum.POLYLINE_ID;
                                    layer = "";
                                    nVertex = 0;
                                    colour = 0;
                                    b = yp = xp = 0;
                                    s = 0;
                                    xs = ys = 0;
                                    continue;
                                }
                                // Only bulge and the counters are reset. x1 and y1 still hold the
                                // previous vertex until new 10 and 20 values arrive.
                                if (line == VERTEX_TAG)
                                {
                                    vtype = TEntityTypeEnum.VERTEX_ID;
                                    bulge = 0;
                                    c = l = 0;
                                    continue;
                                }
                                // Ends the polyline. When the flag is exactly 1, the last vertex
                                // is joined back to the first using the last vertex's bulge.
                                if (line == SEQEND_TAG)
                                {
                                    if (s == 1)
                                    {
                                        EL.Connect(xp, yp, xs, ys, b, layer);
                                        // A closed polyline with exactly four vertices and colour
                                        // 123 also gets a BOX entity, in addition to its segments.
                                        if (nVertex == 4)
                                        {
                                            if (colour == 123)
                                            {
                                                // The four most recently added entities of EL are
                                                // copied into a temporary list, and its xmin, ymin,
                                                // xmax and ymax become the BOX corners. ElementAt
                                                // needs at least four entities in EL and throws with
                                                // fewer.
                                                var boxelement = new TentitiesList();
                                                boxelement.AddEntity(EL.ElementAt(EL.Count - 1), true);
                                                boxelement.AddEntity(EL.ElementAt(EL.Count - 2), true);
                                                boxelement.AddEntity(EL.ElementAt(EL.Count - 3), true);
                                                boxelement.AddEntity(EL.ElementAt(EL.Count - 4), true);
                                                EL.AddEntity(TEntityTypeEnum.BOX_ID, boxelement.xmin, boxelement.ymin, boxelement.xmax, boxelement.ymax, 0, 0, 0, "", layer, false, 0, 0, colour, 0, 0, 3.5);
                                            }
                                        }
                                    }
                                    vtype = TEntityTypeEnum.NONE;
                                    continue;
                                }
                                if (line == ATTDEF_TAG)
                                {
                                    vtype = TEntityTypeEnum.ATTDEF_ID;
                                    layer = "";
                                    area = "";
                                    colour = 0;
                                    c = l = 0;
                                    continue;
                                }
                                if (line == TEXT_TAG)
                                {
                                    vtype = TEntityTypeEnum.TEXT_ID;
                                    layer = "";
                                    lnName = "";
                                    colour = 0;
                                    c = l = 0;
                                    a1 = 0;
                                    ha = 0;
                                    va = 0;
                                    continue;
                                }
                                // Outside an entity, each line is skipped on its own, without
                                // pairing codes and values, until a line equals one of the entity
                                // names above.
                                if (vtype == TEntityTypeEnum.NONE)
                                {
                                    continue;
                                }
                                if (line == LAYER_ID)
                                {
                                    // Every value branch checks Peek first. If no line follows, it
                                    // sets err instead of reading, and the err check below then
                                    // skips the switch.
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        layer = line;
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == X1_ID)
                                {
                                    // Each numeric value is zeroed before its line is read and
                                    // counted in l once parsed. The count is what lets a VERTEX be
                                    // emitted before its closing code.
                                    x1 = 0;
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        // Parsing uses the invariant culture with a sign, a
                                        // decimal point and an exponent allowed. A thousands
                                        // separator throws a FormatException that is not caught
                                        // here.
                                        x1 = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                        l++;
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == Y1_ID)
                                {
                                    y1 = 0;
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        y1 = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                        l++;
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == X2_ID)
                                {
                                    x2 = 0;
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        x2 = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                        l++;
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == Y2_ID)
                                {
                                    y2 = 0;
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        y2 = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                        l++;
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == R_ID)
                                {
                                    // Code 40 lands in r whatever the entity type. ARC and CIRCLE
                                    // use it as the radius; the TEXT emission below does not pass
                                    // r on.
                                    r = 0;
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        r = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                        l++;
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == A1_ID)
                                {
                                    // a1 and a2 are the arc start and end angles. For TEXT, a1 is
                                    // the rotation passed to AddEntity.
                                    a1 = 0;
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        a1 = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                        l++;
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == A2_ID)
                                {
                                    a2 = 0;
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        a2 = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                        l++;
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == B_ID)
                                {
                                    // Bulge of the current vertex. It is copied to b only when the
                                    // vertex is emitted.
                                    bulge = 0;
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        bulge = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                        l++;
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (vtype == TEntityTypeEnum.POLYLINE_ID && line == FLAG_ID)
                                {
                                    // Code 70 is read only while vtype is still POLYLINE, that is,
                                    // in the header before the first VERTEX. A 70 elsewhere falls
                                    // through to the generic branch. AllowDecimalPoint lets "1.0"
                                    // parse as 1, but a non-zero fraction makes int.Parse throw.
                                    s = 0;
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        s = int.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.NumberFormatInfo.InvariantInfo);
                                        l++;
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == "2")
                                {
                                    // Code 2 text goes to area in every entity type, but only
                                    // ATTDEF acts on it.
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        area = line;
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == "1")
                                {
                                    // Code 1 holds the string that TEXT entities carry.
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        lnName = line;
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == TEXT_H_ALIGNMENT_ID)
                                {
                                    // ha is set to 1 before the read, so it stays 1 only when the
                                    // value line is missing. The parsed value replaces it
                                    // otherwise.
                                    ha = 1;
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        ha = int.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.NumberFormatInfo.InvariantInfo);
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == TEXT_V_ALIGNMENT_ID)
                                {
                                    // va is set to 2 beforehand in the same way and is replaced by
                                    // the parsed value.
                                    va = 2;
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        va = int.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.NumberFormatInfo.InvariantInfo);
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == Z_EXTRUSION_DIR_ID)
                                {
                                    // z is set to 1 first, so a missing value leaves it at 1
                                    // rather than at the old value.
                                    z = 1;
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        z = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                        l++;
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == LINE_TYPE_NAME_ID)
                                {
                                    // A value after code 6 that is not an integer leaves colour at
                                    // 0 instead of throwing.
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                        try
                                        {
                                            colour = int.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.NumberFormatInfo.InvariantInfo);
                                        }
                                        catch
                                        {
                                            colour = 0;
                                        }
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == COLOUR_NUMBER_ID)
                                {
                                    // The value after code 62 is read and dropped, which keeps
                                    // codes and values paired.
                                    if (reader.Peek() >= 0)
                                    {
                                        line = reader.ReadLine();
                                        line = line.Trim();
                                    }
                                    else
                                    {
                                        err = 1;
                                    }
                                }
                                else if (line == END_ID)
                                {
                                    // The '0' code that begins every DXF entity closes the current
                                    // one. c becomes 1 so the switch below emits it, and l grows
                                    // by one too.
                                    l++;
                                    c = 1;
                                }
                                else if (reader.Peek() >= 0)
                                {
                                    // Any other code has its value line consumed and ignored, so
                                    // the next pass starts on a code line again.
                                    line = reader.ReadLine();
                                    line = line.Trim();
                                }
                                else
                                {
                                    err = 1;
                                }
                                // After a missing value line nothing more is emitted.
                                if (err != 0)
                                {
                                    continue;
                                }
                                // The switch runs after each handled pair but emits only when its
                                // case's condition holds. Each emission resets vtype to NONE.
                                // POLYLINE has no case, so reading its header never emits
                                // anything.
                                switch (vtype)
                                {
                                    // LINE, ARC, CIRCLE and TEXT wait for c, that is, for the '0'
                                    // code that follows them.
                                    case TEntityTypeEnum.LINE_ID:
                                        if (c <= 0)
                                        {
                                            continue;
                                        }
                                        // Lines of length 0.02 or less are dropped. For example,
                                        // (0,0) to (0.01,0.01) has length about 0.014 and is not
                                        // added. The coordinates pass through float on the way to
                                        // Vector.Distance.
                                        var dis = Vector.Distance((float)x1, (float)y1, (float)x2, (float)y2, PRECISION);
                                        if (dis > 0.02)
                                        {
                                            EL.AddEntity(TEntityTypeEnum.LINE_ID, x1, y1, x2, y2, 0, 0, 0, "", layer, false, 0, 0, colour);
                                        }
                                        vtype = TEntityTypeEnum.NONE;
                                        c = 0;
                                        continue;
                                    case TEntityTypeEnum.ARC_ID:
                                        if (c <= 0)
                                        {
                                            continue;
                                        }
                                        // The start and end points come from rotating the vector
                                        // from the centre to (cx + r, cy) by a1 and by a2. Arcs
                                        // whose two angles are equal within PRECISION add nothing.
                                        if (!MathUtility.Equal(a1, a2, PRECISION))
                                        {
                                            vector.MakeVector(x1, y1, x1 + r, y1);
                                            vector.Rotate(a1);
                                            vector.GetVertex(ref x2, ref y2);
                                            vector.MakeVector(x1, y1, x1 + r, y1);
                                            vector.Rotate(a2);
                                            vector.GetVertex(ref xo, ref yo);
                                            // X values of the centre and both ends are multiplied
                                            // by z. With z = -1, a centre at x 5 moves to -5.
                                            // Mirroring reverses the arc's sense, and the swap
                                            // below restores it by exchanging start and end.
                                            x1 *= z;
                                            x2 *= z;
                                            xo *= z;
                                            if (z < 0)
                                            {
                                                ye = x2;
                                                x2 = xo;
                                                xo = ye;
                                                ye = y2;
                                                y2 = yo;
                                                yo = ye;
                                            }
                                            // Worked cases: r = 10 with ends 5 apart gives a ratio
                                            // of 2, so an ARC is added. r = 500 with ends 0.4
                                            // apart gives 1250, so the chord is added as a LINE.
                                            // Ends closer than 0.1 also give a LINE, and a
                                            // distance of exactly 0 adds nothing.
                                            var distance = Vector.Distance((float)xo, (float)yo, (float)x2, (float)y2, PRECISION);
                                            if (distance != 0)
                                            {
                                                if (r / distance < 1000 && distance >= 0.1) // Attenzione inizio vertice con < 0.1 distanze anomale, dovuti al range del float ?
                                                {
                                                    EL.AddEntity(TEntityTypeEnum.ARC_ID, x2, y2, xo, yo, x1, y1, r, "", layer, false, 0, 0, colour);
                                                }
                                                else
                                                {
                                                    EL.AddEntity(TEntityTypeEnum.LINE_ID, x2, y2, xo, yo, 0, 0, 0, "", layer, false, 0, 0, colour);
                                                }
                                            }
                                        }
                                        vtype = TEntityTypeEnum.NONE;
                                        c = 0;
                                        continue;
                                    // A circle becomes two half arcs with the same centre and
                                    // radius. For centre (0,0) and r 5, they run from (5,0) to
                                    // (-5,0) and from (-5,0) back to (5,0).
                                    case TEntityTypeEnum.CIRCLE_ID:
                                        if (c <= 0)
                                        {
                                            continue;
                                        }
                                        EL.AddEntity(TEntityTypeEnum.ARC_ID, x1 + r, y1, x1 - r, y1, x1, y1, r, "", layer, false, 0, 0, colour);
                                        EL.AddEntity(TEntityTypeEnum.ARC_ID, x1 - r, y1, x1 + r, y1, x1, y1, r, "", layer, false, 0, 0, colour);
                                        // Colour 123 also adds a filled circle, holding the centre
                                        // and radius.
                                        if (colour == 123)
                                        {
                                            EL.AddEntity(TEntityTypeEnum.FCIRCLE_ID, 0, 0, 0, 0, x1, y1, r, "", layer, false, 0, 0, colour);
                                        }
                                        vtype = TEntityTypeEnum.NONE;
                                        c = 0;
                                        continue;
                                    // A vertex is emitted once l reaches 3. For example, codes 10
                                    // and 20 give l = 2, code 30 falls to the generic branch
                                    // uncounted, and then either a 42 bulge or the next '0' gives
                                    // 3. If a 40 comes before the 42, the vertex is taken before
                                    // its bulge is read.
                                    case TEntityTypeEnum.VERTEX_ID:
                                        if (l < 3)
                                        {
                                            continue;
                                        }
                                        // Each vertex after the first joins the previous point to
                                        // this one using the previous bulge. The first vertex only
                                        // records the closing point.
                                        if (nVertex != 0)
                                        {
                                            EL.Connect(xp, yp, x1, y1, b, layer);
                                        }
                                        else
                                        {
                                            xs = x1;
                                            ys = y1;
                                        }
                                        xp = x1;
                                        yp = y1;
                                        b = bulge;
                                        nVertex++;
                                        vtype = TEntityTypeEnum.NONE;
                                        c = 0;
                                        continue;
                                    // Emitted on the pair that sets area, using whatever x1 and y1
                                    // were read before that pair.
                                    case TEntityTypeEnum.ATTDEF_ID:
                                        if (area == "")
                                        {
                                            continue;
                                        }
                                        string tag;
                                        tag = area;
                                        // Only trailing colons are removed, for the
                                        // DeleteAttributes call: "LEN:" becomes "LEN" and "A:B"
                                        // stays as it is. The added entity keeps the unstripped
                                        // text.
                                        if (tag.Contains(":"))
                                        {
                                            tag = tag.TrimEnd(':');
                                        }
                                        EL.DeleteAttributes(layer, tag);
                                        EL.AddEntity(TEntityTypeEnum.ATTDEF_ID, x1, y1, 0, 0, 0, 0, 0, area, layer, false, 0, 0, colour);
                                        vtype = TEntityTypeEnum.NONE;
                                        c = 0;
                                        continue;
                                    // TEXT uses a1 as rotation, lnName as its string, and ha and
                                    // va as alignment.
                                    case TEntityTypeEnum.TEXT_ID:
                                        if (c <= 0)
                                        {
                                            continue;
                                        }
                                        EL.AddEntity(TEntityTypeEnum.TEXT_ID, x1, y1, 0, 0, 0, 0, a1, lnName, layer, false, ha, va, colour);
                                        vtype = TEntityTypeEnum.NONE;
                                        c = 0;
                                        continue;
                                }
                                continue;
                            }
                            // Nothing is parsed before this line, so a BLOCKS section placed
                            // earlier in the file is not read.
                            if (line == ENTITIES_TAG)
                            {
                                inEntities = true;
                            }
                        }
                    }
                }
            }
            else
            {
                fileMissing = true;
            }

            // Handle error and fallback
            if (EL.EnumEntities() == 0)
            {
                // When nothing was read, EL is emptied and a single text at the origin names the
                // cause. err and result are then set so the coordinate step is skipped and -1 is
                // returned.
                EL.ClearEntities();
                if (fileMissing)
                {
                    EL.CreateText(0, 0, "DXF MISS", "0");
                }
                else
                {
                    EL.CreateText(0, 0, "DXF ERROR", "0");
                }
                err = 1;
                result = -1;
            }
            if (EL.EntitiesNumber > 0)
            {
                // LayerFilter is a case-sensitive prefix. With "PRF", layers "PRF" and "PRF_2" are
                // kept, while "prf_2" and "PR" are removed. Kept entities, or all entities when no
                // filter is given, get ForceLayerName as their layer if it is non-empty.
                if (LayerFilter != "" || ForceLayerName != "")
                {
                    // Removals are collected here and applied after the loop, so EL is not changed
                    // while it is being enumerated.
                    var toDelete = new ArrayList();
                    foreach (TEntity e in EL)
                    {
                        if (LayerFilter != "")
                        {
                            // The length test comes first, so Substring is never asked for more
                            // characters than the layer has.
                            if (LayerFilter.Length <= e.Layer.Length && e.Layer.Substring(0, LayerFilter.Length) == LayerFilter)
                            {
                                if (ForceLayerName != "")
                                {
                                    e.Layer = ForceLayerName;
                                }
                            }
                            else
                            {
                                toDelete.Add(e);
                            }
                        }
                        else if (ForceLayerName != "")
                        {
                            e.Layer = ForceLayerName;
                        }
                    }
                    foreach (TEntity e in toDelete)
                    {
                        EL.DeleteEntity(e);
                    }
                }
            }
            // Runs only when no read error occurred. With ApplyCS, a local system is looked up in
            // EL for ForceLayerName; if one is found, GetRotoTras builds a roto-translation from
            // the secondary system to it, and OrientAndMove applies that with the same layer name.
            if (err == 0)
            {
                EL.GetLimits();
                if (ApplyCS && EL.GetLocalCoordinateSystem(ref PrimaryLCoordinateSystem, ForceLayerName))
                {
                    SecondaryLCoordinateSystem.GetRotoTras(ref rototras, PrimaryLCoordinateSystem);
                    EL.OrientAndMove(rototras, ForceLayerName);
                }
            }
            // 0 on success. -1 when the fallback text was used, or from the early return above.
            return result;
        }

        /// <summary>
        /// Reads the file named by filename into EL with the same code/value state machine as
        /// ReadDXFProfile, with these differences: blank lines are not skipped, a missing file
        /// throws, every entity gets colour 0, values after codes 6 and 62 are both discarded, no
        /// BOX or FCIRCLE is made, and no filtering or coordinate step follows.
        /// </summary>
        public void ReadDXF()
        {
            // vr starts at 1 and is only ever set to 1 in this method, so the check after each
            // pair never skips the switch.
            int vr = 1;
            // Vertex count of the current polyline, used as nVertex is in ReadDXFProfile.
            int nWords = 0;
            int l = 0;
            int c = 0;
            int s = 0;
            int ha = 0;
            int va = 0;
            double x1 = 0;
            double y1 = 0;
            double x2 = 0;
            double y2 = 0;
            double r = 0;
            double a1 = 0;
            double a2 = 0;
            double bulge = 0;
            double xp = 0;
            double yp = 0;
            double xo = 0;
            double yo = 0;
            // xn, yn keep the first vertex for closing. zo carries the previous vertex's bulge.
            double xn = 0;
            double yn = 0;
            double ye = 0;
            double z = 0;
            double zo = 0;
            string area = "";
            bool inEntities = false;
            string layer = "";
            string line = "";
            string txt = "";
            Vector v = new Vector();
            var CoordinateSystem1 = new TCoordinateSystem(0, 0, 1, 0, 0, 1);
            var CoordinateSystem2 = new TCoordinateSystem(0, 0, 1, 0, 0, 1);
            TEntityTypeEnum vtype = TEntityTypeEnum.NONE;

            // The reader is disposed by using. A missing file makes the StreamReader constructor
            // throw before anything is added.
            using (var reader = new StreamReader(filename))
            {
                while (reader.Peek() >= 0)
                {
                    line = reader.ReadLine();
                    line = line.Trim();
                    // Blank lines are not filtered here. While an entity is open, a blank line
                    // falls to the generic branch and the line after it is consumed as its value.
                    if (inEntities)
                    {
                        // Same reset as ReadDXFProfile, but without colour, which this reader
                        // never tracks.
                        if (line == LINE_TAG)
                        {
                            vtype = TEntityTypeEnum.LINE_ID;
                            layer = "";
                            c = l = 0;
                            z = 1;
                            continue;
                        }
                        if (line == ARC_TAG)
                        {
                            vtype = TEntityTypeEnum.ARC_ID;
                            layer = "";
                            c = l = 0;
                            z = 1;
                            continue;
                        }
                        if (line == CIRCLE_TAG)
                        {
                            vtype = TEntityTypeEnum.CIRCLE_ID;
                            layer = "";
                            c = l = 0;
                            z = 1;
                            continue;
                        }
                        // Resets count, previous and first point, bulge and closure flag. Vertices
                        // inherit the header's layer.
                        if (line == POLYLINE_TAG)
                        {
                            vtype = TEntityTypeEnum.POLYLINE_ID;
                            layer = "";
                            nWords = 0;
                            zo = yp = xp = 0;
                            s = 0;
                            xn = yn = 0;
                            continue;
                        }
                        if (line == VERTEX_TAG)
                        {
                            vtype = TEntityTypeEnum.VERTEX_ID;
                            bulge = 0;
                            c = l = 0;
                            continue;
                        }
                        // Closes the polyline only when the flag is exactly 1, joining last to
                        // first with the last vertex's bulge.
                        if (line == SEQEND_TAG)
                        {
                            if (s == 1)
                            {
                                EL.Connect(xp, yp, xn, yn, zo, layer);
                            }
                            vtype = TEntityTypeEnum.NONE;
                            continue;
                        }
                        if (line == ATTDEF_TAG)
                        {
                            vtype = TEntityTypeEnum.ATTDEF_ID;
                            layer = "";
                            area = "";
                            c = l = 0;
                            continue;
                        }
                        if (line == TEXT_TAG)
                        {
                            vtype = TEntityTypeEnum.TEXT_ID;
                            layer = "";
                            txt = "";
                            a1 = 0;
                            c = l = 0;
                            ha = 0;
                            va = 0;
                            continue;
                        }
                        // Outside an entity, lines are skipped one at a time until an entity name
                        // appears.
                        if (vtype == TEntityTypeEnum.NONE)
                        {
                            continue;
                        }
                        if (line == LAYER_ID)
                        {
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                layer = line;
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == X1_ID)
                        {
                            x1 = 0;
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                x1 = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                l++;
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == Y1_ID)
                        {
                            y1 = 0;
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                y1 = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                l++;
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == X2_ID)
                        {
                            x2 = 0;
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                x2 = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                l++;
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == Y2_ID)
                        {
                            y2 = 0;
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                y2 = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                l++;
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == R_ID)
                        {
                            r = 0;
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                r = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                l++;
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == A1_ID)
                        {
                            a1 = 0;
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                a1 = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                l++;
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == A2_ID)
                        {
                            a2 = 0;
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                a2 = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                l++;
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == B_ID)
                        {
                            bulge = 0;
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                bulge = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                l++;
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (vtype == TEntityTypeEnum.POLYLINE_ID && line == FLAG_ID)
                        {
                            // The polyline flag is read only in the header, while vtype is still
                            // POLYLINE.
                            s = 0;
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                s = int.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.NumberFormatInfo.InvariantInfo);
                                l++;
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == "2")
                        {
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                area = line;
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == "1")
                        {
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                txt = line;
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == TEXT_H_ALIGNMENT_ID)
                        {
                            ha = 1;
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                ha = int.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.NumberFormatInfo.InvariantInfo);
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == TEXT_V_ALIGNMENT_ID)
                        {
                            va = 2;
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                va = int.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.NumberFormatInfo.InvariantInfo);
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == Z_EXTRUSION_DIR_ID)
                        {
                            z = 1;
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                                z = double.Parse(line, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent, System.Globalization.NumberFormatInfo.InvariantInfo);
                                l++;
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == LINE_TYPE_NAME_ID)
                        {
                            // The value after code 6 is read and dropped here, so this reader
                            // keeps no colour at all.
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == COLOUR_NUMBER_ID)
                        {
                            if (reader.Peek() >= 0)
                            {
                                line = reader.ReadLine();
                                line = line.Trim();
                            }
                            else
                            {
                                vr = 1;
                            }
                        }
                        else if (line == END_ID)
                        {
                            // A '0' code closes the current entity: c = 1 lets the switch emit it.
                            l++;
                            c = 1;
                        }
                        else if (reader.Peek() >= 0)
                        {
                            line = reader.ReadLine();
                            line = line.Trim();
                        }
                        else
                        {
                            vr = 1;
                        }
                        if (vr <= 0)
                        {
                            continue;
                        }
                        // Emission rules match ReadDXFProfile: c for LINE, ARC, CIRCLE and TEXT, l
                        // of at least 3 for VERTEX, non-empty area for ATTDEF.
                        switch (vtype)
                        {
                            case TEntityTypeEnum.LINE_ID:
                                if (c <= 0)
                                {
                                    continue;
                                }
                                // Lines of length 0.02 or less are dropped, as in ReadDXFProfile.
                                var length = Vector.Distance((float)x1, (float)y1, (float)x2, (float)y2, PRECISION);
                                if (length > 0.02)
                                {
                                    EL.AddEntity(TEntityTypeEnum.LINE_ID, x1, y1, x2, y2, 0, 0, 0, "", layer, false, 0, 0, 0);
                                }
                                vtype = TEntityTypeEnum.NONE;
                                c = 0;
                                continue;
                            case TEntityTypeEnum.ARC_ID:
                                if (c <= 0)
                                {
                                    continue;
                                }
                                // Same arc construction as ReadDXFProfile: ends from a1 and a2, X
                                // scaled by z with ends swapped when z is negative, then an ARC, a
                                // chord LINE or nothing, depending on the end distance and r.
                                if (!MathUtility.Equal(a1, a2, PRECISION))
                                {
                                    v.MakeVector(x1, y1, x1 + r, y1);
                                    v.Rotate(a1);
                                    v.GetVertex(ref x2, ref y2);
                                    v.MakeVector(x1, y1, x1 + r, y1);
                                    v.Rotate(a2);
                                    v.GetVertex(ref xo, ref yo);
                                    x1 *= z;
                                    x2 *= z;
                                    xo *= z;
                                    if (z < 0)
                                    {
                                        ye = x2;
                                        x2 = xo;
                                        xo = ye;
                                        ye = y2;
                                        y2 = yo;
                                        yo = ye;
                                    }
                                    var distance = Vector.Distance((float)xo, (float)yo, (float)x2, (float)y2, PRECISION);
                                    if (distance != 0)
                                    {
                                        if (r / distance < 1000 && distance >= 0.1) // Attenzione inizio vertice con < 0.1 distanze anomale, dovuti al range del float ?
                                        {
                                            EL.AddEntity(TEntityTypeEnum.ARC_ID, x2, y2, xo, yo, x1, y1, r, "", layer, false, 0, 0, 0);
                                        }
                                        else
                                        {
                                            EL.AddEntity(TEntityTypeEnum.LINE_ID, x2, y2, xo, yo, 0, 0, 0, "", layer, false, 0, 0, 0);
                                        }
                                    }
                                }
                                vtype = TEntityTypeEnum.NONE;
                                c = 0;
                                continue;
                            // Two half arcs as in ReadDXFProfile, with no filled circle.
                            case TEntityTypeEnum.CIRCLE_ID:
                                if (c <= 0)
                                {
                                    continue;
                                }
                                EL.AddEntity(TEntityTypeEnum.ARC_ID, x1 + r, y1, x1 - r, y1, x1, y1, r, "", layer, false, 0, 0, 0);
                                EL.AddEntity(TEntityTypeEnum.ARC_ID, x1 - r, y1, x1 + r, y1, x1, y1, r, "", layer, false, 0, 0, 0);
                                vtype = TEntityTypeEnum.NONE;
                                c = 0;
                                continue;
                            // A vertex is taken once l reaches 3. After the first vertex, each one
                            // connects from the previous point using the previous bulge zo.
                            case TEntityTypeEnum.VERTEX_ID:
                                if (l < 3)
                                {
                                    continue;
                                }
                                if (nWords != 0)
                                {
                                    EL.Connect(xp, yp, x1, y1, zo, layer);
                                }
                                else
                                {
                                    xn = x1;
                                    yn = y1;
                                }
                                xp = x1;
                                yp = y1;
                                zo = bulge;
                                nWords++;
                                vtype = TEntityTypeEnum.NONE;
                                c = 0;
                                continue;
                            // Emitted as soon as the code 2 text arrives. Trailing colons are
                            // removed only from the tag passed to DeleteAttributes.
                            case TEntityTypeEnum.ATTDEF_ID:
                                if (area == "")
                                {
                                    continue;
                                }
                                string tag;
                                tag = area;
                                if (tag.Contains(":"))
                                {
                                    tag = tag.TrimEnd(':');
                                }
                                EL.DeleteAttributes(layer, tag);
                                EL.AddEntity(TEntityTypeEnum.ATTDEF_ID, x1, y1, 0, 0, 0, 0, 0, area, layer, false, 0, 0, 0);
                                vtype = TEntityTypeEnum.NONE;
                                c = 0;
                                continue;

                            case TEntityTypeEnum.TEXT_ID:
                                if (c <= 0)
                                {
                                    continue;
                                }
                                EL.AddEntity(TEntityTypeEnum.TEXT_ID, x1, y1, 0, 0, 0, 0, a1, txt, layer, false, ha, va, 0);
                                vtype = TEntityTypeEnum.NONE;
                                c = 0;
                                continue;
                        }
                        continue;
                    }
                    // Everything before the first ENTITIES line is ignored.
                    if (line == ENTITIES_TAG)
                    {
                        inEntities = true;
                    }
                }
            }
            
            // When nothing was read, Clear empties EL and a single "DXF ERROR" text is added at
            // the origin. ReadDXF returns nothing, so this text is the only sign of failure.
            if (EL.EnumEntities() == 0)
            {
                EL.Clear();
                EL.CreateText(0, 0, "DXF ERROR", "0");
            }
        }

        public void WriteDXF()
        {
            // no writing
        }
    }
}
