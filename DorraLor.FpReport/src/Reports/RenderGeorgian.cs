/*
 * Builds a report section for one job item: the item's header data, a text line read from a
 * per-item gplist file, and a drawing taken from the item's DXF data. The constructor fills a
 * five-row, twelve-column table. Row 0 forces a new page, row 2 holds the nested header table from
 * TablePageHeader, inserted rows add a thin separator and the gplist text, and the last row holds
 * the drawing from StyleRender. Both helpers read the item from _jobItemInfo, so the constructor
 * sets it first. A small struct of profile list fields closes the file.
 */
using System;
using System.Linq;
using System.Text;
using C1.C1Preview;
using FppCoreLib;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.DataSources;
using FppUtilities;
using DorraLor.FpReport.Wpf.Common;
using FppTranslator;
using FppLogManager;
using System.Data;
using System.IO;
using DorraLor.FpReport.OrderDataSources;


namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// The constructor builds the whole section; unlike the checklist table, it does not add itself
    /// to the document body.
    /// </summary>
    public class RenderGeorgian : RenderTable
    {
        #region " First RenderBody "

        const int TOT_COLS = 12;

        JobItemInfo _jobItemInfo;
        /// <summary>
        /// Only a starting value: the constructor replaces it with the configured page font size
        /// before any cell is styled.
        /// </summary>
        int _currentRegularFontSize = 7;

        public string TitleMessage = string.Empty;


        public RenderGeorgian()
        {
        } 
                     
        /// <summary>
        /// mustUseAltSight selects both the header image and the DXF drawing variant.
        /// </summary>
        public RenderGeorgian(C1PrintDocument doc, JobItemInfo jobItemInfo, int pgNo, int totPges, bool mustUseAltSight)
            : base(5, TOT_COLS)
        {
            _jobItemInfo = jobItemInfo;
            _currentRegularFontSize = 7;

            // Porta l'oggetto alla linea successiva prima del rendering se questo ostante a fine pagina
            this.Rows[0].PageBreakBehavior = PageBreakBehaviorEnum.NewPage;

            //Legge le opzioni di disegno da utilizzare nel report
            DrawPageOptions drawPageOptions = ConfigRead.ReadPageDrawOpt("RENDERASSEMBLYDIAGRAMA", "PAGEOPTIONS");
            // Every cell below takes its font size from the page options section read just above.
            _currentRegularFontSize = drawPageOptions.pageFontSize;

            // RENDERING
            this.CellStyle.ImageAlign.StretchHorz = true;
            this.CellStyle.ImageAlign.StretchVert = true;
            this.CellStyle.ImageAlign.BestFit = true;
            this.CellStyle.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
            
            // Callers read the translated title from this field after construction.
            TitleMessage = FppTranslatorMsg.GetValue("INGLESINE_2", "");

            
            //Aggiunge la Table (per contenere PL, profilo in file dxf, e elenco profili) all'altezza desiderata e unq cella da SpanCols
            this.Rows[2].Height = 60;
            // The nested header table spans all twelve columns of the 60-high row.
            this.Cells[2, 0].SpanCols = TOT_COLS;
            this.Cells[2, 0].RenderObject = this.TablePageHeader(mustUseAltSight);

            //Aggiunge e ridimensiona la Row di separazione successiva 
            this.Rows.Insert(3);
            // Inserting at 3 pushes the former rows 3 and 4 down; this 2-high row gets a top
            // border further down.
            this.Rows[3].Height = 2;
            this.Cells[3, 0].SpanCols = TOT_COLS;

            //Aggiunge il titoli DIMENSIONI e TRATTAMENTI
            this.Cells[1, 0].SpanCols = TOT_COLS;

            // Columns 0 to 6, 10 and 11 get fixed widths; columns 7 to 9 keep their defaults.
            this.Cols[0].Width = 15;
            this.Cols[1].Width = 40;
            this.Cols[2].Width = 15;
            this.Cols[3].Width = 10;
            this.Cols[4].Width = 20;
            this.Cols[5].Width = 1;
            this.Cols[6].Width = 1;
            this.Cols[10].Width = 25;
            this.Cols[11].Width = 10;

            // This second insert shifts the remaining rows again; the new 5-high row carries the
            // gplist text and a bottom separator border.
            this.Rows.Insert(4);
            this.Rows[4].Height = 5;
            this.Cells[4, 0].SpanCols = TOT_COLS;
            this.Cells[4, 0].Style.Borders.Bottom = FppUtility.RepStyle.GridLineSepSectionStyle;

            //Legge il contenuto testi da gplist (che contiene colori/trattamenti)
            string fullPath = Path.Combine(CurrentJob.FullDxfPath, "gplist_" + _jobItemInfo.item.ToString("D3") + ".txt");
            // The whole file is read with the system default code page from
            // CurrentJob.FullDxfPath, with the item number padded to three digits, e.g. item 7
            // gives gplist_007.txt. A missing file throws, and the constructor does not finish.
            string gpList = File.ReadAllText(fullPath, Encoding.Default);

            RenderTable table2 = new RenderTable(gpList.Split(new char[] { '|' }).Count(), 1);
            // Substring(1) drops the first character and each pipe becomes " ** ", so "|A|B"
            // prints as "A ** B". An empty file makes Substring(1) throw.
            FppUtility.RepStyle.SetCellStyle(this.Cells[4, 0], gpList.Substring(1).Replace("|", " ** ")
                                            , true, false, _currentRegularFontSize);

            // The top border on row 3 and the right border on column 5 draw the section
            // separators.
            this.Cells[3, 0].Style.Borders.Top = FppUtility.RepStyle.GridLineSepSectionStyle;
            this.Cols[5].Style.Borders.Right = FppUtility.RepStyle.GridLineSepSectionStyle;
           
            // Columns 0 and 7 get one unit of left padding so their text does not touch the cell
            // edge.
            this.Cols[7].CellStyle.Padding.Left = 1;
            this.Cols[0].CellStyle.Padding.Left = 1;
            


            // Inserisce la grafica del profilo in forma ridotta nella Row ultima del Report
            this.Rows.Insert(this.Rows.Count - 1);
            // After the insert, Rows.Count - 1 addresses the last row; its first cell spans eleven
            // columns and holds the drawing table.
            this.Cells[this.Rows.Count - 1, 0].SpanCols = TOT_COLS - 1;
            this.Cells[this.Rows.Count - 1, 0].RenderObject = this.StyleRender(mustUseAltSight);
            // Stretching is also set on column 1 of the last row, both as Style and as CellStyle.
            this.Cells[this.Rows.Count - 1, 1].CellStyle.ImageAlign.StretchHorz = true;
            this.Cells[this.Rows.Count - 1, 1].Style.ImageAlign.StretchHorz = true;
            this.Cells[this.Rows.Count - 1, 1].CellStyle.ImageAlign.StretchVert = true;
            this.Cells[this.Rows.Count - 1, 1].Style.ImageAlign.StretchVert = true;
        }

        #endregion

        #region " PageHeader "

        /// <summary>
        /// Builds the 9 x 8 nested header for the item: the image in column 0, label and value
        /// pairs from column 1, and a barcode or note row at the bottom. mustUseAltSight picks the
        /// image variant.
        /// </summary>
        private RenderTable TablePageHeader(bool mustUseAltSight = false)
        {
            RenderTable tablePageHeader = new RenderTable(9, 8);

            tablePageHeader.Cols[0].Width = 45;
            tablePageHeader.Cols[7].Width = 30;

            tablePageHeader.Cells[0, 0].Image = _jobItemInfo.GetBitmap(mustUseAltSight);
            tablePageHeader.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;

            for (int i = 1; i < 7; i++)
            {
                tablePageHeader.Cols[i].Width = 20;
            }
            // Row 1 (description) keeps its default height, while every other row up to 7 is fixed
            // at 5.
            for (int i = 0; i < 8; i++)
            {
                if(i != 1)
                {
                    tablePageHeader.Rows[i].Height = 5;
                }
            }

            // The image covers rows 0 to 7 of column 0, leaving row 8 for the barcode and notes.
            tablePageHeader.Cells[0, 0].SpanRows = 8; //imagine


            //Per ogni riga di info spanna da col. 2 a col. 7 a meno delle righe per le quali sono richieste altre impostazioni
            for (int i = 0; i < 8; i++)
            {
                // Rows 0, 2 and 7 are skipped because they hold two value cells each; every other
                // row's value cell spans seven columns from column 2.
                switch (i)
                {
                    case 0:
                    case 2:
                        continue;
                    case 7: 
                        continue;
                    default:
                        tablePageHeader.Cells[i, 2].SpanCols = 7;
                        break;
                }
            }
            // Rows 2 and 7 split into two 3-wide value cells at columns 2 and 6, with the second
            // label in column 5.
            tablePageHeader.Cells[2, 2].SpanCols = 3;
            tablePageHeader.Cells[2, 6].SpanCols = 3;
            tablePageHeader.Cells[7, 2].SpanCols = 3;
            tablePageHeader.Cells[7, 6].SpanCols = 3;

            

            // Imposta il formato stile delle Celle
            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[0, 1], FppTranslatorMsg.GetValue("VOCE_2", ""), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[0, 2], _jobItemInfo.item.ToString(), true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[0, 3], FppTranslatorMsg.GetValue("TIPO", ""), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[0, 4], _jobItemInfo.label, true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[0, 5], FppTranslatorMsg.GetValue("MISURE", ""), true, _currentRegularFontSize, 0.5);
            // Size prints as length x height, each formatted by FormatDistance.
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[0, 6], string.Format("{0}x{1}", MeasurementUnits.FormatDistance(_jobItemInfo.length, true, false, -1, -1, false, false), MeasurementUnits.FormatDistance(_jobItemInfo.height, true, false, -1, -1, false, false)), true, false, _currentRegularFontSize);
            // The area label here is the fixed text "Area" rather than a translation key.
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[0, 7], string.Format("{0}={1}", "Area", MeasurementUnits.FormatArea(_jobItemInfo.area, true)), true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[1, 1], FppTranslatorMsg.GetValue("DESCRIZIONE", ""), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[1, 2], _jobItemInfo.description, true, false, _currentRegularFontSize);

            // Piece count and location share row 2.
            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[2, 1], FppTranslatorMsg.GetValue("PEZZO", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[2, 2], _jobItemInfo.quantity.ToString(), true, false, _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[2, 5], FppTranslatorMsg.GetValue("ID_UBICAZIONE", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[2, 6], _jobItemInfo.location.ToString(), true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[3, 1], FppTranslatorMsg.GetValue("SERIE", ""), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[3, 2], _jobItemInfo.GetFilteredProfileSeries('/'), true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[4, 1], FppTranslatorMsg.GetValue("FINIT_ESTER", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[4, 2], _jobItemInfo.externalTreatment, true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[5, 1], FppTranslatorMsg.GetValue("FINIT_INTER", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[5, 2], _jobItemInfo.internalTreatment, true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[6, 1], FppTranslatorMsg.GetValue("ACCESSORIO", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[6, 2], _jobItemInfo.GetFilteredFittingsSeries(), true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[7, 1], FppTranslatorMsg.GetValue("VETRO_2", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[7, 2], _jobItemInfo.GetFilteredGlassesSeries(), true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[7, 5], FppTranslatorMsg.GetValue("PANNELLO_2", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[7, 6], _jobItemInfo.GetFilteredPanelsSeries(), true, false, _currentRegularFontSize);

            // The comparison is with the exact string "YES". With any other value, row 8 shows
            // only the note label and note text.
            if (FPProIni.General.ShowBarCode == "YES")
            {
                // The barcode uses the item's BarCode, its item number and the job's order flag.
                FppUtility.RepStyle.SetCellBarCode(tablePageHeader.Cells[8, 1], _jobItemInfo.BarCode, _jobItemInfo.item, CurrentJob.JobIsOrder);
                tablePageHeader.Cells[8, 1].SpanCols = 2;
                tablePageHeader.Cells[8, 4].SpanCols = 9;

                FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[8, 3], FppTranslatorMsg.GetValue("NOTE", ""), false, _currentRegularFontSize, 0.5);
                FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[8, 4], _jobItemInfo.note, false, false, _currentRegularFontSize);
            }
            else
            {
                // Without a barcode, the note value spans ten columns from column 2.
                tablePageHeader.Cells[8, 2].SpanCols = 10;
                FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[8, 1], FppTranslatorMsg.GetValue("NOTE", ""), false, _currentRegularFontSize, 0.5);
                FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[8, 2], _jobItemInfo.note, false, false, _currentRegularFontSize);
            }



            return tablePageHeader;
        }
        #endregion

        #region " StyleRender "

        /// <summary>
        /// Wraps the item's DXF drawing in a one-cell table; mustUseAltSight chooses the
        /// alternate-sight key.
        /// </summary>
        private RenderTable StyleRender(bool mustUseAltSight = false)
        {
            RenderTable table = new RenderTable(1,1);

            table.Cols[1].Width = FppUtility.RepWidth;

            string fullPath;
            // The key string is passed to GetDxf together with the same flag.
            if (mustUseAltSight) { fullPath = "_INGLE_ALT_SIGHT,0"; } else { fullPath = "_INGLE,0"; };
            RenderImage imgInProfiles = new RenderImage(_jobItemInfo.GetDxf(fullPath, mustUseAltSight));

            table.Cells[0, 1].RenderObject = imgInProfiles;
            // Keeping the aspect ratio stops the drawing from being distorted when it is scaled to
            // the cell.
            table.Cells[0, 1].Style.ImageAlign.KeepAspectRatio = true;

            return table;
        }
        #endregion

    }

    /// <summary>
    /// Value type holding the description, code, measure, quantity and class type of one profile
    /// list entry; the constructor copies each argument into the field of the same name.
    /// </summary>
    struct ProfileManLstviewStyleGeorgian
    {
        public string Descr, Code;
        public int Measure, Quantity;
        public string ClassType;

        public ProfileManLstviewStyleGeorgian(string descr, string code, int measure, int quantity, string classType)
        {
            this.Descr = descr;
            this.Code = code;
            this.Measure = measure;
            this.Quantity = quantity;
            this.ClassType = classType;
        }
    }
}
