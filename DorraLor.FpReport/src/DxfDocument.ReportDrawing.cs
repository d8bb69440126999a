using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using C1.C1Preview;

namespace FppUtilities
{
    /// <summary>
    /// The drawing calls of the reports that take more than DxfDocument.cs gives: line width,
    /// gray drawing, all layers or a chosen set, mirroring, the alternative sight drawing; and
    /// the alternative code of a bar length.
    /// </summary>
    public partial class DxfDocument
    {
        /// <summary>
        /// A profile section with the pen width of the report: reverse mirrors it left to right,
        /// oriented applies its layers' own coordinate system; a solid section is drawn by its
        /// outline like the others.
        /// </summary>
        public void DrawDXFProfileDirectly(Graphics graphics, int x, int y, int width, int height, string dxfFile, bool solid, bool reverse, bool oriented, double angle, int lineWidth)
        {
            DrawDXFProfileDirectly(graphics, x, y, width, height, dxfFile, oriented, false, solid, angle, null, 2.0, false, lineWidth, true, reverse, false);
        }

        /// <summary>
        /// Draws the DXF file into the rectangle (width and height in document units, as the
        /// 13-argument form). bWelded applies the layers' own coordinate system as the
        /// orientation flag does; visibleLayers lists the layers to draw unless allLayers;
        /// lineWeight is the height of the texts, manLstLineDrawWidth the pen width in pixels;
        /// colorToGray draws in gray; flipAll mirrors left to right; inchFraction writes the
        /// decimal inches of the texts (the quotes) as inch fractions;
        /// mustUseAltSight draws the alternative sight file (name_alt.ext) when there is one.
        /// bWpfDrawing and silhouette draw the same way on a GDI+ surface.
        /// </summary>
        public void DrawDXFProfileDirectly(Graphics graphics, int x, int y, int width, int height, string dxfFile, bool bWelded, bool bWpfDrawing, bool silhouette,
                                           double angle, string visibleLayers, double lineWeight, bool colorToGray, int manLstLineDrawWidth, bool allLayers, bool flipAll,
                                           bool inchFraction, bool mustUseAltSight = false)
        {
            double nExtentX = new Unit(width, UnitTypeEnum.Document).ConvertUnit(UnitTypeEnum.Display) * graphics.DpiX;
            double nExtentY = new Unit(height, UnitTypeEnum.Document).ConvertUnit(UnitTypeEnum.Display) * graphics.DpiY;
            string file = mustUseAltSight ? AltSightFile(dxfFile) : dxfFile;

            TentitiesList global = DXFCache.GetDXFObject(file, bWelded, allLayers ? null : visibleLayers);
            if (flipAll)
                global.Mirror(TEntitiesListMirroring.HMIRROR);
            if (inchFraction)
                foreach (TEntity e in global)
                    e.Text = DorraLor.FpReport.StringsUtil.parseInchToInchFraction(e.Text);
            if (angle > 0)
                global.Rotate(angle);
            global.GetLimits();
            global.AutoScale(new Rectangle(x, y, (int)nExtentX, (int)nExtentY), 100);
            global.Draw(ref graphics, x, y, (int)nExtentX, (int)nExtentY, lineWeight, manLstLineDrawWidth, colorToGray);
        }

        public Image CreateImageFromFile(string dxfFile, Size size, bool orientation, bool leftRight, bool upDown)
        {
            return CreateImageFromFile(dxfFile, size.Width, size.Height, orientation, leftRight, upDown, 0);
        }

        public Image CreateImageFromFile(string dxfFile, Size size, bool orientation, bool leftRight, bool upDown, double rotate, string LayerFilters, bool mustUseAltSight)
        {
            return CreateImageFromFile(dxfFile, size.Width, size.Height, orientation, leftRight, upDown, rotate, LayerFilters);
        }

        /// <summary>
        /// The code under which the profile series/code is stocked in the given bar length, from
        /// the profile's DXF file, found as its density is (DxfPath and the dxfFile of the job's
        /// bar of that series and code): a line "BARLEN:length=code" beside the "DENS:" line; empty
        /// when the file or the line is missing. No file of the tree shows this line; its form
        /// follows the density line's.
        /// </summary>
        public string ReadAlternativeCodeBarLenFromDxf(string length, string series, string code)
        {
            DorraLor.Core.FPPro.FPProItemData bar = (DorraLor.FpReport.CurrentJob.OPTItems ?? new List<DorraLor.Core.FPPro.FPProItemData>())
                .Concat(DorraLor.FpReport.CurrentJob.OPAItems ?? new List<DorraLor.Core.FPPro.FPProItemData>())
                .FirstOrDefault(p => p.series == series && (p.code == code || p.TreatmentCode == code));
            string path = bar == null ? "" : Path.Combine(DorraLor.Core.FPPro.FPProIni.System.DxfPath, bar.dxfFile);
            if (!File.Exists(path))
                return string.Empty;
            string prefix = "BARLEN:" + length + "=";
            string line = File.ReadLines(path).FirstOrDefault(l => l.StartsWith(prefix));
            return line == null ? string.Empty : line.Substring(prefix.Length).Trim();
        }

        private static string AltSightFile(string dxfFile)
        {
            if (string.IsNullOrEmpty(dxfFile))
                return dxfFile;
            string alt = Path.Combine(Path.GetDirectoryName(dxfFile), Path.GetFileNameWithoutExtension(dxfFile) + "_alt" + Path.GetExtension(dxfFile));
            return File.Exists(alt) ? alt : dxfFile;
        }
    }
}
