/*
 * Provides the shared base for the DLKIT report pages: a RenderTable subclass that keeps the page
 * configuration and footer text and can put a one-cell, bold, centred footer on a
 * C1PrintDocument's default page layout. The constructor that takes a document installs that
 * footer at once, while the other constructor only stores the values. GetIdCommessa looks up a
 * job's identifier through QueryHandler and falls back to an empty string.
 */
using System;

using C1.C1Preview;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport.Config;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.DataSources;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// base class of the DLKIT pages: sets the page footer.
    /// it's a subclass of RenderTable to allow the pagination.
    /// </summary>
    class RenderBasePageDLKIT : RenderTable
    {
        /// <summary>
        /// Page settings: SetFooter reads the DLKIT font size and row height from here, so this
        /// must be assigned before SetFooter runs.
        /// </summary>
        protected FpReport.Config.DocumentDLKITPageCfg _dcpf;
        protected string _footMsg = string.Empty;
        protected string _jobName = string.Empty;
        protected string _jobCommessa = string.Empty;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RenderBasePageDLKIT()
        {
        }

        /// <summary>
        /// constructor with params
        /// </summary>
        public RenderBasePageDLKIT(C1.C1Preview.C1PrintDocument doc, int row, int col,
                                            string footMsg, DocumentDLKITPageCfg dcpf)
            : base(row, col)
        {
            _dcpf = dcpf;
            _footMsg = footMsg;

            // Runs only after both fields are assigned, because SetFooter reads _footMsg and
            // _dcpf.
            SetFooter(doc);
        }

        /// <summary>
        /// constructor senza doc
        /// </summary>
        public RenderBasePageDLKIT(int row, int col,
                                            string footMsg, DocumentDLKITPageCfg dcpf)
            : base(row, col)
        {
            // No document is available here, so no footer is installed; a subclass can call
            // SetFooter later with one.
            _dcpf = dcpf;
            _footMsg = footMsg;
        }

        protected void SetFooter(C1.C1Preview.C1PrintDocument doc)
        {
            RenderTable footerTable = new RenderTable(1, 1);

            footerTable.Cells[0, 0].Text = _footMsg;
            footerTable.Cells[0, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
            footerTable.Cells[0, 0].Style.TextAlignVert = C1.C1Preview.AlignVertEnum.Top;
            footerTable.Cells[0, 0].Style.FontSize = _dcpf.DLKITFontSize;
            footerTable.Cells[0, 0].Style.FontBold = true;

            // Replaces any footer already on the default layout. The height is the configured row
            // height plus 2, so a row height of 10 gives a footer 12 high.
            doc.PageLayouts.Default.PageFooter = footerTable;
            doc.PageLayouts.Default.PageFooter.Height = _dcpf.DLKITRowHeight+2;
        }

        protected string GetIdCommessa(string JobName)
        {
            string res = string.Empty;

            // Any failure is logged and an empty string is returned instead of an exception. This
            // includes a null lookup result, which surfaces as a NullReferenceException on
            // element.IdCommessa.
            try
            {
                CommessaFasi element = QueryHandler.GetCommessaFasi(JobName);
                res = element.IdCommessa;
                
            }
            catch (Exception _ex)
            {

                LogUtils.WriteLogException("(RenderBasePageDLKIT) GetIdCommessa - EXCEPTION: " + _ex.Message);
            }

            return res;
        }
    }
}
