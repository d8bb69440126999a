using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport.DataSources;
using FppTranslator;
using FppUtilities;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The composite profiles of the optimised bars: the bars the optimisation cut of each profile
    /// that the profile library composes of other profiles (pieces FppFileManager read with a
    /// components flag, Separa 0 or more, that have components), counted by bar length, and under
    /// it each component,
    /// which takes the same bars. The components are those FppFileManager met while reading the
    /// bars (Composti.listCompound, "serie|code|father serie|father code"), else the library's.
    /// EmptyList tells that the job has no composite profile.
    /// </summary>
    public class RenderOptComposti : RenderListTableBase
    {
        public bool EmptyList = true;

        public RenderOptComposti(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp)
            : base("RENDEROPTCUTTINGLIST", mainMenuExp, "SERIE", "CODICE", "DESCRIZIONE", "NUMERO_BARRE_2", "LUNGH_BARRA")
        {
            foreach (var compound in CurrentJob.OPTItems.Where(p => p.Separa >= 0 && CheckIfClassIsPrintable(p.classType))
                                                       .GroupBy(p => new { p.series, p.code }).OrderBy(g => g.Key.series).ThenBy(g => g.Key.code))
            {
                List<string[]> components = Components(compound.Key.series, compound.Key.code);
                if (components.Count == 0)
                    continue;
                EmptyList = false;
                // One piece per bar stands for the bar; its quantity is the bar's count.
                var bars = compound.GroupBy(p => p.BarId).Select(b => b.First()).GroupBy(b => b.length).OrderBy(b => b.Key)
                                   .Select(b => new { Length = b.Key, Count = b.Sum(x => x.quantity) }).ToList();
                AddGroupRow(compound.Key.series + " " + compound.Key.code + "  " + compound.First().Description);
                foreach (var bar in bars)
                    AddRow(compound.Key.series, compound.Key.code, compound.First().Description, bar.Count.ToString(), MeasurementUnits.FormatDistance(bar.Length, true, false, 1, 3));
                foreach (string[] component in components)
                    foreach (var bar in bars)
                        AddRow("  " + component[0], component[1], FppTranslatorMsg.GetValue("COMPONENTE", ""), bar.Count.ToString(), MeasurementUnits.FormatDistance(bar.Length, true, false, 1, 3));
            }
            TitleMessage = FppTranslatorMsg.GetValue("DISTINTA_COMPOSTI", "");
            doc.Body.Children.Add(this);
        }

        /// <summary>Series and code of each component of the composite profile.</summary>
        private static List<string[]> Components(string series, string code)
        {
            List<string[]> components = Composti.listCompound.Select(c => c.Split('|'))
                .Where(c => c.Length >= 4 && c[2] == series && c[3] == code).GroupBy(c => c[0] + "|" + c[1]).Select(g => g.First()).ToList();
            if (components.Count == 0)
                components = QueryHandler.FindComponents(series, code).Select(c => new[] { c.profSerie, c.profCode }).ToList();
            return components;
        }
    }
}
