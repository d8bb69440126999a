/*
 * Builds one page of a manufacturing list for a single job item as a C1 preview table. The page
 * has a title row, a header block with the item picture, barcode and summary data, and a left-hand
 * list of profiles grouped by class followed by glass and panels. A right-hand list of fittings
 * grouped by category sits beside them. The constructor sets up the fixed rows and column widths,
 * then calls AddProfSection (which merges the two profile lists and then adds glass and panels)
 * and finally AddFittings. Rows are inserted above the table's last row, and AddFittings reuses
 * the row index recorded by AddProfSection to place fittings beside the profile rows.
 */
using DorraLor.Core.FPPro;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// A table of TOT_COLS columns. Columns 0 to 4 hold profiles, glass and panels, columns 7 to 11
    /// hold fittings, and the right border of column 5 is the line between the two sides.
    /// </summary>
    public class RenderManufacturingList : C1.C1Preview.RenderTable
    {
        #region Public Constructors

        /// <summary>
        /// Leaves the table as the base class creates it: no rows are laid out and no item data is
        /// read.
        /// </summary>
        public RenderManufacturingList() : base()
        {
        }

        /// <summary>
        /// Builds the whole page. pgNo and totPges appear only in the title text, and jobItemInfo
        /// is kept in a field for the helper methods called at the end.
        /// </summary>
        public RenderManufacturingList(C1.C1Preview.C1PrintDocument doc, DataSources.JobItemInfo jobItemInfo, int pgNo, int totPges)
            : base(3, TOT_COLS)
        {
            _jobItemInfo = jobItemInfo;
            _currentRegularFontSize = ConfigurationSettings.ManufacturingListSettings.DefaultFontSize;

            Utility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);
            // With pgNo 2 and totPges 5 the title is the translated DISTINTA_DI_FABR text, then "(
            // 2 ", the translated DI text and " 5 )".
            this.Cells[0, 0].Text = String.Format("{0} ( {1} {2} {3} )", Translator.GetValue("DISTINTA_DI_FABR", ""), pgNo, Translator.GetValue("DI", ""), totPges);

            // Row 2 spans every column and holds the nested header table built by TablePageHeader.
            this.Cells[2, 0].SpanCols = TOT_COLS;
            this.Cells[2, 0].RenderObject = TablePageHeader();

            // Appends a fourth row of height 2 whose top border marks where the lists start. Every
            // later insert goes at Rows.Count - 1 or just above this row, so this row stays last.
            this.Rows.Insert(3);
            this.Rows[3].Height = 2;
            this.Cells[3, 0].SpanCols = TOT_COLS;

            // Row 1 is merged across all columns and gets no content, which leaves a blank band
            // between the title and the header.
            this.Cells[1, 0].SpanCols = TOT_COLS;

            this.Cols[0].Width = 15;
            this.Cols[1].Width = 40;
            this.Cols[2].Width = 15;
            this.Cols[3].Width = 10;
            this.Cols[4].Width = 20;
            // Columns 5 and 6 are 1 wide and carry no text; they only separate the two sides of
            // the page.
            this.Cols[5].Width = 1;
            this.Cols[6].Width = 1;
            this.Cols[10].Width = 16;
            this.Cols[11].Width = TOT_COLS;

            this.Cells[3, 0].Style.Borders.Top = Utility.RepStyle.GridLineSepSectionStyle;
            this.Cols[5].Style.Borders.Right = Utility.RepStyle.GridLineSepSectionStyle;

            // The code column of each side gets a left padding of 1: column 7 for fittings and
            // column 0 for profiles, glass and panels.
            this.Cols[7].CellStyle.Padding.Left = 1;
            this.Cols[0].CellStyle.Padding.Left = 1;

            // Order matters here. AddProfSection records _indexFirstProfAdded, and AddFittings
            // reads it to start the fittings on the row of the first profile class header.
            AddProfSection();
            AddFittings();
        }

        #endregion Public Constructors

        #region Private Methods

        //Report Subsection
        private C1.C1Preview.RenderTable TablePageHeader()
        {
            // A nested 9 by 8 table. Column 0 holds the picture in rows 0 to 7 and the barcode in
            // row 8, and columns 1 to 7 hold pairs of labels and values.
            var tbHeader = new C1.C1Preview.RenderTable(9, 8);
            tbHeader.Cols[0].Width = 45;
            tbHeader.Cols[7].Width = 30;

            #region SetBitmap

            tbHeader.Cells[0, 0].Image = _jobItemInfo.GetBitmap();
            tbHeader.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;

            #endregion SetBitmap

            // Columns 1 to 6 get width 20, while column 0 is 45 and column 7 is 30 as set above.
            for (int i = 1; i < 7; i++)
            {
                tbHeader.Cols[i].Width = 20;
            }

            // Rows 0 and 2 to 7 get a fixed height of 3.7. Row 1 (the description) and row 8 (the
            // notes) are given no height here.
            for (int i = 0; i < 8; i++)
            {
                if (i != 1)
                {
                    tbHeader.Rows[i].Height = 3.7;
                }
            }

            // From row 1 down, each value cell in column 2 spans columns 2 to 7, so each of those
            // rows holds one label and one value.
            tbHeader.Cells[0, 0].SpanRows = 8;
            for (int i = 1; i < 8; i++)
            {
                tbHeader.Cells[i, 2].SpanCols = 6;
            }

            // Row 0 is the only row with four pairs: item ID, type label, measures and area.
            Utility.RepStyle.SetBoldCellStyle(tbHeader.Cells[0, 1], Translator.GetValue("VOCE_2", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(tbHeader.Cells[0, 2], _jobItemInfo.ID.ToString(), true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(tbHeader.Cells[0, 3], Translator.GetValue("TIPO", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(tbHeader.Cells[0, 4], _jobItemInfo.Label, true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(tbHeader.Cells[0, 5], Translator.GetValue("MISURE", ""), true, _currentRegularFontSize);
            // Measures are length and height joined by an x, with length first, and each is
            // formatted by FormatDistance.
            Utility.RepStyle.SetCellStyle(tbHeader.Cells[0, 6], String.Format("{0}x{1}", MeasurementUnits.FormatDistance(_jobItemInfo.Length, true, false), MeasurementUnits.FormatDistance(_jobItemInfo.Height, true, false)), true, false, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(tbHeader.Cells[0, 7], String.Format("{0}={1}", "Area", MeasurementUnits.FormatArea(_jobItemInfo.Area, true, 2, 3)), true, false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(tbHeader.Cells[1, 1], Translator.GetValue("DESCRIZIONE", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(tbHeader.Cells[1, 2], _jobItemInfo.Description, true, false, _currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(tbHeader.Cells[2, 1], Translator.GetValue("Quantita_ABR", ":"), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(tbHeader.Cells[2, 2], _jobItemInfo.Quantity.ToString(), true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(tbHeader.Cells[3, 1], Translator.GetValue("SERIE", ""), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(tbHeader.Cells[3, 2], _jobItemInfo.GetFilteredProfileSeries('/'), true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(tbHeader.Cells[4, 1], Translator.GetValue("TRATTAMENTO", ":"), true, _currentRegularFontSize);
            // The external and internal treatments are joined by one space, so an empty internal
            // treatment leaves a trailing space.
            Utility.RepStyle.SetCellStyle(tbHeader.Cells[4, 2], _jobItemInfo.ExternalTreatment + " " + _jobItemInfo.InternalTreatment, true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(tbHeader.Cells[5, 1], Translator.GetValue("ACCESSORIO", ":"), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(tbHeader.Cells[5, 2], _jobItemInfo.GetFilteredFittingsSeries(), true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(tbHeader.Cells[6, 1], Translator.GetValue("VETRO_2", ":"), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(tbHeader.Cells[6, 2], _jobItemInfo.GetFilteredGlassesCodeTreat(), true, false, _currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(tbHeader.Cells[7, 1], Translator.GetValue("PANNELLO_2", ":"), true, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(tbHeader.Cells[7, 2], _jobItemInfo.GetFilteredPanelsCode(), true, false, _currentRegularFontSize);

            // Row 8 puts the barcode under the picture in column 0, centred both ways, and the
            // translated NOTE label and the note text to its right.
            Utility.RepStyle.SetCellBarCode(tbHeader.Cells[8, 0], _jobItemInfo.BarCode, _jobItemInfo.ID);
            tbHeader.Cells[8, 0].Style.TextAlignVert = C1.C1Preview.AlignVertEnum.Center;
            tbHeader.Cells[8, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
            tbHeader.Cells[8, 2].SpanCols = 6;
            Utility.RepStyle.SetBoldCellStyle(tbHeader.Cells[8, 1], Translator.GetValue("NOTE", ""), false, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(tbHeader.Cells[8, 2], _jobItemInfo.Note, false, false, _currentRegularFontSize);
            tbHeader.Cells[8, 4].SpanCols = 4;

            return tbHeader;
        }

        private void AddProfSection()
        {
            string currentProfType = string.Empty;
            bool setBackcolor = false;

            // Entries from ListLstItemData and then from ListLsaItemData are merged by code and
            // description, summing Measure and Quantity, and the merged entry keeps the position
            // of the first one. For example, two matching entries with Measure 1000 and Quantity
            // 2, then Measure 500 and Quantity 1, become one entry with Measure 1500 and Quantity
            // 3.
            var profsList = new List<ProfileManLstview>();
            for (int j = 0; j < _jobItemInfo.ListLstItemData.Count; j++)
            {
                var profileLstItemData = _jobItemInfo.ListLstItemData[j];
                _currentProf = new ProfileManLstview(profileLstItemData.Description, profileLstItemData.code, profileLstItemData.length, profileLstItemData.quantity, profileLstItemData.classType);
                // At j == 0 the lookup is skipped. The second list does the lookup whenever the
                // merged list already holds entries, so its first entry can merge too.
                if (j > 0)
                {
                    // FindProfByCodeAndDescr compares each entry with the static _currentProf, so
                    // _currentProf has to be assigned, as on the line above, before this call.
                    int profIndex = profsList.FindIndex(FindProfByCodeAndDescr);
                    if (profIndex > -1)
                    {
                        _currentProf.Measure = profsList[profIndex].Measure + _currentProf.Measure;
                        _currentProf.Quantity = profsList[profIndex].Quantity + _currentProf.Quantity;

                        // The newest object replaces the old one at its index, so the merged entry
                        // takes its ClassType from the latest duplicate.
                        profsList[profIndex] = _currentProf;
                    }
                    else
                    {
                        profsList.Add(_currentProf);
                    }
                }
                else
                {
                    profsList.Add(_currentProf);
                }
            }
            for (int j = 0; j < _jobItemInfo.ListLsaItemData.Count; j++)
            {
                var profileLsaItemData = _jobItemInfo.ListLsaItemData[j];
                _currentProf = new ProfileManLstview(profileLsaItemData.Description, profileLsaItemData.code, profileLsaItemData.length, profileLsaItemData.quantity, profileLsaItemData.classType);
                if (profsList.Count > 0)
                {
                    int profIndex = profsList.FindIndex(FindProfByCodeAndDescr);
                    if (profIndex > -1)
                    {
                        _currentProf.Measure = profsList[profIndex].Measure + _currentProf.Measure;
                        _currentProf.Quantity = profsList[profIndex].Quantity + _currentProf.Quantity;

                        profsList[profIndex] = _currentProf;
                    }
                    else
                    {
                        profsList.Add(_currentProf);
                    }
                }
                else
                {
                    profsList.Add(_currentProf);
                }
            }

            // A new group starts whenever ClassType differs from the previous entry's, so grouping
            // follows consecutive runs and a class that reappears after another gets a second
            // header. An entry with a null or empty ClassType also leaves currentProfType empty,
            // so the next entry starts a header too.
            foreach (var p in profsList)
            {
                if (String.IsNullOrEmpty(currentProfType) || currentProfType != p.ClassType)
                {
                    // First header row: the translated PROFILI and CLASSE texts joined by a dash,
                    // the second one upper-cased, over columns 0 and 1, and the class name over
                    // columns 2 to 4.
                    Rows.Insert(Rows.Count - 1);
                    Rows[Rows.Count - 2].Height = 3.5;
                    // Only the first class header row is recorded. The first insert lands at index
                    // 3, so a recorded value is never 0, and 0 can mean that no profile was added.
                    if (_indexFirstProfAdded == 0)
                    {
                        _indexFirstProfAdded = Rows.Count - 2;
                    }
                    Cells[Rows.Count - 2, 0].SpanCols = 2;
                    Cells[Rows.Count - 2, 2].SpanCols = 3;

                    Utility.RepStyle.SetBoldCellStyle(Cells[Rows.Count - 2, 0], String.Format("{0}-{1}", Translator.GetValue("PROFILI", ""), Translator.GetValue("CLASSE", "").ToUpper()), false, _currentRegularFontSize);
                    // A white top border 4 pixels thick sets each class header apart from the rows
                    // above it.
                    Cells[Rows.Count - 2, 0].CellStyle.Borders.Top = new C1.C1Preview.LineDef("4pix", System.Drawing.Color.White);
                    Utility.RepStyle.SetCellStyle(Cells[Rows.Count - 2, 2], p.ClassType, false, false, _currentRegularFontSize);

                    // Second header row with the column titles: code, description over columns 1
                    // and 2, quantity, and total length.
                    Rows.Insert(Rows.Count - 1);
                    Rows[Rows.Count - 2].Height = 3.5;
                    Utility.RepStyle.SetBoldCellStyle(Cells[Rows.Count - 2, 1], Translator.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize);
                    Cells[Rows.Count - 2, 1].SpanCols = 2;
                    Utility.RepStyle.SetBoldCellStyle(Cells[Rows.Count - 2, 0], Translator.GetValue("CODICE_3", ""), true, _currentRegularFontSize);
                    Utility.RepStyle.SetBoldCellStyle(Cells[Rows.Count - 2, 3], Translator.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize);
                    Utility.RepStyle.SetBoldCellStyle(Cells[Rows.Count - 2, 4], Translator.GetValue("LUNGHEZZA_TOTALE_ABR", ""), true, _currentRegularFontSize);
                    currentProfType = p.ClassType;
                    // After each header the first data row is drawn with the back colour, and rows
                    // then alternate within the group.
                    setBackcolor = true;
                }

                // Quantity is passed as text, and Measure fills the total length column.
                AddProf(p.Descr, p.Code, p.Quantity.ToString(), p.Measure, setBackcolor);
                setBackcolor = !setBackcolor;
            }

            // Glass and panels follow the profiles on the left side, each placed above the final
            // row.
            AddGlass();
            AddPanels();
        }

        /// <summary>
        /// A static field shared by every instance that carries the entry being merged into the
        /// static FindProfByCodeAndDescr predicate.
        /// </summary>
        private static ProfileManLstview _currentProf;

        /// <summary>
        /// Static helper method for Find.
        /// </summary>
        private static bool FindProfByCodeAndDescr(ProfileManLstview prof)
        {
            // Matches on code and description only, with ordinal string equality, and ignores the
            // other fields.
            if (prof.Code == _currentProf.Code && prof.Descr == _currentProf.Descr)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the fittings into columns 7 to 11, filling the rows already used on the left from
        /// the first profile class header downward. It inserts rows above the final row only when
        /// it runs past them. Each category gets a title row, and the column title row is written
        /// once, under the first category.
        /// </summary>
        private void AddFittings()
        {
            string currentFittCateg = string.Empty;
            bool setBackcolor = false;
            // Starts false and becomes true once the column title row for code, description and
            // quantity has been written.
            bool isFirstFitting = false;

            foreach (var f in _jobItemInfo.Fittings)
            {
                if (String.IsNullOrEmpty(currentFittCateg) || currentFittCateg != f.category)
                {
                    // If no profile header row was recorded, each category title goes on a new row
                    // at the bottom.
                    if (_indexFirstProfAdded == 0)
                    {
                        Rows.Insert(Rows.Count - 1);
                        Rows[Rows.Count - 2].Height = 3.5;

                        _currentFitInd = Rows.Count - 2;
                    }
                    else
                    {
                        // Otherwise the first category title shares the row of the first profile
                        // class header, and each later title takes the row after the last fitting
                        // written.
                        if (_currentFitInd == 0)
                        {
                            _currentFitInd = _indexFirstProfAdded;
                        }
                        else
                        {
                            _currentFitInd++;
                        }
                        // Rows.Count - 2 is the last row above the final one. Past it, a new row
                        // is inserted at Rows.Count - 1, which here equals _currentFitInd.
                        if (_currentFitInd > Rows.Count - 2)
                        {
                            Rows.Insert(Rows.Count - 1);
                            Rows[_currentFitInd].Height = 3.5;
                        }
                    }

                    Cells[_currentFitInd, 7].SpanCols = 5;
                    Utility.RepStyle.SetBoldCellStyle(Cells[_currentFitInd, 7], f.category, false, _currentRegularFontSize);

                    if (!isFirstFitting)
                    {
                        _currentFitInd++;
                        if (_currentFitInd > Rows.Count - 2)
                        {
                            Rows.Insert(Rows.Count - 1);
                            Rows[_currentFitInd].Height = 3.5;
                        }
                        Cells[_currentFitInd, 8].SpanCols = 3;
                        Utility.RepStyle.SetBoldCellStyle(Cells[_currentFitInd, 8], Translator.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize);
                        Utility.RepStyle.SetBoldCellStyle(Cells[_currentFitInd, 7], Translator.GetValue("CODICE_3", ""), true, _currentRegularFontSize);
                        Utility.RepStyle.SetBoldCellStyle(Cells[_currentFitInd, 11], Translator.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize);
                        isFirstFitting = true;
                    }
                    currentFittCateg = f.category;
                    // Reset so that the toggle below shades the first item of each category.
                    setBackcolor = false;
                }

                // Each fitting moves down one row, so the first one after a title lands just below
                // it, or below the column title row.
                _currentFitInd++;
                setBackcolor = !setBackcolor;

                if (_currentFitInd > Rows.Count - 2)
                {
                    Rows.Insert(Rows.Count - 1);
                    Rows[_currentFitInd].Height = 3.5;
                }
                Utility.RepStyle.SetCellStyle(Cells[_currentFitInd, 8], f.Description, true, setBackcolor, _currentRegularFontSize);
                Cells[_currentFitInd, 8].SpanCols = 3;
                Utility.RepStyle.SetCellStyle(Cells[_currentFitInd, 7], f.code, true, setBackcolor, _currentRegularFontSize);
                // Column 11 shows a corrected length for Type 4 and for other fittings with a
                // positive length, and a count for the rest.
                if (f.Type == 4)
                {
                    double measure = f.length;
                    // The length is raised by a percentage from the settings: with length 2000 and
                    // GasketsCorrection 5 the value is 2000 + 2000 * 5 / 100 = 2100. A text
                    // setting is read with the invariant culture, so its decimal separator is a
                    // point.
                    measure += measure * System.Convert.ToDouble(FPProIni.General.GasketsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / 100.0d;

                    string measureString = MeasurementUnits.FormatDistance(measure, false, true);
                    Utility.RepStyle.SetCellStyle(Cells[_currentFitInd, 11], measureString, true, setBackcolor, _currentRegularFontSize);
                }
                else
                {
                    if (f.length > 0)
                    {
                        double measure = f.length;
                        // Same percentage correction as for Type 4, but taken from
                        // LinearFittingsCorrection.
                        measure += measure * System.Convert.ToDouble(FPProIni.General.LinearFittingsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / 100.0d;

                        string measureString = MeasurementUnits.FormatDistance(measure, false, true);
                        Utility.RepStyle.SetCellStyle(Cells[_currentFitInd, 11], measureString, true, setBackcolor, _currentRegularFontSize);
                    }
                    else
                    {
                        // A zero quantity shows multiply alone, otherwise quantity times multiply.
                        // Quantity 2 and multiply 3 give 6, and quantity 0 with multiply 3 gives
                        // 3.
                        Utility.RepStyle.SetCellStyle(Cells[_currentFitInd, 11], (f.quantity == 0 ? f.multiply : f.quantity * f.multiply).ToString(), true, setBackcolor, _currentRegularFontSize);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts one profile data row above the final row: code in column 0, description over
        /// columns 1 and 2, quantity in column 3 and the formatted length in column 4.
        /// </summary>
        private void AddProf(string description, string code, string quantity, int length, bool setBackcolor)
        {
            Rows.Insert(Rows.Count - 1);
            Rows[Rows.Count - 2].Height = 3.5;

            Utility.RepStyle.SetCellStyle(Cells[Rows.Count - 2, 1], description, true, setBackcolor, _currentRegularFontSize);
            Cells[Rows.Count - 2, 1].SpanCols = 2;
            Utility.RepStyle.SetCellStyle(Cells[Rows.Count - 2, 0], code, true, setBackcolor, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[Rows.Count - 2, 3], quantity, true, setBackcolor, _currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[Rows.Count - 2, 4], MeasurementUnits.FormatDistance(length, true, false), true, setBackcolor, _currentRegularFontSize);
        }

        private void AddGlass()
        {
            // Starts at the final row. Each insert at index pushes that row down, and index is
            // advanced so that later inserts stay just above it.
            int index = Rows.Count - 1;
            // The separator, title and column title rows are added only when there is at least one
            // glass.
            if (_jobItemInfo.Glasses.Count() > 0)
            {
                this.Rows.Insert(index);
                this.Rows[index].Height = 3.5;
                this.Cells[index, 0].SpanCols = 5;
                this.Cells[index, 0].Style.Borders.Bottom = Utility.RepStyle.GridLineSepSectionStyle;
                index++;

                this.Rows.Insert(index);
                this.Rows[index].Height = 3.5;
                this.Cells[index, 0].SpanCols = 5;
                Utility.RepStyle.SetBoldCellStyle(this.Cells[index, 0], Translator.GetValue("VETRI", "").ToUpper(), false, _currentRegularFontSize);
                index++;

                this.Rows.Insert(index);
                this.Rows[index].Height = 3.5;
                Utility.RepStyle.SetBoldCellStyle(this.Cells[index, 2], Translator.GetValue("FORMA", ""), true, _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[index, 1], Translator.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[index, 0], Translator.GetValue("CODICE_3", ""), true, _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[index, 3], Translator.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[index, 4], Translator.GetValue("MISURE_LXH", ""), true, _currentRegularFontSize);
            }

            // The first glass row is drawn with the back colour, and later rows alternate.
            bool setBackcolor = true;
            foreach (var i in _jobItemInfo.Glasses)
            {
                // Steps past the previous row before inserting, so the glasses follow the column
                // title row in list order. These rows get no fixed height.
                index++;
                this.Rows.Insert(index);

                // An ous of 1 puts the N_RETTANGOLARE text in the shape column, and any other
                // value puts RETTANGOLARE.
                if (i.ous == 1)
                {
                    Utility.RepStyle.SetCellStyle(this.Cells[index, 2], Translator.GetValue("N_RETTANGOLARE", ""), true, setBackcolor, _currentRegularFontSize);
                }
                else
                {
                    Utility.RepStyle.SetCellStyle(this.Cells[index, 2], Translator.GetValue("RETTANGOLARE", ""), true, setBackcolor, _currentRegularFontSize);
                }
                Utility.RepStyle.SetCellStyle(this.Cells[index, 1], i.Description, true, setBackcolor, _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(this.Cells[index, 0], i.code, true, setBackcolor, _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(this.Cells[index, 3], i.quantity.ToString(), true, setBackcolor, _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(this.Cells[index, 4], String.Format("{0}x{1}", MeasurementUnits.FormatDistance(i.length, true, false), MeasurementUnits.FormatDistance(i.height, true, false)), true, setBackcolor, _currentRegularFontSize);
                setBackcolor = !setBackcolor;
            }
        }

        /// <summary>
        /// Same layout and steps as AddGlass, for the Panels list under the PANNELLI title, placed
        /// after the glass rows.
        /// </summary>
        private void AddPanels()
        {
            int index = Rows.Count - 1;
            if (_jobItemInfo.Panels.Count() > 0)
            {
                this.Rows.Insert(index);
                this.Rows[index].Height = 3.5;
                this.Cells[index, 0].SpanCols = 5;
                this.Cells[index, 0].Style.Borders.Bottom = Utility.RepStyle.GridLineSepSectionStyle;
                index++;

                this.Rows.Insert(index);
                this.Rows[index].Height = 3.5;
                this.Cells[index, 0].SpanCols = 5;
                Utility.RepStyle.SetBoldCellStyle(this.Cells[index, 0], Translator.GetValue("PANNELLI", "").ToUpper(), false, _currentRegularFontSize);
                index++;

                this.Rows.Insert(index);
                this.Rows[index].Height = 3.5;
                Utility.RepStyle.SetBoldCellStyle(this.Cells[index, 2], Translator.GetValue("FORMA", ""), true, _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[index, 1], Translator.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[index, 0], Translator.GetValue("CODICE_3", ""), true, _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[index, 3], Translator.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(this.Cells[index, 4], Translator.GetValue("MISURE_LXH", ""), true, _currentRegularFontSize);
            }

            bool setBackcolor = true;
            foreach (var i in _jobItemInfo.Panels)
            {
                index++;
                this.Rows.Insert(index);

                if (i.ous == 1)
                {
                    Utility.RepStyle.SetCellStyle(this.Cells[index, 2], Translator.GetValue("N_RETTANGOLARE", ""), true, setBackcolor, _currentRegularFontSize);
                }
                else
                {
                    Utility.RepStyle.SetCellStyle(this.Cells[index, 2], Translator.GetValue("RETTANGOLARE", ""), true, setBackcolor, _currentRegularFontSize);
                }
                Utility.RepStyle.SetCellStyle(this.Cells[index, 1], i.Description, true, setBackcolor, _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(this.Cells[index, 0], i.code, true, setBackcolor, _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(this.Cells[index, 3], i.quantity.ToString(), true, setBackcolor, _currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(this.Cells[index, 4], String.Format("{0}x{1}", MeasurementUnits.FormatDistance(i.length, true, false), MeasurementUnits.FormatDistance(i.height, true, false)), true, setBackcolor, _currentRegularFontSize);
                setBackcolor = !setBackcolor;
            }
        }

        #endregion Private Methods

        #region Private Fields

        /// <summary>
        /// Column count of the outer table, also used as the span of the rows that cross the full
        /// width.
        /// </summary>
        private const int TOT_COLS = 12;
        private DataSources.JobItemInfo _jobItemInfo;
        /// <summary>
        /// Font size for every cell on the page, read once in the constructor from the
        /// manufacturing list settings.
        /// </summary>
        private int _currentRegularFontSize;
        /// <summary>
        /// Row of the first profile class header, or 0 while none has been added.
        /// </summary>
        private int _indexFirstProfAdded;
        /// <summary>
        /// Row of the last fitting cell written, or 0 before the first fitting.
        /// </summary>
        private int _currentFitInd;

        #endregion Private Fields
    }
}
