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
    /// The machinings of the profile and arc pieces (LST and LSA pieces with applied machinings):
    /// for each piece its code, description, length and angles at the machining list's measure
    /// reference, quantity and, with voceEnable, its item; then one row per machining with its
    /// quote for the machining mode ("(ASSOLUTA)" when it needs none, "(MANUALE)" for a manual
    /// one), its machine ("[~]" when its mirroring differs from the piece's) and description (with
    /// the variable of a quoted machining on the piece's own machine), as the manufacturing sheet
    /// lists them. Pieces are grouped by class when asked (each class on its own page with the
    /// separate-pages option), ordered by use or code and by length as the menu asks.
    /// </summary>
    public class RenderMachiningsList : RenderListTableBase
    {
        public RenderMachiningsList(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp, bool voceEnable, double deltaHeader = 0)
            : base("RENDERMACHININGLIST", mainMenuExp, "CODICE", "DESCRIZIONE", "MISURA", "ANGOLO", "QT", voceEnable ? "VOCE_2" : "")
        {
            var pieces = jobItems.SelectMany(i => i.MACList)
                .Where(p => (p.readerType == FPReaderType.rPrf_Machine || p.readerType == FPReaderType.rArc_Machine) && CheckIfClassIsPrintable(p.classType))
                .Select(p => new { Piece = p, Length = p.Values[_mainMenuExp.GetValuesIdx_Lunghezza(Type(p))] }).ToList();
            bool byClass = _mainMenuExp.chkPrintProfilesByClassMac.IsChecked == true;
            int totPieces = 0;
            foreach (var cls in pieces.GroupBy(p => byClass ? p.Piece.classType.Split('|')[0] : "").OrderBy(g => g.Key))
            {
                if (byClass)
                    AddGroupRow(FppTranslatorMsg.GetValue("CLASSE", ":") + " " + cls.Key, _currRows > 1 && _mainMenuExp.chkPrintInSeparetePageMac.IsChecked == true);
                var sorted = _mainMenuExp.rdbSortByUilizationMac.IsChecked == true ? cls.OrderBy(p => p.Piece.usage) : cls.OrderBy(p => p.Piece.series).ThenBy(p => p.Piece.code);
                foreach (var p in _mainMenuExp.rdbSortDecsendingMac.IsChecked == true ? sorted.ThenByDescending(p => p.Length) : sorted.ThenBy(p => p.Length))
                {
                    FPProItemData piece = p.Piece;
                    PieceAngles(piece, out double sx, out double dx);
                    AddRow(string.IsNullOrEmpty(piece.TreatmentCode) ? piece.code : piece.TreatmentCode, piece.Description,
                           MeasurementUnits.FormatDistance(p.Length, true, false, 1, 3), Angles(sx, dx), piece.quantity.ToString(), voceEnable ? piece.item.ToString() : "");
                    totPieces += piece.quantity;
                    foreach (App_Mac_Record mac in piece.Machinings)
                        AddMachining(piece, mac);
                }
            }
            TitleMessage = FppTranslatorMsg.GetValue("LISTA_LAVORAZIONI", "") + " - " + FppTranslatorMsg.GetValue("NUMERO_PEZZI", "") + " " + totPieces;
            doc.Body.Children.Add(this);
        }

        private static MainMenuExp.ValuesIdxType Type(FPProItemData piece)
        {
            return piece.readerType == FPReaderType.rArc_Machine ? MainMenuExp.ValuesIdxType.CuttingListArc : MainMenuExp.ValuesIdxType.MachiningsList;
        }

        private void PieceAngles(FPProItemData piece, out double sx, out double dx)
        {
            if (Type(piece) == MainMenuExp.ValuesIdxType.CuttingListArc)
            {
                // Arc angles are kept as supplements, as the arc cutting lists print them.
                sx = 180 - piece.Values[_mainMenuExp.GetValuesIdx_AngoloSxArc(MainMenuExp.ValuesIdxType.CuttingListArc, piece.ProfileMirroring)];
                dx = 180 - piece.Values[_mainMenuExp.GetValuesIdx_AngoloDxArc(MainMenuExp.ValuesIdxType.CuttingListArc, piece.ProfileMirroring)];
            }
            else
            {
                sx = piece.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.MachiningsList, piece.ProfileMirroring)];
                dx = piece.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.MachiningsList, piece.ProfileMirroring)];
            }
        }

        /// <summary>One machining row under its piece: name, quote, machine, description.</summary>
        private void AddMachining(FPProItemData piece, App_Mac_Record mac)
        {
            string quote = mac.NeedQuote == 1 ? MeasurementUnits.FormatDistance(_mainMenuExp.GetMacQuota(mac, piece.ProfileMirroring), true, false, 2, 3)
                                              : "(" + FppTranslatorMsg.GetValue("ASSOLUTA", "") + ")";
            string machine = mac.MachineName, description = mac.Description;
            if (mac.MachiningType == -1)
            {
                quote = "(" + FppTranslatorMsg.GetValue("MANUALE", "") + ")";
                machine = "";
            }
            else if (!string.IsNullOrEmpty(piece.MachineName) && piece.MachineName != mac.MachineName)
            {
                if (piece.ProfileMirroring != mac.ProfileMirroring)
                    machine += " [~]";
            }
            else if (mac.NeedQuote == 1)
            {
                description += " (" + mac.VarName + ")";
            }
            AddRow("", "   " + mac.Name, quote, machine, "", description);
            Cells[_currRows - 1, 3].SpanCols = 2;
        }
    }
}
