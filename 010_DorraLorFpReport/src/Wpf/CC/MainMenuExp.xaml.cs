using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Config;
using FppTranslator;

namespace DorraLor.FpReport.Wpf.CC
{
    /// <summary>
    /// Menu of the STANDARD reports: one check box per report page, with its options under it.
    /// The checked pages are kept in fpreport.cfg (PAGE/@Checked), the "ignore item" choices in
    /// the pages' IgnoreItemLabel; the cutting and machining list options start from FP_PRO.INI.
    /// The index methods give the slots of FPProItemData.Values (as FppFileManager reads them) that
    /// the lists print for the chosen options.
    /// </summary>
    public partial class MainMenuExp : UserControl
    {
        public enum ValuesIdxType { CuttingList, CuttingListArc, MachiningsList }

        /// <summary>Slot of the length of a straight profile piece and of an arc piece.</summary>
        private const int IDX_LENGTH = 12;
        private const int IDX_LENGTH_ARC = 6;

        private readonly Dictionary<CheckBox, string> _pages = new Dictionary<CheckBox, string>();
        private readonly Dictionary<CheckBox, string> _ignoreItem = new Dictionary<CheckBox, string>();
        private readonly SortedSet<string> _listedClasses = new SortedSet<string>();

        public MainMenuExp()
        {
            InitializeComponent();
            Translate(this);
            _pages.Add(chkLstVoci, PrintPage.RENDERCOMPACTEDITEMSLIST);
            _pages.Add(chkStyleSections, PrintPage.RENDERSTYLESECTIONS);
            _pages.Add(chkSectionLst, PrintPage.RENDERSECTIONS);
            _pages.Add(chkAssemblyList, PrintPage.RENDERASSEMBLYDIAGRAMA);
            _pages.Add(chkManufacturingLst, PrintPage.RENDERMANUFACTURINGLIST);
            _pages.Add(chkForItem, PrintPage.RENDERMATERIALITEM);
            _pages.Add(chkUnOptCuttingList, PrintPage.RENDERUNOPTCUTTINGLIST);
            _pages.Add(chkOptCuttingList, PrintPage.RENDEROPTCUTTINGLIST);
            _pages.Add(chkGlassLst, PrintPage.RENDERGLASSLIST);
            _pages.Add(chkPanLst, PrintPage.RENDERPANNLIST);
            _pages.Add(chkMenuReportDoghe, PrintPage.RENDERREPORTDOGHE);
            _pages.Add(chkFittingsLst, PrintPage.RENDERFITTINGSLIST);
            _pages.Add(chkMachiningsLst, PrintPage.RENDERMACHININGLIST);
            _pages.Add(chkOptRes, PrintPage.RENDEROPTRESULTS);
            _pages.Add(chkMenuCheckListInstallazione, PrintPage.RENDERCHECKINSTALLAZIONE);
            _pages.Add(chkMenuReportFinestreMisure, PrintPage.RENDERREPORTFINESTREMISURE);
            _ignoreItem.Add(chkIgnoreItem_uno, PrintPage.RENDERUNOPTCUTTINGLIST);
            _ignoreItem.Add(chkIgnoreItem_opt, PrintPage.RENDEROPTCUTTINGLIST);
            _ignoreItem.Add(chkIgnoreItem_gls, PrintPage.RENDERGLASSLIST);
            _ignoreItem.Add(chkIgnoreItem_pan, PrintPage.RENDERPANNLIST);
            _ignoreItem.Add(chkIgnoreItem_fit, PrintPage.RENDERFITTINGSLIST);

            foreach (KeyValuePair<CheckBox, string> page in _pages)
            {
                page.Key.IsChecked = ConfigRead.GetCheckedPage(page.Value);
                string name = page.Value;
                page.Key.Click += (s, e) => ConfigRead.SetCheckedPage(name, ((CheckBox)s).IsChecked == true);
            }
            foreach (KeyValuePair<CheckBox, string> page in _ignoreItem)
            {
                string name = page.Value;
                page.Key.Click += (s, e) => ConfigRead.SetIgnoreItemLabel(name, ((CheckBox)s).IsChecked == true);
            }
            InitIniValues();
        }

