/*
 * Lays out one job item's report section with the C1 preview table API. TablePageHeader builds a
 * separate header table, and StyleRender builds a one-cell table whose drawing fills the first
 * page's remaining height. The other methods grow this table itself. AddProfSection merges profile
 * entries by code and description and writes them grouped by class in columns 0 to 4. It then
 * calls AddGlass and AddPanels, which append their own blocks. AddFittings fills columns 7 to 11
 * of the same rows, starting at the row AddProfSection recorded. Each insertion goes before the
 * table's current last row, so that row stays at the bottom.
 */
using System;
using System.Collections.Generic;
using C1.C1Preview;
using C1.C1Report;
using DorraLor.FpReport.DataSources;
using DorraLor.Services.Entity;
using DorraLor.Services.Pro;
using System.Linq;
using DorraLor.Services.BLL;
using DataItemOption = DorraLor.Services.Entity.DataItemOption;

namespace DorraLor.FpReport.Reports
{
    public class RenderSection : RenderTable
    {
        /// <summary>
        /// Static, so every instance shares it. FindProfByCodeAndDescr is a static predicate and
        /// compares against this value, so it must be assigned the entry being matched before each
        /// FindIndex call.
        /// </summary>
        private static ProfileManLstviewStyleNew _currentProf = new ProfileManLstviewStyleNew();
        private const int TOT_COLS = 12;
        private JobItemInfo _jobItemInfo;
        /// <summary>
        /// Passed to every RepStyle call below. Where the call uses named arguments, it binds to
        /// the indexOfStylesheet parameter.
        /// </summary>
        private int _currentRegularFontSize;

