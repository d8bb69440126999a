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
    /// The machinings of the profile pieces: piece, length, machining, machine and, where the
    /// machining needs one, its quote for the chosen machining mode. With voceEnable the pieces of
    /// each item follow the item's label; the pieces are sorted by use or by code, then by length
    /// as the menu asks.
    /// </summary>
    public class RenderMachiningsList : RenderListTableBase
    {
        public RenderMachiningsList(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp, bool voceEnable, double deltaHeader = 0)
            : base("RENDERMACHININGLIST", mainMenuExp, "CODICE", "DESCRIZIONE", "MISURA", "LAVORAZIONE", "DESCRIZIONE", "MACCHINA", "QUOTA")
        {
            foreach (JobItemInfo item in jobItems)
            {
                List<FPProItemData> pieces = Sort(item.MACList.Where(p => CheckIfClassIsPrintable(p.classType)));
                if (pieces.Count == 0)
                    continue;
                if (voceEnable)
                    AddGroupRow(FppTranslatorMsg.GetValue("VOCE_2", "") + " " + item.item + " - " + item.label);
                foreach (FPProItemData piece in pieces)
                {
                    double length = piece.Values.Count > 0 ? piece.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.MachiningsList)] : piece.length;
                    foreach (App_Mac_Record mac in piece.Machinings)
                        AddRow(piece.code, piece.Description, MeasurementUnits.FormatDistance(length), mac.Name, mac.Description, mac.MachineName,
                               mac.NeedQuote == 1 ? MeasurementUnits.FormatDistance(_mainMenuExp.GetMacQuota(mac, piece.ProfileMirroring)) : "");
                }
            }
            if (deltaHeader <= 0)
                TitleMessage = FppTranslatorMsg.GetValue("LISTA_LAVORAZIONI", "");
            doc.Body.Children.Add(this);
        }

        private List<FPProItemData> Sort(IEnumerable<FPProItemData> pieces)
        {
            IOrderedEnumerable<FPProItemData> sorted = _mainMenuExp.rdbSortByCodeMac.IsChecked == true
                ? pieces.OrderBy(p => p.code) : pieces.OrderBy(p => p.usage);
            return (_mainMenuExp.rdbSortAscendingMac.IsChecked == true ? sorted.ThenBy(p => p.length) : sorted.ThenByDescending(p => p.length)).ToList();
        }
    }
}
