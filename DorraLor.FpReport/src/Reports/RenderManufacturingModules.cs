/*
 * Builds the manufacturing sheet for one module as a table. The constructor collects the piece,
 * subpiece and fitting elements of the filtered XML into tuple lists, sets up fixed top rows and
 * column widths, fills the profile, glass, panel and fitting sections, and finally puts the page
 * header into row 2. AddProfSectionMac lists matched profiles grouped by class and then calls
 * AddGlass and AddPanels; AddFittings runs after it and lays fitting groups out in two
 * side-by-side columns. Every section inserts its rows just before the current last row, so
 * sections stack in call order. Matching uses the classic_id in tuple Item4, or brand, series and
 * code for fittings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using C1.C1Preview;

using DorraLor.FpReport.Dal;
using DorraLor.Core.Common;
using DorraLor.Core.FPPro;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Wpf.CC;

using FppTranslator;
using FppFileManager;
using FppCoreLib;

namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Works on the inherited Rows, Cells and Cols as one table, and on inherited state such as
    /// PiecesLit, _jobItemInfo, ModuleList and listNodeCode. Each section method reads lists
    /// already loaded on _jobItemInfo and keeps only the entries that match the XML tuples
    /// collected by the constructor.
    /// </summary>
    public class RenderManufacturingModules : RenderManufacturing
    {

        /// <summary>
        /// Filled only by the constructor, from every fitting element, and read by AddFittings.
        /// Item1 keeps the whole element because gasket, linear and square fittings read their
        /// length, width or height from it when their rows are written.
        /// </summary>
        List<Tuple<XElement, string, string, string, string>> FittingLit = new List<Tuple<XElement, string, string, string, string>>(); // primo item=XElement, secondo item vuoto, terzo item brand, quarto item serie, quinto item codice

        /// <summary>
        /// Inizializzazione dell'oggetto per la stampa
        /// </summary>
        public RenderManufacturingModules()
            : base()
        {
            // Performs only base initialisation: no tuples, rows or sections are prepared, since
            // the section methods are private and called only from the other constructor.
            ;
        }

        /// <summary>
        /// Prepara l'oggetto di stampa inserendo tutti i parametri necessari.
        /// L'oggetto viene istanziato dal chiamante e poi la tabella viene riempita.
        /// </summary>
        public RenderManufacturingModules(C1.C1Preview.C1PrintDocument doc, JobItemInfo jobItemInfo, MainMenuExp mainMenuExp, XElement FilterElmetsToPrints, bool mustUseAltSight)
            : base(doc, jobItemInfo, mainMenuExp, mustUseAltSight)
        {
            // Allogia Piece Lit
            foreach (XElement piece in FilterElmetsToPrints.Descendants("piece"))
            {
                // Item2 (lockedSeries) and Item3 stay empty for every tuple built in this
                // constructor.
                string lockedSeries = "";

                // ElementAt(0) takes the first classic_id in document order under the piece. If
                // there is none, it throws ArgumentOutOfRangeException and the whole constructor
                // fails, so every piece must carry both classic_id and compressed_id.
                string classic_id = piece.Descendants("classic_id").ElementAt(0).Value.ToString();
                string compressed_id = piece.Descendants("compressed_id").ElementAt(0).Value.ToString();

                // Item4, the classic_id, is the key that AddProfSectionMac compares with profile
                // ids and that AddGlass and AddPanels compare with bar codes. Item6 is empty
                // because a top-level piece has no parent piece.
                Tuple<XElement, string, string, string, string, string> listOfItem =
                    new Tuple<XElement, string, string, string, string, string>(piece, lockedSeries, "", classic_id, compressed_id, "");

                this.PiecesLit.Add(listOfItem);
            }

            // Each subpiece adds two tuples, one for itself and one for its parent, so a parent
            // with three subpieces appears three more times in PiecesLit, besides any tuple from
            // the piece loop. The repeats do not multiply rows: AddProfSectionMac stops at the
            // first matching tuple, and AddGlass and AddPanels skip items already collected.
            foreach (XElement subPiece in FilterElmetsToPrints.Descendants("subpiece"))
            {
                string lockedSeries = "";

                string classic_id = subPiece.Descendants("classic_id").ElementAt(0).Value.ToString();
                string compressed_id = subPiece.Descendants("compressed_id").ElementAt(0).Value.ToString();
                // The parent's first classic_id in document order becomes Item6, which links the
                // subpiece to its piece.
                string piece_classic_id = subPiece.Parent.Descendants("classic_id").ElementAt(0).Value.ToString();

                Tuple<XElement, string, string, string, string, string> listOfItem =
                    new Tuple<XElement, string, string, string, string, string>(subPiece, lockedSeries, "", classic_id, compressed_id, piece_classic_id);

                this.PiecesLit.Add(listOfItem);

                lockedSeries = "";

                // The parent tuple takes its ids from the parent element, so its Item4 and Item6
                // hold the same value.
                classic_id = subPiece.Parent.Descendants("classic_id").ElementAt(0).Value.ToString();
                compressed_id = subPiece.Parent.Descendants("compressed_id").ElementAt(0).Value.ToString();
                piece_classic_id = subPiece.Parent.Descendants("classic_id").ElementAt(0).Value.ToString();

                Tuple<XElement, string, string, string, string, string> listOfParentItem =
                    new Tuple<XElement, string, string, string, string, string>(subPiece.Parent, lockedSeries, "", classic_id, compressed_id, piece_classic_id);

                this.PiecesLit.Add(listOfParentItem);
            }

            // Allogia Fitting Lit
            foreach (XElement fitting in FilterElmetsToPrints.Descendants("fitting"))
            {
                // Each fitting must contain brand, series and code; a missing one throws
                // ArgumentOutOfRangeException. AddFittings compares the three texts with exact
                // string equality, so case and spacing must agree with the FITList entries.
                string brand = fitting.Descendants("brand").ElementAt(0).Value.ToString();
                string series = fitting.Descendants("series").ElementAt(0).Value.ToString();
                string code = fitting.Descendants("code").ElementAt(0).Value.ToString();

                Tuple<XElement, string, string, string, string> listOfItem = new Tuple<XElement, string, string, string, string>(fitting, "", brand, series, code);
                this.FittingLit.Add(listOfItem);
            }

            this.lstCellsPgHeaderRowIndex.Add(0);

            //
            // carica le dimensioni delle righe per le pagine di stampa
            //
            if (RendererCutList.CurrentRepPageNumber == 0)
                defaultTempHeight = Template.Default(doc).BodyHeightFirstPage;
            else
                defaultTempHeight = Template.Default(doc).BodyHeightDefaultPage;

            // Inserts a 5-high row at index 0 and shifts existing rows down. Rows 1 to 3 are then
            // addressed by fixed indices, and row 2 receives the page header at the end of the
            // constructor.
            this.Rows.Insert(0);
            this.Rows[0].Height = 5;

            var cell10 = this.Cells[2, 0];

            cell10.SpanCols = 13;

            // Row 3 is a new 2-high row. Its spanning cell gets the section separator line on top,
            // so the first section inserted below starts under that line.
            this.Rows.Insert(3);
            this.Rows[3].Height = 2;

            var cell40 = this.Cells[3, 0];
            var cell20 = this.Cells[1, 0];

            cell40.SpanCols = 13;
            cell20.SpanCols = 13;

            // Sets widths for columns 0 to 10. Most sections span all 13 columns with nested
            // tables of their own widths, while fitting groups use columns 0 to 4 and 7 to 11
            // through their 5-column spans.
            this.Cols[0].Width = 20;
            this.Cols[1].Width = 60;
            this.Cols[2].Width = 20;
            this.Cols[3].Width = 15;
            this.Cols[4].Width = 25;
            this.Cols[5].Width = 15;
            this.Cols[6].Width = 10;
            this.Cols[7].Width = 35;
            this.Cols[8].Width = 35;
            this.Cols[9].Width = 35;
            this.Cols[10].Width = 35;

            cell40.Style.Borders.Top = FppUtilities.FppUtility.RepStyle.GridLineSepSectionStyle;

            // These defaults come from the job item, and the group_h and opening elements below
            // can replace them. fp_multiply keeps the multiplier for the header, while quantity is
            // what the section rows print.
            double LengthPrint = _jobItemInfo.length;
            double HeightPrint = _jobItemInfo.height;
            int quantity = _jobItemInfo.quantity;
            int fp_multiply = _jobItemInfo.quantity;

            // Module values are read only when a group_h element is present anywhere in the
            // filtered XML.
            if (FilterElmetsToPrints.Descendants("group_h").Count() > 0)
            {
                // ModuleList starts from the fp_module text; op_type labels from the openings are
                // appended after it.
                if (FilterElmetsToPrints.Descendants("fp_module").Count() > 0)
                    ModuleList = FilterElmetsToPrints.Element("fp_module").Value.ToString();

                if (FilterElmetsToPrints.Descendants("fp_multiply").Count() > 0)
                {
                    // Convert.ToInt16 throws FormatException for non-numeric text and
                    // OverflowException outside -32768 to 32767. For a SINGLE split facade the
                    // rows print quantity 1 while the header still gets the parsed multiplier; for
                    // example, fp_multiply 4 gives 4 in the header and 1 in the rows.
                    fp_multiply = Convert.ToInt16(FilterElmetsToPrints.Descendants("fp_multiply").ElementAt(0).Value.ToString());
                    quantity = Convert.ToInt16(FilterElmetsToPrints.Descendants("fp_multiply").ElementAt(0).Value.ToString());

                    if (_currSplitFacType == SplitFacadeType.SINGLE)
                    {
                        quantity = 1;
                    }  
                }
            }

            // Inserisce l'intestazione dei profilati
            AddProfSectionMac(PiecesLit, quantity);

            // Inserisce l'intestazione degli accessori
            AddFittings(FittingLit, quantity);

            // Aggiorna lista apertura
            int indexOpen = 0;

            // Every opening element, including the root when it is one itself, adds a node code.
            // Its op_type labels are appended to ModuleList, each followed by " - ".
            if (FilterElmetsToPrints.DescendantsAndSelf("opening").Count() > 0)
            {
                foreach (XElement op in FilterElmetsToPrints.DescendantsAndSelf("opening"))
                {
                    string OpenDescr = string.Empty;

                    #region "Allogia openning"

                    // The three reads take op_type from the root (reached as the first opening
                    // child's parent), from the first opening child, and from the root directly.
                    // None of them uses op, so each iteration reads the same values and the
                    // Contains test keeps a label from being appended twice. Each read sits in its
                    // own try, so a missing element or attribute only skips that read.
                    try
                    {
                        OpenDescr = FilterElmetsToPrints.Element("opening").Parent.Attribute("op_type").Value.ToString();

                        if (!ModuleList.Contains(OpenDescr))
                            ModuleList = ModuleList + OpenDescr + " - ";
                    }
                    catch (Exception)
                    { }

                    try
                    {
                        OpenDescr = FilterElmetsToPrints.Element("opening").Attribute("op_type").Value.ToString();

                        if (!ModuleList.Contains(OpenDescr))
                            ModuleList = ModuleList + OpenDescr + " - ";
                    }
                    catch (Exception)
                    { }

                    try
                    {
                        OpenDescr = FilterElmetsToPrints.Attribute("op_type").Value.ToString();

                        if (!ModuleList.Contains(OpenDescr))
                            ModuleList = ModuleList + OpenDescr + " - ";
                    }
                    catch (Exception)
                    { }

                    // When opening_w exists, width and height come from opening_w and opening_h
                    // instead of the job item, so opening_h must then exist too. Invariant culture
                    // means a decimal point: "1200.5" reads as 1200.5 whatever the system locale.
                    if (FilterElmetsToPrints.Descendants("opening_w").Count() > 0)
                    {
                        LengthPrint = double.Parse(FilterElmetsToPrints.Descendants("opening_w").ElementAt(0).Value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        HeightPrint = double.Parse(FilterElmetsToPrints.Descendants("opening_h").ElementAt(0).Value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                    }

                    #endregion

                    #region "Allogia Etichette per Nodo Modulo/Finestra"

                    // Non allogia l'etichetta del modulo/finestra per l'evento onNodeAdded ma la considero direttamente dal nodo di apertura modulo
                    {
                        // Takes the first code at or under the opening. Convert.ToInt16 throws on
                        // non-numeric or out-of-range text, and that exception is not caught here.
                        if (op.DescendantsAndSelf("code").Count() > 0)
                            listNodeCode.Add(Convert.ToInt16(op.DescendantsAndSelf("code").ElementAt(0).Value));
                    }

                    indexOpen++;

                    #endregion
                }

                // Removes the trailing separator. For example, "A - B - " has 8 characters, and
                // Remove(5) leaves "A - B". Count() counts characters, so a list of 3 characters
                // or fewer is left unchanged.
                if (ModuleList.Count() > 3)
                {
                    int lenMod = ModuleList.Count();

                    ModuleList = ModuleList.Remove(lenMod - 3);
                }
            }

            // _currImageType is set to MODULE only for the TablePageHeader call and is restored
            // afterwards, so later rendering keeps the previous image type.
            ImageType backImageType = _currImageType;
            _currImageType = ImageType.MODULE;

            // The header receives, as an array, the node codes collected above together with any
            // codes already in listNodeCode.
            List<int> CodesToPrint = listNodeCode.ToList();

            int[] CodesToPrintArray = CodesToPrint.ToArray();

            // The header is built after all sections, so it uses the final ModuleList, sizes and
            // multiplier.
            this.Cells[2, 0].RenderObject = TablePageHeader(LengthPrint, HeightPrint, ModuleList, fp_multiply, CodesToPrintArray, mustUseAltSight);

            _currImageType = backImageType;
        }

        /// <summary>
        /// AddProfSectionMac
        /// </summary>
        /// <param name="PiecesLit"></param>
        /// <param name="Qta"></param>
        private void AddProfSectionMac(List<Tuple<XElement, string, string, string, string, string>> PiecesLit, int Qta)
        {
            string SerieLock = string.Empty;
            bool curCol = false;

            // Collects matched profiles from both LSTList and LSAList so that the class grouping
            // below merges them; nothing is written to the table until both loops finish.
            List<ProfileManLstview> listProfile = new List<ProfileManLstview>();

            // Profile items come from LSTList first and LSAList second, and within a class group
            // the rows keep this order.
            for (int i = 0; i < _jobItemInfo.LSTList.Count; i++)
            {
                FPProItemData prfItemData = _jobItemInfo.LSTList[i];

                // The left and right angles are taken from Values at the positions that
                // GetValuesIdx_AngoloSx and GetValuesIdx_AngoloDx choose for the machinings list
                // and the item's mirroring. They are then rounded to two decimals; for example,
                // 44.996 becomes 45.
                double MultiplySx = prfItemData.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.MachiningsList, prfItemData.ProfileMirroring)];
                double MultiplyDx = prfItemData.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.MachiningsList, prfItemData.ProfileMirroring)];


                MultiplySx = Math.Round(MultiplySx, 2);
                MultiplyDx = Math.Round(MultiplyDx, 2);

                // Only items whose id equals some tuple's Item4 (classic_id) are listed; items
                // with no matching piece or subpiece are left out.
                foreach (Tuple<XElement, string, string, string, string, string> fit in PiecesLit)
                {
                    if (fit.Item4 == prfItemData.id)
                    {
                        // The printed code is TreatmentCode when it is present, otherwise the
                        // plain code.
                        string temp_code = "";

                        // In presenza del codice di Tratamento lo utilizza altrimenti utilizza il codice del profilo
                        if (string.IsNullOrEmpty(prfItemData.TreatmentCode))
                        {
                            temp_code = prfItemData.code;
                        }
                        else
                        {
                            temp_code = prfItemData.TreatmentCode;
                        }

                        // _currentProf is a static field of RenderManufacturing, so after these
                        // loops it holds the last profile built by any instance. The same object
                        // is also added to listProfile.
                        RenderManufacturing._currentProf = new ProfileManLstview(prfItemData.ElementTypeDescription,
                                                                 temp_code,
                                                                 prfItemData.length,
                                                                 prfItemData.multiply,
                                                                 prfItemData.classe,
                                                             MultiplySx,
                                                             MultiplyDx,
                                                                 prfItemData.id,
                                                                 prfItemData.item,prfItemData.barCode);

                        listProfile.Add(RenderManufacturing._currentProf);

                        // Series and treatments are registered on _jobItemInfo only for matched
                        // items, and treatment names are passed trimmed.
                        _jobItemInfo.AddProfileSerie(prfItemData.series);

                        // Aggiungi la Finitura della Parte esterna ai componenti della ferramenta
                        if (!string.IsNullOrEmpty(prfItemData.externalTreatment.name.Trim()))
                        {
                            _jobItemInfo.AddProfileTreatment(prfItemData.externalTreatment.name.Trim());
                        }

                        // Nessuna finitura specificata per la parte interna 
                        if (string.IsNullOrEmpty(prfItemData.internalTreatment.name.Trim()))
                        {
                            // Both branches end the tuple loop; this one only skips the internal
                            // treatment when its name is empty or whitespace.
                            break;
                        }

                        // Aggiungi la Finitura della Parte interna ai componenti della ferramenta
                        _jobItemInfo.AddProfileTreatment(prfItemData.internalTreatment.name.Trim());

                        // Stops at the first matching tuple, so each profile item yields one row
                        // even when PiecesLit repeats its id.
                        break;
                    }
                }
            }

            // Uses the same matching, angle rounding and registration as the LSTList loop.
            for (int i = 0; i < _jobItemInfo.LSAList.Count; i++)
            {
                FPProItemData prfItemData = _jobItemInfo.LSAList[i];

                double MultiplySx = prfItemData.Values[_mainMenuExp.GetValuesIdx_AngoloSx(MainMenuExp.ValuesIdxType.MachiningsList, prfItemData.ProfileMirroring)];
                double MultiplyDx = prfItemData.Values[_mainMenuExp.GetValuesIdx_AngoloDx(MainMenuExp.ValuesIdxType.MachiningsList, prfItemData.ProfileMirroring)];

                MultiplySx = Math.Round(MultiplySx, 2);
                MultiplyDx = Math.Round(MultiplyDx, 2);

                foreach (Tuple<XElement, string, string, string, string, string> fit in PiecesLit)
                {
                    if (fit.Item4 == prfItemData.id)
                    {
                        string temp_code = "";

                        // In presenza del codice di Tratamento lo utilizza altrimenti utilizza il codice del profilo
                        if (string.IsNullOrEmpty(prfItemData.TreatmentCode))
                        {
                            temp_code = prfItemData.code;
                        }
                        else
                        {
                            temp_code = prfItemData.TreatmentCode;
                        }

                        RenderManufacturing._currentProf = new ProfileManLstview(prfItemData.ElementTypeDescription,
                                                                 temp_code,
                                                                 prfItemData.length,
                                                                 prfItemData.multiply,
                                                                 prfItemData.classe,
                                                             MultiplySx,
                                                             MultiplyDx,
                                                                 prfItemData.id,
                                                                 prfItemData.item,prfItemData.barCode);

                        listProfile.Add(RenderManufacturing._currentProf);

                        _jobItemInfo.AddProfileSerie(prfItemData.series);

                        // Aggiungi la Finitura della Parte esterna ai componenti della ferramenta
                        if (!string.IsNullOrEmpty(prfItemData.externalTreatment.name.Trim()))
                        {
                            _jobItemInfo.AddProfileTreatment(prfItemData.externalTreatment.name.Trim());
                        }

                        // Nessuna finitura specificata per la parte interna 
                        if (string.IsNullOrEmpty(prfItemData.internalTreatment.name.Trim()))
                        {
                            break;
                        }

                        // Aggiungi la Finitura della Parte interna ai componenti della ferramenta
                        _jobItemInfo.AddProfileTreatment(prfItemData.internalTreatment.name.Trim());

                        break;
                    }
                }
            }

            // Groups by ClassType. GroupBy keeps groups in the order in which each class first
            // appears and keeps items in list order, so a class found in both lists collects rows
            // from both.
            var groupby = from lstprof in listProfile
                          group lstprof by new
                          {
                              lstprof.ClassType
                          }
                              into prof
                              select prof;

            foreach (var item in groupby)
            {
                // i_val counts rows within the class. A value of 0 triggers the class title and
                // the column header, and its parity sets the row shading.
                int i_val = 0;

                foreach (var classItem in item)
                {
                    if (i_val == 0)
                    {
                        // Inserting at Rows.Count - 1 puts the row before the last row, and after
                        // the insertion the new row sits at Rows.Count - 2. For example, with 10
                        // rows, inserting at 9 gives 11 rows and the new row is at index 9.
                        this.Rows.Insert(this.Rows.Count - 1);
                        this.Rows[this.Rows.Count - 2].Height = 3.5;

                        // Records the first class-title row only once; a non-zero value set by
                        // earlier rendering is kept.
                        if (_indexFirstProfAdded == 0)
                            _indexFirstProfAdded = this.Rows.Count - 2;

                        var cell1 = this.Cells[this.Rows.Count - 2, 0];

                        cell1.SpanCols = 13;

                        cell1.Style.Borders.Bottom = FppUtilities.FppUtility.RepStyle.GridLineSepSectionStyle;

                        // The title joins the translated PROFILI label and the upper-cased CLASSE
                        // label with the group's class value.
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(cell1, FppTranslatorMsg.GetValue("PROFILI", "") + "-" +
                                                                    FppTranslatorMsg.GetValue("CLASSE", "").ToUpper() + ":" + item.ElementAt(i_val).ClassType, false, _currentRegularFontSize, 0.5);

                        cell1.CellStyle.Borders.Top = new LineDef("4pix", Color.White);

                        this.Rows.Insert(this.Rows.Count - 1);
                        this.Rows[this.Rows.Count - 2].Height = 3.5;

                        var cell11 = this.Cells[this.Rows.Count - 2, 0];

                        cell11.SpanCols = 13;

                        // The column headings are a one-row, 8-column nested table placed in a
                        // cell that spans 13 columns.
                        RenderTable objheader = new RenderTable(1, 8);
                        objheader.Rows[0].Height = 3.5;

                        objheader.Cols[0].Width = 15;
                        objheader.Cols[1].Width = 15;
                        objheader.Cols[2].Width = 5;
                        objheader.Cols[3].Width = 8f;
                        objheader.Cols[4].Width = 10;
                        objheader.Cols[5].Width = 4;
                        objheader.Cols[6].Width = 15;
                        objheader.Cols[7].Width = 10;

                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 0], FppTranslatorMsg.GetValue("CODICE_3", ""), true, _currentRegularFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 1], FppTranslatorMsg.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 2], FppTranslatorMsg.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 3], FppTranslatorMsg.GetValue("LUNGHEZZA_TOTALE_ABR", ""), true, _currentRegularFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 4], FppTranslatorMsg.GetValue("ANGOLO", ""), true, _currentRegularFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 5], FppTranslatorMsg.GetValue("ID_DIR", ""), true, _currentRegularFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 6], FppTranslatorMsg.GetValue("ID", ""), true, _currentRegularFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 7], FppTranslatorMsg.GetValue("NOTE", ""), true, _currentRegularFontSize, 0.5);

                        cell11.RenderObject = objheader;
                    }

                    // Even positions get true and odd positions get false, so the first row of
                    // each class always has the same shading.
                    curCol = (i_val % 2 == 0) ? true : false;

                    // Qta is printed as the quantity of every profile row, in place of the item's
                    // own multiply.
                    AddProfMacExtV(classItem.Descr, classItem.Code, Qta.ToString(), classItem.Measure, curCol, classItem.angleSx, classItem.angleDx, classItem.ID, classItem.Item, i_val, classItem.Barcode, 8);

                    i_val++;
                }
            }

            // The glass and panel sections follow all profile classes, and both print Qta in their
            // quantity column.
            AddGlass(PiecesLit, Qta);

            AddPanels(PiecesLit, Qta);
        }

        /// <summary>
        /// Lists the FITList fittings that match a FittingLit tuple on brand, series, and code or
        /// AltCode, and whose class CheckIfClassIsPrintable accepts. Groups are placed alternately
        /// in column 0 and column 7, each with a title row, a header row and one row per fitting.
        /// Any exception is logged and ends the section, and rows written so far stay in place.
        /// </summary>
        private void AddFittings(List<Tuple<XElement, string, string, string, string>> FittingLit, int Qta)
        {
            string currType = string.Empty;
            string currClassType = string.Empty;
            bool curCol = false;

            try
            {
                List<FPProItemData> TmpList = new List<FPProItemData>();

                // Because of this sort by class, type, brand and code, when several FITList
                // entries match the same tuple, the first one in this order is used below.
                TmpList = _jobItemInfo.FITList.OrderBy(x => x.classType).ThenBy(x => x.Type).ThenBy(x => x.brand).ThenBy(x => x.code).ToList();

                int i_val = 0;

                // This first pass only decides whether the ACCESSORI title is needed. i_val ends
                // as the number of printable matches, counting a tuple once for each entry it
                // matches.
                if (FittingLit.Count > 0)
                {
                    foreach (var Fit in FittingLit)
                    {
                        foreach (var item in TmpList)
                        {
                            if (Fit.Item3 == item.brand && Fit.Item4 == item.series)
                            {
                                if (Fit.Item5 == item.code || Fit.Item5 == item.AltCode)
                                {
                                    if (CheckIfClassIsPrintable(item.classType))
                                    {
                                        i_val++;
                                    }
                                }
                            }
                        }
                    }
                }

                // With no printable match, the section adds no rows at all.
                if (i_val > 0)
                {

                    this.Rows.Insert(this.Rows.Count - 1);
                    this.Rows[this.Rows.Count - 2].Height = 3.5;

                    var cell1 = this.Cells[this.Rows.Count - 2, 0];

                    cell1.SpanCols = 13;

                    cell1.Style.Borders.Bottom = FppUtilities.FppUtility.RepStyle.GridLineSepSectionStyle;
                    cell1.Style.Borders.Top = FppUtilities.FppUtility.RepStyle.GridLineSepSectionStyle;

                    FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(cell1, FppTranslatorMsg.GetValue("ACCESSORI", "") + "-" +
                                                                FppTranslatorMsg.GetValue("CLASSE", "").ToUpper(), false, _currentRegularFontSize, 0.5);

                    cell1.CellStyle.Borders.Top = new LineDef("4pix", Color.White);

                    // j is the starting column of the current group and flips before each group,
                    // so the first group uses column 0. l holds the row where the next group
                    // starts.
                    int j = 7;
                    int l = 0;

                    l = this.Rows.Count - 1;
                    int inTemp = 0;

                    // Tuples are visited in FittingLit order, which is XML document order, not the
                    // sorted order. A new group title is written when the type changes, or when
                    // the class changes for a matched fitting, so the same type can receive
                    // several titles.
                    foreach (var Fit in FittingLit)
                    {
                        // item starts as a fresh FPProItemData and is replaced by the first
                        // matching entry; setting inTemp to 1 marks that a match was found.
                        FPProItemData item = new FPProItemData();

                        foreach (var itemTmp in TmpList)
                        {
                            if (Fit.Item3 == itemTmp.brand && Fit.Item4 == itemTmp.series)
                            {
                                if (Fit.Item5 == itemTmp.code || Fit.Item5 == itemTmp.AltCode)
                                {
                                    inTemp = 1;
                                    item = itemTmp;

                                    break;
                                }
                            }
                        }

                        // Spare parts with a zero multiplier are skipped and get no row.
                        if (item.Type == (int)FPProItemData.FittingsTypes.FittingORSparePart && item.FMultiply == 0)
                        {
                            continue;
                        }

                        // Fittings in classes that CheckIfClassIsPrintable rejects are skipped,
                        // and they clear the match flag.
                        if (!CheckIfClassIsPrintable(item.classType))
                        {
                            inTemp = 0;
                            continue;
                        }

                        // && binds tighter than ||, so inTemp only qualifies the class-change
                        // test. A new group therefore starts on the first fitting, on any change
                        // of type, or on a change of class for a matched fitting.
                        if (string.IsNullOrEmpty(currType) ||
                            currType != item.Type.ToString() ||
                            currClassType != item.classType &&
                            inTemp == 1)
                        {
                            // Series and colour are registered once per group, from the fitting
                            // that opens it.
                            _jobItemInfo.AddFittingSerie(item.series);

                            // The colour note joins the treatment colour, description and name
                            // with " - " and keeps empty parts; for example, an empty colour,
                            // description D and name N give " - D - N".
                            string ColorForCustomNote = item.treatment.color + " - " + item.treatment.description + " - " + item.treatment.name;

                            // Aggiunge il colore alla lista dei colori dell'ordine
                            _jobItemInfo.AddFittingColor(ColorForCustomNote);

                            // Alternates groups between column 0 and column 7.
                            if (j == 0)
                                j = 7;
                            else
                                j = 0;

                            // The group starts at l, the row count minus one saved when the
                            // previous group began, and l is then reset. Starting with N rows:
                            // group A starts at N-1 in column 0 and fills rows N-1 to N+2. Group B
                            // starts at N-1 in column 7, reuses those rows and adds N+3. Group C
                            // starts at N+3 in column 0, just below A.
                            _currentFitInd = l;
                            l = this.Rows.Count - 1;

                            // A row is inserted only when the target index has reached the last
                            // row. A group beside a longer one therefore reuses existing rows and
                            // never writes into the last row.
                            if (_currentFitInd > this.Rows.Count - 2)
                            {
                                this.Rows.Insert(this.Rows.Count - 1);
                                this.Rows[_currentFitInd].Height = 3.5;
                            }

                            // Each group cell spans 5 columns from j, so groups occupy columns 0
                            // to 4 or 7 to 11.
                            this.Cells[_currentFitInd, j].SpanCols = 5;

                            // The title is the translated unit or type text for item.Type,
                            // followed by the upper-cased CLASSE label and the class when
                            // classType is not empty.
                            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(this.Cells[_currentFitInd, j],

                                FppTranslatorMsg.TranlastorFitUM(item.Type) + " " +
                                (item.classType != "" ? FppTranslatorMsg.GetValue("CLASSE", ":").ToUpper() : "") +
                                item.classType
                                , true, _currentRegularFontSize, 0.5);

                            _currentFitInd++;

                            if (_currentFitInd > this.Rows.Count - 2)
                            {
                                this.Rows.Insert(this.Rows.Count - 1);
                                this.Rows[_currentFitInd].Height = 3.5;
                            }

                            this.Cells[_currentFitInd, j].SpanCols = 5;

                            // This one-row, 4-column header has code, description, unit and
                            // quantity columns, and the detail rows below use the same widths.
                            RenderTable objheader = new RenderTable(1, 4);
                            objheader.Rows[0].Height = 3.5;

                            objheader.Cols[0].Width = 50;
                            objheader.Cols[1].Width = 60;
                            objheader.Cols[2].Width = 12;
                            objheader.Cols[3].Width = 40;

                            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 0], FppTranslatorMsg.GetValue("CODICE_3", ""), true, _currentRegularFontSize, 0.5);
                            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 1], FppTranslatorMsg.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize, 0.5);
                            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 2], FppTranslatorMsg.GetValue("UNITA_2", ""), true, _currentRegularFontSize, 0.5);
                            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 3], FppTranslatorMsg.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize, 0.5);

                            this.Cells[_currentFitInd, j].RenderObject = objheader;

                            // The type and class are remembered so that the next fitting opens a
                            // new group only on a change. Resetting curCol gives each group's
                            // first detail row the same shading.
                            currType = item.Type.ToString();
                            currClassType = item.classType;
                            curCol = false;
                        }

                        // A detail row is written only for a matched fitting; clearing inTemp
                        // means the next tuple must match again.
                        if (inTemp == 1)
                        {
                            inTemp = 0;
                            _currentFitInd++;


                            // curCol flips before use, so after the reset above the first detail
                            // row is printed with true.
                            curCol = curCol == true ? false : true;

                            if (_currentFitInd > this.Rows.Count - 2)
                            {
                                this.Rows.Insert(this.Rows.Count - 1);
                                this.Rows[_currentFitInd].Height = 3.5;
                            }

                            this.Cells[_currentFitInd, j].SpanCols = 5;

                            RenderTable objdetail = new RenderTable(1, 4);
                            objdetail.Rows[0].Height = 3.5;

                            objdetail.Cols[0].Width = 50;
                            objdetail.Cols[1].Width = 60;
                            objdetail.Cols[2].Width = 12;
                            objdetail.Cols[3].Width = 40;

                            string vist_code = "";

                            // When NeedColor is not 0, the code column shows AltCode, or code when
                            // AltCode is empty, then the treatment name, then colour and
                            // description when they are non-empty. For example, code X1, name N,
                            // an empty colour and description D give "X1 - N - D".
                            if (item.NeedColor != 0)
                            { 
                                if (item.AltCode != "")
		                        {
			                        vist_code = item.AltCode + " - " + item.treatment.name;

                                    if (item.treatment.color != "")
                                    {
                                        vist_code = vist_code + " - " + item.treatment.color;
                                    }

                                    if (item.treatment.description != "")
                                    {
                                        vist_code = vist_code + " - " + item.treatment.description;
                                    }
		                        }
		                        else
		                        {
			                        vist_code = item.code + " - " + item.treatment.name;

                                    if (item.treatment.color != "")
                                    {
                                        vist_code = vist_code + " - " + item.treatment.color;
                                    }

                                    if (item.treatment.description != "")
                                    {
                                        vist_code = vist_code + " - " + item.treatment.description;
                                    }   
		                        }

                                FppUtilities.FppUtility.RepStyle.SetCellStyle(objdetail.Cells[0, 0], vist_code, true, curCol, _currentRegularFontSize);
                            }
                            else
                            {
                                FppUtilities.FppUtility.RepStyle.SetCellStyle(objdetail.Cells[0, 0], item.code, true, curCol, _currentRegularFontSize);
                            }

                            FppUtilities.FppUtility.RepStyle.SetCellStyle(objdetail.Cells[0, 1], item.Description, true, curCol, _currentRegularFontSize);

                            // Gaskets show a corrected length in the unit returned by
                            // CurrentDistanceUnit(false), and the quantity cell holds only that
                            // length.
                            if (item.Type == (int)FPProItemData.FittingsTypes.Gasket)
                            {
                                double GasketLength = Convert.ToDouble(Fit.Item1.Element("length").Value.ToString(), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

                                string gasketPrintLen = FppUtilities.MeasurementUnits.FormatDistance(GasketLength + (GasketLength * Convert.ToDouble(DorraLor.Core.FPPro.FPProIni.General.GasketsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) / 100, false, false, -1, -1, false, false);

                                FppUtilities.FppUtility.RepStyle.SetCellStyle(objdetail.Cells[0, 2], FppUtilities.MeasurementUnits.CurrentDistanceUnit(false), true, curCol, _currentRegularFontSize);
                                FppUtilities.FppUtility.RepStyle.SetCellStyle(objdetail.Cells[0, 3], gasketPrintLen, true, curCol, _currentRegularFontSize);
                            }
                            else if (item.Type == (int)FPProItemData.FittingsTypes.LinearFitting)
                            {

                                // Linear fittings apply LinearFittingsCorrection in the same way
                                // and show FMultiply, then "x ", then the formatted length; for
                                // example, FMultiply 2 gives "2x " followed by the length.
                                double GasketLen = Convert.ToDouble(Fit.Item1.Element("length").Value.ToString(), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

                                string gasketPrintLen = FppUtilities.MeasurementUnits.FormatDistance(GasketLen + (GasketLen * Convert.ToDouble(DorraLor.Core.FPPro.FPProIni.General.LinearFittingsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) / 100, true, false, -1, -1, false, false);

                                FppUtilities.FppUtility.RepStyle.SetCellStyle(objdetail.Cells[0, 2], FppUtilities.MeasurementUnits.CurrentDistanceUnit(true), true, curCol, _currentRegularFontSize);
                                FppUtilities.FppUtility.RepStyle.SetCellStyle(objdetail.Cells[0, 3], item.FMultiply + "x " + gasketPrintLen, true, curCol, _currentRegularFontSize);
                            }
                            else if (item.Type == (int)FPProItemData.FittingsTypes.SquareFitting)
                            {
                                // Square fittings correct the width and the height separately with
                                // LinearFittingsCorrection, and then print the count and both
                                // sizes.
                                double GasketLen = Convert.ToDouble(Fit.Item1.Element("width").Value.ToString(), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                                double GasketLen_W = GasketLen + (GasketLen * Convert.ToDouble(DorraLor.Core.FPPro.FPProIni.General.LinearFittingsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) / 100;

                                string gasketPrintLen = FppUtilities.MeasurementUnits.FormatDistance(GasketLen_W, true, false, -1, -1, false, false);

                                double GasketLen_H = Convert.ToDouble(Fit.Item1.Element("height").Value.ToString(), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                                GasketLen_H = GasketLen_H + (GasketLen_H * Convert.ToDouble(DorraLor.Core.FPPro.FPProIni.General.LinearFittingsCorrection, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) / 100;
                                string gasketPrintLen2 = FppUtilities.MeasurementUnits.FormatDistance(GasketLen_H, true, false, -1, -1, false, false);

                                FppUtilities.FppUtility.RepStyle.SetCellStyle(objdetail.Cells[0, 2], FppUtilities.MeasurementUnits.CurrentDistanceUnit(true), true, curCol, _currentRegularFontSize);
                                // The count is FMultiply when quantity is 0 or less, otherwise
                                // quantity × FMultiply; for example, quantity 2 and FMultiply 3
                                // print "6x (" then the width, " x ", the height and ")".
                                FppUtilities.FppUtility.RepStyle.SetCellStyle(objdetail.Cells[0, 3], (item.quantity <= 0 ? item.FMultiply : item.quantity * item.FMultiply).ToString() + "x (" + gasketPrintLen + " x " + gasketPrintLen2 + ")", true, curCol, _currentRegularFontSize);
                            }
                            else if (item.Type == (int)FPProItemData.FittingsTypes.FittingORSparePart)
                            {
                                // Spare parts use the translated piece unit and the same count
                                // rule as square fittings.
                                FppUtilities.FppUtility.RepStyle.SetCellStyle(objdetail.Cells[0, 2], FppTranslatorMsg.GetValue("ID_UMPEZZO", "").ToUpper(), true, curCol, _currentRegularFontSize);
                                FppUtilities.FppUtility.RepStyle.SetCellStyle(objdetail.Cells[0, 3], (item.quantity <= 0 ? item.FMultiply : item.quantity * item.FMultiply).ToString(), true, curCol, _currentRegularFontSize);
                            }

                            // Fitting types other than the four handled above leave the unit and
                            // quantity cells empty.
                            this.Cells[_currentFitInd, j].RenderObject = objdetail;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors such as a missing length element or a non-numeric correction end the
                // whole section here; rows already inserted stay in the table.
                LogUtils.WriteLogException("(RenderManufacturingModules) AddFittings - " + ex.Message);
            }
        }

        /// <summary>
        /// Adds a VETRI section listing the GLSList items whose bar code equals some tuple's Item4.
        /// Each row shows code, description, Qta, sizes, shape, a reference read from the gplist
        /// file, and an id.
        /// </summary>
        private void AddGlass(List<Tuple<XElement, string, string, string, string, string>>  PiecesLit, int Qta)
        {
            // The file name pads the item number to three digits; for example, item 7 gives
            // gplist_007.txt in CurrentJob.FullDxfPath.
            string listfilepath = Path.Combine(CurrentJob.FullDxfPath, "gplist_" + string.Format("{0:D3}{1}", _jobItemInfo.item, ".txt"));

            string[] Sorter = { };

            // A missing file leaves Sorter empty, so no reference is written. Otherwise the text
            // is read with Encoding.Default and split on '|'.
            if (File.Exists(listfilepath))
                Sorter = System.IO.File.ReadAllText(listfilepath, System.Text.Encoding.Default).Split('|');

            // cur starts at the last row, so inserting at cur keeps the last row at the bottom.
            var cur = this.Rows.Count - 1;
            bool curCol = true;

            List<DorraLor.Core.FPPro.FPProItemData> items = new List<DorraLor.Core.FPPro.FPProItemData>();

            // Each glass item is compared with every tuple's Item4. The IndexOf check stops an
            // item already in items from being added again, so its series is registered once.
            foreach (FPProItemData itemX in _jobItemInfo.GLSList)
            {
                foreach (Tuple<XElement, string, string, string, string, string> fit in PiecesLit)
                {
                    var item = itemX;

                    if (items.IndexOf(item)==-1)
                    {
                        if (fit.Item4 == item.barCode)
                        {
                            items.Add(item);
                            _jobItemInfo.AddGlassSerie(itemX.series);
                        }
                    }
                }

            }

            // The title and header rows appear only when at least one glass item matched.
            if (items.Count() > 0)
            {
                this.Rows.Insert(cur);
                this.Rows[cur].Height = 3.5;

                var valCell1 = this.Cells[cur, 0];

                valCell1.SpanCols = 13;

                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(valCell1, FppTranslatorMsg.GetValue("VETRI", ""), false, _currentRegularFontSize, 0.5);

                valCell1.Style.Borders.Bottom = FppUtilities.FppUtility.RepStyle.GridLineSepSectionStyle;
                valCell1.Style.Borders.Top = FppUtilities.FppUtility.RepStyle.GridLineSepSectionStyle;

                cur++;

                this.Rows.Insert(cur);
                this.Rows[cur].Height = 3.5;

                var valCell11 = this.Cells[cur, 0];

                valCell11.SpanCols = 13;

                RenderTable objheader = new RenderTable(1, 8);
                objheader.Rows[0].Height = 3.5;
                objheader.Cols[0].Width = 15;
                objheader.Cols[1].Width = 15;
                objheader.Cols[2].Width = 5;
                objheader.Cols[3].Width = 10;
                objheader.Cols[4].Width = 5;
                objheader.Cols[5].Width = 4;
                objheader.Cols[6].Width = 15;
                objheader.Cols[7].Width = 11;

                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 0], FppTranslatorMsg.GetValue("CODICE_3", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 1], FppTranslatorMsg.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 2], FppTranslatorMsg.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 3], FppTranslatorMsg.GetValue("MISURE_LXH", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 4], FppTranslatorMsg.GetValue("FORMA", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 5], FppTranslatorMsg.GetValue("RIF", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 6], FppTranslatorMsg.GetValue("ID", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 7], FppTranslatorMsg.GetValue("NOTE", ""), true, _currentRegularFontSize, 0.5);

                valCell11.RenderObject = objheader;

            }

            // Shading alternates per row, starting from true for the first glass row.
            curCol = true;

            foreach (DorraLor.Core.FPPro.FPProItemData item in items)
            {
                // Each item row is inserted right after the previous one and stays above the last
                // row.
                cur++;
                this.Rows.Insert(cur);

                var valCell111 = this.Cells[cur, 0];

                valCell111.SpanCols = 13;

                RenderTable objProfile = new RenderTable(1, 8);
                objProfile.Rows[0].Height = 3.5;

                objProfile.Cols[0].Width = 15;
                objProfile.Cols[1].Width = 15;
                objProfile.Cols[2].Width = 5;
                objProfile.Cols[3].Width = 10;
                objProfile.Cols[4].Width = 5;
                objProfile.Cols[5].Width = 4;
                objProfile.Cols[6].Width = 15;
                objProfile.Cols[7].Width = 11;

                FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 0], item.code, true, curCol, _currentRegularFontSize);
                FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 1], item.Description, true, curCol, _currentRegularFontSize);

                // In the shape column, ous equal to 1 selects the N_RETTANGOLARE label and any
                // other value selects RETTANGOLARE.
                if (item.ous == 1)
                {
                    FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 4], FppTranslatorMsg.GetValue("N_RETTANGOLARE", ""), true, curCol, _currentRegularFontSize);
                }
                else
                {
                    FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 4], FppTranslatorMsg.GetValue("RETTANGOLARE", ""), true, curCol, _currentRegularFontSize);
                }

                FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 2], Qta.ToString(), true, curCol, _currentRegularFontSize);

                try
                {
                    // Looks for the first file entry that contains the item's key text; setting v
                    // to Sorter.Length ends the loop after a hit.
                    for (int v = 0; v < Sorter.Length; v++)
                    {
                        if (v < Sorter.Length)
                        {
                            string vtmp = item.code;

                            if (item.treatment.description != "")
                            {
                                // The key is the code, the treatment description in brackets when
                                // there is one, then length and height via ToString. For example,
                                // code G1, description D, 500 and 400 give "G1 (D) - 500 x 400".
                                vtmp = vtmp + " (" + item.treatment.description + ") - " + item.length.ToString() + " x " + item.height.ToString();
                            }
                            else
                            {
                                vtmp = vtmp + " - " + item.length.ToString() + " x " + item.height.ToString();
                            }
                            if (Sorter[v].IndexOf(vtmp) >= 0)
                            {
                                // The reference is the text from the second character up to the
                                // first ')'. For an entry "(R3) G1 - 500 x 400", IndexOf returns 3
                                // and Substring(1, 2) gives "R3".
                                int ni = Sorter[v].IndexOf(")");
                                FppUtilities.FppUtility.RepStyle.SetCellStyle(
                                    objProfile.Cells[0, 5],
                                    Sorter[v].Substring(1, ni - 1), true, curCol, _currentRegularFontSize);

                                v = Sorter.Length;
                            }
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // Substring throws ArgumentOutOfRangeException, a kind of ArgumentException,
                    // when ')' is missing or is the first character. This catch then writes a
                    // blank into column 4, the shape cell, and no reference is shown.
                    FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 4], " ", true, curCol, _currentRegularFontSize);
                }

                // The ID column prefers barCode and falls back to id when barCode is empty.
                // OnlyNumDigits must equal exactly "YES" for the value to pass through
                // ConvertOnlyDigitsId.
                if (string.IsNullOrEmpty(item.barCode))
                {
                    if (FPProIni.General.OnlyNumDigits == "YES")
                    {
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 6], FppUtilities.FppUtility.ConvertOnlyDigitsId(item.id), true, curCol, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 6], item.id, true, curCol, _currentRegularFontSize);
                    }
                }
                else
                {
                    if (FPProIni.General.OnlyNumDigits == "YES")
                    {
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 6], FppUtilities.FppUtility.ConvertOnlyDigitsId(item.barCode), true, curCol, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 6], item.barCode, true, curCol, _currentRegularFontSize);
                    }
                }

                // Sizes print as the formatted length, 'x', then the formatted height, with no
                // spaces.
                FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 3],
                    string.Format("{0}x{1}",
                    FppUtilities.MeasurementUnits.FormatDistance(item.length, true, false, -1, -1, false, false),
                    FppUtilities.MeasurementUnits.FormatDistance(item.height, true, false, -1, -1, false, false)),
                    true, curCol, _currentRegularFontSize);

                // The notes column holds a single space.
                FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 7], " ", true, curCol, _currentRegularFontSize);

                this.Cells[cur, 0].RenderObject = objProfile;

                curCol = curCol == true ? false : true;
            }
        }

        /// <summary>
        /// Follows AddGlass for PANList under the PANNELLI title and reads the same gplist file.
        /// Because it runs after AddGlass and recomputes cur from the row count, panel rows follow
        /// the glass rows.
        /// </summary>
        private void AddPanels(List<Tuple<XElement, string, string, string, string, string>>  PiecesLit, int Qta)
        {
            string listfilepath = Path.Combine(CurrentJob.FullDxfPath, "gplist_" + string.Format("{0:D3}{1}", _jobItemInfo.item, ".txt"));

            string[] Sorter = { };

            if (File.Exists(listfilepath))
                Sorter = System.IO.File.ReadAllText(listfilepath, System.Text.Encoding.Default).Split('|');

            var cur = this.Rows.Count - 1;
            bool curCol = true;

            List<DorraLor.Core.FPPro.FPProItemData> items = new List<DorraLor.Core.FPPro.FPProItemData>();

            // Panels match a tuple's Item4 against their bar code, and each collected panel
            // registers its series through AddPanelsSerie.
            foreach (FPProItemData itemX in _jobItemInfo.PANList)
            {
                foreach (Tuple<XElement, string, string, string, string, string> fit in PiecesLit)
                {
                    var item = itemX;

                    if (items.IndexOf(item) == -1)
                    {
                        if (fit.Item4 == item.barCode)
                        {
                            items.Add(item);
                            _jobItemInfo.AddPanelsSerie(item.series);
                        }
                    }
                }

            }

            // The title and header rows appear only when at least one panel matched.
            if (items.Count() > 0)
            {
                this.Rows.Insert(cur);
                this.Rows[cur].Height = 3.5;

                var valCell1 = this.Cells[cur, 0];

                valCell1.SpanCols = 13;

                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(valCell1, FppTranslatorMsg.GetValue("PANNELLI", ""), false, _currentRegularFontSize, 0.5);

                valCell1.Style.Borders.Bottom = FppUtilities.FppUtility.RepStyle.GridLineSepSectionStyle;
                valCell1.Style.Borders.Top = FppUtilities.FppUtility.RepStyle.GridLineSepSectionStyle;

                cur++;

                this.Rows.Insert(cur);
                this.Rows[cur].Height = 3.5;

                var valCell11 = this.Cells[cur, 0];

                valCell11.SpanCols = 13;

                RenderTable objheader = new RenderTable(1, 8);
                objheader.Rows[0].Height = 3.5;
                objheader.Cols[0].Width = 15;
                objheader.Cols[1].Width = 15;
                objheader.Cols[2].Width = 5;
                objheader.Cols[3].Width = 10;
                objheader.Cols[4].Width = 5;
                objheader.Cols[5].Width = 4;
                objheader.Cols[6].Width = 11;
                objheader.Cols[7].Width = 15;

                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 0], FppTranslatorMsg.GetValue("CODICE_3", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 1], FppTranslatorMsg.GetValue("DESCRIZIONE_6", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 2], FppTranslatorMsg.GetValue("Quantita_ABR", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 3], FppTranslatorMsg.GetValue("MISURE_LXH", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 4], FppTranslatorMsg.GetValue("FORMA", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 5], FppTranslatorMsg.GetValue("RIF", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 6], FppTranslatorMsg.GetValue("ID", ""), true, _currentRegularFontSize, 0.5);
                FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(objheader.Cells[0, 7], FppTranslatorMsg.GetValue("NOTE", ""), true, _currentRegularFontSize, 0.5);

                valCell11.RenderObject = objheader;

            }

            curCol = true;

            foreach (DorraLor.Core.FPPro.FPProItemData item in items)
            {
                cur++;
                this.Rows.Insert(cur);

                var valCell111 = this.Cells[cur, 0];

                valCell111.SpanCols = 13;

                RenderTable objProfile = new RenderTable(1, 8);
                objProfile.Rows[0].Height = 3.5;

                objProfile.Cols[0].Width = 15;
                objProfile.Cols[1].Width = 15;
                objProfile.Cols[2].Width = 5;
                objProfile.Cols[3].Width = 10;
                objProfile.Cols[4].Width = 5;
                objProfile.Cols[5].Width = 4;
                objProfile.Cols[6].Width = 15;
                objProfile.Cols[7].Width = 11;

                FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 0], item.code, true, curCol, _currentRegularFontSize);
                FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 1], item.Description, true, curCol, _currentRegularFontSize);

                // Uses the same shape rule as glass: ous equal to 1 selects N_RETTANGOLARE, any
                // other value RETTANGOLARE.
                if (item.ous == 1)
                {
                    FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 4], FppTranslatorMsg.GetValue("N_RETTANGOLARE", ""), true, curCol, _currentRegularFontSize);
                }
                else
                {
                    FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 4], FppTranslatorMsg.GetValue("RETTANGOLARE", ""), true, curCol, _currentRegularFontSize);
                }

                FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 2], Qta.ToString(), true, curCol, _currentRegularFontSize);

                try
                {
                    // Uses the same reference lookup as AddGlass: the first entry that contains
                    // the key, then the text between its first character and its first ')'.
                    for (int v = 0; v < Sorter.Length; v++)
                    {
                        if (v < Sorter.Length)
                        {
                            string vtmp = item.code;

                            if (item.treatment.description != "")
                            {
                                vtmp = vtmp + " (" + item.treatment.description + ") - " + item.length.ToString() + " x " + item.height.ToString();
                            }
                            else
                            {
                                vtmp = vtmp + " - " + item.length.ToString() + " x " + item.height.ToString();
                            }

                            if (Sorter[v].IndexOf(vtmp) >= 0)
                            {
                                int ni = Sorter[v].IndexOf(")");
                                FppUtilities.FppUtility.RepStyle.SetCellStyle(
                                    objProfile.Cells[0, 5],
                                    Sorter[v].Substring(1, ni - 1), true, curCol, _currentRegularFontSize);

                                v = Sorter.Length;
                            }
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // As in AddGlass, a Substring failure blanks the shape cell instead of writing
                    // a reference.
                    FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 4], " ", true, curCol, _currentRegularFontSize);
                }

                // Uses the same ID rule as glass: barCode first, id when barCode is empty, and the
                // digits-only form when OnlyNumDigits is "YES".
                if (string.IsNullOrEmpty(item.barCode))
                {
                    if (FPProIni.General.OnlyNumDigits == "YES")
                    {
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 6], FppUtilities.FppUtility.ConvertOnlyDigitsId(item.id), true, curCol, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 6], item.id, true, curCol, _currentRegularFontSize);
                    }
                }
                else
                {
                    if (FPProIni.General.OnlyNumDigits == "YES")
                    {
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 6], FppUtilities.FppUtility.ConvertOnlyDigitsId(item.barCode), true, curCol, _currentRegularFontSize);
                    }
                    else
                    {
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 6], item.barCode, true, curCol, _currentRegularFontSize);
                    }
                }

                FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 3],
                    string.Format("{0}x{1}",
                    FppUtilities.MeasurementUnits.FormatDistance(item.length, true, false, -1, -1, false, false),
                    FppUtilities.MeasurementUnits.FormatDistance(item.height, true, false, -1, -1, false, false)),
                    true, curCol, _currentRegularFontSize);

                FppUtilities.FppUtility.RepStyle.SetCellStyle(objProfile.Cells[0, 7], " ", true, curCol, _currentRegularFontSize);

                this.Cells[cur, 0].RenderObject = objProfile;

                curCol = curCol == true ? false : true;
            }
        }
    }
}
