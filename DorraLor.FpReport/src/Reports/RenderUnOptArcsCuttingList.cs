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
    /// Cutting list of the arc pieces (LSA) as the design program lists them: code, description,
    /// quantity, length and the two cut angles (shown as supplements, as the arc cutting lists do)
    /// of each piece; equal pieces (same code, length and angles, and item with voceEnable) are
    /// added up. The arcs list settings group the rows by use or by code (or not at all, "L") and
    /// order them by length, ascending or descending.
    /// </summary>
    public class RenderUnOptArcsCuttingList : RenderListTableBase
    {
        public RenderUnOptArcsCuttingList(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp, bool voceEnable)
            : base("RENDERUNOPTCUTTINGLIST", mainMenuExp, "CODICE", "DESCRIZIONE", "QT", "MISURA", "ANGOLO", voceEnable ? "VOCE_2" : "")
        {
            const MainMenuExp.ValuesIdxType arc = MainMenuExp.ValuesIdxType.CuttingListArc;
            var rows = jobItems.SelectMany(i => i.LSAList).Where(p => CheckIfClassIsPrintable(p.classType))
                .GroupBy(p => new
                {
                    p.series, Code = string.IsNullOrEmpty(p.TreatmentCode) ? p.code : p.TreatmentCode, p.usage,
                    Item = voceEnable ? p.item : 0,
                    Length = Math.Round(p.Values[_mainMenuExp.GetValuesIdx_Lunghezza(arc)], 2),
                    Sx = 180 - Math.Round(p.Values[_mainMenuExp.GetValuesIdx_AngoloSxArc(arc, p.ProfileMirroring)], 2),
                    Dx = 180 - Math.Round(p.Values[_mainMenuExp.GetValuesIdx_AngoloDxArc(arc, p.ProfileMirroring)], 2)
                }).ToList();

            CuttingListPiecesSorting groupedBy = ConfigurationSettings.ArcsListSettings.GroupedBy;
            bool descending = ConfigurationSettings.ArcsListSettings.Order == CuttingListSortLength.Descending;
            int totPieces = 0;
            foreach (var group in rows.GroupBy(r => groupedBy == CuttingListPiecesSorting.ByUse ? r.First().ElementTypeDescription
                                                  : groupedBy == CuttingListPiecesSorting.ByCode ? r.Key.series + " " + r.Key.Code : "")
                                      .OrderBy(g => g.Key))
            {
                if (group.Key.Length > 0)
                    AddGroupRow(group.Key);
                foreach (var r in descending ? group.OrderByDescending(r => r.Key.Length) : group.OrderBy(r => r.Key.Length))
                {
                    int quantity = r.Sum(p => p.quantity);
                    totPieces += quantity;
                    AddRow(r.Key.Code, r.First().Description, quantity.ToString(), MeasurementUnits.FormatDistance(r.Key.Length, true, false, 1, 3),
                           Angles(r.Key.Sx, r.Key.Dx), voceEnable ? r.Key.Item.ToString() : "");
                }
            }
            TitleMessage = FppTranslatorMsg.GetValue("LISTA_ARCHI", "") + " - " + FppTranslatorMsg.GetValue("NUMERO_PEZZI", "") + " " + totPieces;
            doc.Body.Children.Add(this);
        }
    }
}
