using System;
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
    /// Cutting list of the arc pieces (LSA) as the design program lists them: code, quantity,
    /// length and the two cut angles of each piece, the pieces of one code and size added up;
    /// with voceEnable the item of each piece is shown.
    /// </summary>
    public class RenderUnOptArcsCuttingList : RenderListTableBase
    {
        public RenderUnOptArcsCuttingList(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp, bool voceEnable)
            : base("RENDERUNOPTCUTTINGLIST", mainMenuExp, "CODICE", "DESCRIZIONE", "QT", "MISURA", "ANGOLO_SX", "ANGOLO_DX", "VOCE_2")
        {
            MainMenuExp.ValuesIdxType arc = MainMenuExp.ValuesIdxType.CuttingListArc;
            var rows = jobItems.SelectMany(i => i.LSAList).Where(p => CheckIfClassIsPrintable(p.classType))
                .Select(p => new
                {
                    p.code, p.Description, p.quantity,
                    Item = voceEnable ? p.item.ToString() : "",
                    Length = Math.Round(p.Values[mainMenuExp.GetValuesIdx_Lunghezza(arc)], 2),
                    Sx = Math.Round(p.Values[mainMenuExp.GetValuesIdx_AngoloSxArc(arc, p.ProfileMirroring)], 2),
                    Dx = Math.Round(p.Values[mainMenuExp.GetValuesIdx_AngoloDxArc(arc, p.ProfileMirroring)], 2)
                })
                .GroupBy(p => new { p.code, p.Length, p.Sx, p.Dx, p.Item })
                .OrderBy(g => g.Key.code).ThenBy(g => g.Key.Length);
            foreach (var g in rows)
                AddRow(g.Key.code, g.First().Description, g.Sum(p => p.quantity).ToString(), MeasurementUnits.FormatDistance(g.Key.Length),
                       g.Key.Sx.ToString(), g.Key.Dx.ToString(), g.Key.Item);
            TitleMessage = FppTranslatorMsg.GetValue("DISTINTA_TAGLIO_NON_OTTIMIZZATA", "") + " " + FppTranslatorMsg.GetValue("ARCHI", "");
            doc.Body.Children.Add(this);
        }
    }
}
