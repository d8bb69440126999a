/*
 * Builds a report into a C1PrintDocument. The three-argument constructor reads one header record
 * and a list of item records from the XML file through JXXmlRead, then appends render objects to
 * doc.Body item by item. For each item, the DoVentoStaticCalc, DoMntStaticCalc and DoTrvStaticCalc
 * flags select up to three sections. Each section opens with the standard header and a title, then
 * a RenderTable of images, input values, derived values and DXF profile drawings. Derived numbers
 * come from invariant-culture parses of item fields. Fonts, headers and spacing helpers come from
 * RenderBasePageJX and FppUtilities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using C1.C1Preview;
using System.IO;
using DorraLor.FpReport.Utilities;
using FppFileManager;
namespace DorraLor.FpReport.Reports
{
	/// <summary>
	/// Derives from RenderBasePageJX, which supplies the font fields, SetJXFile, XMLPath, GetBitmap
	/// and the stampa and inserisci helpers used below. All rendering happens inside the
	/// three-argument constructor, so creating the object is what fills the document; there is no
	/// separate render call.
	/// </summary>
	class RenderJobJX:RenderBasePageJX
	{
		/// <summary>
		/// Appends nothing to any document; only the three-argument constructor produces content.
		/// </summary>
		public RenderJobJX ()
		{			
		}

        string _fileName = string.Empty;
        string _fileLang = string.Empty;

        /// <summary>
        /// Renders every item of the job's XML data into doc, appending to whatever the body
        /// already holds, so earlier content stays ahead of this report. fprpo is accepted but not
        /// read in this body. mainMenuExp must have a language selected, because the first
        /// statement reads it before the try block starts.
        /// </summary>
        public RenderJobJX(C1.C1Preview.C1PrintDocument doc, FpReportParamObject fprpo, Wpf.CC.MainMenuJX mainMenuExp)
		{
            // SelectedValue.ToString() needs a non-null selection. A failure here happens outside
            // the try, so it is not written to the log by the catch at the end.
            _fileLang = mainMenuExp.cmboxLanguageJX.SelectedValue.ToString();
            // The font comes from the shared cache using the report style's font name, the
            // inherited _printFontSize and a regular style. Two forms are kept: the font object
            // feeds the red "File not found" RenderText constructors, while _printFontName, copied
            // from OriginalFontName, feeds the styles set by name.
            _printFont = FppUtilities.FontCache.GetFontObject(FppUtilities.FppUtility.RepStyle.RepFontName, _printFontSize, System.Drawing.FontStyle.Regular);
            _printFontName = _printFont.OriginalFontName;
            // These five strings are out targets. valorizzaHeaderStandard refills them right
            // before every stampaHeaderStandard call, so each section's header gets freshly
            // computed text from the current item and SightInt, not leftovers from a previous
            // section or item.
            string sGeneralSerieMsg = string.Empty;
            string sGeneralDetailsMsg = string.Empty;
            string sGeneralCouleurMsg = string.Empty;
            string sGeneralSystemMsg = string.Empty;
            string sGeneralAllocationMsg = string.Empty;
            // Reset at the top of every item and set there when a later item exists; it gates the
            // stampaSaltoPagina call at the end of the item.
            bool bPresenteUnaPagina = false;
            // One reader instance serves both the XML parsing at the start and the header text
            // preparation in every section.
            JXXmlRead jxXmlRead = new JXXmlRead();
            FpHeaderJX rowFpHeaderJX = new FpHeaderJX();
            List<FPItemJX> rowsFpItemJX = new List<FPItemJX>();
            // Counts items already started. It is compared against the total count so that only
            // the final item is treated differently.
            int iCommessa = 0;
            try
            {
                // SetJXFile and XMLPath come from the base class. Only when SetJXFile returns true
                // are the header and the items read, both from the same path. The one header
                // therefore supplies figure, axes and DXF paths shared by every item in the loop.
                if (SetJXFile())
                {
                    rowFpHeaderJX = jxXmlRead.readFpHeaderJX(XMLPath);
                    rowsFpItemJX = jxXmlRead.readFpItemJX(XMLPath);
                }
                else
                {
                    // With no file the whole output is one title-styled RenderText: a newline
                    // followed by the translated CALCOLO_STATICO_NON_PRESENTE text. The
                    // constructor then returns from inside the try, so no items, headers or loop
                    // output are produced.
                    RenderText rtcsFalseMsg = new RenderText("\n" + FppTranslator.FppTranslatorMsg.GetValue("CALCOLO_STATICO_NON_PRESENTE", ""));
                    setTitleTextStyle(rtcsFalseMsg, _printFontName);
                    doc.Body.Children.Add(rtcsFalseMsg);
                    return;
                }

                // The DXF paths are reduced to bare file names. For example, a DxfJx ending in
                // JX100.dxf gives JX100. These names fill column 3 next to the profile drawings in
                // the Mnt and Trv tables. GetFileNameWithoutExtension returns null for a null path
                // and an empty string for an empty one.
                string sDxfJx = Path.GetFileNameWithoutExtension(rowFpHeaderJX.DxfJx);
                string sDxfTrv = Path.GetFileNameWithoutExtension(rowFpHeaderJX.DxfTrv);             

                // Count() on the list gives the item total. With an empty list the loop never runs
                // and nothing further is appended.
                int iFieldCount = rowsFpItemJX.Count();
                iCommessa = 0;                
                foreach (FPItemJX rowFpItemJX in rowsFpItemJX)
                {
                    bPresenteUnaPagina = false;
                    int iRow = 0;
                   
                    // True for every item except the last. With three items, iFieldCount - 1 is 2:
                    // iCommessa is 0 and then 1 for the first two items, both below 2, and 2 for
                    // the third. Only the first two items get the stampaSaltoPagina call after
                    // them.
                    if (iCommessa < (iFieldCount - 1))
                    {
                        bPresenteUnaPagina = true;
                    }
                    iCommessa++;
                    #region "stampa"
                    // stampaLineaVuota is called once at the start of every item, whichever
                    // sections follow.
                    stampaLineaVuota(doc);
                    // Vento section. It prints the header and a title, then a two-cell table
                    // holding the VentoFig1 image beside a parameter table, then the item's P
                    // value in large bold type. The fields shown are printed as stored; none of
                    // them is recomputed here.
                    if (rowFpItemJX.DoVentoStaticCalc)
                    {
                        // "_EMPTY_" is a placeholder turned into an empty string so the zone text
                        // below can drop the Comune and Provincia part. Calling Equals on the
                        // field requires it to be non-null; a null here throws and ends in the
                        // catch.
                        if (rowFpItemJX.VENTO_Provincia.Equals("_EMPTY_"))
                        {
                            rowFpItemJX.VENTO_Provincia = string.Empty;
                        }
                        if (rowFpItemJX.VENTO_Comune.Equals("_EMPTY_"))
                        {
                            rowFpItemJX.VENTO_Comune = string.Empty;
                        }
                        // Hyphens in the Comune value become spaces before it is printed or passed
                        // to the header preparation below.
                        rowFpItemJX.VENTO_Comune = rowFpItemJX.VENTO_Comune.Replace('-', ' ');
                        jxXmlRead.valorizzaHeaderStandard(rowFpItemJX, rowFpHeaderJX.SightInt, out sGeneralSerieMsg, out sGeneralDetailsMsg, out sGeneralCouleurMsg, out sGeneralSystemMsg, out sGeneralAllocationMsg);

                        // Every section calls stampaHeaderStandard with the same item, SightInt
                        // and freshly filled strings, so each section of an item carries the same
                        // kind of header block.
                        stampaHeaderStandard(doc, rowFpItemJX, rowFpHeaderJX.SightInt, sGeneralSerieMsg, sGeneralDetailsMsg, sGeneralCouleurMsg, sGeneralSystemMsg, sGeneralAllocationMsg);
                        stampaLineaVuota(doc);

                        RenderText rt311 = new RenderText();
                        setTitleTextStyle(rt311, _printFontName);
                        rt311.Text = FppTranslator.FppTranslatorMsg.GetValue("CALC_VENTO", "");
                        doc.Body.Children.Add(rt311);
                        stampaLineaVuota(doc);

                        // This image pattern recurs throughout the file. A RenderImage is loaded
                        // through GetBitmap only when the path is non-empty and the file exists,
                        // and a flag records the result. Otherwise a red "File not found" text
                        // followed by the path is placed where the image would go.
                        RenderImage riVento = new RenderImage();
                        bool bVe1 = false;
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.VentoFig1) && File.Exists(rowFpHeaderJX.VentoFig1))
                        {
                            riVento.Image = GetBitmap(rowFpHeaderJX.VentoFig1);
                            bVe1 = true;
                        }
                        // Label for the first row, built from three translated words in the
                        // pattern "A - B (C)". It is built regardless of whether the values it
                        // describes are empty.
                        string sZona = string.Format("{0} - {1} ({2})", FppTranslator.FppTranslatorMsg.GetValue("ZONA", ""), FppTranslator.FppTranslatorMsg.GetValue("COMUNE_2", ""), FppTranslator.FppTranslatorMsg.GetValue("PROVINCIA", ""));
                        string sZona1;
                        // When both Provincia and Comune are empty, only the zone value is
                        // printed. Otherwise the pattern is zone, " - ", Comune, then Provincia in
                        // parentheses with no space before them. For example, zone 3, Comune Alfa
                        // and Provincia AB give "3 - Alfa(AB)". If just one of the two is empty,
                        // the separators still appear.
                        if (string.IsNullOrEmpty(rowFpItemJX.VENTO_Provincia) && string.IsNullOrEmpty(rowFpItemJX.VENTO_Comune))
                        {
                            sZona1 = string.Format("{0}", rowFpItemJX.VENTO_Zona);
                        }
                        else
                        {
                            sZona1 = string.Format("{0} - {1}({2})", rowFpItemJX.VENTO_Zona, rowFpItemJX.VENTO_Comune, rowFpItemJX.VENTO_Provincia);
                        }

                        // Parameter table. Rows 0 to 7 hold translated label and bold value pairs,
                        // row 8 the formula, row 9 a spacer, and rows 10 to 13 the factors Qref,
                        // Ce, Cp and Cd. iRow ends at 14.
                        RenderTable rtTabVento = new RenderTable();
                        // A padding of 3.0 is set both on the cell style and on the table style so
                        // that text does not touch the left edge.
                        rtTabVento.CellStyle.Padding.Left = 3.0;
                        rtTabVento.Style.Padding.Left = 3.0;                                                                       

                        // Column 0 holds the translated label and column 1 the item's value in
                        // bold, both at _printFontSize. Each pair advances iRow by exactly one
                        // row.
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtTabVento.Cells[iRow, 0], sZona, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Left, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtTabVento.Cells[iRow, 1], sZona1, false, C1.C1Preview.AlignHorzEnum.Left, _printFontSize, 0.5);
                        iRow++;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtTabVento.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("DIST_MARE", ""), false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Left, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtTabVento.Cells[iRow, 1], rowFpItemJX.VENTO_DistMare, false, C1.C1Preview.AlignHorzEnum.Left, _printFontSize, 0.5);
                        iRow++;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtTabVento.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("ALTEZZA_SLM", ""), false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Left, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtTabVento.Cells[iRow, 1], rowFpItemJX.VENTO_AltSLM, false, C1.C1Preview.AlignHorzEnum.Left, _printFontSize, 0.5);
                        iRow++;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtTabVento.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("RUGOSITA", ""), false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Left, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtTabVento.Cells[iRow, 1], rowFpItemJX.VENTO_Rugosita, false, C1.C1Preview.AlignHorzEnum.Left, _printFontSize, 0.5);
                        iRow++;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtTabVento.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("CAT_ESP", ""), false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Left, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtTabVento.Cells[iRow, 1], rowFpItemJX.VENTO_CatEsp, false, C1.C1Preview.AlignHorzEnum.Left, _printFontSize, 0.5);
                        iRow++;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtTabVento.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("FORMA_EDIFICIO", ""), false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Left, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtTabVento.Cells[iRow, 1], rowFpItemJX.VENTO_CForma, false, C1.C1Preview.AlignHorzEnum.Left, _printFontSize, 0.5);
                        iRow++;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtTabVento.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("ALT_FUORI_TERRA", ""), false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Left, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtTabVento.Cells[iRow, 1], rowFpItemJX.VENTO_AltFuoriTerra, false, C1.C1Preview.AlignHorzEnum.Left, _printFontSize, 0.5);
                        iRow++;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtTabVento.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("COEFF_TOPOGRAFIA", ""), false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Left, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtTabVento.Cells[iRow, 1], rowFpItemJX.VENTO_CTopografia, false, C1.C1Preview.AlignHorzEnum.Left, _printFontSize, 0.5);
                        iRow++;

                        // The formula is a single RenderText spanning both columns. It is centred,
                        // bold, two sizes above the body font and has a dashed border. It is only
                        // a caption: the factor values listed under it come from the item and are
                        // not multiplied here.
                        RenderText rtFormula = new RenderText("P = Qref * Ce * Cp * Cd");                        
                        rtFormula.Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                        rtFormula.Style.TextAlignVert = C1.C1Preview.AlignVertEnum.Center;
                        rtFormula.Style.FontBold = true;
                        rtFormula.Style.FontName = _printFontName;
                        rtFormula.Style.FontSize = (float)(_printFontSize + 2);
                        rtFormula.Style.Borders.All = FppUtilities.FppUtility.RepStyle.GridLineDashedStyle;
                        rtTabVento.Cells[iRow, 0].SpanCols = 2;                     
                        rtTabVento.Cells[iRow, 0].RenderObject = rtFormula;
                        iRow++;
                        // Row 9 holds only a space. It separates the formula from the factor rows.
                        rtTabVento.Cells[iRow, 0].Text = " ";                    
                        iRow++;
                        // In each factor row the symbol sits right-aligned in column 0 with right
                        // padding 3.0, and the value is left-aligned in column 1 with left padding
                        // 3.0. Symbol and value therefore meet at the column boundary.
                        rtTabVento.Cells[iRow, 0].CellStyle.Padding.Right = 3.0;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtTabVento.Cells[iRow, 0], "QRef", false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        rtTabVento.Cells[iRow, 1].CellStyle.Padding.Left = 3.0;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtTabVento.Cells[iRow, 1], rowFpItemJX.VENTO_QRef, false, C1.C1Preview.AlignHorzEnum.Left, _printFontSize, 0.5);
                        iRow++;
                        rtTabVento.Cells[iRow, 0].CellStyle.Padding.Right = 3.0;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtTabVento.Cells[iRow, 0], "Ce", false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        rtTabVento.Cells[iRow, 1].CellStyle.Padding.Left = 3.0;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtTabVento.Cells[iRow, 1], rowFpItemJX.VENTO_Ce, false, C1.C1Preview.AlignHorzEnum.Left, _printFontSize, 0.5);
                        iRow++;
                        rtTabVento.Cells[iRow, 0].CellStyle.Padding.Right = 3.0;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtTabVento.Cells[iRow, 0], "Cp", false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        rtTabVento.Cells[iRow, 1].CellStyle.Padding.Left = 3.0;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtTabVento.Cells[iRow, 1], rowFpItemJX.VENTO_Cp, false, C1.C1Preview.AlignHorzEnum.Left, _printFontSize, 0.5);
                        iRow++;
                        rtTabVento.Cells[iRow, 0].CellStyle.Padding.Right = 3.0;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtTabVento.Cells[iRow, 0], "Cd", false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        rtTabVento.Cells[iRow, 1].CellStyle.Padding.Left = 3.0;
                        // Cd is taken from VENTO_CDinamico, not from a field named Cd.
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtTabVento.Cells[iRow, 1], rowFpItemJX.VENTO_CDinamico, false, C1.C1Preview.AlignHorzEnum.Left, _printFontSize, 0.5);
                        iRow++;

                        // Outer layout table. Cell (0,0) holds the VentoFig1 image or its red
                        // message, and cell (0,1) holds the whole parameter table as a nested
                        // render object.
                        RenderTable rtVento = new RenderTable();
                        if (bVe1)
                        {
                            rtVento.Cells[0, 0].RenderObject = riVento;
                        }
                        else
                        {
                            rtVento.Cells[0, 0].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.VentoFig1, _printFont, System.Drawing.Color.Red);
                        }
                        rtVento.Cells[0, 1].RenderObject = rtTabVento;
                        doc.Body.Children.Add(rtVento);
                        // stampaLineaVuota is called twice between the layout table and the result
                        // line.
                        stampaLineaVuota(doc);
                        stampaLineaVuota(doc);

                        // Result table for P (Kg/m²). Label and value are both bold at twice the
                        // body font size; the label is right-aligned and the value left-aligned,
                        // with padding 1.0 toward each other. VENTO_P is shown as stored.
                        RenderTable rtRisultatoVento = new RenderTable();
                        rtRisultatoVento.Cells[iRow, 0].CellStyle.Padding.Right = 1.0;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtRisultatoVento.Cells[iRow, 0], "P (Kg/m²) =", false, C1.C1Preview.AlignHorzEnum.Right, _printFontSize * 2, 0.5);
                        rtRisultatoVento.Cells[iRow, 1].CellStyle.Padding.Left = 1.0;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtRisultatoVento.Cells[iRow, 1], rowFpItemJX.VENTO_P, false, C1.C1Preview.AlignHorzEnum.Left, _printFontSize * 2, 0.5);
                        iRow++;
                        doc.Body.Children.Add(rtRisultatoVento);
                    }

                    // Mnt section. It builds one table with three images, input rows, the stored
                    // JX_JxValueCalc, the profile notice with the DXF drawing, and the bending
                    // check that computes Mmax and d from the item fields.
                    if (rowFpItemJX.DoMntStaticCalc)
                    {
                        // stampaSaltoPagina runs before this section only when a Vento section was
                        // printed for the same item.
                        if (rowFpItemJX.DoVentoStaticCalc)
                        {
                            RenderBasePageJX.stampaSaltoPagina(doc);
                        }
                        // Each section builds a new table, so the row index restarts at 0.
                        iRow = 0;
                        stampaLineaVuota(doc);
                        jxXmlRead.valorizzaHeaderStandard(rowFpItemJX, rowFpHeaderJX.SightInt, out sGeneralSerieMsg, out sGeneralDetailsMsg, out sGeneralCouleurMsg, out sGeneralSystemMsg, out sGeneralAllocationMsg);
                        stampaHeaderStandard(doc, rowFpItemJX, rowFpHeaderJX.SightInt, sGeneralSerieMsg, sGeneralDetailsMsg, sGeneralCouleurMsg, sGeneralSystemMsg, sGeneralAllocationMsg);
                        stampaLineaVuota(doc);

                        RenderText rt32 = new RenderText();
                        setTitleTextStyle(rt32, _printFontName);
                        rt32.Text = FppTranslator.FppTranslatorMsg.GetValue("STAMPA_CALCOLO_STATICO_MONTANTE", "");
                        doc.Body.Children.Add(rt32);
                        stampaLineaVuota(doc);

                        // Three images are loaded with the same existence check. Images 1 and 2
                        // share row 0, and image 3 may take the next row below image 2.
                        RenderImage riFigu1 = new RenderImage();
                        bool bFigu1 = false;
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.MomentoFig1) && File.Exists(rowFpHeaderJX.MomentoFig1))
                        {
                            riFigu1.Image = GetBitmap(rowFpHeaderJX.MomentoFig1);
                            bFigu1 = true;
                        }
                        RenderImage riFigu2 = new RenderImage();
                        bool bFigu2 = false;
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.MomentoFig2) && File.Exists(rowFpHeaderJX.MomentoFig2))
                        {
                            riFigu2.Image = GetBitmap(rowFpHeaderJX.MomentoFig2);
                            bFigu2 = true;
                        }
                        RenderImage riFigu3 = new RenderImage();
                        bool bFigu3 = false;
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.MomentoFig3) && File.Exists(rowFpHeaderJX.MomentoFig3))
                        {
                            riFigu3.Image = GetBitmap(rowFpHeaderJX.MomentoFig3);
                            bFigu3 = true;
                        }

                        // Column plan used by the data rows: columns 0 and 1, usually spanned
                        // together, hold labels; column 2 holds values; column 3 holds units or
                        // profile names; column 4 holds drawings that span several rows.
                        RenderTable rtFigu = new RenderTable();
                        rtFigu.Style.FontName = _printFontName;
                        if (bFigu1)
                        {
                            // Image 1 goes in column 1 of row 0, leaving column 0 of this row
                            // empty.
                            rtFigu.Cells[iRow, 1].RenderObject = riFigu1;
                        }
                        else
                        {
                            rtFigu.Cells[iRow, 1].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.MomentoFig1, _printFont, System.Drawing.Color.Red);
                        }
                        if (bFigu2)
                        {
                            rtFigu.Cells[iRow, 2].RenderObject = riFigu2;
                        }
                        else
                        {
                            rtFigu.Cells[iRow, 2].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.MomentoFig2, _printFont, System.Drawing.Color.Red);
                        }
                        // Image 2's cell spans columns 2 and 3 with padding 5 on every side.
                        rtFigu.Cells[iRow, 2].SpanCols = 2;
                        rtFigu.Cells[iRow, 2].CellStyle.Padding.All = 5;
                        
                        // Image 3 takes a row of its own only when its file exists. When it is
                        // missing, no extra row is used and the red message is added straight to
                        // doc.Body. It then appears above this table, which is appended only at
                        // the end of the section.
                        if (bFigu3)
                        {
                            iRow++;
                            rtFigu.Cells[iRow, 2].RenderObject = riFigu3;
                        }
                        else
                        {
                            doc.Body.Children.Add(new RenderText("File not found\n" + rowFpHeaderJX.MomentoFig3, _printFont, System.Drawing.Color.Red));
                        }
                        // Steps past the image rows. The input rows begin at row 1 without image
                        // 3, or at row 2 with it.
                        iRow++;

                        // The text shown beside the F label is JX_H divided by JX_F, rounded to
                        // two places. For example, H 300 and F 200 give "1.5". When JX_F parses to
                        // 0 the text is "0.00". A field that is not a number under the invariant
                        // culture throws FormatException into the catch below.
                        string sSuFjx;
                        if (Convert.ToDouble(rowFpItemJX.JX_F, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) != 0)
                        {
                            // ToString formats with the current culture, so Replace turns a
                            // decimal comma into a dot; for example, "1,5" becomes "1.5".
                            sSuFjx = Math.Round((Convert.ToDouble(rowFpItemJX.JX_H, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / Convert.ToDouble(rowFpItemJX.JX_F, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)), 2).ToString().Replace(',', '.');
                        }
                        else
                        {
                            sSuFjx = "0.00";
                        }

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        // Input row layout: translated label across columns 0 and 1, value
                        // right-aligned in column 2, unit text in column 3.
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("Q_PRESSIONE_DEL_VENTO", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.JX_Q, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "Kg/m²", false, false, _printFontSize);
                        // allineaValoreUmOnRndTable is called with column 2 after each
                        // value-and-unit row.
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("M_INTERASSE_MONTANTE", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.JX_M, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "cm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("H_DISTANZA_TRA_I_PIANI", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.JX_H, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "cm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("E_MODULO_DI_ELASTICIT", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.JX_E, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "Kg/cm²", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("F_FRECCIA_MASSIMA_AMMISSIBILE", ""), false, false, _printFontSize);
                        // The row labelled with F_FRECCIA_MASSIMA_AMMISSIBILE shows the ratio
                        // sSuFjx computed above, not the raw JX_F.
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], sSuFjx, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "cm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        // Highlighted row: the stored JX_JxValueCalc in bold, two sizes above the
                        // body font, with "cm4" as its unit. Unlike the input rows, it gets no
                        // allineaValoreUmOnRndTable call.
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("JX_MOMENTO_DI_INERZIA", ""), false, _printFontSize + 2, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.JX_JxValueCalc, false, _printFontSize + 2, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 3], "cm4", false, _printFontSize + 2, 0.5);                        
                        iRow++;

                        // iRow is passed by ref, so the following rows continue from whatever
                        // index the helper leaves.
                        inserisciRigaVuotaOnRndTable(rtFigu, ref iRow, 3);
            
                        // Column 4 of the next three rows becomes one merged cell for the profile
                        // drawing, centred both ways. Those rows are the profile notice, the Jx
                        // row and the Wx row.
                        rtFigu.Cells[iRow, 4].SpanRows = 3;
                        rtFigu.Cells[iRow, 4].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
                        rtFigu.Cells[iRow, 4].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;

                        // The profile is drawn onto the RenderGraphics canvas using DxfJx before
                        // the existence check. The canvas enters the table only when DxfJx names
                        // an existing file; otherwise the red message takes the merged cell.
                        FppUtilities.DxfDocument d = new FppUtilities.DxfDocument();
                        RenderGraphics dx = new RenderGraphics();
                        d.DrawDXFProfileDirectly(dx.Graphics, 0, 0, 4, 4, rowFpHeaderJX.DxfJx, true, false, false, 0, 1);

                        bool bDxfJXExists = false; 
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.DxfJx) && File.Exists(rowFpHeaderJX.DxfJx))
                        {
                            bDxfJXExists = true;
                        }
                        if (bDxfJXExists)
                        {
                            rtFigu.Cells[iRow, 4].RenderObject = dx;
                        }
                        else
                        {
                            rtFigu.Cells[iRow, 4].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.DxfJx, _printFont, System.Drawing.Color.Red);
                        }

                        // Profile notice: translated bold text across columns 0 to 2, and the DXF
                        // file name without extension in column 3.
                        rtFigu.Cells[iRow, 0].SpanCols = 3;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("IN_QUESTO_PROGETT_DEVE_ESSERE_UTILIZZ_IL", ""), false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], sDxfJx, false, false, _printFontSize);
                        iRow++;

                        // The item's stored JX_Jx goes in column 0, its translated description
                        // across columns 1 and 2, and the profile name again in column 3. The span
                        // is set on column 1 here rather than column 0.
                        rtFigu.Cells[iRow, 1].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 0], rowFpItemJX.JX_Jx, false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 1], FppTranslator.FppTranslatorMsg.GetValue("JX_CM4_VALORE_DEL_MONTANTE", ""), false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], sDxfJx, false, false, _printFontSize);
                        iRow++;

                        rtFigu.Cells[iRow, 1].SpanCols = 2;
                        // JX_Wx printed here is the same field later used as the divisor for d.
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 0], rowFpItemJX.JX_Wx, false, _printFontSize, 0.5); 
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 1], FppTranslator.FppTranslatorMsg.GetValue("WX_CM3_VALORE_DEL_MONTANTE", ""), false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], sDxfJx, false, false, _printFontSize);
                        iRow++;

                        inserisciRigaVuotaOnRndTable(rtFigu, ref iRow, 3);

                        // Full-width title across all five columns, centred and bold at twice the
                        // body font size.
                        rtFigu.Cells[iRow, 0].SpanCols = 5;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("VERIFICA_A_FLESSIONE", ""), false, C1.C1Preview.AlignHorzEnum.Center, _printFontSize * 2, 0.5);
                        iRow++;

                        inserisciRigaVuotaOnRndTable(rtFigu, ref iRow, 3);

                        // Formula caption in column 2 with a dashed border. The rows below list
                        // the inputs used to compute dSigmaMax.
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], "Mmax = Q x H²x M x SC / 8", true, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Center, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        rtFigu.Cells[iRow, 2].CellStyle.Borders.All = FppUtilities.FppUtility.RepStyle.GridLineDashedStyle;
                        iRow++;

                        // The AssiDXF image spans four rows in column 4: the Q, H and SC rows and
                        // the Mmax result row.
                        rtFigu.Cells[iRow, 4].SpanRows = 4;
                        rtFigu.Cells[iRow, 4].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
                        rtFigu.Cells[iRow, 4].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;

                        RenderImage rj = new RenderImage();
                        bool bImgJx = false;
                        // AssiDXF is loaded through GetBitmap like the other images, with the same
                        // empty-path and existence check.
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.AssiDXF) && File.Exists(rowFpHeaderJX.AssiDXF))
                        {
                            rj.Image = GetBitmap(rowFpHeaderJX.AssiDXF);
                            bImgJx = true;
                        }
                        if (bImgJx)
                        {
                            rtFigu.Cells[iRow, 4].RenderObject = rj;
                        }
                        else
                        {
                            rtFigu.Cells[iRow, 4].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.AssiDXF, _printFont, System.Drawing.Color.Red);
                        }

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("Q_PRESSIONE_DEL_VENTO", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.JX_Q, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "Kg/m²", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("H_DISTANZA_TRA_I_PIANI", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.JX_H, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "cm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        // The SC label joins the two translated coefficient names with "*",
                        // removing any "*" from the COEFFICIENTE_DI_SICUREZZA translation so no
                        // extra asterisk is printed. The value cell shows JX_ACoef * JX_SCoef as
                        // text only; the product is formed inside dSigmaMax.
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], string.Format("SC = {0} * {1}", FppTranslator.FppTranslatorMsg.GetValue("COEFFICIENTE_DI_AMPLIFICAZIONE", ""), FppTranslator.FppTranslatorMsg.GetValue("COEFFICIENTE_DI_SICUREZZA", "").Replace("*", "")), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], string.Format("{0} * {1}", rowFpItemJX.JX_ACoef, rowFpItemJX.JX_SCoef), false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        rtFigu.Cells[iRow, 2].CellStyle.Padding.Right = 1.0;
                        iRow++;

                        // Computes Mmax as Q/10000 × H² × M × SCoef × ACoef / 8, rounded to two
                        // places. Dividing by 10000 turns Q from Kg/m² into Kg/cm², so the cm
                        // lengths give Kgcm. Example: Q 100, H 300, M 100, SCoef 1.5, ACoef 1 give
                        // 0.01 × 90000 × 100 × 1.5 / 8 = 16875. A field that does not parse throws
                        // into the catch.
                        double dSigmaMax = Math.Round(((Convert.ToDouble(rowFpItemJX.JX_Q, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / 10000) * (Convert.ToDouble(rowFpItemJX.JX_H, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * Convert.ToDouble(rowFpItemJX.JX_H, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * Convert.ToDouble(rowFpItemJX.JX_M, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * Convert.ToDouble(rowFpItemJX.JX_SCoef, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * Convert.ToDouble(rowFpItemJX.JX_ACoef, System.Globalization.CultureInfo.InvariantCulture.NumberFormat))) / 8, 2);
                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("MMAX_MOMENTO_MASSIMO_DI_PROGETTO", ""), false, _printFontSize + 2, 0.5);                        
                        // The same rounded value appears here and again as the first input of the
                        // d formula below, with a decimal comma replaced by a dot.
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 2], dSigmaMax.ToString().Replace(',', '.'), false, _printFontSize + 2, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 3], "Kgcm", false, _printFontSize + 2, 0.5);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        inserisciRigaVuotaOnRndTable(rtFigu, ref iRow, 3);

                        // Second formula caption with a dashed border. The rows after it show
                        // Mmax, Wx and the resulting d.
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], "d = Mmax / Wx", true, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Center, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        rtFigu.Cells[iRow, 2].CellStyle.Borders.All = FppUtilities.FppUtility.RepStyle.GridLineDashedStyle;
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("MMAX_MOMENTO_MASSIMO_DI_PROGETTO", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], dSigmaMax.ToString().Replace(',', '.'), false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "Kgcm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        // JX_Wx is shown with the unit cm³; it is the divisor of the next row.
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("WX_MODULO_DI_RESISTENZA_DEL_PROFILO", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.JX_Wx, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                       
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "cm³", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        // Stress row. The translated label is in columns 0 and 1. Columns 3 and 4
                        // hold the translated KG_CM_DEVE_ESSERE text, a space, JX_Sigma and a
                        // closing parenthesis. Unlike the other rows, the alignment call comes
                        // before the value cell is filled.
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("D_TENSIONE_AMMISSIBILE", ""), false, _printFontSize + 2, 0.5);
                        rtFigu.Cells[iRow, 3].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 3], FppTranslator.FppTranslatorMsg.GetValue("KG_CM_DEVE_ESSERE", "") +" "+ rowFpItemJX.JX_Sigma + ")", false, _printFontSize + 2, 0.5);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        // d equals dSigmaMax / JX_Wx, rounded to two places. For example, 16875 /
                        // 10 gives 1687.5. When JX_Wx parses to 0, the cell shows "0.00" instead.
                        if (Convert.ToDouble(rowFpItemJX.JX_Wx, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) != 0)
                        {
                            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 2], Math.Round((dSigmaMax / Convert.ToDouble(rowFpItemJX.JX_Wx, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)), 2).ToString().Replace(',', '.'), false, C1.C1Preview.AlignHorzEnum.Right, _printFontSize + 2, 0.5);                            
                        }
                        else
                        {
                            FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 2], "0.00", false, C1.C1Preview.AlignHorzEnum.Right, _printFontSize + 2, 0.5);                            
                        }
                        iRow++;

                        // The table is appended only after every row is filled, so the whole Mnt
                        // block enters the body as one object.
                        doc.Body.Children.Add(rtFigu);
                    }
                    // Trv section, spread over two tables. The first uses the CaricoVerticale
                    // images with P, A, LUP and Wy. The second follows stampaSaltoPagina and uses
                    // the CaricoVento images with Q, H, L and Wx.
                    if (rowFpItemJX.DoTrvStaticCalc)
                    {
                        // stampaSaltoPagina runs first only if a Vento or Mnt section was printed
                        // for this item.
                        if (rowFpItemJX.DoVentoStaticCalc || rowFpItemJX.DoMntStaticCalc)
                        {
                            RenderBasePageJX.stampaSaltoPagina(doc);
                        }
                        iRow = 0;
                        stampaLineaVuota(doc);                                                
                        jxXmlRead.valorizzaHeaderStandard(rowFpItemJX, rowFpHeaderJX.SightInt, out sGeneralSerieMsg, out sGeneralDetailsMsg, out sGeneralCouleurMsg, out sGeneralSystemMsg, out sGeneralAllocationMsg);
                        stampaHeaderStandard(doc, rowFpItemJX, rowFpHeaderJX.SightInt, sGeneralSerieMsg, sGeneralDetailsMsg, sGeneralCouleurMsg, sGeneralSystemMsg, sGeneralAllocationMsg);
                        stampaLineaVuota(doc);                        

                        RenderText rt32 = new RenderText();
                        setTitleTextStyle(rt32, _printFontName);                        
                        rt32.Text = FppTranslator.FppTranslatorMsg.GetValue("STAMPA_CALCOLO_STATICO_TRAVERSO_CARICO", "");
                        doc.Body.Children.Add(rt32);
                        
                        // Images 1 and 2 share row 0. Image 3 is placed later, just above the
                        // second group of P, A, Wy and SC rows.
                        RenderImage riFigu1 = new RenderImage();
                        bool bFigu1 = false;
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.CaricoVerticaleFig1) && File.Exists(rowFpHeaderJX.CaricoVerticaleFig1))
                        {
                            riFigu1.Image = GetBitmap(rowFpHeaderJX.CaricoVerticaleFig1);
                            bFigu1 = true;
                        }
                        RenderImage riFigu2 = new RenderImage();
                        bool bFigu2 = false;
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.CaricoVerticaleFig2) && File.Exists(rowFpHeaderJX.CaricoVerticaleFig2))
                        {
                            riFigu2.Image = GetBitmap(rowFpHeaderJX.CaricoVerticaleFig2);
                            bFigu2 = true;
                        }
                        RenderImage riFigu3 = new RenderImage();
                        bool bFigu3 = false;
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.CaricoVerticaleFig3) && File.Exists(rowFpHeaderJX.CaricoVerticaleFig3))
                        {
                            riFigu3.Image = GetBitmap(rowFpHeaderJX.CaricoVerticaleFig3);
                            bFigu3 = true;
                        }

                        RenderTable rtFigu = new RenderTable();
                        rtFigu.Style.FontName = _printFontName;
                        // Row 0 holds image 1 across columns 0 and 1 with left padding 15, and
                        // image 2 across columns 3 and 4 with top padding 25. Column 2 stays
                        // empty.
                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        rtFigu.Cells[iRow, 0].CellStyle.Padding.Left = 15;
                        if (bFigu1)
                        {
                            rtFigu.Cells[iRow, 0].RenderObject = riFigu1;
                        }
                        else
                        {
                            rtFigu.Cells[iRow, 0].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.CaricoVerticaleFig1, _printFont, System.Drawing.Color.Red);
                        }

                        rtFigu.Cells[iRow, 3].SpanCols = 2;
                        rtFigu.Cells[iRow, 3].CellStyle.Padding.Top = 25;
                        if (bFigu2)
                        {
                            rtFigu.Cells[iRow, 3].RenderObject = riFigu2;
                        }
                        else
                        {
                            rtFigu.Cells[iRow, 3].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.CaricoVerticaleFig2, _printFont, System.Drawing.Color.Red);
                        }

                        iRow++;

                        
                        // The text beside the F label is TRV_LUP divided by TRV_FY, rounded to two
                        // places. For example, 240 / 200 gives "1.2". It is "0.00" when TRV_FY
                        // parses to 0.
                        string sSuFTrv;
                        if (Convert.ToDouble(rowFpItemJX.TRV_FY, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) != 0)
                        {
                            sSuFTrv = Math.Round((Convert.ToDouble(rowFpItemJX.TRV_LUP, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / Convert.ToDouble(rowFpItemJX.TRV_FY, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)), 2).ToString().Replace(',', '.');
                        }
                        else
                        {
                            sSuFTrv = "0.00";
                        }

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("P_PESO_DEL_VETRI_E_O_PANNELLO", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.TRV_P, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "Kg", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("A_DISTANZA_TASSELLI_SPESSORAMENTO", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.TRV_A, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "cm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("L_LARGHEZZA_TRAVERSO", ""), false, false, _printFontSize);
                        // The width row prints TRV_LUP here, while the second Trv table prints
                        // TRV_L under the same label.
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.TRV_LUP, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "cm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("E_MODULO_DI_ELASTICIT", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.TRV_E, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "Kg/cm²", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("F_FRECCIA_MASSIMA_AMMISSIBILE", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], sSuFTrv, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "cm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        // The stored TRV_JyValueCalc is the highlighted value of this part, in
                        // bold two sizes up with "cm4" as its unit.
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("JY_MOMENTO_DI_INERZIA", ""), false, _printFontSize + 2, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.TRV_JyValueCalc, false, _printFontSize + 2, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 3], "cm4", false, _printFontSize + 2, 0.5);                        
                        iRow++;

                        inserisciRigaVuotaOnRndTable(rtFigu, ref iRow, 3);

                        // Column 4 of the next three rows is merged for the DxfTrv drawing,
                        // centred both ways.
                        rtFigu.Cells[iRow, 4].SpanRows = 3;
                        rtFigu.Cells[iRow, 4].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
                        rtFigu.Cells[iRow, 4].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;

                        // Same draw-then-check order as in the Mnt profile, here using DxfTrv. The
                        // canvas is used only if that file exists.
                        FppUtilities.DxfDocument d = new FppUtilities.DxfDocument();
                        RenderGraphics dx = new RenderGraphics();
                        d.DrawDXFProfileDirectly(dx.Graphics, 0, 0, 4, 4, rowFpHeaderJX.DxfTrv, true, false, false, 0, 1);

                        bool bDxfTrvExists = false; 
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.DxfTrv) && File.Exists(rowFpHeaderJX.DxfTrv))
                        {
                            bDxfTrvExists = true;
                        }
                        if (bDxfTrvExists)
                        {
                            rtFigu.Cells[iRow, 4].RenderObject = dx;
                        }
                        else
                        {
                            rtFigu.Cells[iRow, 4].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.DxfTrv, _printFont, System.Drawing.Color.Red);
                        }

                        // Profile notice spanning columns 0 to 2, with the Trv file name without
                        // extension in column 3.
                        rtFigu.Cells[iRow, 0].SpanCols = 3;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("IN_QUESTO_PROGETT_DEVE_ESSERE_UTILIZZ_IL", ""), false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], sDxfTrv, false, false, _printFontSize);
                        iRow++;

                        rtFigu.Cells[iRow, 1].SpanCols = 2;
                        // The stored TRV_Jy and TRV_Wy are shown with translated descriptions and
                        // the profile name. TRV_Wy is also the divisor of sNTrv below.
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 0], rowFpItemJX.TRV_Jy, false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 1], FppTranslator.FppTranslatorMsg.GetValue("JY_CM4_VALORE_DEL_TRAVERSO", ""), false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], sDxfTrv, false, false, _printFontSize);
                        iRow++;

                        rtFigu.Cells[iRow, 1].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 0], rowFpItemJX.TRV_Wy, false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 1], FppTranslator.FppTranslatorMsg.GetValue("WY_CM3_VALORE_DEL_TRAVERSO", ""), false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], sDxfTrv, false, false, _printFontSize);
                        iRow++;

                        inserisciRigaVuotaOnRndTable(rtFigu, ref iRow, 3);

                        // Full-width bold title across all five columns at twice the body font
                        // size.
                        rtFigu.Cells[iRow, 0].SpanCols = 5;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("VERIFICA_A_FLESSIONE", ""), false, C1.C1Preview.AlignHorzEnum.Center, _printFontSize * 2, 0.5);
                        iRow++;

                        inserisciRigaVuotaOnRndTable(rtFigu, ref iRow, 3);

                        // Image 3 spans columns 0 and 1 in its own row. Unlike the Mnt section, a
                        // missing image 3 shows its red message inside this cell.
                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        if (bFigu3)
                        {
                            rtFigu.Cells[iRow, 0].RenderObject = riFigu3;
                        }
                        else
                        {
                            rtFigu.Cells[iRow, 0].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.CaricoVerticaleFig3, _printFont, System.Drawing.Color.Red);
                        }
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("P_PESO_DEL_VETRI_E_O_PANNELLO", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.TRV_P, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "Kg", false, false, _printFontSize);
                        // No iRow++ follows the P row before the AssiDXF cell. Its four-row span
                        // therefore starts on this row and covers the P, A, Wy and SC rows.
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);                        

                        rtFigu.Cells[iRow, 4].SpanRows = 4;
                        rtFigu.Cells[iRow, 4].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
                        rtFigu.Cells[iRow, 4].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;

                        RenderImage rj = new RenderImage();
                        bool bImgTrv = false;
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.AssiDXF) && File.Exists(rowFpHeaderJX.AssiDXF))
                        {
                            rj.Image = GetBitmap(rowFpHeaderJX.AssiDXF);
                            bImgTrv = true;
                        }
                        if (bImgTrv)
                        {
                            rtFigu.Cells[iRow, 4].RenderObject = rj;
                        }
                        else
                        {
                            rtFigu.Cells[iRow, 4].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.AssiDXF, _printFont, System.Drawing.Color.Red);
                        }

                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("A_DISTANZA_TASSELLI_SPESSORAMENTO", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.TRV_A, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "cm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("WY_MODULO_DI_RESISTENZA", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], rowFpItemJX.TRV_Wy, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 3], "cm³", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu, iRow, 2);
                        iRow++;

                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        // The label and value read "A / S" here, matching the division by
                        // TRV_SCoef in sNTrv; the second Trv table uses "*" instead.
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 0], string.Format("SC = {0} / {1}", FppTranslator.FppTranslatorMsg.GetValue("COEFFICIENTE_DI_AMPLIFICAZIONE",""), FppTranslator.FppTranslatorMsg.GetValue("COEFFICIENTE_DI_SICUREZZA", "").Replace("*", "")), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu.Cells[iRow, 2], string.Format("{0} / {1}", rowFpItemJX.TRV_ACoef, rowFpItemJX.TRV_SCoef), false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        rtFigu.Cells[iRow, 2].CellStyle.Padding.Right = 1.0;
                        iRow++;

                        // sNTrv is (TRV_P / 2) × TRV_A × TRV_ACoef / TRV_SCoef / TRV_Wy, rounded
                        // to two places. Example: P 80, A 10, ACoef 1, SCoef 1.5, Wy 4 give 40 ×
                        // 10 = 400, then 400 / 1.5 = 266.67, then / 4 = 66.67. When TRV_Wy parses
                        // to 0 the text stays "0.00".
                        string sNTrv = "0.00"; 
                        if (Convert.ToDouble(rowFpItemJX.TRV_Wy, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) != 0)
                        {                            
                            sNTrv = Math.Round(((Convert.ToDouble(rowFpItemJX.TRV_P, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / 2) * Convert.ToDouble(rowFpItemJX.TRV_A, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * Convert.ToDouble(rowFpItemJX.TRV_ACoef, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / Convert.ToDouble(rowFpItemJX.TRV_SCoef, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / Convert.ToDouble(rowFpItemJX.TRV_Wy, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)), 2).ToString().Replace(',', '.');
                        }
                        else
                        {
                            sNTrv = "0.00";
                        }
                        // Result row: the bold stress value goes in column 2. Columns 3 and 4
                        // carry the translated KG_CM_DEVE_ESSERE text, a space, TRV_Sigma and a
                        // closing parenthesis.
                        rtFigu.Cells[iRow, 0].SpanCols = 2;
                        rtFigu.Cells[iRow, 3].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("S_MAX_TENSIONE_NORMALE_MASSIMA", ""), false, _printFontSize + 2, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 2], sNTrv, false, _printFontSize + 2, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu.Cells[iRow, 3], FppTranslator.FppTranslatorMsg.GetValue("KG_CM_DEVE_ESSERE", "") +" "+ rowFpItemJX.TRV_Sigma + ")", false, _printFontSize + 2, 0.5);
                        doc.Body.Children.Add(rtFigu);

                        // stampaSaltoPagina is called unconditionally here, so the second Trv
                        // table is always preceded by it. A fresh header is prepared and printed,
                        // and iRow restarts for the new table.
                        RenderBasePageJX.stampaSaltoPagina(doc);
                        iRow = 0;
                        jxXmlRead.valorizzaHeaderStandard(rowFpItemJX, rowFpHeaderJX.SightInt, out sGeneralSerieMsg, out sGeneralDetailsMsg, out sGeneralCouleurMsg, out sGeneralSystemMsg, out sGeneralAllocationMsg);
                        stampaHeaderStandard(doc, rowFpItemJX, rowFpHeaderJX.SightInt, sGeneralSerieMsg, sGeneralDetailsMsg, sGeneralCouleurMsg, sGeneralSystemMsg, sGeneralAllocationMsg);
                        stampaLineaVuota(doc);

                        RenderText rt32361 = new RenderText();
                        setTitleTextStyle(rt32361, _printFontName);
                        rt32361.Text = FppTranslator.FppTranslatorMsg.GetValue("STAMPA_CALCOL_STATIC_TRAVER_CARICO_DEL", "");
                        doc.Body.Children.Add(rt32361);

                        // Images 21 and 22 share row 0 of the second table. Image 23 is placed
                        // further down, above the Q, H, L and Wx rows.
                        RenderImage riFigu21 = new RenderImage();
                        bool bFigu21 = false;
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.CaricoVentoFig1) && File.Exists(rowFpHeaderJX.CaricoVentoFig1))
                        {
                            riFigu21.Image = GetBitmap(rowFpHeaderJX.CaricoVentoFig1);
                            bFigu21 = true;
                        }
                        RenderImage riFigu22 = new RenderImage();
                        bool bFigu22 = false;
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.CaricoVentoFig2) && File.Exists(rowFpHeaderJX.CaricoVentoFig2))
                        {
                            riFigu22.Image = GetBitmap(rowFpHeaderJX.CaricoVentoFig2);
                            bFigu22 = true;
                        }
                        RenderImage riFigu23 = new RenderImage();
                        bool bFigu23 = false;
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.CaricoVentoFig3) && File.Exists(rowFpHeaderJX.CaricoVentoFig3))
                        {
                            riFigu23.Image = GetBitmap(rowFpHeaderJX.CaricoVentoFig3);
                            bFigu23 = true;
                        }

                        RenderTable rtFigu2 = new RenderTable();
                        rtFigu2.Style.FontName = _printFontName;
                        // Column 2 of row 0 spans two columns with top padding 3 before image 22
                        // is placed in it; image 21 goes in column 0.
                        rtFigu2.Cells[iRow, 2].SpanCols = 2;
                        rtFigu2.Cells[iRow, 2].CellStyle.Padding.Top = 3;
                        if (bFigu21)
                        {
                            rtFigu2.Cells[iRow, 0].RenderObject = riFigu21;
                        }
                        else
                        {
                            rtFigu2.Cells[iRow, 0].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.CaricoVentoFig1, _printFont, System.Drawing.Color.Red);
                        }
                        if (bFigu22)
                        {
                            rtFigu2.Cells[iRow, 2].RenderObject = riFigu22;
                        }
                        else
                        {
                            rtFigu2.Cells[iRow, 2].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.CaricoVentoFig2, _printFont, System.Drawing.Color.Red);
                        }
                        
                        iRow++;

                        // The text beside the F label is TRV_L divided by TRV_FX, rounded to two
                        // places. For example, 150 / 200 gives "0.75". It is "0.00" when TRV_FX
                        // parses to 0.
                        string sSuFTrv2;
                        if (Convert.ToDouble(rowFpItemJX.TRV_FX, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) != 0)
                        {
                            sSuFTrv2 = Math.Round((Convert.ToDouble(rowFpItemJX.TRV_L, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / Convert.ToDouble(rowFpItemJX.TRV_FX, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)), 2).ToString().Replace(',', '.');
                        }
                        else
                        {
                            sSuFTrv2 = "0.00";
                        }

                        rtFigu2.Cells[iRow, 0].SpanCols = 2;
                        // Input rows of the second table use the translated
                        // Q_PRESSIONE_DEL_VENTO_2 and H_ALTEZZA_CARICO labels with TRV_Q and
                        // TRV_H. The values are printed as stored.
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("Q_PRESSIONE_DEL_VENTO_2", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 2], rowFpItemJX.TRV_Q, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 3], "Kg/m²", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu2, iRow, 2);
                        iRow++;

                        rtFigu2.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("H_ALTEZZA_CARICO", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 2], rowFpItemJX.TRV_H, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 3], "cm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu2, iRow, 2);
                        iRow++;

                        rtFigu2.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("L_LARGHEZZA_TRAVERSO", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 2], rowFpItemJX.TRV_L, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 3], "cm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu2, iRow, 2);
                        iRow++;                        

                        rtFigu2.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("E_MODULO_DI_ELASTICIT", ""), false, false, _printFontSize);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 2], rowFpItemJX.TRV_E, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 3], "Kg/cm²", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu2, iRow, 2);
                        iRow++;

                        rtFigu2.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("F_FRECCIA_MASSIMA_AMMISSIBILE", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 2], sSuFTrv2, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 3], "cm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu2, iRow, 2);
                        iRow++;

                        rtFigu2.Cells[iRow, 0].SpanCols = 2;
                        // The stored TRV_JxValueCalc is highlighted in bold two sizes up, under
                        // the JX_MOMENTO_DI_INERZIA label shared with the Mnt section.
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu2.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("JX_MOMENTO_DI_INERZIA", ""), false, _printFontSize + 2, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu2.Cells[iRow, 2], rowFpItemJX.TRV_JxValueCalc, false, _printFontSize + 2, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu2.Cells[iRow, 3], "cm4", false, _printFontSize + 2, 0.5);
                        iRow++;

                        inserisciRigaVuotaOnRndTable(rtFigu2, ref iRow, 3);

                        rtFigu2.Cells[iRow, 4].SpanRows = 3;
                        rtFigu2.Cells[iRow, 4].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
                        rtFigu2.Cells[iRow, 4].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;

                        // A new RenderGraphics receives its own drawing of DxfTrv for this table,
                        // with origin arguments 5 and 5 instead of 0 and 0. It is placed only if
                        // the file exists.
                        RenderGraphics dxTrv2 = new RenderGraphics();
                        new FppUtilities.DxfDocument().DrawDXFProfileDirectly(dxTrv2.Graphics, 5, 5, 4, 4, rowFpHeaderJX.DxfTrv, true, false, false, 0, 1);

                        bool bDxfTrvExists2 = false;
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.DxfTrv) && File.Exists(rowFpHeaderJX.DxfTrv))
                        {
                            bDxfTrvExists2 = true;
                        }
                        if (bDxfTrvExists2)
                        {
                            rtFigu2.Cells[iRow, 4].RenderObject = dxTrv2;
                        }
                        else
                        {
                            rtFigu2.Cells[iRow, 4].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.DxfTrv, _printFont, System.Drawing.Color.Red);
                        }

                        rtFigu2.Cells[iRow, 0].SpanCols = 3;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu2.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("IN_QUESTO_PROGETT_DEVE_ESSERE_UTILIZZ_IL", ""), false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 3], sDxfTrv, false, false, _printFontSize);
                        iRow++;

                        rtFigu2.Cells[iRow, 1].SpanCols = 2;
                        // The stored TRV_Jx and TRV_Wx rows, each followed by the Trv profile name
                        // in column 3.
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu2.Cells[iRow, 0], rowFpItemJX.TRV_Jx, false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu2.Cells[iRow, 1], FppTranslator.FppTranslatorMsg.GetValue("JX_CM4_VALORE_DEL_TRAVERSO", ""), false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 3], sDxfTrv, false, false, _printFontSize);
                        iRow++;

                        rtFigu2.Cells[iRow, 1].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu2.Cells[iRow, 0], rowFpItemJX.TRV_Wx, false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu2.Cells[iRow, 1], FppTranslator.FppTranslatorMsg.GetValue("WX_CM3_VALORE_DEL_TRAVERSO", ""), false, _printFontSize, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 3], sDxfTrv, false, false, _printFontSize);
                        iRow++;

                        inserisciRigaVuotaOnRndTable(rtFigu2, ref iRow, 3);

                        rtFigu2.Cells[iRow, 0].SpanCols = 5;
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu2.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("VERIFICA_A_FLESSIONE", ""), false, C1.C1Preview.AlignHorzEnum.Center, _printFontSize * 2, 0.5);
                        iRow++;

                        // Image 23 spans columns 1 to 3 with left and right padding 30. If it is
                        // missing, the red message goes to doc.Body ahead of this table and the
                        // row stays empty.
                        rtFigu2.Cells[iRow, 1].SpanCols = 3;
                        rtFigu2.Cells[iRow, 1].CellStyle.Padding.Left = 30;
                        rtFigu2.Cells[iRow, 1].CellStyle.Padding.Right = 30;
                        if (bFigu23)
                        {
                            rtFigu2.Cells[iRow, 1].RenderObject = riFigu23;
                        }
                        else
                        {
                            doc.Body.Children.Add(new RenderText("File not found\n" + rowFpHeaderJX.CaricoVentoFig3, _printFont, System.Drawing.Color.Red));
                        }
                        iRow++;

                        // The AssiDXF image spans four rows from here, covering Q, H, L and Wx.
                        // The SC row and the result row follow after it.
                        rtFigu2.Cells[iRow, 4].SpanRows = 4;
                        rtFigu2.Cells[iRow, 4].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
                        rtFigu2.Cells[iRow, 4].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;

                        RenderImage rj2 = new RenderImage();
                        bool bImgTrvV = false;
                        if (!string.IsNullOrEmpty(rowFpHeaderJX.AssiDXF) && File.Exists(rowFpHeaderJX.AssiDXF))
                        {
                            rj2.Image = GetBitmap(rowFpHeaderJX.AssiDXF);
                            bImgTrvV = true;
                        }
                        if (bImgTrvV)
                        {
                            rtFigu2.Cells[iRow, 4].RenderObject = rj2;
                        }
                        else
                        {
                            rtFigu2.Cells[iRow, 4].RenderObject = new RenderText("File not found\n" + rowFpHeaderJX.AssiDXF, _printFont, System.Drawing.Color.Red);
                        }

                        rtFigu2.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("Q_PRESSIONE_DEL_VENTO_2", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 2], rowFpItemJX.TRV_Q, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 3], "Kg/m²", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu2, iRow, 2);
                        iRow++;

                        rtFigu2.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("H_ALTEZZA_CARICO", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 2], rowFpItemJX.TRV_H, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 3], "cm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu2, iRow, 2);
                        iRow++;

                        rtFigu2.Cells[iRow, 0].SpanCols = 2;
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("L_LARGHEZZA_TRAVERSO", ""), false, false, _printFontSize);
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 2], rowFpItemJX.TRV_L, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 3], "cm", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu2, iRow, 2);
                        iRow++;                        

                        rtFigu2.Cells[iRow, 0].SpanCols = 2;
                        // TRV_Wx, shown here with the unit cm³, is the divisor in both branches of
                        // sNTrv2.
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("WX_MODULO_DI_RESISTENZA_DEL_PROFILO", ""), false, false, _printFontSize);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 2], rowFpItemJX.TRV_Wx, false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 3], "cm³", false, false, _printFontSize);
                        allineaValoreUmOnRndTable(rtFigu2, iRow, 2);
                        iRow++;

                        rtFigu2.Cells[iRow, 0].SpanCols = 2;
                        // The label and value read "A * S", matching the product of TRV_ACoef and
                        // TRV_SCoef in sNTrv2.
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 0], string.Format("SC = {0} * {1}", FppTranslator.FppTranslatorMsg.GetValue("COEFFICIENTE_DI_AMPLIFICAZIONE", ""), FppTranslator.FppTranslatorMsg.GetValue("COEFFICIENTE_DI_SICUREZZA", "").Replace("*", "")), false, false, _printFontSize);
                        
                        FppUtilities.FppUtility.RepStyle.SetCellStyle(rtFigu2.Cells[iRow, 2], string.Format("{0} * {1}", rowFpItemJX.TRV_ACoef, rowFpItemJX.TRV_SCoef), false, false, _printFontSize, C1.C1Preview.AlignHorzEnum.Right, C1.C1Preview.AlignVertEnum.Top, 0.5);
                        rtFigu2.Cells[iRow, 2].CellStyle.Padding.Right = 1.0;
                        iRow++;

                        // Starts at "0.00" and stays so when TRV_Wy parses to 0. Otherwise
                        // TRV_TypeCalc selects one of two expressions, each rounded to two places
                        // with a decimal comma replaced by a dot.
                        string sNTrv2 = "0.00";
                        if (Convert.ToDouble(rowFpItemJX.TRV_Wy, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) != 0)
                        {
                            // TRV_TypeCalc is parsed without a format provider, so the current
                            // culture applies. A value of 0 selects 0.125 × Q/10000 × A × S × H ×
                            // 2 × L² / Wx. Example: Q 100, A 1, S 1.5, H 50, L 120, Wx 20 give
                            // 0.01 × 1.5 × 50 × 2 × 14400 / 8 / 20 = 135.
                            if (Convert.ToDouble(rowFpItemJX.TRV_TypeCalc) == 0)
                            {
                                sNTrv2 = Math.Round((0.125 * (Convert.ToDouble(rowFpItemJX.TRV_Q, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / 10000) * Convert.ToDouble(rowFpItemJX.TRV_ACoef, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * Convert.ToDouble(rowFpItemJX.TRV_SCoef, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * Convert.ToDouble(rowFpItemJX.TRV_H, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * 2 * Convert.ToDouble(rowFpItemJX.TRV_L, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * Convert.ToDouble(rowFpItemJX.TRV_L, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / Convert.ToDouble(rowFpItemJX.TRV_Wx, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)), 2).ToString().Replace(",", ".");
                            }
                            else
                            {                                
                                // Any other type uses 0.041666…, which equals 1/24, times Q/10000
                                // × A × S × H × (3L² − 4H²) × 2 / Wx. With the same numbers, 3 ×
                                // 14400 − 4 × 2500 = 33200, and 0.01 × 1.5 × 50 × 33200 × 2 / 24 /
                                // 20 = 103.75. When 4H² exceeds 3L² the result is negative.
                                sNTrv2 = Math.Round((0.041666666666666664 * (Convert.ToDouble(rowFpItemJX.TRV_Q, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / 10000) * Convert.ToDouble(rowFpItemJX.TRV_ACoef, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * Convert.ToDouble(rowFpItemJX.TRV_SCoef, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * Convert.ToDouble(rowFpItemJX.TRV_H, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * ((3 * Convert.ToDouble(rowFpItemJX.TRV_L, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * Convert.ToDouble(rowFpItemJX.TRV_L, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) - 4 * Convert.ToDouble(rowFpItemJX.TRV_H, System.Globalization.CultureInfo.InvariantCulture.NumberFormat) * Convert.ToDouble(rowFpItemJX.TRV_H, System.Globalization.CultureInfo.InvariantCulture.NumberFormat)) * 2 / Convert.ToDouble(rowFpItemJX.TRV_Wx, System.Globalization.CultureInfo.InvariantCulture.NumberFormat))), 2).ToString().Replace(",", ".");
                            }
                        }
                        else
                        {
                            sNTrv2 = "0.00";
                        }
                        rtFigu2.Cells[iRow, 0].SpanCols = 2;
                        rtFigu2.Cells[iRow, 3].SpanCols = 2;
                        // Result row of the second table: bold sNTrv2 in column 2. Columns 3 and 4
                        // carry the translated limit text, a space, TRV_Sigma and a closing
                        // parenthesis.
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu2.Cells[iRow, 0], FppTranslator.FppTranslatorMsg.GetValue("S_MAX_TENSIONE_NORMALE_MASSIMA",""), false, _printFontSize + 2, 0.5);                        
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu2.Cells[iRow, 2], sNTrv2, false, _printFontSize + 2, 0.5);
                        FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(rtFigu2.Cells[iRow, 3], FppTranslator.FppTranslatorMsg.GetValue("KG_CM_DEVE_ESSERE", "") +" "+ rowFpItemJX.TRV_Sigma + ")", false, _printFontSize + 2, 0.5);
                        // Appended last, after any red message that image 23 added to the body.
                        doc.Body.Children.Add(rtFigu2);
                    }
                    // bPresenteUnaPagina makes stampaSaltoPagina run after every item except the
                    // last, so nothing of that kind follows the final item.
                    if (bPresenteUnaPagina)
                    {
                        RenderBasePageJX.stampaSaltoPagina(doc);
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the try, such as a field that does not parse, a null field or
                // an error from the XML reader, is logged with a class and method tag. It is then
                // rethrown as a new Exception carrying only that text. Objects already appended to
                // doc stay in it.
                FppLogManager.LogManager.WriteLogException("RenderJobJX.cs - RenderJobJX " + ex.Message);
                throw new Exception("RenderJobJX.cs - RenderJobJX " + ex.Message);
            }
		}
	}
}
