using System.Collections.Generic;
using C1.C1Preview;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpPro.Dal_m.BL;
using DorraLor.FpReport.Config;
using FppTranslator;
using FppUtilities;
using RepStyle = FppUtilities.FppUtility.RepStyle;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// A list report of the cutting-list family: a grey bold column-title row followed by rows in
    /// alternating shade, at the font size of its page in fpreport.cfg, the width of the page body,
    /// with classes the print groups mark not printable left out. The report adds itself to the
    /// document body.
    /// </summary>
    public class RenderListTableBase : RenderTable
    {
        public string TitleMessage = string.Empty;
        protected MainMenuExp _mainMenuExp;
        protected int _currentRegularFontSize;
        protected int _currRows;
        protected bool _setBackColor;
        private List<GruppiStampaInfo> _lstPrintableClass;

        public RenderListTableBase(string page, MainMenuExp mainMenuExp, params string[] titles)
            : base(1, titles.Length)
        {
            _mainMenuExp = mainMenuExp;
            _currentRegularFontSize = ConfigRead.ReadPageDrawOpt(page, "PAGEOPTIONS").pageFontSize;
            _lstPrintableClass = QueryHandler.GetAllPrintableClass();
            Width = FppUtility.RepWidth;
            Style.GridLines.All = RepStyle.GridWhiteLineSep;
            for (int c = 0; c < titles.Length; c++)
                RepStyle.SetBoldCellStyle(Cells[0, c], FppTranslatorMsg.GetValue(titles[c], ""), false, AlignHorzEnum.Left, _currentRegularFontSize, true);
            _currRows = 1;
        }

        /// <summary>Appends a row with the given texts, in the shade after the previous row's.</summary>
        protected void AddRow(params string[] texts)
        {
            for (int c = 0; c < texts.Length; c++)
                RepStyle.SetCellStyle(Cells[_currRows, c], texts[c], true, _setBackColor, _currentRegularFontSize);
            _setBackColor = !_setBackColor;
            _currRows++;
        }

        /// <summary>A bold row spanning the table, for the class, use or item a group of rows belongs to; newPage starts it on a new page.</summary>
        protected void AddGroupRow(string text, bool newPage = false)
        {
            RepStyle.SetBoldCellStyle(Cells[_currRows, 0], text, true, AlignHorzEnum.Left, _currentRegularFontSize, false);
            Cells[_currRows, 0].SpanCols = Cols.Count;
            if (newPage)
                Rows[_currRows].PageBreakBehavior = PageBreakBehaviorEnum.MustBreak;
            _currRows++;
        }

        /// <summary>The class of the first '|' part, checked against the print groups; unknown classes print.</summary>
        protected bool CheckIfClassIsPrintable(string className)
        {
            string name = (className ?? "").Split('|')[0];
            _mainMenuExp.ListPrintableClasses(name);
            GruppiStampaInfo info = _lstPrintableClass.Find(g => g.ClassName == name);
            return info == null || info.IsPrintable;
        }

        /// <summary>"left - right" angles as the cutting lists print them.</summary>
        protected static string Angles(double sx, double dx)
        {
            return System.Math.Round(sx, 2) + " - " + System.Math.Round(dx, 2);
        }
    }
}
