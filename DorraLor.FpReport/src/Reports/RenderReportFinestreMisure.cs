/*
 * Builds a C1 preview table that lists window items with their measures: for each job item a block
 * with a picture-and-specs header, a column-heading row, a summary row (item, type, quantity,
 * width, height, location), one numbered row per piece and a closing separator row. The
 * constructor does all the work: it fixes the column widths, walks the job items while keeping an
 * estimated printed height, and inserts a section header row whenever that estimate nears the page
 * body height or separate pages are requested. It then adds the table to the document body and
 * sets TitleMessage. TablePageHeader reads the item held in _jobItemInfo, so the loop must set
 * that field before calling it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.C1Preview;
using DorraLor.FpReport.Wpf.CC;
using FppUtilities;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Config;
using DorraLor.Core;
using FppTranslator;


namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// A table of TOT_COLS columns that fills itself in its constructor; the row layout per item is
    /// fixed, so row indexes are tracked by hand.
    /// </summary>
    public class RenderReportFinestreMisure : RenderTable
    {
        #region "-----------------------------------------Costanti e Variabili per report -----------------------------"        
        
        //total columns
        const int TOT_COLS=11;

        private JobItemInfo _jobItemInfo;
        private List<JobItemInfo> _jobItems;
        /// <summary>
        /// Running estimate of the height used since the last section header; it is reset to the
        /// header height at each break and grows by each row height set below.
        /// </summary>
        private double _currTotRepPrintedHeight;
        private MainMenuExp _mainMenuExp;
        /// <summary>
        /// Font size used for every header and data cell in this report, including the nested item
        /// header.
        /// </summary>
        private int _currentRegularFontSize;
        /// <summary>
        /// Read from configuration; fractional inches are used only when this is set and the
        /// measurement unit is also "INCHES".
        /// </summary>
        private bool   _isInchFraction;
        #endregion

        #region "-----------------------------------------------Proprietà ---------------------------------------------"
        /// <summary>
        /// Imposta o ritorna il titolo del report
        /// </summary>
         public string  TitleMessage = String.Empty;
        #endregion
        #region "----------------------------------------Metodi Pubblici----------------------------------------------"
        /// <summary>
        /// Builds an empty table with the base defaults and adds nothing to any document.
        /// </summary>
        public RenderReportFinestreMisure()
        {
        }

        /// <summary>
        /// isPossibleSightAlt and currentRibBtnSightIntClicked are used only to decide, per item,
        /// which bitmap TablePageHeader shows.
        /// </summary>
        public RenderReportFinestreMisure(C1PrintDocument doc, List<JobItemInfo> jobItems,MainMenuExp mainMenuExp, bool isPossibleSightAlt, bool currentRibBtnSightIntClicked) : base(1, TOT_COLS)
        {
						// IsChecked is a nullable bool, so reading Value throws if the menu check
						// box has no value.
						bool pageSeparate = mainMenuExp.RFM_PAGINESEPARATE.IsChecked.Value;
            this._currentRegularFontSize = 8;
            this._mainMenuExp = mainMenuExp;
            this._jobItems = jobItems;
            ConfigRead.ReadPageDrawOpt("RENDERREPORTFINESTREMISURE","PAGEOPTIONS");
            _isInchFraction = ConfigRead.GetIsInchFraction();

					  this.Style.GridLines.All = FppUtility.RepStyle.GridWhiteLineSep;
            this.Width =FppUtility.RepWidth ;
            this.Cols[0].Width = 27;
            this.Cols[1].Width = 10;
            this.Cols[2].Width = 20;
            this.Cols[3].Width = 20;
            this.Cols[4].Width = 20;
            this.Cols[5].Width = 20;
            this.Cols[6].Width = 20;
            this.Cols[7].Width = 15;
            this.Cols[8].Width = 15;
            this.Cols[9].Width = 15;
            // The last column gets whatever is left of the report width after the fixed amounts
            // subtracted here.
            this.Cols[10].Width = FppUtility.RepWidth-27-10-25-20-20-20-20-20-15-15-15;
						this.RowSizingMode = TableSizingModeEnum.AutoSize;
            this.Style.Padding.Top = 1;
								
						
						
						FppUtility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);
            // The top section header already counts toward the page, so the running total starts
            // at its height rather than zero.
            _currTotRepPrintedHeight = FppUtility.RepStyle.SectionHeaderHeight;
            double bodyHeight;
            // The first report page uses the first-page body height; later pages use the default
            // page body height.
            if (RendererCutList.CurrentRepPageNumber == 0) bodyHeight = Template.Default(doc).BodyHeightFirstPage;
            else bodyHeight = Template.Default(doc).BodyHeightDefaultPage;
            int repPageNum,rowIndex = 0;
            repPageNum = 1;
            // Row indexes of every section header, starting with the top one at row 0; handed to
            // UpdateReportTitle at the end.
            List<int> lstRowsBgHeaders = new List<int>();
            lstRowsBgHeaders.Add(0);
            // The table is built with one row and the section header above inserts two more, so
            // this starts at 1 and the first pre-increment insert lands at index 2, below them.
            int lstRowIdx = Rows.Count -2;
            int realRows = 0, sectItems=0;
            foreach (JobItemInfo jobdoc in _jobItems)
            {
                _jobItemInfo = jobdoc;
								bool mustUseAltSight = jobdoc.mustUseAltSight(currentRibBtnSightIntClicked, isPossibleSightAlt);
                Rows.Insert(++lstRowIdx);
                // A header is inserted before the item when separate pages are on (except for the
                // first item), or when the running total already exceeds the page body height
                // minus 50. With a body height of 250 the break happens once the total passes 200,
                // and the check runs before the item's rows are counted, so an item starting at
                // 199 is kept whole on the current page.
                if ((pageSeparate  && sectItems > 0) || _currTotRepPrintedHeight > RendererCutList.CurrentPageBodyHeight-50)
                {
                    FppUtility.RepStyle.SetSectionHeaderTitleStyle(this, lstRowIdx, true);//dettaglio pagine
                    lstRowsBgHeaders.Add(lstRowIdx);
                    // Moves past the header row so the item's title row goes below it.
                    lstRowIdx++; 
                    _currTotRepPrintedHeight = FppUtility.RepStyle.SectionHeaderHeight;
                    repPageNum++;
                    if (RendererCutList.CurrentRepPageNumber == 1) bodyHeight = Template.Default(doc).BodyHeightDefaultPage;
                }
                // The title row holds the nested picture-and-specs table, so it is counted as 35
                // in the running total.
                Rows[lstRowIdx].Height = 35;//titolo del pezzo in corso
                _currTotRepPrintedHeight += 35;

                // Keeps the title row index because the next insert moves lstRowIdx on; the nested
                // table is then placed in this saved row.
                realRows = lstRowIdx; //set row real num
                // This extra row gets no height or content of its own.
                Rows.Insert(++lstRowIdx);
                Cells[realRows, 0].SpanCols = TOT_COLS;//unisci le celle orizzontalmente
                Cells[realRows, 0].RenderObject = TablePageHeader(mustUseAltSight);//start

                Rows.Insert(++lstRowIdx);
                Rows[lstRowIdx].Height = 4;
                _currTotRepPrintedHeight += 4;
                // Column headings; columns 7 to 10 get no heading, and the location heading sits
                // in column 6.
                FppUtility.RepStyle.SetBoldCellStyle(Cells[lstRowIdx, 0], FppTranslatorMsg.GetValue("-/-", ""), false, _currentRegularFontSize, 0.5);
                FppUtility.RepStyle.SetBoldCellStyle(Cells[lstRowIdx, 1], FppTranslatorMsg.GetValue("VOCE_2", "").Trim(':'), false, _currentRegularFontSize, 0.5);//"Voce
                FppUtility.RepStyle.SetBoldCellStyle(Cells[lstRowIdx, 2], FppTranslatorMsg.GetValue("TIPO_2", ""), false, _currentRegularFontSize, 0.5);//"Tipo 
                FppUtility.RepStyle.SetBoldCellStyle(Cells[lstRowIdx, 3], FppTranslatorMsg.GetValue("QUANTITA", ""), false, _currentRegularFontSize, 0.5);//"Quantita 
                FppUtility.RepStyle.SetBoldCellStyle(Cells[lstRowIdx, 4], FppTranslatorMsg.GetValue("IDL_L_2", ""), false, _currentRegularFontSize, 0.5);//"Base
                FppUtility.RepStyle.SetBoldCellStyle(Cells[lstRowIdx, 5], FppTranslatorMsg.GetValue("IDL_H_2", ""), false, _currentRegularFontSize, 0.5);//"Altezza
                FppUtility.RepStyle.SetBoldCellStyle(Cells[lstRowIdx, 6], FppTranslatorMsg.GetValue("ID_UBICAZIONE", ""), false, _currentRegularFontSize, 0.5);//"Ubicazione

                Rows.Insert(++lstRowIdx);
                Rows[lstRowIdx].Height = 4;
                _currTotRepPrintedHeight += 4;
                // Summary row: column 0 reads "0/quantity", for example "0/3", ahead of the piece
                // rows numbered from 1.
                FppUtility.RepStyle.SetCellStyle(Cells[lstRowIdx, 0], "0/" + _jobItemInfo.quantity.ToString(), false, false, _currentRegularFontSize);
                FppUtility.RepStyle.SetCellStyle(Cells[lstRowIdx, 1], _jobItemInfo.item.ToString(), false, false, _currentRegularFontSize);
                FppUtility.RepStyle.SetCellStyle(Cells[lstRowIdx, 2], _jobItemInfo.label, false, false, _currentRegularFontSize);
                FppUtility.RepStyle.SetCellStyle(Cells[lstRowIdx, 3], _jobItemInfo.quantity.ToString(),false,false, _currentRegularFontSize);

                string length = string.Empty;
                string height = string.Empty;
                // Fractional inches: the length in millimetres is converted to inches rounded to 3
                // decimals, then formatted as a fraction with a 0.0625 (1/16) inch step.
                if (_isInchFraction && DorraLor.Core.FPPro.FPProIni.General.MeasurementUnit == "INCHES")
                {
                    length = MeasurementUnits.ConvertMMtoInchFract(Convert.ToDecimal(MeasurementUnits.ConvertToInches(_jobItemInfo.length, 3)), false, 0.0625m);
                    height = MeasurementUnits.ConvertMMtoInchFract(Convert.ToDecimal(MeasurementUnits.ConvertToInches(_jobItemInfo.height, 3)), false, 0.0625m);
                    FppUtility.RepStyle.SetCellStyle(Cells[lstRowIdx, 4], length, false, false, _currentRegularFontSize);
                    FppUtility.RepStyle.SetCellStyle(Cells[lstRowIdx, 5], height, false, false, _currentRegularFontSize);
                }
                else
                {
                    // Otherwise the raw length and height go through the shared distance
                    // formatter.
                    FppUtility.RepStyle.SetCellStyle(Cells[lstRowIdx, 4], MeasurementUnits.FormatDistance(_jobItemInfo.length),false,false, _currentRegularFontSize);
                    FppUtility.RepStyle.SetCellStyle(Cells[lstRowIdx, 5], MeasurementUnits.FormatDistance(_jobItemInfo.height),false,false, _currentRegularFontSize);
                }
                // Location spans columns 6 to 10 so it can use the remaining width.
                Cells[lstRowIdx, 6].SpanCols = 5;
                FppUtility.RepStyle.SetCellStyle(Cells[lstRowIdx, 6], _jobItemInfo.location,false,false, _currentRegularFontSize);
                Cells[lstRowIdx, 0].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                Cells[lstRowIdx, 1].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                Cells[lstRowIdx, 2].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                Cells[lstRowIdx, 3].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                Cells[lstRowIdx, 4].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                Cells[lstRowIdx, 5].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                Cells[lstRowIdx, 6].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                
                // One bordered row per piece, numbered "1/3", "2/3", "3/3" for a quantity of 3; a
                // quantity of zero or less adds no rows. Columns 3 to 6 stay empty for writing by
                // hand. One item of quantity 3 adds 35 + 4 + 4 + 12 + 4 = 59 to the running total.
                for (int i = 0; i < jobdoc.quantity; i++)
                {
                    Rows.Insert(++lstRowIdx);//add row
                    Rows[lstRowIdx].Height = 4;
                    _currTotRepPrintedHeight += 4;
                    FppUtility.RepStyle.SetCellStyle(Cells[lstRowIdx, 0], (i + 1).ToString() + "/" + _jobItemInfo.quantity.ToString(),false,false, _currentRegularFontSize);
                    FppUtility.RepStyle.SetCellStyle(Cells[lstRowIdx, 1], _jobItemInfo.item.ToString(),false, false, _currentRegularFontSize);
                    FppUtility.RepStyle.SetCellStyle(Cells[lstRowIdx, 2], _jobItemInfo.label,false,false, _currentRegularFontSize);
                    Cells[lstRowIdx, 6].SpanCols = 5;
                    Cells[lstRowIdx, 0].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                    Cells[lstRowIdx, 1].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                    Cells[lstRowIdx, 2].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                    Cells[lstRowIdx, 3].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                    Cells[lstRowIdx, 4].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                    Cells[lstRowIdx, 5].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                    Cells[lstRowIdx, 6].Style.Borders.All = FppUtility.RepStyle.GridLineStyle;
                }
                // Empty row whose bottom border marks the end of the item's block.
                Rows.Insert(++lstRowIdx);//add empty row
                Rows[lstRowIdx].Height = 4;
                _currTotRepPrintedHeight += 4;
                Rows[lstRowIdx].Style.Borders.Bottom = FppUtility.RepStyle.GridLineSepSectionStyle;

                // Counts the items already written, so the separate-pages rule skips the first
                // item only.
                sectItems++;

            }
            // The table goes into the document only after all rows exist; UpdateReportTitle then
            // sets the title.
            doc.Body.Children.Add(this);
            UpdateReportTitle(repPageNum, lstRowsBgHeaders,rowIndex);
        }

        /// <summary>
        /// Metodo generico per l'aggiornamento del nome del report
        /// </summary>
        void UpdateReportTitle(int totPgs, List<int> lstCellsPgHeaderRowIndex, int totPieces) 
        {

            // The title comes only from the translated report key; the page count, header rows and
            // piece count passed in don't change it.
            TitleMessage = FppTranslatorMsg.GetValue("ID_REPORTFINESTREMISURE", "");
        }

        /// <summary>
        /// Builds the 9-row by 8-column item header: picture on the left, label and value pairs in
        /// the middle, and a drawn square at the bottom right. It reads _jobItemInfo, so it
        /// describes whichever item the loop set last.
        /// </summary>
        RenderTable TablePageHeader(bool mustUseAltSight = false)
        {
            RenderTable tabTitle = new RenderTable(9, 8);
            tabTitle.Cols[0].Width = 45;
            tabTitle.Cols[7].Width = 30;
            // The item bitmap fills column 0 and spans all 9 rows; mustUseAltSight selects which
            // picture GetBitmap returns.
            tabTitle.Cells[0, 0].Image = _jobItemInfo.GetBitmap(mustUseAltSight);
            tabTitle.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;
            for (int i = 1; i < 7; i++) tabTitle.Cols[i].Width = 20;
            for (int i = 0; i < 9; i++) tabTitle.Rows[i].Height = 5;
            tabTitle.Cells[0, 0].SpanRows = 9;
            // Value cells span from column 2: rows 0 to 6 reach column 7, rows 7 and 8 stop at
            // column 6, so column 7 stays free for the square below.
            for (int i = 0; i < 9; i++) tabTitle.Cells[i, 2].SpanCols = i < 7 ? 6 : 5;//unisci le celle orizzontalmente
            FppUtility.RepStyle.SetBoldCellStyle(tabTitle.Cells[1, 1], FppTranslatorMsg.GetValue("DESCRIZIONE",""), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tabTitle.Cells[1, 2], _jobItemInfo.description,true,false, _currentRegularFontSize);
            // The "PEZZO" row shows the item quantity.
            FppUtility.RepStyle.SetBoldCellStyle(tabTitle.Cells[2, 1], FppTranslatorMsg.GetValue("PEZZO", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tabTitle.Cells[2, 2], _jobItemInfo.quantity.ToString(),true,false, _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(tabTitle.Cells[3, 1], FppTranslatorMsg.GetValue("SERIE", ""), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tabTitle.Cells[3, 2], _jobItemInfo.GetFilteredProfileSeries('/'),true,false, _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(tabTitle.Cells[4, 1], FppTranslatorMsg.GetValue("TRATTAMENTO", ":"), true, _currentRegularFontSize, 0.5);
            // Treatment shows the external and internal treatments joined by a space.
            FppUtility.RepStyle.SetCellStyle(tabTitle.Cells[4, 2], (_jobItemInfo.externalTreatment + " " + _jobItemInfo.internalTreatment) ,true, false, _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(tabTitle.Cells[5, 1], FppTranslatorMsg.GetValue("ACCESSORIO", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tabTitle.Cells[5, 2], _jobItemInfo.GetFilteredFittingsSeries(),true,false, _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(tabTitle.Cells[6, 1], FppTranslatorMsg.GetValue("VETRO_2", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tabTitle.Cells[6, 2], _jobItemInfo.GetFilteredGlassesCodeTreat(),true,false, _currentRegularFontSize);
            FppUtility.RepStyle.SetBoldCellStyle(tabTitle.Cells[7, 1], FppTranslatorMsg.GetValue("PANNELLO_2", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tabTitle.Cells[7,2], _jobItemInfo.GetFilteredPanelsCode(), true, false, _currentRegularFontSize);

            // The square cell spans rows 7 and 8 in column 7; the graphic is a black rectangle
            // with a 3-wide pen, drawn at (8, 8) with sides of 30.
            tabTitle.Cells[7, 7].SpanRows = 2;
						RenderGraphics squareGraphics=new RenderGraphics();
						squareGraphics.Graphics.DrawRectangle(new Pen(System.Drawing.Color.Black, 3f), 8, 8, 30, 30);
						tabTitle.Cells[7, 7].Style.ImageAlign.KeepAspectRatio = true;
            tabTitle.Cells[7, 7].CellStyle.ImageAlign.KeepAspectRatio = true;
            tabTitle.Cells[7, 7].RenderObject = squareGraphics;
            tabTitle.Cells[7, 7].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
            tabTitle.Cells[7, 7].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Left;
            
            return tabTitle; 
        }
        #endregion
    }
}