        /// <summary>The options of the cutting lists as FP_PRO.INI sets them.</summary>
        private void InitIniValues()
        {
            rdbPuntAlta.IsChecked = FPProIni.General.CuttingListMode == CuttingListMode.PuntaAlta;
            rdbPuntaBassa.IsChecked = FPProIni.General.CuttingListMode == CuttingListMode.PuntaBassa;
            rdbFresatrice.IsChecked = FPProIni.General.CuttingListMode == CuttingListMode.Fresatrice;
            rdbSortByUilization.IsChecked = FPProIni.General.CuttingListPiecesSorting == CuttingListPiecesSorting.ByUse;
            rdbSortByCode.IsChecked = !rdbSortByUilization.IsChecked.Value;
            rdbSortAscending.IsChecked = FPProIni.General.CuttingListOrder == CuttingListSortLength.Ascending;
            rdbSortDescending.IsChecked = !rdbSortAscending.IsChecked.Value;
            rdbSortByUilizationOpt.IsChecked = rdbSortByUilization.IsChecked;
            rdbSortOptSerieCode.IsChecked = !rdbSortByUilization.IsChecked.Value;
            rdbSortAscendingOpt.IsChecked = rdbSortAscending.IsChecked;
            rdbSortDescendingOpt.IsChecked = !rdbSortAscending.IsChecked.Value;
            chkPrintProfilesByClassOpt.IsChecked = FPProIni.General.PrintProfilesByClass;
            chkPrintInSeparetePage.IsEnabled = chkPrintProfilesByClass.IsChecked == true;
            chkPrintProfilesByClass.Click += (s, e) => chkPrintInSeparetePage.IsEnabled = chkPrintProfilesByClass.IsChecked == true;
            chkPrintProfilesByClassMac.Click += (s, e) => chkPrintInSeparetePageMac.IsEnabled = chkPrintProfilesByClassMac.IsChecked == true;
            TxTQtaForPage.Text = "1";
            txtLinearToleranceFittingsLst.Text = FPProIni.General.LinearFittingsCorrection.ToString();
            txtGasketToleranceFittingsLst.Text = FPProIni.General.GasketsCorrection.ToString();
        }

        private static void Translate(DependencyObject parent)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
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
                RadioButton mode = new[] { rdbPuntAlta, rdbPuntaBassa, rdbFresatrice }.FirstOrDefault(r => r.IsChecked == true);
                string sort = (string)(rdbSortByUilization.IsChecked == true ? rdbSortByUilization.Content : rdbSortByCode.Content);
                string order = (string)(rdbSortAscending.IsChecked == true ? rdbSortAscending.Content : rdbSortDescending.Content);
                return string.Join(" , ", new[] { (string)mode?.Content, FppTranslatorMsg.GetValue(FPProIni.General.CuttingListReference.ToString().ToUpper(), ""), sort, order }.Where(s => !string.IsNullOrEmpty(s)));
            }
        }

        public int GetValuesIdx_Lunghezza(ValuesIdxType type)
        {
            return type == ValuesIdxType.CuttingListArc ? IDX_LENGTH_ARC : IDX_LENGTH;
        }

        /// <summary>The cut-off saw position follows the two angles.</summary>
        public int GetValuesIdx_QuotaTroncatrice(ValuesIdxType type)
        {
            return GetValuesIdx_Lunghezza(type) + 3;
        }

        /// <summary>The left angle follows the length; on a mirrored piece the two angles swap.</summary>
        public int GetValuesIdx_AngoloSx(ValuesIdxType type, int mirroring)
        {
            return GetValuesIdx_Lunghezza(type) + (mirroring == 1 ? 2 : 1);
        }

        public int GetValuesIdx_AngoloDx(ValuesIdxType type, int mirroring)
        {
            return GetValuesIdx_Lunghezza(type) + (mirroring == 1 ? 1 : 2);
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
        /// High drilling and milling measure the machining at Quote1, milling on a mirrored piece
        /// and low drilling at Quote2; 0 with no mode chosen.
        /// </summary>
        public double GetMacQuota(App_Mac_Record mac, int profileMirroring)
        {
            if (rdbPuntAltaMac.IsChecked == true)
                return mac.Quote1;
            if (rdbFresatriceMac.IsChecked == true)
                return profileMirroring == 1 ? mac.Quote2 : mac.Quote1;
            if (rdbPuntaBassaMac.IsChecked == true)
                return mac.Quote2;
            return 0;
        }

        /// <summary>Notes a class met while printing; the classes' button lists them in its tooltip.</summary>
        public void ListPrintableClasses(string className)
        {
            if (_listedClasses.Add(className))
                btnNotPrintableClasses.ToolTip = string.Join("\n", _listedClasses);
        }
    }
}
