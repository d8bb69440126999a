using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.DataSources.Cache;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Results of the bar optimisation: for each profile code its bars by length with their total
    /// length, weight and the used / reusable / lost shares (with the usage chart when the page
    /// shows it), then the weights by class. The arc variants take the arc bars (OPA), the by-class
    /// variants group the codes under their class.
    /// </summary>
    public class RenderOptResults : RenderOptTableBase
    {
        public RenderOptResults(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp)
            : this(doc, mainMenuExp, 0, false)
        {
        }

        protected RenderOptResults(C1PrintDocument doc, MainMenuExp mainMenuExp, int isArc, bool byClass)
            : base(1, 7)
        {
            _mainMenuExp = mainMenuExp;
            _isArc = isArc;
            _printClass = byClass;
            _currRows = 0;
            _lstPrintableClass = QueryHandler.GetAllPrintableClass();
            _bodyHDefaultPage = Template.Default(doc).BodyHeightDefaultPage;
            Width = FppUtilities.FppUtility.RepWidth;

            var groupedByCode = (_isArc == 1 ? CurrentJob.OPAItems : CurrentJob.OPTItems).Where(x => x.ExcludeFromDriverExport == 0 && CheckIfClassIsPrintable(x.classType))
                                                    .GroupBy(x => x.code);
            var byClassByCode = new Dictionary<string, Dictionary<string, List<FPProItemData>>>();
            GroupByProfClass(byClassByCode, groupedByCode);

            int totClasses = 0;
            // By class each class's codes follow its header; otherwise all the codes in order.
            if (_printClass)
            {
                foreach (KeyValuePair<string, Dictionary<string, List<FPProItemData>>> cls in byClassByCode.OrderBy(c => c.Key))
                {
                    bool pgBroken = false;
                    int curRowTotPiece, totPieces;
                    RenderTable header = RenderByClassInfo(ref pgBroken, ref totClasses, cls.Key, out curRowTotPiece, out totPieces);
                    if (pgBroken)
                        header.BreakBefore = BreakEnum.Page;
                    Rows.Count += 1;
                    _currRows++;
                    Cells[_currRows, 0].RenderObject = header;
                    Cells[_currRows, 0].SpanCols = Cols.Count;
                    foreach (KeyValuePair<string, List<FPProItemData>> code in cls.Value.OrderBy(c => c.Key))
                        DrawCode(code.Value);
                }
            }
            else
            {
                foreach (KeyValuePair<string, List<FPProItemData>> code in byClassByCode.SelectMany(c => c.Value).OrderBy(c => c.Key))
                    DrawCode(code.Value);
            }
            RenderResocontoTable(byClassByCode);
            UpdateReportTitle(0);
            doc.Body.Children.Add(this);
        }

        /// <summary>
        /// The code's profile blocks, one per bar length and treatment: its bars (one piece per bar
        /// id stands for the bar, its quantity the bar's count), their total length and weight.
        /// </summary>
        private void DrawCode(List<FPProItemData> pieces)
        {
            foreach (var block in pieces.GroupBy(p => p.BarId).Select(b => b.First())
                                        .GroupBy(b => new { b.length, Ext = b.externalTreatment.name, Int = b.internalTreatment.name }).OrderBy(b => b.Key.length))
            {
                List<FPProItemData> bars = block.ToList();
                _profCount = bars.Sum(b => b.quantity);
                _totLength = bars.Sum(b => b.length * b.quantity);
                double density = ProfileCache.GetDensity(bars[0].code);
                _totWeight = density > 0 ? System.Math.Round(density * _totLength / 1000, 3) : 0;
                DrawProfileTable(bars[0], _isArc == 1);
            }
        }
    }

    public class RenderOptResultsArc : RenderOptResults
    {
        public RenderOptResultsArc(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp)
            : base(doc, mainMenuExp, 1, false)
        {
        }
    }

    public class RenderOptResultsByClass : RenderOptResults
    {
        public RenderOptResultsByClass(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp)
            : base(doc, mainMenuExp, 0, true)
        {
        }
    }

    public class RenderOptResultsByClassArc : RenderOptResults
    {
        public RenderOptResultsByClassArc(C1PrintDocument doc, List<JobItemInfo> jobItems, MainMenuExp mainMenuExp)
            : base(doc, mainMenuExp, 1, true)
        {
        }
    }
}
