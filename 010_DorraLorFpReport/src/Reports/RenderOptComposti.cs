using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport.DataSources;
using FppTranslator;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The composite profiles of the optimised bars: for each series and code that the profile
    /// library composes of other profiles, its bars and the components that make it up.
    /// EmptyList tells that the job has no composite profile.
    /// </summary>
    public class RenderOptComposti : RenderListTableBase
    {
        public bool EmptyList = true;

        public RenderOptComposti(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp)
            : base("RENDEROPTCUTTINGLIST", mainMenuExp, "CODICE", "DESCRIZIONE", "NUMERO_BARRE_2", "COMPONENTI")
        {
            foreach (var g in CurrentJob.OPTItems.Where(p => CheckIfClassIsPrintable(p.classType)).GroupBy(p => new { p.series, p.code }).OrderBy(g => g.Key.series).ThenBy(g => g.Key.code))
            {
                List<string> components = QueryHandler.GetProfileComponents(g.Key.series, g.Key.code);
                if (components.Count == 0)
                    continue;
                EmptyList = false;
                int bars = g.GroupBy(p => p.BarId).Sum(b => b.First().quantity);
                AddRow(g.Key.series + " " + g.Key.code, g.First().Description, bars.ToString(), string.Join(", ", components));
            }
            TitleMessage = FppTranslatorMsg.GetValue("DISTINTA_COMPOSTI", "");
            doc.Body.Children.Add(this);
        }
    }
}
