using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.DataSources;
using FppTranslator;
using FppUtilities;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The glasses (rGls_Machine) or panels (rPnl_Machine) of one item, on the item's materials
    /// page: code, description, treatment, size, quantity and area of each, equal ones added up.
    /// </summary>
    public class RenderStyleGlassPan : RenderListTableBase
    {
        public RenderStyleGlassPan(C1PrintDocument doc, JobItemInfo jobItemInfo, int pgNo, int totPges, MainMenuExp mainMenuExp, FPReaderType type, double deltaHeader)
            : base(type == FPReaderType.rGls_Machine ? "RENDERGLASSLIST" : "RENDERPANNLIST", mainMenuExp,
                   "CODICE", "DESCRIZIONE", "TRATTAMENTO", "DIMENSIONI", "QT", "AREA")
        {
            List<FPProItemData> list = type == FPReaderType.rGls_Machine ? jobItemInfo.GLSList : jobItemInfo.PANList;
            foreach (var g in list.Where(p => CheckIfClassIsPrintable(p.classType)).GroupBy(p => new { p.code, p.length, p.height, Treatment = Treatments(p) }).OrderBy(g => g.Key.code))
                AddRow(g.Key.code, g.First().Description, g.Key.Treatment,
                       MeasurementUnits.FormatDistance(g.Key.length) + " x " + MeasurementUnits.FormatDistance(g.Key.height),
                       g.Sum(p => p.quantity).ToString(), MeasurementUnits.FormatArea(g.Sum(p => p.area), false));
            TitleMessage = FppTranslatorMsg.GetValue(type == FPReaderType.rGls_Machine ? "VETRI" : "PANNELLI", "");
            doc.Body.Children.Add(this);
        }
    }
}