        /// <summary>
        /// Row index of the first profile class header. AddProfSection sets it only while it is
        /// still 0, and AddFittings starts writing fittings on that row; 0 means no profile header
        /// has been added.
        /// </summary>
        private int _indexFirstProfAdded = 0;
        /// <summary>
        /// Row in columns 7 to 11 that AddFittings last wrote. 0 means AddFittings has not placed
        /// anything yet.
        /// </summary>
        private int _currentFitInd = 0;
        /// <summary>
        /// Builds the item header: the image on the left spanning nine rows, labels in column 1,
        /// values across columns 2 to 7, and a barcode and notes on the last row.
        /// </summary>
        private RenderTable TablePageHeader()
        {
            var table = new RenderTable(10, 8);
            // Widths add up to 45 + 6 × 20 + 30 = 195 once the loop below sets columns 1 to 6.
            table.Cols[0].Width = 45;
            table.Cols[7].Width = 30;
            table.Cells[0, 0].Image = _jobItemInfo.GetBitmap();
            table.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;

            for (int i = 1; i < 7; i++)
            {
                table.Cols[i].Width = 20;
            }

            // Row 1 holds the description and is the only one of rows 0 to 8 left at its default
            // height; the others are fixed at 3.7.
            for (int i = 0; i < 9; i++)
            {
                if (i != 1)
                    table.Rows[i].Height = 3.7;
            }
            // The image spans rows 0 to 8, so the barcode in row 9 appears below it.
            table.Cells[0, 0].SpanRows = 9;
            // In rows 1 to 8 the value spans columns 2 to 7. Row 0 instead uses separate cells for
            // ID, type, dimensions and area.
            for (int i = 1; i < 9; i++)
            {
                table.Cells[i, 2].SpanCols = 6;
            }

            Utility.RepStyle.SetBoldCellStyle(table.Cells[0, 1], Translator.GetValue("VOCE_2"), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(table.Cells[0, 2], _jobItemInfo.ID.ToString(), true, false,
                _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(table.Cells[0, 3], Translator.GetValue("TIPO"), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(table.Cells[0, 4], _jobItemInfo.Label, true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(table.Cells[0, 5], Translator.GetValue("MISURE"), true,
                _currentRegularFontSize);
            // Length and height are formatted without a unit and joined with "x". For example,
            // values formatted as 1200 and 1500 give "1200x1500".
            Utility.RepStyle.SetCellStyle(table.Cells[0, 6],
                MeasurementUnits.FormatDistance(_jobItemInfo.Length, rounded: true, formatNumber: false, indexValue: -1, indexUnit: -1, showUnit: false, text:false) +
                @"x" +
                MeasurementUnits.FormatDistance(_jobItemInfo.Height, rounded: true, formatNumber: false, indexValue: -1, indexUnit: -1, showUnit: false, text : false),
                true, false, _currentRegularFontSize);
            // Unlike the distances, which pass -1 for both indexes, the area is formatted with
            // indexValue 2 and indexUnit 3, after the translated AREA label and "=".
            Utility.RepStyle.SetCellStyle(table.Cells[0, 7],
                Translator.GetValue("AREA") + "=" + MeasurementUnits.FormatArea(_jobItemInfo.Area, rounded: true, indexValue: 2, indexUnit: 3),
                true, false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(table.Cells[1, 1], Translator.GetValue("DESCRIZIONE"), true,
                _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(table.Cells[1, 2], _jobItemInfo.Description, true, false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(table.Cells[2, 1], Translator.GetValue("PEZZO", ":"), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(table.Cells[2, 2], _jobItemInfo.Quantity.ToString(), true, false,
                _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(table.Cells[3, 1], Translator.GetValue("SERIE"), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(table.Cells[3, 2], _jobItemInfo.GetFilteredProfileSeries('/'), true, false,
                _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(table.Cells[4, 1], Translator.GetValue("TRATTAMENTO", ":"), true,
                _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(table.Cells[4, 2], _jobItemInfo.GetFilteredProfileTreatements('/'), true, false,
                _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(table.Cells[5, 1], Translator.GetValue("ACCESSORIO", ":"), true,
                _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(table.Cells[5, 2], _jobItemInfo.GetFilteredFittingsSeries(), true, false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(table.Cells[6, 1], Translator.GetValue("VETRO_2", ":"), true,
                _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(table.Cells[6, 2], _jobItemInfo.GetFilteredGlassesSeries(), true, false,
                _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(table.Cells[7, 1], Translator.GetValue("PANNELLO_2", ":"), true, 
                _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(table.Cells[7, 2], _jobItemInfo.GetFilteredPanelsSeries(), true, false,
                _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(table.Cells[8, 1], Translator.GetValue("VARIABILI", ":"), true,
                _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(table.Cells[8, 2], _jobItemInfo.GetFilteredVars(), true, false,
                _currentRegularFontSize);

            // Row 9, column 0 lies just below the nine-row image span. The barcode is built from
            // BarCode and the item ID and is centred both ways.
            Utility.RepStyle.SetCellBarCode(table.Cells[9, 0], _jobItemInfo.BarCode, _jobItemInfo.ID);
            table.Cells[9, 0].Style.TextAlignVert = AlignVertEnum.Center;
            table.Cells[9, 0].Style.TextAlignHorz = AlignHorzEnum.Center;
            table.Cells[9, 2].SpanCols = 10;
            Utility.RepStyle.SetBoldCellStyle(table.Cells[9, 1], Translator.GetValue("NOTE"), false, _currentRegularFontSize);
            
            Utility.RepStyle.SetCellStyle(table.Cells[9, 2], _jobItemInfo.Note, underline: false, backColor : false,
                indexOfStylesheet : _currentRegularFontSize);
            table.Cells[9, 5].SpanCols = 4;

            return table;
        }

        /// <summary>
        /// Builds a one-row, one-cell table holding the item drawing, sized to fill what is left of
        /// the first page's body.
        /// </summary>
        private RenderTable StyleRender(C1PrintDocument doc, RectangleD rect)
        {
            var table = new RenderTable(1, 1);
            // Remaining height = first-page body height − (rect height + page footer height +
            // first-page header height). For example, 250 − (60 + 10 + 15) = 165.
            table.Rows[0].Height = Template.Default(doc).BodyHeightFirstPage - ((double)rect.Height + (double)doc.PageLayout.PageFooter.Height +
                                            (double)doc.PageLayouts.FirstPage.PageHeader.Height);

            // A comma-separated selection handed to GetDxf. The returned drawing is wrapped in a
            // RenderImage and scaled with its aspect ratio kept.
            string selStrings = @"_MODEL,QUOTE,_PRM,_SECTLINE,LABEL";
            var img = new RenderImage(_jobItemInfo.GetDxf(selStrings));
            table.Cells[0, 0].RenderObject = img;
            table.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;
            return table;
        }

        /// <summary>
        /// Collects profiles into one list, then writes a class header, a column heading row and
        /// one row per profile. Glass and panel blocks follow the profiles.
        /// </summary>
        private void AddProfSection()
        {
            var currentClass = string.Empty;
            var backcolor = false;

            List<ProfileManLstviewStyleNew> ProfileNewList = new List<ProfileManLstviewStyleNew>(); 

            // First pass over ListLstItemData. An entry with the same code and description as one
            // already listed is merged into it; otherwise it is appended. Merged entries keep the
            // position where they first appeared.
            for (int i = 0; i < _jobItemInfo.ListLstItemData.Count; i++)
            {
                var lstItemData = _jobItemInfo.ListLstItemData[i];
                // Assigned to the static field before FindIndex, because FindProfByCodeAndDescr
                // reads the entry to match from _currentProf.
                _currentProf = new ProfileManLstviewStyleNew(lstItemData.Description, lstItemData.code,
                    lstItemData.length, lstItemData.quantity, lstItemData.classType);
                if (i > 0)
                {
                    var index = ProfileNewList.FindIndex(FindProfByCodeAndDescr);
                    if (index > -1)
                    {
                        // Lengths and quantities are summed, and the whole element is replaced
                        // because the list holds struct copies. For example, code A with 1000/2
                        // followed by code A with 500/1 becomes 1500/3. The replacement carries
                        // the later entry's ClassType.
                        _currentProf.Measure = ProfileNewList[index].Measure + _currentProf.Measure;
                        _currentProf.Quantity = ProfileNewList[index].Quantity + _currentProf.Quantity;
                        ProfileNewList[index] = _currentProf;
                    }
                    else
                        ProfileNewList.Add(_currentProf);
                }
                else
                    ProfileNewList.Add(_currentProf);
            }

            // Second pass over ListLsaItemData into the same list, so an entry here merges with a
            // matching entry from either list.
            for (int i = 0; i < _jobItemInfo.ListLsaItemData.Count; i++)
            {
                var lsaItemData = _jobItemInfo.ListLsaItemData[i];
                _currentProf = new ProfileManLstviewStyleNew(lsaItemData.Description, lsaItemData.code, lsaItemData.length,
                    lsaItemData.quantity, lsaItemData.classType);
                if (ProfileNewList.Count > 0)
                {
                    var index = ProfileNewList.FindIndex(FindProfByCodeAndDescr);
                    if (index > -1)
                    {
                        _currentProf.Measure = ProfileNewList[index].Measure + _currentProf.Measure;
                        _currentProf.Quantity = ProfileNewList[index].Quantity + _currentProf.Quantity;
                        ProfileNewList[index] = _currentProf;
                    }
                    else
                        ProfileNewList.Add(_currentProf);
                }
                else
                    ProfileNewList.Add(_currentProf);
            }


            foreach (var profStyle in ProfileNewList)
            {
                // A header pair is written whenever ClassType differs from the previous profile's.
                // Grouping therefore follows list order: a class that reappears later after a
                // different class gets a second header.
                if ((string.IsNullOrEmpty(currentClass) || currentClass != profStyle.ClassType))
                {
                    // Inserting at Count − 1 pushes the last row down, so the new row sits at
                    // Count − 2 after the insert.
                    this.Rows.Insert(this.Rows.Count - 1);
                    this.Rows[this.Rows.Count - 2].Height = 5;

                    // Only the first class header row is recorded. AddFittings uses it as the top
                    // row for fittings.
                    if (_indexFirstProfAdded == 0)
                        _indexFirstProfAdded = this.Rows.Count - 2;

                    this.Cells[this.Rows.Count - 2, 0].SpanCols = 2;
                    this.Cells[this.Rows.Count - 2, 2].SpanCols = 3;
                    Utility.RepStyle.SetBoldCellStyle(this.Cells[this.Rows.Count - 2, 0], Translator.GetValue("PROFILI") + "-" + Translator.GetValue("CLASSE").ToUpper(), false,
                        _currentRegularFontSize);
                    // A 4-pixel white top border on the class label cell.
                    this.Cells[this.Rows.Count - 2, 0].CellStyle.Borders.Top = new LineDef("4pix", System.Drawing.Color.White);
                    Utility.RepStyle.SetCellStyle(this.Cells[this.Rows.Count - 2, 2], profStyle.ClassType, false, false,
                        _currentRegularFontSize);

                    this.Rows.Insert(this.Rows.Count - 1);
                    this.Rows[this.Rows.Count - 2].Height = 5;
                    Utility.RepStyle.SetBoldCellStyle(this.Cells[this.Rows.Count - 2, 0], Translator.GetValue("DESCRIZIONE"), true,
                        _currentRegularFontSize);
                    this.Cells[this.Rows.Count - 2, 0].SpanCols = 2;
                    Utility.RepStyle.SetBoldCellStyle(this.Cells[this.Rows.Count - 2, 2], Translator.GetValue("CODICE"), true,
                        _currentRegularFontSize);
                    Utility.RepStyle.SetBoldCellStyle(this.Cells[this.Rows.Count - 2, 3],
                        Translator.GetValue("NUMERO_ABR") + @":", true, _currentRegularFontSize);
                    Utility.RepStyle.SetBoldCellStyle(this.Cells[this.Rows.Count - 2, 4],
                        Translator.GetValue("LUNGHEZZA_TOTALE_ABR") + @":",
                        true, _currentRegularFontSize);

                    currentClass = profStyle.ClassType;
                    // The first profile row after each heading starts with backcolor true, and the
                    // flag flips after every row.
                    backcolor = true;
                }

                var prof_descr = profStyle.Descr;
                var prof_code = profStyle.Code;
                var prof_quantity = profStyle.Quantity.ToString();
                var prof_measure = profStyle.Measure;
                AddProf(prof_descr, prof_code, prof_quantity, prof_measure, backcolor);

                backcolor = !backcolor;
            }

            // Glass and panel blocks are appended after all profile groups, each inserted before
            // the table's last row.
            AddGlass();
            AddPanels();
        }

        /// <summary>
        /// Matches on both Code and Descr against the static _currentProf. A profile whose code is
        /// the same but whose description differs stays a separate row.
        /// </summary>
        private static bool FindProfByCodeAndDescr(ProfileManLstviewStyleNew prof)
        {
            if (prof.Code == _currentProf.Code && prof.Descr == _currentProf.Descr)
                return true;
            return false;
        }

        /// <summary>
        /// Writes fittings into columns 7 to 11, grouped by category. It reuses existing rows when
        /// it can and inserts a row before the last one only when the target index passes
        /// Rows.Count − 2. When it runs after AddProfSection, fittings start beside the first
        /// profile class header.
        /// </summary>
        private void AddFittings()
        {
            var currentClass = string.Empty;
            bool backcolor = false;
            foreach (var lstItem in _jobItemInfo.Fittings)
            {
                if (string.IsNullOrEmpty(currentClass) || currentClass != lstItem.category)
                {
                    // With no profile header recorded, each new category gets a freshly inserted
                    // row. Otherwise the first category starts at _indexFirstProfAdded, and later
                    // ones start on the row after the previous category's last item.
                    if (_indexFirstProfAdded == 0)
                    {
                        this.Rows.Insert(this.Rows.Count - 1);
                        this.Rows[this.Rows.Count - 2].Height = 5;
                        _currentFitInd = this.Rows.Count - 2;
                    }
                    else if (_currentFitInd == 0)
                        _currentFitInd = _indexFirstProfAdded;
                    else
                        _currentFitInd++;

                    // Index Rows.Count − 1 is the last row, so any target beyond Count − 2 needs a
                    // new row inserted before it. After the insert, the target row is the new row.
                    if (_currentFitInd > this.Rows.Count - 2)
                    {
                        this.Rows.Insert(this.Rows.Count - 1);
                        this.Rows[_currentFitInd].Height = 5;
                    }
                    
                    // The category name spans columns 7 to 11. The next row carries the headings,
                    // with the description spanning columns 7 to 9.
                    this.Cells[_currentFitInd, 7].SpanCols = 5;
                    Utility.RepStyle.SetBoldCellStyle(this.Cells[_currentFitInd, 7], lstItem.category, false,
                        _currentRegularFontSize);

                    _currentFitInd++;

                    if (_currentFitInd > this.Rows.Count - 2)
                    {
                        this.Rows.Insert(this.Rows.Count - 1);
                        this.Rows[_currentFitInd].Height = 5;
                    }
                    
                    this.Cells[_currentFitInd, 7].SpanCols = 3;
                    Utility.RepStyle.SetBoldCellStyle(this.Cells[_currentFitInd, 7], Translator.GetValue("DESCRIZIONE"), true,
                        _currentRegularFontSize);
                    Utility.RepStyle.SetBoldCellStyle(this.Cells[_currentFitInd, 10], Translator.GetValue("CODICE"), true,
                        _currentRegularFontSize);
                    Utility.RepStyle.SetBoldCellStyle(this.Cells[_currentFitInd, 11], Translator.GetValue("NUMERO_ABR", ":"), true,
                        _currentRegularFontSize);

                    currentClass = lstItem.category;
                    // Reset to false and flipped just below, so the first item of each category is
                    // written with backcolor true.
                    backcolor = false;
                    
                }
                backcolor = !backcolor;
                // The item goes on the row after _currentFitInd. A row is inserted first if that
                // index would reach the last row.
                if (_currentFitInd + 1 > this.Rows.Count - 2)
                {
                    this.Rows.Insert(this.Rows.Count - 1);
                    this.Rows[_currentFitInd + 1].Height = 4;
                }
                    

                _currentFitInd++;
                Utility.RepStyle.SetCellStyle(this.Cells[_currentFitInd, 7], lstItem.Description, true, backcolor,
                    _currentRegularFontSize);
                this.Cells[_currentFitInd, 7].SpanCols = 3;
                Utility.RepStyle.SetCellStyle(this.Cells[_currentFitInd, 10], lstItem.code, true, backcolor,
                    _currentRegularFontSize);
                // If quantity is 0, multiply is shown on its own; otherwise the product is shown.
                // For example, quantity 3 and multiply 2 give 6, and quantity 0 and multiply 2
                // give 2.
                Utility.RepStyle.SetCellStyle(this.Cells[_currentFitInd, 11],
                    (lstItem.quantity == 0 ? lstItem.multiply : lstItem.quantity * lstItem.multiply).ToString(), true, backcolor,
                    _currentRegularFontSize);
            }
        }

        /// <summary>
        /// Inserts one 4-high row before the last row. Description spans columns 0 to 1, and code,
        /// quantity and formatted length go in columns 2 to 4.
        /// </summary>
        private void AddProf(string description, string code, string quantity, int length, bool setBackcolor)
        {
            this.Rows.Insert(this.Rows.Count - 1);
            this.Rows[this.Rows.Count - 2].Height = 4;
            Utility.RepStyle.SetCellStyle(this.Cells[this.Rows.Count - 2, 0], description, true, setBackcolor,
                _currentRegularFontSize);
            this.Cells[this.Rows.Count - 2, 0].SpanCols = 2;
            Utility.RepStyle.SetCellStyle(this.Cells[this.Rows.Count - 2, 2], code, true, setBackcolor, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(this.Cells[this.Rows.Count - 2, 3], quantity, true, setBackcolor,
                _currentRegularFontSize);
            // The length is formatted the same way as the header's dimensions: rounded, with no
            // unit.
            Utility.RepStyle.SetCellStyle(this.Cells[this.Rows.Count - 2, 4],
                MeasurementUnits.FormatDistance(length, rounded:true, formatNumber: false, indexValue: -1, indexUnit: -1, showUnit: false, text : false), true, setBackcolor,
                _currentRegularFontSize);
        }

        private void AddGlass()
        {
            // Index of the current last row. Inserting at it pushes that row down, and each later
            // insert at currentRow + 1 does the same, so the block stays in order above the last
            // row.
            int currentRow = this.Rows.Count - 1;
            // Separator, title and heading rows are added only when there is at least one glass.
            // With none, the loop below does not run and the table is left unchanged.
            if (_jobItemInfo.Glasses.Count() > 0)
            {
                this.Rows.Insert(currentRow);
                this.Rows[currentRow].Height = 4;
                this.Cells[currentRow, 0].SpanCols = 5;
                // The separator row spans the five profile columns and shows only a bottom border
                // line.
                this.Cells[currentRow, 0].Style.Borders.Bottom = Utility.RepStyle.GridLineSepSectionStyle;

                currentRow++;
                this.Rows.Insert(currentRow);
                this.Rows[currentRow].Height = 5;
                this.Cells[currentRow, 0].SpanCols = 5;
                Utility.RepStyle.SetBoldCellStyle(this.Cells[currentRow, 0], Translator.GetValue("VETRI").ToUpper(), false,
                    _currentRegularFontSize);
                
                currentRow++;
                this.Rows.Insert(currentRow);
                this.Rows[currentRow].Height = 4;
                Utility.RepStyle.SetBoldCellStyle(this.Cells[currentRow, 0], Translator.GetValue("FORMA"), true,
                    _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[currentRow, 1], Translator.GetValue("DESCRIZIONE"), true,
                    _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[currentRow, 2], Translator.GetValue("CODICE"), true,
                    _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[currentRow, 3], Translator.GetValue("NUMERO_ABR", ":"), true,
                    _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[currentRow, 4], Translator.GetValue("MISURE_LXH"),
                    true, _currentRegularFontSize);
            }
            // Starts true, so the first glass row is written with backcolor true; the flag flips
            // after each row. Item rows keep the default height.
            bool backcolor = true;
            foreach (var item in _jobItemInfo.Glasses)
            {
                currentRow++;
                this.Rows.Insert(currentRow);
                // An ous value of 1 selects the N_RETTANGOLARE label; any other value selects
                // RETTANGOLARE.
                if (item.ous == 1)
                    Utility.RepStyle.SetCellStyle(this.Cells[currentRow, 0], Translator.GetValue("N_RETTANGOLARE"), true,
                        backcolor, _currentRegularFontSize);
                else
                    Utility.RepStyle.SetCellStyle(this.Cells[currentRow, 0], Translator.GetValue("RETTANGOLARE"), true,
                        backcolor,
                        _currentRegularFontSize);

                Utility.RepStyle.SetCellStyle(this.Cells[currentRow, 1], item.Description, true, backcolor,
                    _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(this.Cells[currentRow, 2], item.code, true, backcolor, _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(this.Cells[currentRow, 3], item.quantity.ToString(), true, backcolor,
                    _currentRegularFontSize);
                // Length and height are joined with "x", in the same way as the dimensions in the
                // header.
                Utility.RepStyle.SetCellStyle(this.Cells[currentRow, 4],
                    MeasurementUnits.FormatDistance(item.length, rounded: true, formatNumber: false, indexValue: -1, indexUnit: -1, showUnit: false, text : false) + @"x" +
                    MeasurementUnits.FormatDistance(item.height, rounded: true, formatNumber: false, indexValue: -1, indexUnit: -1, showUnit: false, text : false),true, backcolor,
                    _currentRegularFontSize);

                backcolor = !backcolor;

            }

        }
        /// <summary>
        /// Same layout and row insertion as AddGlass, but over Panels and under the PANNELLI title.
        /// Its count heading uses the NUMERO key without a colon, and it runs after AddGlass, so
        /// panels follow the glass block.
        /// </summary>
        private void AddPanels()
        {
            int currentRow = (this.Rows.Count) - 1;
            if (_jobItemInfo.Panels.Count() > 0)
            {
                this.Rows.Insert(currentRow);
                this.Rows[currentRow].Height = 4;
                this.Cells[currentRow, 0].SpanCols = 5;
                this.Cells[currentRow, 0].Style.Borders.Bottom = Utility.RepStyle.GridLineSepSectionStyle;

                currentRow = currentRow + 1;
                this.Rows.Insert(currentRow);
                this.Rows[currentRow].Height = 5;
                this.Cells[currentRow, 0].SpanCols = 5;
                Utility.RepStyle.SetBoldCellStyle(this.Cells[currentRow, 0], Translator.GetValue("PANNELLI").ToUpper(),
                    false, _currentRegularFontSize);
                
                currentRow = currentRow + 1;
                this.Rows.Insert(currentRow);
                this.Rows[currentRow].Height = 4;
                Utility.RepStyle.SetBoldCellStyle(this.Cells[currentRow, 0], Translator.GetValue("FORMA"), true,
                    _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[currentRow, 1], Translator.GetValue("DESCRIZIONE"),
                    true, _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[currentRow, 2], Translator.GetValue("CODICE"), true,
                    _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[currentRow, 3], Translator.GetValue("NUMERO"), true,
                    _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[currentRow, 4], Translator.GetValue("MISURE_LXH"),
                    true, _currentRegularFontSize);
            }
            bool backcolor = true;
            foreach (var item in _jobItemInfo.Panels)
            {
                currentRow = currentRow + 1;
                this.Rows.Insert(currentRow);

                // An ous value of 1 selects the N_RETTANGOLARE label, as in the glass rows.
                if (item.ous == 1)
                    Utility.RepStyle.SetCellStyle(this.Cells[currentRow, 0], Translator.GetValue("N_RETTANGOLARE"),
                        true, backcolor, _currentRegularFontSize);
                else
                    Utility.RepStyle.SetCellStyle(this.Cells[currentRow, 0], Translator.GetValue("RETTANGOLARE"), true,
                        backcolor,
                        _currentRegularFontSize);

                Utility.RepStyle.SetCellStyle(this.Cells[currentRow, 1], item.Description, true, backcolor,
                    _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(this.Cells[currentRow, 2], item.code, true, backcolor, _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(this.Cells[currentRow, 3], item.quantity.ToString(), true, backcolor,
                    _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(this.Cells[currentRow, 4],
                    MeasurementUnits.FormatDistance(item.length, rounded: true, formatNumber: false, indexValue: -1, indexUnit: -1, showUnit: false, text: false) + @"x" +
                    MeasurementUnits.FormatDistance(item.height, rounded: true, formatNumber: false, indexValue: -1, indexUnit: -1, showUnit: false, text: false),
                    true, backcolor, _currentRegularFontSize);

                backcolor = !backcolor;
            }
        }
    }

    /// <summary>
    /// A mutable value type. A copy read from a List&lt;T&gt; cannot be changed in place through
    /// the indexer, which is why AddProfSection writes a whole new element back when merging.
    /// </summary>
    struct ProfileManLstviewStyleNew
    {
        public ProfileManLstviewStyleNew(string descr, string code, int measure, int quantity,string classType)
        {
            Descr = descr;
            Code = code;
            Measure = measure;
            Quantity = quantity;
            ClassType = classType;
        }
        public string Descr;
        public string Code;
        /// <summary>
        /// Sum of the lengths of merged entries; AddProf receives it as the length to format.
        /// </summary>
        public int Measure;
        public int Quantity;
        public string ClassType;
    }
    /// <summary>
    /// Same fields and constructor as ProfileManLstviewStyleNew. The merge in AddProfSection works
    /// with the New type.
    /// </summary>
    struct ProfileManLstviewStyle
    {
        public ProfileManLstviewStyle(string descr, string code, int measure, int quantity, string classType)
        {
            this.Descr = descr;
            this.Code = code;
            this.Measure = measure;
            this.Quantity = quantity;
            this.ClassType = classType;
            
        }
        public string Descr;
        public string Code;
        public int Measure;
        public int Quantity;
        public string ClassType;
    }
}
