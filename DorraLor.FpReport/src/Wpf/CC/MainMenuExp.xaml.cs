/*
 * Builds the standard-report menu: on construction it translates the text labels, binds each check
 * box to its saved setting and loads the list options from the INI settings. Each binding reads
 * the stored value once and writes it back on every user click, so the configuration follows the
 * menu without a separate save step. The renderers then query the menu: the GetValuesIdx methods
 * combine the chosen mode and measure reference through ValuesSlots into slot numbers of an item's
 * values, GetMacQuota picks a machining's measure, and ListPrintableClasses collects the classes
 * met while printing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Reports;
using FppTranslator;

namespace DorraLor.FpReport.Wpf.CC
{
    /// <summary>
    /// Menu of the STANDARD reports: one check box per report page, with its options under it.
    /// As the other menus, it keeps its check boxes in fpreport.cfg: the pages' Checked flag, the
    /// "ignore item" choices in the pages' IgnoreItemLabel and the material-item page's checks in
    /// its PAGECHECKS; the cutting and machining list options start from FP_PRO.INI (the FP_WORKSHOP
    /// export, whose menu is never shown, sets them again through RendererCutList.InitINIValue).
    /// The GetValuesIdx methods give the slots of FPProItemData.Values (ValuesSlots) that the lists
    /// print for the chosen mode and measure reference.
    /// </summary>
    public partial class MainMenuExp : UserControl
    {
        /// <summary>
        /// CuttingListArc selects the arc piece slots. MachiningsList makes mode and reference come
        /// from the machining radio buttons instead of the cutting list settings.
        /// </summary>
        public enum ValuesIdxType { CuttingList, CuttingListArc, MachiningsList }

        /// <summary>
        /// Translation keys of the measure references, keyed by the CuttingListReference numbers 1
        /// to 5. A number outside the table yields no reference text.
        /// </summary>
        private static readonly Dictionary<int, string> ReferenceNames = new Dictionary<int, string>
        {
            { 1, "CAMERA_ESTERNA" }, { 2, "ALETTA_ESTERNA" }, { 3, "CAMERA_INTERNA" }, { 4, "ALETTA_INTERNA" }, { 5, "INGOMBRO_MASSIMO" }
        };

        /// <summary>
        /// Classes noted by ListPrintableClasses; the set drops duplicates and keeps them sorted
        /// for the tooltip.
        /// </summary>
        private readonly SortedSet<string> _listedClasses = new SortedSet<string>();

        public MainMenuExp()
        {
            // Translate has to follow InitializeComponent, since it walks the controls the markup
            // creates.
            InitializeComponent();
            Translate(this);
            Keep(chkLstVoci, PrintPage.RENDERCOMPACTEDITEMSLIST);
            Keep(chkStyleSections, PrintPage.RENDERSTYLESECTIONS);
            Keep(chkSectionLst, PrintPage.RENDERSECTIONS);
            Keep(chkAssemblyList, PrintPage.RENDERASSEMBLYDIAGRAMA);
            Keep(chkManufacturingLst, PrintPage.RENDERMANUFACTURINGLIST);
            Keep(chkForItem, PrintPage.RENDERMATERIALITEM);
            Keep(chkUnOptCuttingList, PrintPage.RENDERUNOPTCUTTINGLIST);
            Keep(chkOptCuttingList, PrintPage.RENDEROPTCUTTINGLIST);
            Keep(chkGlassLst, PrintPage.RENDERGLASSLIST);
            Keep(chkPanLst, PrintPage.RENDERPANNLIST);
            Keep(chkMenuReportDoghe, PrintPage.RENDERREPORTDOGHE);
            Keep(chkFittingsLst, PrintPage.RENDERFITTINGSLIST);
            Keep(chkMachiningsLst, PrintPage.RENDERMACHININGLIST);
            Keep(chkOptRes, PrintPage.RENDEROPTRESULTS);
            Keep(chkMenuCheckListInstallazione, PrintPage.RENDERCHECKINSTALLAZIONE);
            Keep(chkMenuReportFinestreMisure, PrintPage.RENDERREPORTFINESTREMISURE);
            KeepIgnoreItem(chkIgnoreItem_uno, PrintPage.RENDERUNOPTCUTTINGLIST);
            KeepIgnoreItem(chkIgnoreItem_opt, PrintPage.RENDEROPTCUTTINGLIST);
            KeepIgnoreItem(chkIgnoreItem_gls, PrintPage.RENDERGLASSLIST);
            KeepIgnoreItem(chkIgnoreItem_pan, PrintPage.RENDERPANNLIST);
            KeepIgnoreItem(chkIgnoreItem_fit, PrintPage.RENDERFITTINGSLIST);
            // These four boxes are stored as checks under the material-item page, not as pages of
            // their own.
            KeepCheck(chkSeparateFromItemStyleSec, RenderMaterialItems_Checks.CHECK_STYLESEC);
            KeepCheck(chkSeparateFromItemSections, RenderMaterialItems_Checks.CHECK_SECTIONS);
            KeepCheck(chkSeparateFromItemAssembly, RenderMaterialItems_Checks.CHECK_ASSEMBLY);
            KeepCheck(chkSeparateFromItemGeorgianBars, RenderMaterialItems_Checks.CHECK_GEORGBAR);
            InitIniValues();
        }

        private static void Keep(CheckBox chk, string page)
        {
            // Setting IsChecked in code raises no Click, so loading the saved value does not write
            // it back. Only a user toggle calls SetCheckedPage.
            chk.IsChecked = ConfigRead.GetCheckedPage(page);
            chk.Click += (s, e) => ConfigRead.SetCheckedPage(page, chk.IsChecked == true);
        }

        private static void KeepIgnoreItem(CheckBox chk, string page)
        {
            // The flag is read from the page's PAGEOPTIONS drawing options and written back
            // through SetIgnoreItemLabel on each click.
            chk.IsChecked = ConfigRead.ReadPageDrawOpt(page, "PAGEOPTIONS").ignoreItemLabel;
            chk.Click += (s, e) => ConfigRead.SetIgnoreItemLabel(page, chk.IsChecked == true);
        }

        private static void KeepCheck(CheckBox chk, string check)
        {
            chk.IsChecked = ConfigRead.GetIsCheckItems(PrintPage.RENDERMATERIALITEM, check);
            chk.Click += (s, e) => ConfigRead.SetIsCheckItems(PrintPage.RENDERMATERIALITEM, check, chk.IsChecked == true);
        }

        /// <summary>The options of the cutting and machining lists as FP_PRO.INI sets them.</summary>
        private void InitIniValues()
        {
            // An INI mode that matches none of the three leaves all of them unchecked, and Mode
            // then returns 0.
            rdbPuntAlta.IsChecked = FPProIni.General.CuttingListMode == CuttingListMode.PuntaAlta;
            rdbPuntaBassa.IsChecked = FPProIni.General.CuttingListMode == CuttingListMode.PuntaBassa;
            rdbFresatrice.IsChecked = FPProIni.General.CuttingListMode == CuttingListMode.Fresatrice;
            rdbSortByUilization.IsChecked = FPProIni.General.CuttingListPiecesSorting == CuttingListPiecesSorting.ByUse;
            rdbSortByCode.IsChecked = !rdbSortByUilization.IsChecked.Value;
            rdbSortAscending.IsChecked = FPProIni.General.CuttingListOrder == CuttingListSortLength.Ascending;
            rdbSortDescending.IsChecked = !rdbSortAscending.IsChecked.Value;
            // The optimized list starts from the same sorting and order as the unoptimized list,
            // as set from the INI just above.
            rdbSortByUilizationOpt.IsChecked = rdbSortByUilization.IsChecked;
            rdbSortOptSerieCode.IsChecked = !rdbSortByUilization.IsChecked.Value;
            rdbSortAscendingOpt.IsChecked = rdbSortAscending.IsChecked;
            rdbSortDescendingOpt.IsChecked = !rdbSortAscending.IsChecked.Value;
            chkPrintProfilesByClassOpt.IsChecked = FPProIni.General.PrintOptProfilesByClass;
            chkPrintProfilesByClass.IsChecked = FPProIni.General.PrintProfilesByClass;
            chkManualMachine.IsChecked = FPProIni.General.ManualMachine;
            chkNoArcs.IsChecked = FPProIni.General.ArcList;

            // Equals on the boxed Tag is true only when the Tag holds the same MacListMode value,
            // so the markup's Tags must be MacListMode values for a button to start checked.
            foreach (RadioButton rdb in new[] { rdbPuntAltaMac, rdbPuntaBassaMac, rdbFresatriceMac })
                rdb.IsChecked = rdb.Tag.Equals(FPProIni.General.MacListMode);
            foreach (RadioButton rdb in new[] { rdbAlettaEsternaMac, rdbCameraEsternaMac, rdbCameraInternaMac, rdbAlettaInternaMac, rdbIngombroMassimoMac })
                rdb.IsChecked = rdb.Tag.Equals(FPProIni.General.MacListReference);
            rdbSortByUilizationMac.IsChecked = FPProIni.General.MacListPiecesSorting == MacListPiecesSorting.ByUse;
            rdbSortByCodeMac.IsChecked = !rdbSortByUilizationMac.IsChecked.Value;
            rdbSortAscendingMac.IsChecked = FPProIni.General.MacListOrder == MacListSortLength.Ascending;
            rdbSortDecsendingMac.IsChecked = !rdbSortAscendingMac.IsChecked.Value;
            chkSeparateFromItemMac.IsChecked = FPProIni.General.ShowMacLstForItems;
            chkPrintProfilesByClassMac.IsChecked = FPProIni.General.PrintProfilesByClassMac;

            // Separate pages only go with printing by class, the totals by class only without it.
            chkPrintInSeparetePage.IsEnabled = chkPrintProfilesByClass.IsChecked == true;
            chkAccountByClass.IsEnabled = chkPrintProfilesByClass.IsChecked != true;
            chkPrintInSeparetePageMac.IsEnabled = chkPrintProfilesByClassMac.IsChecked == true;
            // The same enable rules are wired to Click so they follow the user's toggles; the
            // lines above apply them to the INI starting state.
            chkPrintProfilesByClass.Click += (s, e) =>
            {
                chkPrintInSeparetePage.IsEnabled = chkPrintProfilesByClass.IsChecked == true;
                chkAccountByClass.IsEnabled = chkPrintProfilesByClass.IsChecked != true;
            };
            chkPrintProfilesByClassMac.Click += (s, e) => chkPrintInSeparetePageMac.IsEnabled = chkPrintProfilesByClassMac.IsChecked == true;
            // The quantity per page always starts at 1 and is not read from the INI.
            TxTQtaForPage.Text = "1";
            txtLinearToleranceFittingsLst.Text = FPProIni.General.LinearFittingsCorrection.ToString();
            txtGasketToleranceFittingsLst.Text = FPProIni.General.GasketsCorrection.ToString();
        }

        private static void Translate(DependencyObject parent)
        {
            // Recurses through the logical tree, so controls nested at any depth are reached.
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                // Only string Content is taken as a translation key and replaced by its
                // translation. The radio buttons' labels read later by
                // CurrentUnoptCuttingListConfig are therefore the translated texts.
                if (child is ContentControl cc && cc.Content is string key)
                    cc.Content = FppTranslatorMsg.GetValue(key, "");
                if (child is DependencyObject d)
                    Translate(d);
            }
        }

        /// <summary>The cutting list's mode, measure reference and sorting, as the lists print it.</summary>
        public string CurrentUnoptCuttingListConfig
        {
            get
            {
                // With no mode button checked, mode is null and drops out of the joined text.
                RadioButton mode = new[] { rdbPuntAlta, rdbPuntaBassa, rdbFresatrice }.FirstOrDefault(r => r.IsChecked == true);
                string reference;
                // The reference comes from the INI, not from a radio button. TryGetValue leaves
                // null for a number outside 1-5, and that part is then omitted.
                ReferenceNames.TryGetValue((int)FPProIni.General.CuttingListReference, out reference);
                string sort = (string)(rdbSortByUilization.IsChecked == true ? rdbSortByUilization.Content : rdbSortByCode.Content);
                string order = (string)(rdbSortAscending.IsChecked == true ? rdbSortAscending.Content : rdbSortDescending.Content);
                // Null or empty parts are filtered out before joining. For example, mode,
                // reference, sort and order give A , B , C , D, and with no reference A , C , D.
                return string.Join(" , ", new[] { (string)mode?.Content, reference == null ? null : FppTranslatorMsg.GetValue(reference, ""), sort, order }
                                              .Where(s => !string.IsNullOrEmpty(s)));
            }
        }

        /// <summary>The mode (CuttingListMode / MacListMode number) of the list; 0 with none chosen.</summary>
        private int Mode(ValuesIdxType type)
        {
            if (type == ValuesIdxType.MachiningsList)
            {
                RadioButton rdb = new[] { rdbPuntAltaMac, rdbPuntaBassaMac, rdbFresatriceMac }.FirstOrDefault(r => r.IsChecked == true);
                // The Tag is unboxed as MacListMode, so it must hold exactly that enum type; any
                // other boxed type throws InvalidCastException.
                return rdb == null ? 0 : (int)(MacListMode)rdb.Tag;
            }
            return rdbPuntaBassa.IsChecked == true ? (int)CuttingListMode.PuntaBassa : rdbFresatrice.IsChecked == true ? (int)CuttingListMode.Fresatrice
                 : rdbPuntAlta.IsChecked == true ? (int)CuttingListMode.PuntaAlta : 0;
        }

        /// <summary>The measure reference of the list: the chosen radio button for the machinings, FP_PRO.INI for the cutting lists.</summary>
        private int Reference(ValuesIdxType type)
        {
            if (type == ValuesIdxType.MachiningsList)
            {
                RadioButton rdb = new[] { rdbAlettaEsternaMac, rdbCameraEsternaMac, rdbCameraInternaMac, rdbAlettaInternaMac, rdbIngombroMassimoMac }.FirstOrDefault(r => r.IsChecked == true);
                // As in Mode, the Tag must be a boxed MacListMeasureReference for the unboxing
                // cast to succeed. No checked button gives 0.
                return rdb == null ? 0 : (int)(MacListMeasureReference)rdb.Tag;
            }
            // Cutting lists take the reference straight from the INI, whatever the menu shows.
            return (int)FPProIni.General.CuttingListReference;
        }

        public int GetValuesIdx_Lunghezza(ValuesIdxType type)
        {
            // Example: a straight cutting-list piece with reference 2 reads slot 3 * (2 - 1) = 3,
            // an arc piece reads slot 4, and a reference outside 1-5 reads slot 12.
            return ValuesSlots.Length(type == ValuesIdxType.CuttingListArc, Reference(type));
        }

        public int GetValuesIdx_QuotaTroncatrice(ValuesIdxType type)
        {
            // Arc pieces read slot 9 (6 + 3) and straight pieces slot 15; the reference plays no
            // part.
            return ValuesSlots.QuotaTroncatrice(type == ValuesIdxType.CuttingListArc);
        }

        public int GetValuesIdx_AngoloSx(ValuesIdxType type, int mirroring)
        {
            // Example: a straight piece with reference 2 in low drilling has length slot 3 and
            // lies turned, so the left angle reads 3 + 2 = 5, the right-angle slot. Not turned, it
            // would read 4.
            return ValuesSlots.Angle(type == ValuesIdxType.CuttingListArc, Reference(type), true, ValuesSlots.Turned(Mode(type), mirroring));
        }

        public int GetValuesIdx_AngoloDx(ValuesIdxType type, int mirroring)
        {
            // This mirrors AngoloSx: a turned piece's right angle reads the +1 slot. For an arc
            // piece that is not turned, the right angle reads 6 + 2 = 8.
            return ValuesSlots.Angle(type == ValuesIdxType.CuttingListArc, Reference(type), false, ValuesSlots.Turned(Mode(type), mirroring));
        }

        public int GetValuesIdx_AngoloSxArc(ValuesIdxType type, int mirroring)
        {
            return GetValuesIdx_AngoloSx(ValuesIdxType.CuttingListArc, mirroring);
        }

        public int GetValuesIdx_AngoloDxArc(ValuesIdxType type, int mirroring)
        {
            return GetValuesIdx_AngoloDx(ValuesIdxType.CuttingListArc, mirroring);
        }

        /// <summary>
        /// High drilling measures the machining at Quote1, low drilling at Quote2 (the piece turned
        /// end for end), milling at Quote1 or, on a mirrored piece, Quote2; 0 with no mode chosen.
        /// </summary>
        public double GetMacQuota(App_Mac_Record mac, int profileMirroring)
        {
            // Uses the machining radio buttons' mode. With none checked, 0 is returned in place of
            // a measure.
            int mode = Mode(ValuesIdxType.MachiningsList);
            if (mode == 0)
                return 0;
            // Example: low drilling gives Quote2 for any mirroring. Milling gives Quote2 only with
            // profileMirroring 1, and high drilling gives Quote1.
            return ValuesSlots.Turned(mode, profileMirroring) ? mac.Quote2 : mac.Quote1;
        }

        /// <summary>
        /// Notes a class met while printing: the classes' button shows up and lists them, so the
        /// print groups of the settings can be checked against the job.
        /// </summary>
        public void ListPrintableClasses(string className)
        {
            // Add returns false for a class already listed, so the tooltip is rebuilt and the
            // button shown only for a new class. A null name is listed as an empty line.
            if (_listedClasses.Add(className ?? ""))
            {
                btnNotPrintableClasses.ToolTip = string.Join("\n", _listedClasses);
                btnNotPrintableClasses.Visibility = Visibility.Visible;
            }
        }
    }
}
