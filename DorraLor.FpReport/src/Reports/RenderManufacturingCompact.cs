/*
 * Builds a compact manufacturing sheet as one table in a C1PrintDocument. Profiles grouped by
 * class, then glass and panels, fill columns 0-4, while fittings grouped by category fill columns
 * 7-11 on the same rows. The constructor runs the base layout, adds a header row and a divider
 * row, and sets column widths. It then calls AddProfSection, which calls AddGlass and AddPanels,
 * and finally AddFittings. Left-block methods insert rows just above the table's last row, which
 * therefore stays at the bottom, and AddFittings walks down from the row stored in
 * _indexFirstProfAdded, reusing rows and inserting more only when it runs past them.
 */
using C1.C1Preview;
using DorraLor.FpReport.DataSources;
using System;
using System.Collections.Generic;
using System.Linq;
using DorraLor.FpReport.Utilities;
using FppTranslator;
using FppUtilities;
using static FppUtilities.FppUtility;
using DorraLor.Core.FPPro;
using System.Drawing;
using DorraLor.FpReport.Wpf.CC;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// AddFittings, AddGlass and AddPanels override the base versions. Of these, only AddFittings
    /// uses its managedList argument, sorting it instead of FITList when one is passed.
    /// </summary>
    public class RenderManufacturingCompact : RenderManufacturing
    {
        /// <summary>
        /// Builds no rows or columns; only the other constructor adds the compact sections.
        /// </summary>
        public RenderManufacturingCompact()
        {
        }
        /// <summary>
        /// Order matters here. The base constructor builds the initial table, and the insert at
        /// index 0 moves every base row down by one. The profile section must run before
        /// AddFittings, because the fittings start on the row it records.
        /// </summary>
        public RenderManufacturingCompact(C1PrintDocument doc, JobItemInfo jobItemInfo, MainMenuExp mainMenuExp, bool mustUseAltSight)
            : base(doc, jobItemInfo, mainMenuExp, mustUseAltSight)
        {
            // Riga home
            Rows.Insert(0);
            //TABELLA INTESTAZIONE gestita come riga speciale con CELLE SPACCATE
            Cells[0, 0].SpanCols = 13;
            // The header is a single cell spanning all 13 columns, so the table needs at least 13
            // columns; index 12 is sized below.
            Cells[0, 0].RenderObject = TablePageHeader("", mustUseAltSight);
            // Row 3 is a 2-high spacer spanning all 13 columns; the border set on it below is
            // drawn along its top.
            Rows.Insert(3);
            Rows[3].Height = 2;
            Cells[3, 0].SpanCols = 13;
            // Row 1 was row 0 of the base layout before the insert at index 0, and it is made to
            // span the full width like the header.
            Cells[1, 0].SpanCols = 13;
            // These widths apply to whole columns. Later header rows set Cols[0] to 40, Cols[7] to
            // 20 and Cols[11] to 40, so the values here hold only until those sections are drawn.
            Cols[0].Width = 15;
            Cols[1].Width = 40;
            Cols[2].Width = 15;
            Cols[3].Width = 10;
            Cols[4].Width = 20;
            // Columns 5 and 6 are 1 wide and act as a gutter. The right border of column 5
            // separates the left block (columns 0-4) from the fittings in columns 7-11.
            Cols[5].Width = 1;
            Cols[6].Width = 1;
            Cols[10].Width = 36;
            Cols[11].Width = 12;
            Cols[12].Width = 20;
            // Linea di demarcazione fra part list e distinta materiali
            Cells[3, 0].Style.Borders.Top = RepStyle.GridLineSepSectionStyle;
            // Linea di separazione part list/distinta materiali
            Cols[5].Style.Borders.Right = RepStyle.GridLineSepSectionStyle;
            // Column 0 and column 7 both hold item codes, in the left and right blocks, and get
            // the same left padding.
            Cols[7].CellStyle.Padding.Left = 1;
            Cols[0].CellStyle.Padding.Left = 1;
            // AddProfSection also draws glass and panels, so AddFittings runs last and can lay its
            // entries onto all rows created so far.
            AddProfSection();
            AddFittings();
        }
        /// <summary>
        /// Merges the items of LSTList and LSAList into one list of ProfileManLstview entries,
        /// summing total length and quantity for entries that FindProfByCodeAndDescr matches. It
        /// then prints them grouped by ClassType and appends the glass and panel sections. Any
        /// exception is logged and swallowed, leaving the rows already inserted in place.
        /// </summary>
        private void AddProfSection()
        {
            // classIndex remembers the class of the last header printed; isColor alternates the
            // background of successive rows.
            string classIndex = string.Empty;
            bool isColor = false;
            try
            {
                List<ProfileManLstview> orderList = new List<ProfileManLstview>();
                for (int i = 0; i < _jobItemInfo.LSTList.Count; i++)
                {
                    FPProItemData itm = _jobItemInfo.LSTList[i];
                    string code = "";
                    // When a treatment code is present, it is used as the printed code in place of
                    // itm.code.
                    if (string.IsNullOrEmpty(itm.TreatmentCode))
                    {
                        code = itm.code;
                    }
                    else code = itm.TreatmentCode;
                    // Measure starts as the length value read from Values at the index
                    // GetValuesIdx_Lunghezza returns for CuttingList, and Quantity starts as
                    // itm.multiply. The remaining constructor arguments are fixed defaults.
                    _currentProf =
                        new ProfileManLstview(itm.ElementTypeDescription, code,
                            itm.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingList)],
                            itm.multiply, itm.classe, 0.0, 0.0, "", 0, "");
                    // For i == 0 the list is empty, so the search is skipped; from then on
                    // orderList holds at least one entry.
                    if (i > 0)
                    {
                        int fpIndex = orderList.FindIndex(FindProfByCodeAndDescr);
                        if (fpIndex > (-1))
                        {
                            // Merging keeps Measure as a running total. For example, an existing
                            // entry with Measure 2000 (1000 x 2) plus a new item of 500 x 3 gives
                            // Measure 3500 and Quantity 5. The merged entry replaces the old one,
                            // so its description and class come from the latest item.
                            _currentProf.Measure = orderList[fpIndex].Measure +
                                                   (_currentProf.Measure * _currentProf.Quantity);
                            _currentProf.Quantity = orderList[fpIndex].Quantity + _currentProf.Quantity;
                            orderList[fpIndex] = _currentProf;
                        }
                        else
                        {
                            // A first-time entry stores measure times quantity, so every Measure
                            // in orderList holds the same kind of total as a merged one.
                            _currentProf.Measure = _currentProf.Measure * _currentProf.Quantity;
                            orderList.Add(_currentProf);
                        }
                    }
                    else
                    {
                        _currentProf.Measure = _currentProf.Measure * _currentProf.Quantity;
                        orderList.Add(_currentProf);
                    }
                }
                // LSAList items merge into the same orderList, so matching entries from both lists
                // share one row. They take Description, quantity, classType and the CuttingListArc
                // length index instead of the fields used above.
                for (int i = 0; i < _jobItemInfo.LSAList.Count; i++)
                {
                    FPProItemData itm = _jobItemInfo.LSAList[i];
                    string code = "";
                    if (string.IsNullOrEmpty(itm.TreatmentCode))
                    {
                        code = itm.code;
                    }
                    else code = itm.TreatmentCode;
                    _currentProf = new ProfileManLstview(itm.Description, code,
                        itm.Values[_mainMenuExp.GetValuesIdx_Lunghezza(MainMenuExp.ValuesIdxType.CuttingListArc)],
                        itm.quantity,
                        itm.classType, 0.0,
                        0.0, "", 0, "");
                    // The check is on orderList.Count rather than the loop index, since orderList
                    // may already hold entries from LSTList, or be empty if LSTList was empty.
                    if (orderList.Count > 0)
                    {
                        int fpIndex = orderList.FindIndex(FindProfByCodeAndDescr);
                        if (fpIndex > (-1))
                        {
                            _currentProf.Measure = orderList[fpIndex].Measure +
                                                   (_currentProf.Measure * _currentProf.Quantity);
                            _currentProf.Quantity = orderList[fpIndex].Quantity + _currentProf.Quantity;
                            orderList[fpIndex] = _currentProf;
                        }
                        else
                        {
                            _currentProf.Measure = _currentProf.Measure * _currentProf.Quantity;
                            orderList.Add(_currentProf);
                        }
                    }
                    else
                    {
                        _currentProf.Measure = _currentProf.Measure * _currentProf.Quantity;
                        orderList.Add(_currentProf);
                    }
                }
                // GroupBy yields groups in order of each key's first appearance and keeps source
                // order inside a group. Each class therefore prints as one block in the order it
                // first entered orderList.
                var grp =
                    orderList.GroupBy(
                        lst => new {lst.ClassType});
                foreach (var results in grp)
                {
                    int counter = 0;
                    foreach (ProfileManLstview prof in results)
                    {
                        // Every element of a group shares the same ClassType, so this fires on the
                        // first element of each group. It emits a class caption row and a column
                        // header row.
                        if (counter == 0 ||
                            classIndex != results.ElementAt(counter).ClassType)
                        {
                            // Riga per associazione tipologia del giuntano con il colore di sfondo
                            Rows.Insert(Rows.Count - 1);
                            // Rows are inserted just above the last row, so the new row sits at
                            // Rows.Count - 2.
                            Rows[Rows.Count - 2].Height = 3.5;
                            // _indexFirstProfAdded records the first class caption row;
                            // AddFittings begins placing fittings there, so the fittings line up
                            // with the top of the profile list.
                            if (_indexFirstProfAdded == 0)
                                _indexFirstProfAdded = Rows.Count - 2;
                            Cells[Rows.Count - 2, 0].SpanCols = 2;
                            Cells[Rows.Count - 2, 2].SpanCols = 3;
                            RepStyle.SetBoldCellStyle(Cells[Rows.Count - 2, 0],
                                $"{FppTranslatorMsg.GetValue("PROFILI", "")}-{FppTranslatorMsg.GetValue("CLASSE", "").ToUpper()}",
                                false, _currentRegularFontSize, 0.5);
                            // The caption cell gets a white 4-pixel top border.
                            Cells[Rows.Count - 2, 0].CellStyle.Borders.Top = new LineDef((Unit)"4pix", Color.White);
                            RepStyle.SetCellStyle(Cells[Rows.Count - 2, 2], results.ElementAt(counter).ClassType, false,
                                false, _currentRegularFontSize);
                            Rows.Insert(Rows.Count - 1);
                            Rows[Rows.Count - 2].Height = 3.5;
                            RepStyle.SetBoldCellStyle(Cells[Rows.Count - 2, 1],
                                FppTranslatorMsg.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize, 0.5);
                            Cells[Rows.Count - 2, 1].SpanCols = 2;
                            // Widening column 0 to 40 here overrides the constructor's 15 for the
                            // whole table, including rows already drawn.
                            Cols[0].Width = 40;
                            RepStyle.SetBoldCellStyle(Cells[Rows.Count - 2, 0],
                                FppTranslatorMsg.GetValue("CODICE_3", ""), true, _currentRegularFontSize, 0.5);
                            RepStyle.SetBoldCellStyle(Cells[Rows.Count - 2, 3],
                                FppTranslatorMsg.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize, 0.5);
                            RepStyle.SetBoldCellStyle(Cells[Rows.Count - 2, 4],
                                FppTranslatorMsg.GetValue("LUNGHEZZA_TOTALE_ABR", ""), true, _currentRegularFontSize, 0.5);
                            classIndex = results.ElementAt(counter).ClassType;
                            // isColor is set true here and flipped after each row, so the first
                            // profile under each header gets the background and later rows
                            // alternate.
                            isColor = true;
                        }
                        string descr = prof.Descr;
                        string code = prof.Code;
                        int quantity = prof.Quantity;
                        AddProf(descr, code, quantity.ToString(), prof.Measure, isColor);
                        counter++;
                        isColor = !isColor;
                    }
                }
                // Glass and panels are appended under the profiles. They run inside this try, so a
                // failure while building profiles also skips them.
                AddGlass();
                AddPanels();
            }
            catch (Exception ex)
            {
                LogUtils.WriteLogException("(RenderManufacturingCompact) AddProfSection - " + ex.Message);
            }
        }
        /// <summary>
        /// Lists fittings in the right block, sorted by category, Type, brand and code, using
        /// managedList when given and FITList otherwise. Each category gets a title row, but the
        /// column header row is printed only once, under the first category. Rows are reused from
        /// _indexFirstProfAdded downward through _currentFitInd, and a row is inserted above the
        /// last one only when the index passes the rows already present.
        /// </summary>
        protected override void AddFittings(List<FPProItemData> managedList = null)
        {
            string classIndex = string.Empty;
            bool table = false;
            bool cat = false;
            try
            {
                List<FPProItemData> sortedFITList = new List<FPProItemData>();
                if (managedList == null)
                    sortedFITList = _jobItemInfo.FITList.OrderBy(x => x.category).ThenBy(x => x.Type)
                        .ThenBy(x => x.brand).ThenBy(x => x.code).ToList();
                else
                    sortedFITList = managedList.OrderBy(x => x.category).ThenBy(x => x.Type)
                        .ThenBy(x => x.brand).ThenBy(x => x.code).ToList();
                foreach (FPProItemData fit in sortedFITList)
                {
                    // Spare parts with FMultiply 0 are skipped, every other type passes, and
                    // CheckIfClassIsPrintable then filters by class.
                    if (fit.Type != (int)FPProItemData.FittingsTypes.FittingORSparePart || fit.FMultiply != 0)
                    {
                        if (CheckIfClassIsPrintable(fit.classType))
                        {
                            // Because the list is sorted by category first, a title row is written
                            // whenever the category changes from the previous printed fitting.
                            if (string.IsNullOrEmpty(classIndex) || classIndex != fit.category)
                            {
                                // With no profile rows (_indexFirstProfAdded still 0), a fresh row
                                // is inserted for each title. Otherwise the first title goes on
                                // the first profile caption row, and later titles on the row after
                                // the last fitting.
                                if (_indexFirstProfAdded == 0)
                                {
                                    Rows.Insert(Rows.Count - 1);
                                    Rows[Rows.Count - 2].Height = 3.5;
                                    _currentFitInd = Rows.Count - 2;
                                }
                                else if (_currentFitInd == 0) _currentFitInd = _indexFirstProfAdded;
                                else _currentFitInd++;
                                // Rows.Count - 2 is the last row above the bottom row. An index
                                // past it means the fittings have run beyond the existing rows,
                                // and since _currentFitInd grows by one at a time, a single insert
                                // keeps it valid.
                                if (_currentFitInd > (Rows.Count - 2))
                                {
                                    Rows.Insert(Rows.Count - 1);
                                    Rows[_currentFitInd].Height = 3.5;
                                }
                                Cells[_currentFitInd, 7].SpanCols = 5;
                                RepStyle.SetBoldCellStyle(Cells[_currentFitInd, 7], fit.category,
                                    false, _currentRegularFontSize, 0.5);
                                // cat makes the column header row appear only after the first
                                // category title.
                                if (!cat)
                                {
                                    _currentFitInd++;
                                    if (_currentFitInd > (Rows.Count - 2))
                                    {
                                        Rows.Insert(Rows.Count - 1);
                                        Rows[_currentFitInd].Height = 3.5;
                                    }
                                    Cells[_currentFitInd, 8].SpanCols = 3;
                                    RepStyle.SetBoldCellStyle(Cells[_currentFitInd, 8], FppTranslatorMsg.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize, 0.5);
                                    Cols[7].Width = 20;
                                    RepStyle.SetBoldCellStyle(Cells[_currentFitInd, 7], FppTranslatorMsg.GetValue("CODICE_3", ""), true, _currentRegularFontSize, 0.5);
                                    Cols[11].Width = 40;
                                    RepStyle.SetBoldCellStyle(Cells[_currentFitInd, 11], FppTranslatorMsg.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize, 0.5);
                                    cat = true;
                                }
                                classIndex = fit.category;
                                // Resetting table to false makes the toggle below give true, so
                                // the first item of every category gets the background.
                                table = false;
                            }

                            _currentFitInd++;
                            table = !table;
                            if (_currentFitInd > (Rows.Count - 2))
                            {
                                Rows.Insert(Rows.Count - 1);
                                Rows[_currentFitInd].Height = 3.5;
                            }
                            RepStyle.SetCellStyle(Cells[_currentFitInd, 8], fit.Description, true, table, _currentRegularFontSize);
                            Cells[_currentFitInd, 8].SpanCols = 3;
                            // AGGIUNTA DEL COLORE al codice del prodotto
                            if (fit.NeedColor != 0)
                            {
                                string code = "";
                                // The code cell uses AltCode when it is not empty, else code. It
                                // is followed by the treatment name and, when non-empty, the
                                // treatment color and description, all joined with ' - '; for
                                // example code, name and color give 'code - name - color'.
                                if (fit.AltCode != "")
                                {
                                    code = fit.AltCode
                                            + " - " + fit.treatment.name;
                                    if (fit.treatment.color != "")
                                        code += " - " + fit.treatment.color;
                                    if (fit.treatment.description != "")
                                        code += " - " + fit.treatment.description;
                                }
                                else
                                {
                                    code = fit.code
                                             + " - " + fit.treatment.name;
                                    if (fit.treatment.color != "")
                                        code += " - " + fit.treatment.color;
                                    if (fit.treatment.description != "")
                                        code += " - " + fit.treatment.description;
                                }
                                // The longer combined text is drawn 2 smaller than the regular
                                // font size, without word wrap and vertically centered.
                                Cells[_currentFitInd, 7].Style.WordWrap = false;
                                RepStyle.SetCellStyle(Cells[_currentFitInd, 7], code, true, table,
                                    _currentRegularFontSize - 2);
                                Cells[_currentFitInd, 7].Style.TextAlignVert = AlignVertEnum.Center;
                            }
                            else
                                RepStyle.SetCellStyle(Cells[_currentFitInd, 7], fit.code, true, table,
                                    _currentRegularFontSize);
                            // Distinta taglio guarnizioni
                            if (fit.Type == (int)FPProItemData.FittingsTypes.Gasket && fit.length != -1)
                            {
                                // The gasket length is raised by the GasketsCorrection percentage,
                                // parsed with invariant culture so a dot is the decimal separator.
                                // For example, length 1000 with correction 5 gives 1000 + 1000 * 5
                                // / 100 = 1050. A length of -1 skips this branch and prints '-'.
                                var correctedGasketLength = (fit.length +
                                                          (fit.length * Convert.ToDouble(FPProIni.General.GasketsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) /
                                                          100);
                                var gasketLength = MeasurementUnits.FormatDistance(correctedGasketLength, false, true, -1, -1, false, false);
                                RepStyle.SetCellStyle(Cells[_currentFitInd, 11], gasketLength, true, table, _currentRegularFontSize);
                            }
                            else if (fit.Type == (int)FPProItemData.FittingsTypes.LinearFitting && fit.length != -1)
                            {
                                // Linear fittings use LinearFittingsCorrection the same way and
                                // print as FMultiply, 'x' and the corrected length; FMultiply 2
                                // with the same numbers prints '2x ' followed by the formatted
                                // 1050.
                                var correctedfittingsLength = (fit.length +
                                                          (fit.length * Convert.ToDouble(FPProIni.General.LinearFittingsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) /
                                                          100);
                                var fittingsLength = MeasurementUnits.FormatDistance(correctedfittingsLength, true, true, -1, -1, false, false);
                                RepStyle.SetCellStyle(Cells[_currentFitInd, 11], $"{fit.FMultiply}x {fittingsLength}", true, table, _currentRegularFontSize);
                            }
                            else if (fit.Type == (int)FPProItemData.FittingsTypes.SquareFitting && fit.length != -1 && fit.height != -1)
                            {
                                // Square fittings correct both length and height with
                                // LinearFittingsCorrection and print as FMultiply x (length x
                                // height) followed by the current distance unit. If either
                                // dimension is -1, the fitting falls through to '-'.
                                var correctedfittingsLength = (Convert.ToDouble(fit.length) +
                                                  (Convert.ToDouble(fit.length) * Convert.ToDouble(FPProIni.General.LinearFittingsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) /
                                                  100);
                                var correctedfittingsHeight = (Convert.ToDouble(fit.height) +
                                                          (Convert.ToDouble(fit.height) * Convert.ToDouble(FPProIni.General.LinearFittingsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) /
                                                          100);
                                string newLength = MeasurementUnits.FormatDistance(correctedfittingsLength, true, false, -1, -1, false, false);
                                string newHeight = MeasurementUnits.FormatDistance(correctedfittingsHeight, true, false, -1, -1, false, false);
                                RepStyle.SetCellStyle(Cells[_currentFitInd, 11],
                                    fit.FMultiply + "x (" + newLength + " x " + newHeight + ") " + MeasurementUnits.CurrentDistanceUnit(true), true, table, _currentRegularFontSize);
                            }
                            else if (fit.Type == (int)FPProItemData.FittingsTypes.FittingORSparePart
                                 && fit.FMultiply != 0)
                            {
                                // The piece count is FMultiply when quantity is zero or negative,
                                // else quantity * FMultiply. For example, quantity 3 with
                                // FMultiply 2 prints 6 followed by the upper-cased translated
                                // unit.
                                RepStyle.SetCellStyle(Cells[_currentFitInd, 11],
                                $"{(fit.quantity <= 0 ? fit.FMultiply : fit.quantity * fit.FMultiply)} {FppTranslatorMsg.GetValue("ID_UMPEZZO", "").ToUpper()}", true, table, _currentRegularFontSize);
                            }
                            else
                                RepStyle.SetCellStyle(Cells[_currentFitInd, 11],
                                    "-", true, table, _currentRegularFontSize);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so fittings written before the failure stay in
                // the table.
                LogUtils.WriteLogException("(RenderManufacturingCompact) AddFittings - " + ex.Message);
            }
        }
        /// <summary>
        /// Appends one profile row above the bottom row: code in column 0, description spanning
        /// columns 1-2, quantity in 3 and the formatted total length in 4. All cells share the same
        /// background flag.
        /// </summary>
        private void AddProf(string description, string code, string quantity, double length, bool setBackcolor)
        {
            Rows.Insert(Rows.Count - 1);
            Rows[Rows.Count - 2].Height = 3.5;
            RepStyle.SetCellStyle(Cells[Rows.Count - 2, 1], description, true, setBackcolor, _currentRegularFontSize);
            Cells[Rows.Count - 2, 1].SpanCols = 2;
            RepStyle.SetCellStyle(Cells[Rows.Count - 2, 0], code, true, setBackcolor, _currentRegularFontSize);
            RepStyle.SetCellStyle(Cells[Rows.Count - 2, 3], quantity, true, setBackcolor, _currentRegularFontSize);
            RepStyle.SetCellStyle(Cells[Rows.Count - 2, 4],
                MeasurementUnits.FormatDistance(length, true, false, -1, -1, false, false), true, setBackcolor, _currentRegularFontSize);
        }
        /// <summary>
        /// Ignores managedList and reads GLSList. currentRow starts at the bottom row's index, so
        /// each Rows.Insert at currentRow pushes that row down and keeps it last.
        /// </summary>
        protected override void AddGlass(List<FPProItemData> managedList = null)
        {
            int currentRow = Rows.Count - 1;
            // With an empty list, no separator, title or header rows are drawn, and the loop below
            // adds nothing.
            if (_jobItemInfo.GLSList.Count() > 0)
            {
                Rows.Insert(currentRow);
                Rows[currentRow].Height = 3.5;
                Cells[currentRow, 0].SpanCols = 5;
                Cells[currentRow, 0].Style.Borders.Bottom = RepStyle.GridLineSepSectionStyle;

                // After each insert currentRow is advanced, so the next insert lands just below
                // the row just written and still above the bottom row.
                currentRow++;

                Rows.Insert(currentRow);
                Rows[currentRow].Height = 3.5;
                Cells[currentRow, 0].SpanCols = 5;
                RepStyle.SetBoldCellStyle(Cells[currentRow, 0], FppTranslatorMsg.GetValue("VETRI", "").ToUpper(), false, _currentRegularFontSize, 0.5);

                currentRow++;

                Rows.Insert(currentRow);
                Rows[currentRow].Height = 3.5;
                Cols[0].Width = 40;
                RepStyle.SetBoldCellStyle(Cells[currentRow, 2], FppTranslatorMsg.GetValue("FORMA", ""), true, _currentRegularFontSize, 0.5);
                RepStyle.SetBoldCellStyle(Cells[currentRow, 1], FppTranslatorMsg.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize, 0.5);
                RepStyle.SetBoldCellStyle(Cells[currentRow, 0], FppTranslatorMsg.GetValue("CODICE_3", ""), true, _currentRegularFontSize, 0.5);
                RepStyle.SetBoldCellStyle(Cells[currentRow, 3], FppTranslatorMsg.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize, 0.5);
                RepStyle.SetBoldCellStyle(Cells[currentRow, 4], FppTranslatorMsg.GetValue("MISURE_LXH", ""), true, _currentRegularFontSize, 0.5);
            }
            // table starts true and flips per item, so the first glass row gets the background and
            // later rows alternate.
            bool table = true;
            foreach (FPProItemData item in _jobItemInfo.GLSList)
            {
                currentRow++;
                Rows.Insert(currentRow);
                // ous equal to 1 selects the N_RETTANGOLARE shape label; any other value selects
                // RETTANGOLARE.
                if (item.ous == 1)
                {
                    RepStyle.SetCellStyle(Cells[currentRow, 2],
                        FppTranslatorMsg.GetValue("N_RETTANGOLARE", ""), true, table, _currentRegularFontSize);
                }
                else
                {
                    RepStyle.SetCellStyle(Cells[currentRow, 2],
                        FppTranslatorMsg.GetValue("RETTANGOLARE", ""), true, table, _currentRegularFontSize);
                }
                RepStyle.SetCellStyle(Cells[currentRow, 1], item.Description, true, table, _currentRegularFontSize);
                RepStyle.SetCellStyle(Cells[currentRow, 0], item.code, true, table, _currentRegularFontSize);
                RepStyle.SetCellStyle(Cells[currentRow, 3], item.quantity.ToString(), true, table, _currentRegularFontSize);
                // Size prints as length, 'x', height, each formatted by FormatDistance.
                RepStyle.SetCellStyle(Cells[currentRow, 4], string.Format("{0}x{1}",
                    MeasurementUnits.FormatDistance(item.length, true, false, -1, -1, false, false),
                    MeasurementUnits.FormatDistance(item.height, true, false, -1, -1, false, false)), true, table, _currentRegularFontSize);
                table = !table;
            }
        }
        /// <summary>
        /// Uses the same layout as AddGlass, applied to PANList with the PANNELLI title, and also
        /// ignores managedList. Since it runs after AddGlass and starts from the bottom row, its
        /// rows follow the glass rows.
        /// </summary>
        protected override void AddPanels(List<FPProItemData> managedList = null)
        {
            int currentRow = Rows.Count - 1;
            if (_jobItemInfo.PANList.Count() > 0)
            {
                Rows.Insert(currentRow);
                Rows[currentRow].Height = 3.5;
                Cells[currentRow, 0].SpanCols = 5;
                Cells[currentRow, 0].Style.Borders.Bottom = RepStyle.GridLineSepSectionStyle;

                currentRow++;

                Rows.Insert(currentRow);
                Rows[currentRow].Height = 3.5;
                Cells[currentRow, 0].SpanCols = 5;
                RepStyle.SetBoldCellStyle(Cells[currentRow, 0], FppTranslatorMsg.GetValue("PANNELLI", "").ToUpper(), false, _currentRegularFontSize, 0.5);

                currentRow++;

                Rows.Insert(currentRow);
                Rows[currentRow].Height = 3.5;
                Cols[0].Width = 40;
                RepStyle.SetBoldCellStyle(Cells[currentRow, 2], FppTranslatorMsg.GetValue("FORMA", ""), true, _currentRegularFontSize, 0.5);
                RepStyle.SetBoldCellStyle(Cells[currentRow, 1], FppTranslatorMsg.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize, 0.5);
                RepStyle.SetBoldCellStyle(Cells[currentRow, 0], FppTranslatorMsg.GetValue("CODICE_3", ""), true, _currentRegularFontSize, 0.5);
                RepStyle.SetBoldCellStyle(Cells[currentRow, 3], FppTranslatorMsg.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize, 0.5);
                RepStyle.SetBoldCellStyle(Cells[currentRow, 4], FppTranslatorMsg.GetValue("MISURE_LXH", ""), true, _currentRegularFontSize, 0.5);
            }
            bool table = true;
            foreach (FPProItemData item in _jobItemInfo.PANList)
            {
                currentRow++;
                Rows.Insert(currentRow);
                if (item.ous == 1)
                {
                    RepStyle.SetCellStyle(Cells[currentRow, 2],
                        FppTranslatorMsg.GetValue("N_RETTANGOLARE", ""), true, table, _currentRegularFontSize);
                }
                else
                {
                    RepStyle.SetCellStyle(Cells[currentRow, 2],
                        FppTranslatorMsg.GetValue("RETTANGOLARE", ""), true, table, _currentRegularFontSize);
                }
                RepStyle.SetCellStyle(Cells[currentRow, 1], item.Description, true, table, _currentRegularFontSize);
                RepStyle.SetCellStyle(Cells[currentRow, 0], item.code, true, table, _currentRegularFontSize);
                RepStyle.SetCellStyle(Cells[currentRow, 3], item.quantity.ToString(), true, table, _currentRegularFontSize);
                RepStyle.SetCellStyle(Cells[currentRow, 4], string.Format("{0}x{1}",
                    MeasurementUnits.FormatDistance(item.length, true, false, -1, -1, false, false),
                    MeasurementUnits.FormatDistance(item.height, true, false, -1, -1, false, false)), true, table, _currentRegularFontSize);
                table = !table;
            }
        }
    }
}
