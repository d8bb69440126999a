using System.Collections.Generic;
using C1.C1Preview;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpPro.Dal_m.BL;
using DorraLor.FpReport.Config;
using FppTranslator;
using FppUtilities;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// A list report of the cutting-list family: a bold column-title row followed by one row per
    /// element, at the font size of its page in fpreport.cfg, the width of the page body, with
    /// classes the print groups mark not printable left out.
    /// </summary>
    public class RenderListTableBase : RenderTable
    {
        public string TitleMessage = string.Empty;
        protected MainMenuExp _mainMenuExp;
        protected int _currentRegularFontSize;
        protected int _currRows;
        private List<GruppiStampaInfo> _lstPrintableClass;

        public RenderListTableBase(string page, MainMenuExp mainMenuExp, params string[] titles)
            : base(1, titles.Length)
        {
            _mainMenuExp = mainMenuExp;
            _currentRegularFontSize = ConfigRead.ReadPageDrawOpt(page, "PAGEOPTIONS").pageFontSize;
            _lstPrintableClass = QueryHandler.GetAllPrintableClass();
            Width = FppUtility.RepWidth;
            Style.GridLines.All = LineDef.Default;
            for (int c = 0; c < titles.Length; c++)
                SetCell(0, c, FppTranslatorMsg.GetValue(titles[c], ""), true);
            _currRows = 1;
        }

        /// <summary>Appends a row with the given texts.</summary>
        protected void AddRow(params string[] texts)
        {
            for (int c = 0; c < texts.Length; c++)
                SetCell(_currRows, c, texts[c], false);
            _currRows++;
        }

        /// <summary>A bold row spanning the table, for the item or class a group of rows belongs to.</summary>
        protected void AddGroupRow(string text)
        {
            SetCell(_currRows, 0, text, true);
            Cells[_currRows, 0].SpanCols = Cols.Count;
            _currRows++;
        }

        protected void SetCell(int row, int col, string text, bool bold)
        {
            Cells[row, col].Text = text;
            Cells[row, col].Style.FontSize = _currentRegularFontSize;
            Cells[row, col].Style.FontBold = bold;
        }

        /// <summary>The class of the first '|' part, checked against the print groups; unknown classes print.</summary>
        protected bool CheckIfClassIsPrintable(string className)
        {
            string name = (className ?? "").Split('|')[0];
            _mainMenuExp.ListPrintableClasses(name);
            GruppiStampaInfo info = _lstPrintableClass.Find(g => g.ClassName == name);
            return info == null || info.IsPrintable;
        }

        protected static string Treatments(FPProItemData data)
        {
            return data.externalTreatment.name == data.internalTreatment.name ? data.externalTreatment.name
                : data.externalTreatment.name + " / " + data.internalTreatment.name;
        }
    }
}
