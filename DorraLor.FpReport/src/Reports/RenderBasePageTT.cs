using System;
using System.Drawing;
using System.IO;
using C1.C1Preview;
using FppLogManager;
using FppUtilities;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Utilities;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Classe di base per stampa trasmittanza da report FWINDOWS
    /// </summary>
    internal class RenderBasePageTT : RenderTable
    {
        /// <summary>
        /// Suffix appended to a calculation-sheet file name to hold its backup copy while a
        /// language version is swapped in.
        /// </summary>
        protected const string EXT_FILENAME = "_TT";

        #region private / protected variables & properties
        protected string StartPath = "";        //percorso di Project
        protected string FilenameUw = "";
        protected string FilenameUwm = "";
        protected string FilenameUcw = "";
        protected string XMLPath = "";
        #endregion

        public RenderBasePageTT()
        {
        }
        /// <summary>
        /// Imposta i percorsi dei file di trasmittanza e verifica che esistano
        /// </summary>
        /// <param name="par">Parametri del report</param>
        protected bool SetTTFile(FpReportParamObject par)
        {
            string xmlPath = par.filesTT.XMLPath;
            XMLPath = xmlPath;
            FilenameUw = par.filesTT.FilenameUw;
            FilenameUwm = par.filesTT.FilenameUwm;
            FilenameUcw = par.filesTT.FilenameUcw;

            // True only when all four files exist; callers that read the XML regardless must cope
            // with missing sheets themselves.
            return File.Exists(FilenameUw) && File.Exists(FilenameUwm) && File.Exists(FilenameUcw) && File.Exists(XMLPath);
        }
        /// <summary>
        /// Ritorna l'immagine bitmap
        /// </summary>
        /// <param name="fullName">Path e nome file dell'immagine</param>
        protected Image GetBitmap(string fullName)
        {
            // Copying into a new Bitmap lets the using block dispose the loaded image, so the file
            // on disk is not kept locked while the report lives.
            using (Image RetVal = Image.FromFile(fullName))
            { return new Bitmap(RetVal); }
        }
        /// <summary>
        /// With no document nothing is drawn; a failure loading the logo is logged and swallowed so
        /// the report still prints.
        /// </summary>
        protected void DrawLogoPers(C1PrintDocument doc = null)
        {
            try
            {
                if (doc != null)
                {
                    RenderImage ri = new RenderImage();
                    ri.Image = new Bitmap(FPDbIni.Estimate.TempLogo);
                    doc.Body.Children.Add(ri);
                }
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderBasePageTT) DrawLogoPers - EXCEPTION: " + ex.Message);
            }
        }
        // stampa linea vuota
        protected void stampaLineaVuota(C1PrintDocument doc)
        {
            // A single space, not an empty string, so the text element takes up one line of
            // height.
            RenderText rt = new RenderText();
            rt.Text = " ";
            doc.Body.Children.Add(rt);
        }
        /// <summary>
        /// stampa linea divisoria
        /// </summary>
        /// <param name="doc">Oggetto di stampa</param>
        /// <param name="altezzaLinea">altezza linea in pixel</param>
        protected static void stampaLineaDivisoria(C1PrintDocument doc, int altezzaLinea = 1)
        {
            // One-cell table used as a grey bar; altezzaLinea sets the row height.
            RenderTable tb = new RenderTable();
            tb.Cells[0, 0].Style.BackColor = Color.LightGray;
            tb.Cells[0, 0].Style.GridLines.Bottom = new LineDef("0.5pt", Color.Gray);
            tb.Rows[0].Height = altezzaLinea;
            tb.Cells[0, 0].Text = " ";
            doc.Body.Children.Add(tb);
        }
        /// <summary>
        /// stampa salto di pagina
        /// </summary>
        protected static void stampaSaltoPagina(C1PrintDocument doc)
        {
            // Empty text whose only job is to force a page break after itself.
            RenderText brk = new RenderText();
            brk.Text = "";
            brk.BreakAfter = BreakEnum.Page;
            doc.Body.Children.Add(brk);
        }
    }
}
