/*
 * Stacks compact CE labels down column 1 of the inherited table, one label per key in
 * _itemsLabels, each followed by a blank spacer row. The constructor sets that column's width,
 * builds every label through RenderCompactLabels, then adds the finished table to the document
 * body. Each label is a two-by-two table. The CE image fills the left third across both rows, the
 * firm text sits top right, and the certificate's reference standard sits bottom right.
 */
using System;
using System.Collections.Generic;
using DorraLor.Core.FPPro;
using C1.C1Preview;
using DorraLor.FpReport.Reports;
using DorraLor.FpReport.DataSources;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Config;
using QRCoder;
using DorraLor.FpPro.Dal_m;
using System.Drawing;
using System.Drawing.Printing;
using FppUtilities;
using FppTranslator;

namespace DorraLor.FpReport.Reports
{
    class RenderCompactItemsDocCE : RenderBasePageDocCE
    {
        /// <summary>
        /// Only the keys are used here, and each key yields one label.
        /// </summary>
        private Dictionary<string, string> _itemsLabels = new Dictionary<string, string>();

        public RenderCompactItemsDocCE() { }

        public RenderCompactItemsDocCE(C1PrintDocument doc, string jobName, FpReportParamObject fprpo, DocumentCePageCfg dcpf) :
            base(doc, 1, 3, fprpo.DocCEReference, dcpf)
        {
            _jobName = jobName;
            _itemsLabels = fprpo.DictJobItemsLabelAltDescr;
            // Column 1 holds the labels and takes the configured compact width.
            Cols[1].Width = _dcpf.CeLabelCompactWidth;
            RenderCompactLabels();
            doc.Body.Children.Add(this);
        }

        private void RenderCompactLabels()
        {
            try
            {
                int currentLabelPosition = 0;
                foreach (string label in _itemsLabels.Keys)
                {
                    // Rows are added in pairs: the label, then a row holding a single space as a
                    // gap. Rows.Count is raised before each next row index is used.
                    Cells[currentLabelPosition, 1].RenderObject = RenderSingleLabel(label);
                    Rows.Count++;
                    currentLabelPosition++;
                    Cells[currentLabelPosition, 1].Text = " ";
                    Rows.Count++;
                    currentLabelPosition++;
                }


            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderCompactItemsDocCE) RenderCompactLabels - EXCEPTION: " + ex.Message);
            }
        }

        /// <summary>
        /// Errors, such as a missing image resource or a structure without CE records, are logged.
        /// The table is then returned with whatever was set before the failure.
        /// </summary>
        private RenderTable RenderSingleLabel(string label)
        {
            RenderTable table = new RenderTable(2, 2);
            try
            {
                System.IO.Stream bmFile = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(_dcpf.ImageNamespace + _dcpf.CeImage);

                RenderImage img = new RenderImage(new Bitmap(bmFile));
                table.Width = _dcpf.CeLabelCompactWidth;
                table.Height = _dcpf.CeLabelCompactHeight;
                // The image column gets a third of the label width, and the text column takes the
                // rest.
                table.Cols[0].Width = _dcpf.CeLabelCompactWidth / 3;
                table.Cells[0, 0].SpanRows = 2;
                table.Cells[0, 0].RenderObject = img;
                table.Cells[0, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                table.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;
                table.Cells[0, 0].CellStyle.Borders.All = LineDef.Default;

                FirmInfoObj finfo = QueryHandler.GetFirmInfo();
                // The firm label text is used when set, otherwise the company name.
                if (string.IsNullOrEmpty(finfo.InfoEtichettaCE))
                {
                    table.Cells[0, 1].Text = finfo.RagioneSociale;
                }
                else
                {
                    table.Cells[0, 1].Text = finfo.InfoEtichettaCE;
                }

                table.Cells[0, 1].Style.TextAlignHorz = AlignHorzEnum.Center;
                table.Cells[0, 1].Style.TextAlignVert = AlignVertEnum.Center;
                table.Cells[0, 1].CellStyle.Borders.Top = LineDef.Default;
                table.Cells[0, 1].CellStyle.Borders.Bottom = LineDef.Default;
                table.Cells[0, 1].CellStyle.Borders.Right = LineDef.Default;

                CertificatiCeObj cc = QueryHandler.GetCertifValueCe(QueryHandler.GetJobCe(QueryHandler.GetIdStruct(_jobName, label))[0].NumCertificato);


                table.Cells[1, 1].Text = cc.DirettivaRiferimento;
                table.Cells[1, 1].Style.TextAlignHorz = AlignHorzEnum.Center;
                table.Cells[1, 1].Style.TextAlignVert = AlignVertEnum.Center;
                table.Cells[1, 1].CellStyle.Borders.Bottom = LineDef.Default;
                table.Cells[1, 1].CellStyle.Borders.Right = LineDef.Default;
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderCompactItemsDocCE) RenderSingleLabel - EXCEPTION: " + ex.Message);
            }
            return table;
        }
    }
}
