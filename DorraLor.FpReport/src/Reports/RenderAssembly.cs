using System;
using System.IO;
using System.Linq;
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.DataSources;
using FppTranslator;
using FppUtilities;
using RepStyle = FppUtilities.FppUtility.RepStyle;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Assembly diagram of one item, the page the georgian bars sheet is modelled on: the item's
    /// header as on the structure pages, its drawing (_NNN.PRN) with the model and the pieces'
    /// labels in the view asked for, the list of the profiles and arcs to assemble (code,
    /// description, length, quantity, class; equal pieces added up) and the notes and barcode row.
    /// Each item starts a new page; the caller adds it to the document.
    /// </summary>
    public class RenderAssembly : RenderStyleAndSectionsBase
    {
        private const int TOT_COLS = 12;

        public RenderAssembly(C1PrintDocument doc, JobItemInfo jobItemInfo, int pgNo, int totPges, bool mustUseAltSight)
            : base(4, TOT_COLS, mustUseAltSight)
        {
            _jobItemInfo = jobItemInfo;
            DrawPageOptions pageOptions = ConfigRead.ReadPageDrawOpt("RENDERASSEMBLYDIAGRAMA", "PAGEOPTIONS");
            _currentRegularFontSize = pageOptions.pageFontSize;
            // The title row (on a new page) and its spacer go before the four rows below.
            RepStyle.SetSectionHeaderTitleStyleTwoCol(this, 0, true);
            Cells[0, 0].Text = _jobItemInfo.GetCurrentView(mustUseAltSight, " " + FppTranslatorMsg.GetValue("VISTA_INTERNA", "") + " ", " " + FppTranslatorMsg.GetValue("VISTA_ESTERNA", "") + " ");
            TitleMessage = FppTranslatorMsg.GetValue("DISTINTA_MONTAGGIO", "");

            Cells[2, 0].SpanCols = TOT_COLS;
            Cells[2, 0].RenderObject = TablePageHeader();

            string layers = mustUseAltSight ? "_MODEL_ALT_SIGHT,LABEL_ALT_SIGHT" : "_MODEL,LABEL";
            RenderGraphics drawing = new RenderGraphics();
            new DxfDocument().DrawDXFProfileDirectly(drawing.Graphics, 0, 0, FppUtility.RepWidth, Template.Default(doc).BodyHeightDefaultPage / 2,
                Path.Combine(CurrentJob.FullDxfPath, "_" + string.Format("{0:D3}{1}", _jobItemInfo.item, ".PRN")), false, false, false, 0, layers,
                _currentRegularFontSize / 3.0, false, pageOptions.pageLineDrawWidth, false, false,
                _isInchFraction && FPProIni.General.MeasurementUnit == "INCHES", mustUseAltSight);
            Cells[3, 0].SpanCols = TOT_COLS;
            Cells[3, 0].RenderObject = drawing;
            Cells[3, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
            Cells[3, 0].Style.ImageAlign.KeepAspectRatio = true;

            Cells[4, 0].SpanCols = TOT_COLS;
            Cells[4, 0].RenderObject = PiecesTable();

            Cells[5, 0].SpanCols = TOT_COLS;
            Cells[5, 0].RenderObject = DrawNoteBarcodeRow();
        }

        private RenderTable PiecesTable()
        {
            var pieces = _jobItemInfo.LSTList.Concat(_jobItemInfo.LSAList)
                .GroupBy(p => new
                {
                    Code = string.IsNullOrEmpty(p.TreatmentCode) ? p.code : p.TreatmentCode, p.Description,
                    Length = Math.Round(p.length, 1), Class = p.classType.Split('|')[0]
                })
                .OrderBy(g => g.Key.Class).ThenBy(g => g.Key.Code).ThenByDescending(g => g.Key.Length).ToList();
            string[] titles = { "CODICE", "DESCRIZIONE", "MISURA", "QT", "CLASSE" };
            RenderTable table = new RenderTable(pieces.Count + 1, titles.Length);
            table.Style.GridLines.All = RepStyle.GridWhiteLineSep;
            for (int c = 0; c < titles.Length; c++)
                RepStyle.SetBoldCellStyle(table.Cells[0, c], FppTranslatorMsg.GetValue(titles[c], ""), false, AlignHorzEnum.Left, _currentRegularFontSize, true);
            for (int r = 0; r < pieces.Count; r++)
            {
                string[] texts = { pieces[r].Key.Code, pieces[r].Key.Description, MeasurementUnits.FormatDistance(pieces[r].Key.Length, true, false, 1, 3),
                                   pieces[r].Sum(p => p.quantity).ToString(), pieces[r].Key.Class };
                for (int c = 0; c < texts.Length; c++)
                    RepStyle.SetCellStyle(table.Cells[r + 1, c], texts[c], true, r % 2 == 1, _currentRegularFontSize);
            }
            return table;
        }
    }
}
