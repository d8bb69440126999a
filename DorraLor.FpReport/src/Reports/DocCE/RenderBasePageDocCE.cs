using System;
using System.Drawing;
using System.IO;
using C1.C1Preview;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport.Config;
using FppLogManager;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Base of the CE documents (labels, compact labels, declaration of performance), on the
    /// pattern of the DLKit and TT pages: the page footer with the document reference, the header
    /// logo block of fpreport.cfg (HEADERLOGO of RENDERDCOUMENTCE) and the firm and agent texts.
    /// </summary>
    class RenderBasePageDocCE : RenderTable
    {
        /// <summary>Suffix of the backup copy of a declaration template while a language version is swapped in.</summary>
        protected const string EXT_FILENAME = "_CE";

        protected DocumentCePageCfg _dcpf;
        protected DocCeHeaderLogoCfg _headlogoCfg;
        protected string _docCeRef = string.Empty;
        protected string _jobName = string.Empty;
        protected string _agentName = string.Empty;

        public RenderBasePageDocCE()
        {
            _headlogoCfg = ConfigRead.ReadheadLogoDocCePageCfg();
        }

        public RenderBasePageDocCE(int row, int col, string docCeRef, DocumentCePageCfg dcpf)
            : base(row, col)
        {
            _dcpf = dcpf;
            _docCeRef = docCeRef;
            _headlogoCfg = ConfigRead.ReadheadLogoDocCePageCfg();
        }

        public RenderBasePageDocCE(C1PrintDocument doc, int row, int col, string docCeRef, DocumentCePageCfg dcpf)
            : this(row, col, docCeRef, dcpf)
        {
            SetFooter(doc);
        }

        /// <summary>The document reference, centred at the foot of every page.</summary>
        protected void SetFooter(C1PrintDocument doc)
        {
            RenderTable footerTable = new RenderTable(1, 1);
            footerTable.Cells[0, 0].Text = _docCeRef;
            footerTable.Cells[0, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
            footerTable.Cells[0, 0].Style.TextAlignVert = AlignVertEnum.Top;
            footerTable.Cells[0, 0].Style.FontSize = _dcpf.CeFontSize;
            doc.PageLayouts.Default.PageFooter = footerTable;
            doc.PageLayouts.Default.PageFooter.Height = _dcpf.CeRowHeight + 2;
        }

        /// <summary>
        /// The header block in the given row of the table: the two logos of the configuration
        /// (external file, else the internal one) at the sides, the firm's name and address
        /// between them in the three configured font sizes.
        /// </summary>
        protected void DrawLogo(RenderTable table, int row)
        {
            try
            {
                RenderTable logo = new RenderTable(3, 3);
                logo.Cols[0].Width = _headlogoCfg.LogoW;
                logo.Cols[2].Width = _headlogoCfg.LogoW;
                logo.Cells[0, 0].SpanRows = 3;
                logo.Cells[0, 2].SpanRows = 3;
                logo.Cells[0, 0].Image = LoadLogo(_headlogoCfg.Logo1Ext, _headlogoCfg.Logo1Int);
                logo.Cells[0, 2].Image = LoadLogo(_headlogoCfg.Logo2Ext, _headlogoCfg.Logo2Int);
                FirmInfoObj firm = QueryHandler.GetFirmInfo();
                string[] lines = { firm.RagioneSociale, firm.Indirizzo, (firm.CAP + " " + firm.Citta + " " + firm.Prov).Trim() };
                int[] sizes = { _headlogoCfg.FontSizeRow1, _headlogoCfg.FontSizeRow2, _headlogoCfg.FontSizeRow3 };
                for (int i = 0; i < 3; i++)
                {
                    logo.Cells[i, 1].Text = lines[i];
                    logo.Cells[i, 1].Style.FontSize = sizes[i];
                    logo.Cells[i, 1].Style.FontBold = i == 0;
                    logo.Cells[i, 1].Style.TextAlignHorz = AlignHorzEnum.Center;
                }
                logo.Height = Math.Max(_headlogoCfg.LogoH, _headlogoCfg.HeaderRowH);
                table.Cells[row, 0].SpanCols = Math.Max(1, table.Cols.Count);
                table.Cells[row, 0].RenderObject = logo;
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("(RenderBasePageDocCE) DrawLogo - EXCEPTION: " + ex.Message);
            }
        }

        /// <summary>The firm's own logo (the estimate logo file) at the top of the document.</summary>
        protected void DrawLogoPers(C1PrintDocument doc = null)
        {
            try
            {
                if (doc != null)
                    doc.Body.Children.Add(new RenderImage(new Bitmap(FPDbIni.Estimate.TempLogo)));
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("(RenderBasePageDocCE) DrawLogoPers - EXCEPTION: " + ex.Message);
            }
        }

        /// <summary>The agent of the document with his address, from the collaborators' data.</summary>
        protected string GetAgentComplete()
        {
            if (string.IsNullOrEmpty(_agentName))
                return string.Empty;
            ClientiObj agent = QueryHandler.GetCollaboratoriInfo(_agentName);
            if (agent == null || string.IsNullOrEmpty(agent.RagSoc))
                return _agentName;
            return Join(agent.RagSoc, agent.Indirizzo, (agent.CAP + " " + agent.Citta + " " + agent.Prov).Trim());
        }

        /// <summary>The manufacturer: name, address and VAT number.</summary>
        protected string GetFirmInfo()
        {
            FirmInfoObj firm = QueryHandler.GetFirmInfo();
            return Join(firm.RagioneSociale, firm.Indirizzo, (firm.CAP + " " + firm.Citta + " " + firm.Prov).Trim(), firm.PartIva);
        }

        /// <summary>The firm's text for the CE label, or its name when it has none.</summary>
        protected string GetInfoEtichettaCE()
        {
            FirmInfoObj firm = QueryHandler.GetFirmInfo();
            return string.IsNullOrEmpty(firm.InfoEtichettaCE) ? firm.RagioneSociale : firm.InfoEtichettaCE;
        }

        private static string Join(params string[] parts)
        {
            return string.Join(", ", Array.FindAll(parts, p => !string.IsNullOrEmpty(p)));
        }

        private static Image LoadLogo(string file, string fallback)
        {
            string path = File.Exists(file ?? "") ? file : fallback;
            return File.Exists(path ?? "") ? new Bitmap(path) : null;
        }
    }

    /// <summary>Table of the CE documents that grows by empty spacing rows.</summary>
    class RenderTableDocCE : RenderTable
    {
        public RenderTableDocCE(int rows, int cols) : base(rows, cols)
        {
        }

        /// <summary>Inserts an empty row of the given height at row, and moves row past it.</summary>
        public void AddEmptyRow(ref int row, int height)
        {
            Rows.Insert(row);
            Rows[row].Height = height;
            row++;
        }
    }
}
