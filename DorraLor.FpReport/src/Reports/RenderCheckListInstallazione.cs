/*
 * Builds an installation checklist for a list of job items as one C1 preview table and appends it
 * to the document body. The constructor walks the items in order and inserts rows for each one: a
 * 35-high row whose cell spans all twelve columns and holds a nested header table from
 * TablePageHeader, one more row, and a 4-high separator row with a bottom border. A running
 * printed-height counter decides when a section header row is inserted before an item.
 * TablePageHeader reads the item through the shared _jobItemInfo field, so that field must be
 * assigned before each call.
 */
using System;
using System.Collections.Generic;
using C1.C1Preview;
using FppCoreLib;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.DataSources;
using FppUtilities;
using System.Drawing;
using DorraLor.FpReport.Wpf.Common;
using FppTranslator;
using FppLogManager;
using DorraLor.FpReport.Wpf.CC;
using System.Data;
using DorraLor.FpReport.OrderDataSources;
using DorraLor.FPPlus;
using System.Windows;


namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Building an instance also attaches it to the document, because the constructor ends by
    /// adding itself to the body.
    /// </summary>
    public class RenderCheckListInstallazione : RenderTable
    {

        /// <summary>
        /// Column count of the outer table; the cell that holds each item's header table spans all
        /// of them.
        /// </summary>
        const int TOT_COLS = 12;

        /// <summary>
        /// Item being laid out at the moment; the constructor loop sets it just before calling
        /// TablePageHeader, which reads nothing else for item data.
        /// </summary>
        JobItemInfo _jobItemInfo;
        private List<JobItemInfo> _jobItems;
        /// <summary>
        /// Height used so far on the current page. It starts at the section header height, grows by
        /// 39 per item (35 for the header row plus 4 for the separator), and goes back to the
        /// section header height whenever a new header row is inserted.
        /// </summary>
        double _currTotRepPrintedHeight = 0;
        private MainMenuExp _mainMenuExp;
        /// <summary>
        /// Filled with the translated checklist title by UpdateReportTitle at the end of the
        /// constructor, so callers can read it only after construction.
        /// </summary>
        public string TitleMessage = string.Empty;
        /// <summary>
        /// Font size for every cell of the nested header table; nothing in this class changes it
        /// after initialisation.
        /// </summary>
        int _currentRegularFontSize = 8;
        /// <summary>
        /// Read from configuration in the constructor; only together with an INCHES measurement
        /// unit does it switch sizes to fractional inches.
        /// </summary>
        bool _isInchFraction = false;


        /// <summary>
        /// Leaves an empty table that is not attached to any document.
        /// </summary>
        public RenderCheckListInstallazione()
        {
        }
             
		/// <summary>
		/// The last two flags are handed to each item, which returns whether its alternate-sight
		/// image and drawing are used.
		/// </summary>
		public RenderCheckListInstallazione(C1PrintDocument doc, 
            List<JobItemInfo> jobItems, 
            MainMenuExp mainMenuExp, 
            bool isPossibleSightAlt, 
            bool currentRibBtnSightIntClicked)
			: base(1, TOT_COLS)
		{
            _mainMenuExp = mainMenuExp;
            _jobItems = jobItems;

            //Legge le opzioni di disegno da utilizzare nel report
            DrawPageOptions drawPageOptions = ConfigRead.ReadPageDrawOpt("RENDERCHECKINSTALLAZIONE", "PAGEOPTIONS");
            _isInchFraction = ConfigRead.GetIsInchFraction();

            // The section grid lines are white, so cell borders only show where a style is set
            // explicitly below.
            Style.GridLines.All=FppUtility.RepStyle.GridWhiteLineSep;

            Width = FppUtility.RepWidth;
            // Columns 0 to 9 get fixed widths, column 10 gets the report width minus a fixed sum,
            // and column 11 keeps its default width.
            Cols[0].Width = 27;
            Cols[1].Width = 10;
            Cols[2].Width = 20;
            Cols[3].Width = 20;
            Cols[4].Width = 20;
            Cols[5].Width = 20;
            Cols[6].Width = 20;
            Cols[7].Width = 15;
            Cols[8].Width = 15;
            Cols[9].Width = 15;
            Cols[10].Width = FppUtility.RepWidth - 27 - 10 - 25 - 20 - 20 - 20 - 20 - 20 - 15 - 15 - 15;

            this.RowSizingMode = TableSizingModeEnum.Resize;
            this.Style.Padding.Top = 1;

            // Row 0, created by the base constructor, becomes the first section header, and the
            // height counter starts from its height.
            FppUtility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);
            _currTotRepPrintedHeight = FppUtility.RepStyle.SectionHeaderHeight;
            int currPageBodyHeight = 0;

            // The usable body height differs between the first page and later pages, so it is
            // chosen from the current page number.
            if (RendererCutList.CurrentRepPageNumber == 0)
            {
                currPageBodyHeight = Template.Default(doc).BodyHeightFirstPage;
            }
            else
            {
                currPageBodyHeight = Template.Default(doc).BodyHeightDefaultPage;
            }

            int i = 0;
            int j = 1;

            List<int> lstCellsPgHeaderRowIndex = new List<int>();
            lstCellsPgHeaderRowIndex.Add(0);

            // Starting two below the row count makes the first pre-incremented insert land just
            // before the last existing row; after that, jj always points at the row handled most
            // recently.
            int jj = this.Rows.Count - 2; //indice di Riga riferito al reale Report stampato
            int iRowCellPgHeader = 0;

            foreach (var jobItem in _jobItems)
            {
                _jobItemInfo = jobItem;
                
				// The result depends on the item as well as on the two flags, so it is computed
				// once per item.
				bool mustUseAltSight = jobItem.mustUseAltSight(currentRibBtnSightIntClicked, isPossibleSightAlt);


                this.Rows.Insert(++jj);
                // Less than 65 units left on the page counts as not enough room, so a section
                // header row is used before the item. Example: with a page body of 270 and 210
                // already used, 60 < 65 starts a new section.
                if (RendererCutList.CurrentPageBodyHeight - _currTotRepPrintedHeight < 65)
				{
					FppUtility.RepStyle.SetSectionHeaderTitleStyle(this, jj, true);
					// The header row index is recorded and jj moves past it, so the 35-high height
					// below goes to the row after the header; j counts section headers, one per
					// page.
					lstCellsPgHeaderRowIndex.Add(jj); jj++;
				    _currTotRepPrintedHeight = FppUtility.RepStyle.SectionHeaderHeight;
					j++;
					if (RendererCutList.CurrentRepPageNumber == 1)
					{ 
                        currPageBodyHeight = Template.Default(doc).BodyHeightDefaultPage;
					}
				}
				// Each item's header row adds a fixed 35 to the height counter, whatever the
				// nested table actually needs.
				Rows[jj].Height = 35;
				_currTotRepPrintedHeight += 35;
				// The row that receives the nested table is remembered, because jj moves on with
				// the next inserts.
				iRowCellPgHeader = jj;


                this.Rows.Insert(++jj);
                // Spanning all twelve columns gives the nested header table the full report width.
                this.Cells[iRowCellPgHeader, 0].SpanCols = TOT_COLS;
                this.Cells[iRowCellPgHeader, 0].RenderObject = (RenderObject)this.TablePageHeader(mustUseAltSight);

                // A thin row with the section separator border below it divides one item from the
                // next.
                this.Rows.Insert(++jj);
                Rows[jj].Height = 4;
                _currTotRepPrintedHeight += 4;
                ((TableVector)Rows[jj]).Style.Borders.Bottom = FppUtility.RepStyle.GridLineSepSectionStyle;

            }

            // Runs after the loop, so the title is set once for the whole report.
            UpdateReportTitle(j, lstCellsPgHeaderRowIndex, i);

            // Attaching comes last so the table is complete when it joins the document body.
            doc.Body.Children.Add(this);

        }

        #region " TitleMessage "

        /// <summary>
        /// Sets TitleMessage to the translated checklist title; the page count, header row list and
        /// piece count it receives do not change the result.
        /// </summary>
        private void UpdateReportTitle(int totPgs, List<int> iRowCellPgHeader, int totPieces)
        {
            this.TitleMessage = FppTranslatorMsg.GetValue("ID_CHECKLISTINSTALLAZIONE", "");
        }

        #endregion

        #region " TablePageHeader "

        /// <summary>
        /// Builds the 11 x 8 nested table for the current item: the image in column 0, label and
        /// value pairs across row 0, labels in column 1 and values in column 2 for rows 1 to 7,
        /// blank rows below, and a check box in column 7. mustUseAltSight picks the image variant.
        /// </summary>
        private RenderTable TablePageHeader(bool mustUseAltSight = false)
        {
            RenderTable tablePageHeader = new RenderTable(11, 8);

            // Column 0 holds the item image and column 7 is 30 wide; the loop below makes columns
            // 1 to 6 20 wide each.
            tablePageHeader.Cols[0].Width = 45;
            tablePageHeader.Cols[7].Width = 30;

            tablePageHeader.Cells[0, 0].Image = _jobItemInfo.GetBitmap(mustUseAltSight);
            tablePageHeader.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;

            for (int i = 1; i < 7; i++)
            {
                tablePageHeader.Cols[i].Width = 20;
            }

            for (int i = 0; i < 11; i++)
            {
                tablePageHeader.Rows[i].Height = 5;
            }

            // The image covers rows 0 to 8 of column 0, leaving that column free in the last two
            // rows.
            tablePageHeader.Cells[0, 0].SpanRows = 9; //imagine

            // Value cells in column 2 span six columns on most rows; rows 2 and 6 onward span only
            // four, leaving room for the quantity on row 2 and the check column on rows 7 to 9.
            for (int i = 1; i < 11; i++)
            {
                if (i == 6 || i == 7 || i == 8 || i == 9 || i == 10 || i == 11) { tablePageHeader.Cells[i, 2].SpanCols = 4; }
                else if (i == 2) { tablePageHeader.Cells[i, 2].SpanCols = 4; }
                else { tablePageHeader.Cells[i, 2].SpanCols = 6; }
            }

            // Dashed right borders mark off the note cells from the check box column; each border
            // is set on both Style and CellStyle.
            tablePageHeader.Cells[7, 2].Style.Borders.Right = FppUtility.RepStyle.GridLineDashedStyle;
            tablePageHeader.Cells[8, 2].Style.Borders.Right = FppUtility.RepStyle.GridLineDashedStyle;
            tablePageHeader.Cells[9, 2].Style.Borders.Right = FppUtility.RepStyle.GridLineDashedStyle;

            tablePageHeader.Cells[7, 2].CellStyle.Borders.Right = FppUtility.RepStyle.GridLineDashedStyle;
            tablePageHeader.Cells[8, 2].CellStyle.Borders.Right = FppUtility.RepStyle.GridLineDashedStyle;
            tablePageHeader.Cells[9, 2].CellStyle.Borders.Right = FppUtility.RepStyle.GridLineDashedStyle;

            tablePageHeader.Cells[10, 1].Style.Borders.Right = FppUtility.RepStyle.GridLineDashedStyle;
            tablePageHeader.Cells[11, 1].Style.Borders.Right = FppUtility.RepStyle.GridLineDashedStyle;

            tablePageHeader.Cells[10, 1].CellStyle.Borders.Right = FppUtility.RepStyle.GridLineDashedStyle;
            tablePageHeader.Cells[11, 1].CellStyle.Borders.Right = FppUtility.RepStyle.GridLineDashedStyle;




 // Imposta il formato stile delle Celle
            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[0, 1], FppTranslatorMsg.GetValue("VOCE_2",""), true, _currentRegularFontSize, 0.5);
            // Row 0 shows the item number, label, size and area side by side.
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[0, 2], _jobItemInfo.item.ToString(), true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[0, 3], FppTranslatorMsg.GetValue("TIPO",""), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[0, 4], _jobItemInfo.label, true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[0, 5], FppTranslatorMsg.GetValue("MISURE",""), true, _currentRegularFontSize, 0.5);

               string inchLength = String.Empty;
               string inchHeight = String.Empty;

                // Fractional inches are used only when the config flag is on and the unit is
                // exactly "INCHES". Otherwise FormatDistance formats the size. Example: each side
                // is converted to inches with three decimals, then turned into a fraction with a
                // 0.0625 (1/16 inch) step, and the two results print as "LxH".
                if(_isInchFraction && FPProIni.General.MeasurementUnit == "INCHES")
                {
                      //Conversione della misura da mm a pollici simbolici
                       inchLength = MeasurementUnits.ConvertMMtoInchFract(Convert.ToDecimal(MeasurementUnits.ConvertToInches(_jobItemInfo.length, 3)), false, 0.0625m);
                      
                        //Conversione della misura da mm a pollici simbolici
                       inchHeight = MeasurementUnits.ConvertMMtoInchFract(Convert.ToDecimal(MeasurementUnits.ConvertToInches(_jobItemInfo.height, 3)), false, 0.0625m);
                        FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[0, 6], string.Format("{0}x{1}", inchLength, inchHeight), true, false, _currentRegularFontSize);
                }
                else
                {
                        FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[0, 6], string.Format("{0}x{1}", MeasurementUnits.FormatDistance(_jobItemInfo.length, true, false, -1, -1, false, false), MeasurementUnits.FormatDistance(_jobItemInfo.height, true, false, -1, -1, false, false)), true, false, _currentRegularFontSize);
                }

                // The area cell reads as translated label, '=' and the formatted area.
                FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[0, 7], string.Format("{0}={1}", FppTranslatorMsg.GetValue("AREA",""), MeasurementUnits.FormatArea(_jobItemInfo.area, true)), true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[1, 1], FppTranslatorMsg.GetValue("DESCRIZIONE",""), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[1, 2], _jobItemInfo.description, true, false, _currentRegularFontSize);



            // Quantity shares the series row, in columns 6 and 7, beside the narrowed four-column
            // value cell.
            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[2, 6], FppTranslatorMsg.GetValue("Quantita_ABR", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[2, 7], _jobItemInfo.quantity.ToString(), true, false, _currentRegularFontSize);


            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[2, 1], FppTranslatorMsg.GetValue("SERIE",""), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[2, 2], _jobItemInfo.GetFilteredProfileSeries('/'), true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[3, 1], FppTranslatorMsg.GetValue("TRATTAMENTO", ":"), true, _currentRegularFontSize, 0.5);
            // External and internal treatment are joined with a single space in one cell.
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[3, 2], _jobItemInfo.externalTreatment + " " + _jobItemInfo.internalTreatment, true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[4, 1], FppTranslatorMsg.GetValue("ACCESSORIO", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[4, 2], _jobItemInfo.GetFilteredFittingsSeries(), true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[5, 1], FppTranslatorMsg.GetValue("VETRO_2", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[5, 2], _jobItemInfo.GetFilteredGlassesCodeTreat(), true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[6, 1], FppTranslatorMsg.GetValue("PANNELLO_2", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[6, 2], _jobItemInfo.GetFilteredPanelsCode(), true, false, _currentRegularFontSize);

            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[7, 1], FppTranslatorMsg.GetValue("ID_UBICAZIONE", ":"), true, _currentRegularFontSize, 0.5);
            FppUtility.RepStyle.SetCellStyle(tablePageHeader.Cells[7, 2], _jobItemInfo.location, true, false, _currentRegularFontSize);

            // Rows 8 to 10 carry cells holding a single space, so they print as empty bordered
            // writing space under the label.
            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[8, 1], FppTranslatorMsg.GetValue("NOTE_PERS", ""), true, _currentRegularFontSize, 0.5);
            tablePageHeader.Cells[8, 2].SpanCols = 4;
            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[8, 2], " ", true, _currentRegularFontSize, 0.5);

            tablePageHeader.Cells[9, 1].SpanCols = 5;
            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[9, 1], " ", true, _currentRegularFontSize, 0.5);

            tablePageHeader.Cells[10, 1].SpanCols = 5;
            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[10, 1], " ", true, _currentRegularFontSize, 0.5);


            FppUtility.RepStyle.SetBoldCellStyle(tablePageHeader.Cells[7, 6], FppTranslatorMsg.GetValue("ID_CHECK", ":"), false, _currentRegularFontSize, 0.5);
            // The check box cell covers rows 7 to 9 of column 7.
            tablePageHeader.Cells[7, 7].SpanRows = 3;



            // The empty check box is a 50 x 50 rectangle drawn with a black pen 2 wide, offset 3
            // from the origin. It is centred vertically and aligned left in its cell.
            var graphicsCheck = new RenderGraphics();
            graphicsCheck.Graphics.DrawRectangle(new Pen(Color.Black, 2), 3, 3, 50, 50);
            tablePageHeader.Cells[7, 7].Style.ImageAlign.KeepAspectRatio = true;
            tablePageHeader.Cells[7, 7].CellStyle.ImageAlign.KeepAspectRatio = true;
            tablePageHeader.Cells[7, 7].RenderObject = graphicsCheck;
            tablePageHeader.Cells[7, 7].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
            tablePageHeader.Cells[7, 7].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Left;

            return tablePageHeader;
        }

        #endregion
    }
}
