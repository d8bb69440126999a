using System.Linq;
using C1.C1Preview;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.DataSources.Cache;
using FppTranslator;
using FppUtilities;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The glasses (rGls_Machine) or panels (rPnl_Machine) of one item, on the item's materials
    /// page, as the glass and panel lists show them: code, description, treatment, size (marked
    /// when out of square), quantity, area and weight (from the density in the piece's DXF), equal
    /// pieces added up; grouped by class when the glass or panel list prints by class.
    /// </summary>
    public class RenderStyleGlassPan : RenderListTableBase
    {
        public RenderStyleGlassPan(C1PrintDocument doc, JobItemInfo jobItemInfo, int pgNo, int totPges, MainMenuExp mainMenuExp, FPReaderType type, double deltaHeader)
            : base(type == FPReaderType.rGls_Machine ? "RENDERGLASSLIST" : "RENDERPANNLIST", mainMenuExp,
                   "CODICE", "DESCRIZIONE", "TRATTAMENTO", "MISURE", "QT", "AREA", "PESO")
        {
            bool glass = type == FPReaderType.rGls_Machine;
            bool byClass = (glass ? _mainMenuExp.chkPrintGlsByClass : _mainMenuExp.chkPrintPanByClass).IsChecked == true;
            var pieces = (glass ? jobItemInfo.GLSList : jobItemInfo.PANList).Where(p => CheckIfClassIsPrintable(p.classType));
            foreach (var cls in pieces.GroupBy(p => byClass ? p.classType.Split('|')[0] : "").OrderBy(g => g.Key))
            {
                if (byClass)
                    AddGroupRow(FppTranslatorMsg.GetValue("CLASSE", ":") + " " + cls.Key);
                foreach (var g in cls.GroupBy(p => new { p.code, p.length, p.height, p.ous, Treatment = p.treatment.name }).OrderBy(g => g.Key.code))
                {
                    double area = g.Sum(p => p.area);
                    double density = glass ? ProfileCache.GetGlassDensity(g.Key.code) : ProfileCache.GetPannDensity(g.Key.code);
                    string size = MeasurementUnits.FormatDistance(g.Key.length, true) + " x " + MeasurementUnits.FormatDistance(g.Key.height, true);
                    AddRow(g.Key.code, g.First().Description, g.Key.Treatment, g.Key.ous > 0 ? size + " (*)" : size, g.Sum(p => p.quantity).ToString(),
                           MeasurementUnits.FormatArea(area, true), density > 0 ? MeasurementUnits.FormatMass(System.Math.Round(density * area / 1000, 3)) : "");
                }
            }
            TitleMessage = FppTranslatorMsg.GetValue(glass ? "VETRI" : "PANNELLI", "");
            doc.Body.Children.Add(this);
        }
    }
}
