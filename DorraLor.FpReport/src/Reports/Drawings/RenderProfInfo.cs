/*
 * Builds the header block that sits above a profile drawing in a report: a grid with the profile's
 * DXF drawing in a cell in column 0 that spans several rows, and translated label/value pairs in
 * the columns to its right. Each constructor takes a different item-data type and lays out its own
 * grid, but all follow the same path. They set row heights and column widths, then configure how
 * the image cell aligns its content. They render the DXF file found under FPProIni.System.DxfPath
 * onto a fresh RenderGraphics and attach it to that cell, then fill the text cells through
 * Utility.RepStyle with strings from Translator and MeasurementUnits. Most constructors read the
 * global Renderer.CurrentMainMenuConfig radio buttons to choose which drawing call to make and
 * whether to add a usage row.
 */
using System.IO;
using DorraLor.Core.FPPro;
using C1.Win.C1Report;
using C1.C1Preview;
using System.Windows.Interop;

namespace DorraLor.FpReport.Reports.Drawings
{
    /// <summary>
    /// Intestazione disegno delle barre
    /// </summary>
    public class RenderProfInfo : RenderTable
    {
        /// <summary>
        /// Leaves the table exactly as the base constructor builds it: no sizes, no drawing and no
        /// cells are filled, so the caller must populate it.
        /// </summary>
        public RenderProfInfo() : base() { }

        /// <summary>
        /// Crea dati intestazione disegnoper profilo
        /// </summary>
        /// <param name="prof">dati profilo</param>        
        /// <param name="currentRegularFontSize"></param>      
        /// <param name="fstColwidth"></param>      
        public RenderProfInfo(FPProLsaItemData prof, int totNumbPieces, int totLength, double totWeight, int currentRegularFontSize, int fstColwidth = 35) : base(4, 5)
        {
            // Rows 1 to 4 receive a fixed height of 4; row 0 is outside the loop and keeps
            // whatever height the base table gives it.
            for (int i = 1; i < 5; i++)
                Rows[i].Height = 4;

            Cols[0].Width = fstColwidth;
            // The drawing cell spans four rows, matching the four label rows 1 to 4 beside it, so
            // the image occupies the full height of the text block.
            Cells[1, 0].SpanRows = 4;

            Cols[2].Width = 80;

            // These settings keep the drawing at its own proportions and centre it in the merged
            // cell: it is neither stretched, tiled nor best-fitted, so its drawn size decides how
            // much of the cell it fills.
            Cells[1, 0].CellStyle.ImageAlign.KeepAspectRatio = true;
            Cells[1, 0].CellStyle.ImageAlign.StretchHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.StretchVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.BestFit = false;
            Cells[1, 0].CellStyle.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Center;
            Cells[1, 0].CellStyle.ImageAlign.AlignVert = C1.C1Preview.ImageAlignVertEnum.Center;

            // The branches are tested in order, and only the first checked radio button draws
            // anything. If none of the three is checked, Cells[1, 0] gets no RenderObject and the
            // image area stays empty.
            if (Renderer.CurrentMainMenuConfig.rdbPuntaBassa.IsChecked == true)
            {
                // Each branch creates a new RenderGraphics, draws the profile onto its Graphics
                // inside a 200 by 200 area at the origin, and only then attaches it to the cell.
                // The file path is the configured DXF folder joined with prof.dxfFile.
                RenderGraphics rg = new RenderGraphics();
                DxfDocument dxf = new DxfDocument();
                dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true);
                Cells[1, 0].RenderObject = rg;
            }
            else if (Renderer.CurrentMainMenuConfig.rdbPuntAlta.IsChecked == true)
            {
                RenderGraphics rg = new RenderGraphics();
                DxfDocument dxf = new DxfDocument();
                dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, false, true);
                Cells[1, 0].RenderObject = rg;
            }
            else if (Renderer.CurrentMainMenuConfig.rdbFresatrice.IsChecked == true)
            {
                // For the rdbFresatrice case, only ProfileMirroring equal to 1 makes the second
                // trailing flag true. Any other value, such as 0 or 2, makes the same call as the
                // rdbPuntAlta branch.
                if (prof.ProfileMirroring == 1)
                {
                    RenderGraphics rg = new RenderGraphics();
                    DxfDocument dxf = new DxfDocument();
                    dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, true, true);
                    Cells[1, 0].RenderObject = rg;
                }
                else
                {
                    RenderGraphics rg = new RenderGraphics();
                    DxfDocument dxf = new DxfDocument();
                    dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, false, true);
                    Cells[1, 0].RenderObject = rg;
                }
            }

            // The usage pair goes into row 2 of columns 3 and 4, the one slot there that no other
            // field uses. When the sort option is off, those two cells are simply left blank.
            if (Renderer.CurrentMainMenuConfig.rdbSortByUilization.IsChecked == true)
            {
                Utility.RepStyle.SetBoldCellStyle(Cells[2, 3], Translator.GetValue("UTILIZZO", ""), false, currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(Cells[2, 4], Translator.ProfileUseLabels(prof.usage.ToString()), false, false, currentRegularFontSize);
            }
            Utility.RepStyle.SetBoldCellStyle(Cells[1, 1], Translator.GetValue("SERIE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[1, 2], prof.series, false, false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[2, 1], Translator.GetValue("CODICE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[2, 2], prof.code, false, false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[3, 1], Translator.GetValue("TRATTAMENTO", ":"), false, currentRegularFontSize);
            // The treatment value joins the external and internal treatments as "name color/name
            // color". For example, external "X" "Y" and internal "Z" "W" give "X Y/Z W".
            Utility.RepStyle.SetCellStyle(Cells[3, 2],
                prof.externalTreatment.name + " " + prof.externalTreatment.color + "/" +
                prof.internalTreatment.name + " " + prof.internalTreatment.color, false, false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[4, 1], Translator.GetValue("DESCRIZIONE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[4, 2], prof.Description, false, false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[1, 3], Translator.GetValue("LUNGHEZZA_TOTALE", ""), false, currentRegularFontSize);
            // The total length is formatted by MeasurementUnits.FormatDistance with the same
            // argument set used by the Lsa, Lst and LstMac layouts. The Opt layout below that
            // formats length differently uses other arguments.
            Utility.RepStyle.SetCellStyle(Cells[1, 4], MeasurementUnits.FormatDistance(totLength, false, true, 1, -1, false, true), false, false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[3, 3], Translator.GetValue("PESO_TOTALE_2", ":"), false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[3, 4], MeasurementUnits.FormatMass(totWeight, true, 1, 1), false, false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[4, 3], Translator.GetValue("NUMERO_PEZZI", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[4, 4], totNumbPieces.ToString(), false, false, currentRegularFontSize);
        }

        /// <summary>
        /// Crea dati intestazione disegno per profilo Opt  /// </summary>
        /// <param name="prof">dati profilo</param>        
        /// <param name="currentRegularFontSize"></param>
        /// <param name="fstColwidth"></param>
        public RenderProfInfo(FPProOptItemData prof, int totNumbPieces, double totLength, double totWeight, int currentRegularFontSize, int fstColwidth = 35, bool Resoconto = true, double PesoScarto = 0) : base(8, 9)
        {
            // Column 0 is set to 25 directly, so the drawing column does not follow fstColwidth in
            // this overload.
            Cols[0].Width = 25;

            Rows[1].Height = 5;
            Rows[2].Height = 5;
            Rows[3].Height = 5;
            Rows[4].Height = 5;
            Rows[5].Height = 5;
                // Rows 0, 7 and 8 are given zero height, so only rows 1 to 5 take visible space;
                // these assignments come after the five fixed heights and are not overwritten.
                Rows[8].Height = 0;
                 Rows[7].Height =0;
                 Rows[0].Height = 0;
            // A span of six rows covers rows 1 to 6 of the drawing column, including the
            // zero-height rows that fall inside the span.
            Cells[1, 0].SpanRows = 6;

            Cells[1, 0].CellStyle.ImageAlign.KeepAspectRatio = true;
            // Unlike the other overloads, this cell lets the image stretch and best-fit while
            // keeping its aspect ratio. The profile is drawn into only a 20 by 20 area, so this
            // fitting is what sizes it to the cell.
            Cells[1, 0].CellStyle.ImageAlign.StretchHorz = true;
            Cells[1, 0].CellStyle.ImageAlign.StretchVert = true;

            Cells[1, 0].CellStyle.ImageAlign.TileVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.BestFit = true;
            Cells[1, 0].CellStyle.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Center;
            Cells[1, 0].CellStyle.ImageAlign.AlignVert = C1.C1Preview.ImageAlignVertEnum.Center;

            // A padding of 1 on every side keeps the fitted drawing off the cell edges.
            Cells[1, 0].CellStyle.Padding.All = 1;
            if (Renderer.CurrentMainMenuConfig.rdbPuntaBassa.IsChecked == true)
            {
                RenderGraphics rg = new RenderGraphics();
                DxfDocument dxf = new DxfDocument();
                dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 20, 20, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true);
                Cells[1, 0].RenderObject = rg;
            }
            else if (Renderer.CurrentMainMenuConfig.rdbPuntAlta.IsChecked == true)
            {
                RenderGraphics rg = new RenderGraphics();
                DxfDocument dxf = new DxfDocument();
                dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 20, 20, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, false, true);
                Cells[1, 0].RenderObject = rg;
            }
            else if (Renderer.CurrentMainMenuConfig.rdbFresatrice.IsChecked == true)
            {
                if (prof.ProfileMirroring == 1)
                {
                    RenderGraphics rg = new RenderGraphics();
                    DxfDocument dxf = new DxfDocument();
                    dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 20, 20, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, true, true);
                    Cells[1, 0].RenderObject = rg;
                }
                else
                {
                    RenderGraphics rg = new RenderGraphics();
                    DxfDocument dxf = new DxfDocument();
                    dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 20, 20, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, false, true);
                    Cells[1, 0].RenderObject = rg;
                }
            }

            // Here the usage pair goes into row 1 of columns 3 and 4, because row 2 of column 3
            // already holds the total weight label.
            if (Renderer.CurrentMainMenuConfig.rdbSortByUilization.IsChecked == true)
            {
                Utility.RepStyle.SetBoldCellStyle(Cells[1, 3], Translator.GetValue("UTILIZZO", ""), false, currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(Cells[1, 4], Translator.ProfileUseLabels(prof.usage.ToString()), false, false, currentRegularFontSize);
            }
            Utility.RepStyle.SetBoldCellStyle(Cells[1, 1], Translator.GetValue("SERIE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[2, 1], Translator.GetValue("CODICE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[3, 1], Translator.GetValue("TRATTAMENTO", ":"), false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[1, 5], Translator.GetValue("DESCRIZIONE", ""), false, currentRegularFontSize);

            // The total-length label is looked up with the literal key "L Totale", and the waste
            // label sits in row 5 directly below it, with its value in the cell to the right.
            Utility.RepStyle.SetBoldCellStyle(Cells[4, 1], Translator.GetValue("L Totale", ":"), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[5, 1], Translator.GetValue("SCARTO", ""), false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[5, 3], Translator.GetValue("ID_CODICE_MAGAZZINO", ":"), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[2, 3], Translator.GetValue("PESO_TOTALE_2", ":"), false, currentRegularFontSize);

            Utility.RepStyle.SetCellStyle(Cells[1, 2], prof.series, false, false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[2, 2], prof.code, false, false, currentRegularFontSize);

            // The treatment text is merged across three columns because the combined
            // external/internal string is longer than the other values in that column.
            Cells[3, 2].SpanCols = 3;
            Utility.RepStyle.SetCellStyle(Cells[3, 2],
                prof.externalTreatment.name + " " + prof.externalTreatment.color + "/" +
                prof.internalTreatment.name + " " + prof.internalTreatment.color, false, false, currentRegularFontSize);

            Cells[4, 2].SpanCols = 1;

            // Cells[2, 5] is merged into a block four columns wide and five rows high. It gets no
            // text here, only a default border on all four sides, which the block of assignments
            // at the end applies.
            Cells[2, 5].SpanCols = 4;
            Cells[2, 5].SpanRows = 5;

            Cells[1, 6].SpanCols = 3;

            Cells[3, 3].SpanCols = 2;

            Utility.RepStyle.SetCellStyle(Cells[1, 6], prof.Description, false, false, currentRegularFontSize);

            // The total length is written with the double's default ToString plus " m", not
            // through MeasurementUnits. For example, 12.5 becomes "12.5 m", or "12,5 m" under a
            // culture that uses a comma as its decimal separator.
            Utility.RepStyle.SetCellStyle(Cells[4, 2], totLength.ToString() + " m", false, false, currentRegularFontSize);

            Utility.RepStyle.SetCellStyle(Cells[2, 4], MeasurementUnits.FormatMass(totWeight, true, 1, 1), false, false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[4, 3], Translator.GetValue("ID_BARRE", ":"), false, currentRegularFontSize);
            // The bar line shows the count and the bar length joined by " x ": 3 pieces of length
            // 6500 become "3 x 6500". It is drawn five points larger than the regular font so it
            // stands out from the other values.
            Utility.RepStyle.SetCellStyle(Cells[4, 4], totNumbPieces.ToString() + " x " + prof.length.ToString(), false, false, (currentRegularFontSize+5));

            // The waste weight comes from the optional PesoScarto argument, which defaults to 0,
            // and is formatted like the total weight.
            Utility.RepStyle.SetCellStyle(Cells[5, 2], MeasurementUnits.FormatMass(PesoScarto, true, 1, 1), false, false, currentRegularFontSize);

            // Stock codes longer than 15 characters are drawn two points smaller so they fit the
            // cell. A 16-character code with a regular size of 10 is drawn at 8, while a
            // 15-character code keeps 10.
            if (prof.stock_code.Length > 15) Utility.RepStyle.SetCellStyle(Cells[5, 4], prof.stock_code, false, false, currentRegularFontSize-2);
            else Utility.RepStyle.SetCellStyle(Cells[5, 4], prof.stock_code, false, false, currentRegularFontSize);

            // The bar-count label and value get a light gray background. The merged block at
            // Cells[2, 5] gets an explicit default line on each side so it shows as a framed box.
            Cells[4, 3].Style.BackColor = System.Drawing.Color.LightGray;
            Cells[4, 4].Style.BackColor = System.Drawing.Color.LightGray;
            Cells[2, 5].Style.Borders.Left = C1.C1Preview.LineDef.Default;
            Cells[2, 5].Style.Borders.Top = C1.C1Preview.LineDef.Default;
            Cells[2, 5].Style.Borders.Bottom = C1.C1Preview.LineDef.Default;
            Cells[2, 5].Style.Borders.Right = C1.C1Preview.LineDef.Default;

        }
        /// <summary>
        /// Crea dati intestazione disegno per profilo Opt  /// </summary>
        /// <param name="prof">dati profilo</param>        
        /// <param name="currentRegularFontSize"></param>
        /// <param name="fstColwidth"></param>
        public RenderProfInfo(FPProOptItemData prof, int totNumbPieces, double totLength, double totWeight, int currentRegularFontSize, int fstColwidth = 35) : base(4, 5)
        {
            for (int i = 1; i < 5; i++)
                Rows[i].Height = 4;

            Cols[0].Width = fstColwidth;
            Cells[1, 0].SpanRows = 4;

            Cols[2].Width = 80;

            Cells[1, 0].CellStyle.ImageAlign.KeepAspectRatio = true;
            Cells[1, 0].CellStyle.ImageAlign.StretchHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.StretchVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.BestFit = false;
            Cells[1, 0].CellStyle.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Center;
            Cells[1, 0].CellStyle.ImageAlign.AlignVert = C1.C1Preview.ImageAlignVertEnum.Center;

            if (Renderer.CurrentMainMenuConfig.rdbPuntaBassa.IsChecked == true)
            {
                RenderGraphics rg = new RenderGraphics();
                DxfDocument dxf = new DxfDocument();
                dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true);
                Cells[1, 0].RenderObject = rg;
            }
            else if (Renderer.CurrentMainMenuConfig.rdbPuntAlta.IsChecked == true)
            {
                RenderGraphics rg = new RenderGraphics();
                DxfDocument dxf = new DxfDocument();
                dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, false, true);
                Cells[1, 0].RenderObject = rg;
            }
            else if (Renderer.CurrentMainMenuConfig.rdbFresatrice.IsChecked == true)
            {
                if (prof.ProfileMirroring == 1)
                {
                    RenderGraphics rg = new RenderGraphics();
                    DxfDocument dxf = new DxfDocument();
                    dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, true, true);
                    Cells[1, 0].RenderObject = rg;
                }
                else
                {
                    RenderGraphics rg = new RenderGraphics();
                    DxfDocument dxf = new DxfDocument();
                    dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, false, true);
                    Cells[1, 0].RenderObject = rg;
                }
            }

            if (Renderer.CurrentMainMenuConfig.rdbSortByUilization.IsChecked == true)
            {
                Utility.RepStyle.SetBoldCellStyle(Cells[2, 3], Translator.GetValue("UTILIZZO", ""), false, currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(Cells[2, 4], Translator.ProfileUseLabels(prof.usage.ToString()), false, false, currentRegularFontSize);
            }
            Utility.RepStyle.SetBoldCellStyle(Cells[1, 1], Translator.GetValue("SERIE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[2, 1], Translator.GetValue("CODICE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[3, 1], Translator.GetValue("TRATTAMENTO", ":"), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[4, 1], Translator.GetValue("DESCRIZIONE", ""), false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[1, 3], Translator.GetValue("Lunghezza", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[3, 3], Translator.GetValue("PESO_TOTALE_2", ":"), false, currentRegularFontSize);

            Utility.RepStyle.SetCellStyle(Cells[1, 2], prof.series, false, false, currentRegularFontSize);
            // When stock_code is the empty string, the profile code is shown instead; any other
            // value, including a single space, replaces it.
            if (prof.stock_code == "") Utility.RepStyle.SetCellStyle(Cells[2, 2], prof.code, false, false, currentRegularFontSize);
            else Utility.RepStyle.SetCellStyle(Cells[2, 2], prof.stock_code, false, false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[3, 2],
                prof.externalTreatment.name + " " + prof.externalTreatment.color + "/" +
                prof.internalTreatment.name + " " + prof.internalTreatment.color, false, false, currentRegularFontSize);

            // The description is merged across three columns, so its value runs from column 2
            // through column 4 and uses the width of the length and weight columns in that row.
            Cells[4, 2].SpanCols = 3;

            Utility.RepStyle.SetCellStyle(Cells[4, 2], prof.Description, false, false, currentRegularFontSize);

            // Length is formatted here with a different argument set from the Lsa layout (3 and
            // false in place of -1 and true), so the same number can print differently in the two
            // headers.
            Utility.RepStyle.SetCellStyle(Cells[1, 4], MeasurementUnits.FormatDistance(totLength, false, true, 1, 3, false, false), false, false, currentRegularFontSize);

            Utility.RepStyle.SetCellStyle(Cells[3, 4], MeasurementUnits.FormatMass(totWeight, true, 1, 1), false, false, currentRegularFontSize);
        }

        /// <summary>
        /// Crea dati intestazione disegnoper profilo Lst
        /// </summary>
        /// <param name="prof">dati profilo</param>        
        /// <param name="currentRegularFontSize"></param>      
        /// <param name="fstColwidth"></param>      
        public RenderProfInfo(FPProLstItemData prof, int totNumbPieces, int totLength, double totWeight, int currentRegularFontSize, int fstColwidth = 35, int Singola=0) : base(4, 5)
        {
            int i;
            for (i = 1; i < 5; i++)
                Rows[i].Height = 4;

            Cols[0].Width = fstColwidth;
            Cells[1, 0].SpanRows = 4;

            Cols[2].Width = 80;

            Cells[1, 0].CellStyle.ImageAlign.KeepAspectRatio = true;
            Cells[1, 0].CellStyle.ImageAlign.StretchHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.StretchVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.BestFit = false;
            Cells[1, 0].CellStyle.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Center;
            Cells[1, 0].CellStyle.ImageAlign.AlignVert = C1.C1Preview.ImageAlignVertEnum.Center;

            if (Renderer.CurrentMainMenuConfig.rdbPuntaBassa.IsChecked == true)
            {
                RenderGraphics rg = new RenderGraphics();
                DxfDocument dxf = new DxfDocument();
                dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true);
                Cells[1, 0].RenderObject = rg;
            }
            else if (Renderer.CurrentMainMenuConfig.rdbPuntAlta.IsChecked == true)
            {
                RenderGraphics rg = new RenderGraphics();
                DxfDocument dxf = new DxfDocument();
                dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, false, true);
                Cells[1, 0].RenderObject = rg;
            }
            else if (Renderer.CurrentMainMenuConfig.rdbFresatrice.IsChecked == true)
            {
                if (prof.ProfileMirroring == 1)
                {
                    RenderGraphics rg = new RenderGraphics();
                    DxfDocument dxf = new DxfDocument();
                    dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, true, true);
                    Cells[1, 0].RenderObject = rg;
                }
                else
                {
                    RenderGraphics rg = new RenderGraphics();
                    DxfDocument dxf = new DxfDocument();
                    dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, false, true);
                    Cells[1, 0].RenderObject = rg;
                }
            }

            if (Renderer.CurrentMainMenuConfig.rdbSortByUilization.IsChecked == true)
            {
                Utility.RepStyle.SetBoldCellStyle(Cells[2, 3], Translator.GetValue("UTILIZZO", ""), false, currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(Cells[2, 4], Translator.ProfileUseLabels(prof.usage.ToString()), false, false, currentRegularFontSize);
            }
            Utility.RepStyle.SetBoldCellStyle(Cells[2, 1], Translator.GetValue("SERIE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[2, 2], prof.series, false, false, currentRegularFontSize);
            // The code label and the piece-count label use the RepStyle overload that takes an
            // explicit left alignment and a trailing flag. Their value cells pass true as the
            // fourth argument, unlike the other value cells in this layout.
            Utility.RepStyle.SetBoldCellStyle(Cells[1, 1], Translator.GetValue("CODICE", ""), false, C1.C1Preview.AlignHorzEnum.Left, currentRegularFontSize, true);
            Utility.RepStyle.SetCellStyle(Cells[1, 2], prof.code, false, true, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[3, 1], Translator.GetValue("TRATTAMENTO", ":"), false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[3, 2],
                prof.externalTreatment.name + " " + prof.externalTreatment.color + "/" +
                prof.internalTreatment.name + " " + prof.internalTreatment.color, false, false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[4, 1], Translator.GetValue("DESCRIZIONE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[4, 2], prof.Description, false, false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[4, 3], Translator.GetValue("LUNGHEZZA_TOTALE", ""), false, currentRegularFontSize);
            // totLength and Singola are both int, so the division truncates before formatting:
            // 2501 with Singola 2 gives 1250. Testing Singola against 0 keeps the division from
            // raising a divide-by-zero error.
            if (Singola != 0) Utility.RepStyle.SetCellStyle(Cells[4, 4], MeasurementUnits.FormatDistance(totLength/Singola, false, true, 1, -1, false, true), false, false, currentRegularFontSize);
            else Utility.RepStyle.SetCellStyle(Cells[4, 4], MeasurementUnits.FormatDistance(totLength, false, true, 1, -1, false, true), false, false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[3, 3], Translator.GetValue("PESO_TOTALE_2", ":"), false, currentRegularFontSize);
            // totWeight is a double, so this division keeps fractions: 10.5 with Singola 2 gives
            // 5.25. This differs from the integer division used for length and piece count.
            if (Singola != 0) Utility.RepStyle.SetCellStyle(Cells[3, 4], MeasurementUnits.FormatMass(totWeight / Singola, true, 1, 1), false, false, currentRegularFontSize);
            else Utility.RepStyle.SetCellStyle(Cells[3, 4], MeasurementUnits.FormatMass(totWeight, true, 1, 1), false, false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[1, 3], Translator.GetValue("NUMERO_PEZZI", ""), false, C1.C1Preview.AlignHorzEnum.Left, currentRegularFontSize, true);
            // The piece count also uses integer division, so 7 pieces with Singola 2 shows "3".
            if (Singola != 0) Utility.RepStyle.SetCellStyle(Cells[1, 4], (totNumbPieces / Singola).ToString(), false, true, currentRegularFontSize);
            else Utility.RepStyle.SetCellStyle(Cells[1, 4], totNumbPieces.ToString(), false, true, currentRegularFontSize);

        }

        /// <summary>
        /// Crea dati intestazione disegnoper profilo Lst
        /// </summary>
        /// <param name="prof">dati profilo</param>        
        /// <param name="currentRegularFontSize"></param>      
        /// <param name="fstColwidth"></param>      
        public RenderProfInfo(FPProLstMacItemData prof, int totNumbPieces, int totLength, double totWeight, int currentRegularFontSize, int fstColwidth = 35) : base(8, 5)
        {
            // The loop sets rows 1 to 6 to height 4, and the lines after it then override row 0 to
            // 3 and row 2 to 4.5. If those two lines were moved before the loop, row 2 would go
            // back to 4.
            for (int i = 1; i < 7; i++)
                Rows[i].Height = 4;
            Rows[0].Height = 3;
            Rows[2].Height = 4.5;
            Cols[0].Width = fstColwidth;
            Cells[1, 0].SpanRows = 6;

            // Column 2 is narrower here (50) than in the four-row layouts (80), leaving more room
            // for columns 3 and 4.
            Cols[2].Width = 50;

            Cells[1, 0].CellStyle.ImageAlign.KeepAspectRatio = true;
            Cells[1, 0].CellStyle.ImageAlign.StretchHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.StretchVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.BestFit = false;
            Cells[1, 0].CellStyle.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Center;
            Cells[1, 0].CellStyle.ImageAlign.AlignVert = C1.C1Preview.ImageAlignVertEnum.Center;

            // These branches make the same three drawing calls as the other overloads, but they
            // test rdbPuntaBassaMac, rdbPuntAltaMac and rdbFresatriceMac. If none is checked, no
            // drawing is attached.
            if (Renderer.CurrentMainMenuConfig.rdbPuntaBassaMac.IsChecked == true)
            {
                RenderGraphics rg = new RenderGraphics();
                DxfDocument dxf = new DxfDocument();
                dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true);
                Cells[1, 0].RenderObject = rg;
            }
            else if (Renderer.CurrentMainMenuConfig.rdbPuntAltaMac.IsChecked == true)
            {
                RenderGraphics rg = new RenderGraphics();
                DxfDocument dxf = new DxfDocument();
                dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, false, true);
                Cells[1, 0].RenderObject = rg;
            }
            else if (Renderer.CurrentMainMenuConfig.rdbFresatriceMac.IsChecked == true)
            {
                if (prof.ProfileMirroring == 1)
                {
                    RenderGraphics rg = new RenderGraphics();
                    DxfDocument dxf = new DxfDocument();
                    dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, true, true);
                    Cells[1, 0].RenderObject = rg;
                }
                else
                {
                    RenderGraphics rg = new RenderGraphics();
                    DxfDocument dxf = new DxfDocument();
                    dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, false, true);
                    Cells[1, 0].RenderObject = rg;
                }
            }


            if (Renderer.CurrentMainMenuConfig.rdbSortByUilizationMac.IsChecked == true)
            {
                Utility.RepStyle.SetBoldCellStyle(Cells[2, 3], Translator.GetValue("UTILIZZO", ""), false, currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(Cells[2, 4], Translator.ProfileUseLabels(prof.usage.ToString()), false, true, currentRegularFontSize);
            }
            Utility.RepStyle.SetBoldCellStyle(Cells[1, 1], Translator.GetValue("SERIE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[2, 1], Translator.GetValue("CODICE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[3, 1], Translator.GetValue("TRATTAMENTO", ":"), false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[4, 1], Translator.GetValue("DESCRIZIONE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[5, 1], Translator.GetValue("LUNGHEZZA_TOTALE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[6, 1], Translator.GetValue("PESO_TOTALE_2", ":"), false, currentRegularFontSize);

            Utility.RepStyle.SetCellStyle(Cells[1, 2], prof.series, false, false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[2, 2], prof.code, false, false, currentRegularFontSize);
            // Only the external treatment name is shown here, without a colour or internal
            // treatment, unlike the profile layouts that build the combined string.
            Utility.RepStyle.SetCellStyle(Cells[3, 2], prof.externalTreatment.name, false, false, currentRegularFontSize);

            Cells[4, 2].SpanCols = 3;

            // The merged description cell shows prof.ElementTypeDescription rather than
            // prof.Description.
            Utility.RepStyle.SetCellStyle(Cells[4, 2], prof.ElementTypeDescription, false, false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[5, 2], MeasurementUnits.FormatDistance(totLength, false, true, 1, -1, false, true), false, false, currentRegularFontSize);

            Utility.RepStyle.SetCellStyle(Cells[6, 2], MeasurementUnits.FormatMass(totWeight, true, 1, 1), false, false, currentRegularFontSize);

            // The piece count sits in row 6 of columns 3 and 4, on the same row as the total
            // weight in columns 1 and 2.
            Utility.RepStyle.SetBoldCellStyle(Cells[6, 3], Translator.GetValue("NUMERO_PEZZI", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[6, 4], totNumbPieces.ToString(), false, true, currentRegularFontSize);
        }

        /// <summary>
        /// Crea dati intestazione disegnoper profilo GLS
        /// </summary>
        /// <param name="prof">dati profilo</param>        
        /// <param name="currentRegularFontSize"></param>      
        /// <param name="fstColwidth"></param>      
        public RenderProfInfo(FPProGlsItemData prof, int totNumbPieces, double totArea, double totPerimetro, double totWeight, int currentRegularFontSize, int fstColwidth = 35, int Singola = 0) : base(4, 5)
        {
            int i;
            for (i = 1; i < 5; i++)
                Rows[i].Height = 4;

            Cols[0].Width = fstColwidth;
            Cells[1, 0].SpanRows = 4;

            Cols[2].Width = 50;

            Cells[1, 0].CellStyle.ImageAlign.KeepAspectRatio = true;
            Cells[1, 0].CellStyle.ImageAlign.StretchHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.StretchVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.BestFit = false;
            Cells[1, 0].CellStyle.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Center;
            Cells[1, 0].CellStyle.ImageAlign.AlignVert = C1.C1Preview.ImageAlignVertEnum.Center;

            // With no radio-button check, this cell always gets a drawing, made with the one-flag
            // form of the call.
            RenderGraphics rg = new RenderGraphics();
            DxfDocument dxf = new DxfDocument();
            dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true);
            Cells[1, 0].RenderObject = rg;


            Utility.RepStyle.SetBoldCellStyle(Cells[2, 1], Translator.GetValue("SERIE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[1, 1], Translator.GetValue("CODICE", ""), false, C1.C1Preview.AlignHorzEnum.Left, currentRegularFontSize, true);
            Utility.RepStyle.SetBoldCellStyle(Cells[3, 1], Translator.GetValue("TRATTAMENTO", ":"), false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[4, 1], Translator.GetValue("DESCRIZIONE", ""), false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[3, 3], Translator.GetValue("AREA_TOTALE", ":"), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[2, 3], Translator.GetValue("PESO_TOTALE_2", ":"), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[1, 3], Translator.GetValue("NUMERO_PEZZI", ""), false, C1.C1Preview.AlignHorzEnum.Left, currentRegularFontSize, true);

            Utility.RepStyle.SetCellStyle(Cells[2, 2], prof.series, false, false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[1, 2], prof.code, false, true, currentRegularFontSize);
            // The treatment value here is the single prof.treatment.description rather than a name
            // and colour pair.
            Utility.RepStyle.SetCellStyle(Cells[3, 2], prof.treatment.description, false, false, currentRegularFontSize);

            // The description is merged across four columns starting at column 2, so it runs under
            // the area and weight columns.
            Cells[4, 2].SpanCols = 4;

            Utility.RepStyle.SetCellStyle(Cells[4, 2], prof.Description, false, false, currentRegularFontSize);

            // With Singola 2, an area of 3.6 shows 1.8 and 7 pieces show "3": area and weight
            // divide as doubles, while the piece count divides as an integer and truncates.
            if (Singola != 0)
            {
                Utility.RepStyle.SetCellStyle(Cells[3, 4], MeasurementUnits.FormatArea(totArea / Singola, true, 1, 1), false, false, currentRegularFontSize);

                Utility.RepStyle.SetCellStyle(Cells[2, 4], MeasurementUnits.FormatMass(totWeight / Singola, true, 1, 1), false, false, currentRegularFontSize);

                Utility.RepStyle.SetCellStyle(Cells[1, 4], (totNumbPieces / Singola).ToString(), false, true, currentRegularFontSize);
            }
            else
            {
                Utility.RepStyle.SetCellStyle(Cells[3, 4], MeasurementUnits.FormatArea(totArea, true, 1, 1), false, false, currentRegularFontSize);


                Utility.RepStyle.SetCellStyle(Cells[2, 4], MeasurementUnits.FormatMass(totWeight, true, 1, 1), false, false, currentRegularFontSize);

                Utility.RepStyle.SetCellStyle(Cells[1, 4], totNumbPieces.ToString(), false, true, currentRegularFontSize);
            }

        }


        /// <summary>
        /// Crea dati intestazione disegnoper profilo Pan
        /// </summary>
        /// <param name="prof">dati profilo</param>        
        /// <param name="currentRegularFontSize"></param>      
        /// <param name="fstColwidth"></param>      
        public RenderProfInfo(FPProPanItemData prof, int totNumbPieces, double totArea, double totPerimetro, double totWeight, int currentRegularFontSize, int fstColwidth = 35, int Singola = 0) : base(4, 5)
        {
            int i;
            for (i = 1; i < 5; i++)
                Rows[i].Height = 4;

            Cols[0].Width = fstColwidth;
            Cells[1, 0].SpanRows = 4;

            Cols[2].Width = 50;

            Cells[1, 0].CellStyle.ImageAlign.KeepAspectRatio = true;
            Cells[1, 0].CellStyle.ImageAlign.StretchHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.StretchVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.BestFit = false;
            Cells[1, 0].CellStyle.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Center;
            Cells[1, 0].CellStyle.ImageAlign.AlignVert = C1.C1Preview.ImageAlignVertEnum.Center;

            RenderGraphics rg = new RenderGraphics();
            DxfDocument dxf = new DxfDocument();
            dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true);
            Cells[1, 0].RenderObject = rg;


            // Series is in row 1 and code in row 2 here, the reverse of the Gls layout above.
            Utility.RepStyle.SetBoldCellStyle(Cells[1, 1], Translator.GetValue("SERIE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[2, 1], Translator.GetValue("CODICE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[3, 1], Translator.GetValue("TRATTAMENTO", ":"), false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[4, 1], Translator.GetValue("DESCRIZIONE", ""), false, currentRegularFontSize);

            Utility.RepStyle.SetBoldCellStyle(Cells[1, 3], Translator.GetValue("AREA_TOTALE", ":"), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[2, 3], Translator.GetValue("PESO_TOTALE_2", ":"), false, currentRegularFontSize);

            Utility.RepStyle.SetCellStyle(Cells[1, 2], prof.series, false, false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[2, 2], prof.code, false, false, currentRegularFontSize);
            // The treatment string is the name and colour joined by one space: name "X" and colour
            // "Y" give "X Y".
            Utility.RepStyle.SetCellStyle(Cells[3, 2], prof.treatment.name+" "+ prof.treatment.color, false, false, currentRegularFontSize);

            Cells[4, 2].SpanCols = 4;

            Utility.RepStyle.SetCellStyle(Cells[4, 2], prof.Description, false, false, currentRegularFontSize);


            // Both branches write the same piece-count label; only the area, weight and count
            // values differ. With Singola 4, an area of 10 shows 2.5 and 10 pieces show "2".
            if (Singola != 0)
            {
                Utility.RepStyle.SetCellStyle(Cells[1, 4], MeasurementUnits.FormatArea(totArea / Singola, true, 1, 1), false, false, currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(Cells[2, 4], MeasurementUnits.FormatMass(totWeight / Singola, true, 1, 1), false, false, currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(Cells[3, 3], Translator.GetValue("NUMERO_PEZZI", ""), false, currentRegularFontSize);

                Utility.RepStyle.SetCellStyle(Cells[3, 4], (totNumbPieces / Singola).ToString(), false, true, currentRegularFontSize);
            }
            else
            {
                Utility.RepStyle.SetCellStyle(Cells[1, 4], MeasurementUnits.FormatArea(totArea, true, 1, 1), false, false, currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(Cells[2, 4], MeasurementUnits.FormatMass(totWeight, true, 1, 1), false, false, currentRegularFontSize);
                Utility.RepStyle.SetBoldCellStyle(Cells[3, 3], Translator.GetValue("NUMERO_PEZZI", ""), false, currentRegularFontSize);

                Utility.RepStyle.SetCellStyle(Cells[3, 4], totNumbPieces.ToString(), false, true, currentRegularFontSize);
            }
        }

        /// <summary>
        /// Crea dati intestazione disegno per profilo Opt con numero e lunghezza barre
        /// </summary>
        /// <param name="prof">dati profilo</param>
        /// <param name="currentRegularFontSize"></param>
        /// <param name="fstColwidth"></param>
        public RenderProfInfo(FPProOptItemData prof, int totNumbPieces, double totLength, double totWeight, int currentRegularFontSize, int fstColwidth = 55, bool Resoconto = true, bool Composti = true) : base(8, 5)
        {
            // The loop sets rows 1 to 6 to height 2. Rows 0, 7 and 8 are then collapsed to 0, and
            // row 2 is set to the same value again.
            for (int i = 1; i < 7; i++)
                Rows[i].Height = 2;
            Rows[8].Height = 0;
            Rows[7].Height = 0;
            Rows[0].Height = 0;
            Rows[2].Height = 2;

            Cols[0].Width = fstColwidth;
            Cells[1, 0].SpanRows = 6;

            Cols[2].Width = 80;

            Cells[1, 0].CellStyle.ImageAlign.KeepAspectRatio = true;
            Cells[1, 0].CellStyle.ImageAlign.StretchHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.StretchVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileVert = false;
            Cells[1, 0].CellStyle.ImageAlign.TileHorz = false;
            Cells[1, 0].CellStyle.ImageAlign.BestFit = false;
            Cells[1, 0].CellStyle.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Center;
            Cells[1, 0].CellStyle.ImageAlign.AlignVert = C1.C1Preview.ImageAlignVertEnum.Center;

            if (Renderer.CurrentMainMenuConfig.rdbPuntaBassa.IsChecked == true)
            {
                RenderGraphics rg = new RenderGraphics();
                DxfDocument dxf = new DxfDocument();
                dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true);
                Cells[1, 0].RenderObject = rg;
            }
            else if (Renderer.CurrentMainMenuConfig.rdbPuntAlta.IsChecked == true)
            {
                RenderGraphics rg = new RenderGraphics();
                DxfDocument dxf = new DxfDocument();
                dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, false, true);
                Cells[1, 0].RenderObject = rg;
            }
            else if (Renderer.CurrentMainMenuConfig.rdbFresatrice.IsChecked == true)
            {
                // In this layout the milling view passes the mirroring flag as true only when
                // prof.ProfileMirroring equals 1.
                RenderGraphics rg = new RenderGraphics();
                DxfDocument dxf = new DxfDocument();
                dxf.DrawDXFProfileDirectly(rg.Graphics, 0, 0, 200, 200, Path.Combine(FPProIni.System.DxfPath, prof.dxfFile), true, prof.ProfileMirroring == 1, true);
                Cells[1, 0].RenderObject = rg;
            }

            // The usage pair takes row 1 of columns 3 and 4, leaving rows 5 and 6 of those columns
            // for the bar count and bar length.
            if (Renderer.CurrentMainMenuConfig.rdbSortByUilization.IsChecked == true)
            {
                Utility.RepStyle.SetBoldCellStyle(Cells[1, 3], Translator.GetValue("UTILIZZO", ""), false, currentRegularFontSize);
                Utility.RepStyle.SetCellStyle(Cells[1, 4], Translator.ProfileUseLabels(prof.usage.ToString()), false, false, currentRegularFontSize);
            }
            Utility.RepStyle.SetBoldCellStyle(Cells[1, 1], Translator.GetValue("SERIE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[2, 1], Translator.GetValue("CODICE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[3, 1], Translator.GetValue("TRATTAMENTO", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[4, 1], Translator.GetValue("DESCRIZIONE", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[5, 1], Translator.GetValue("L Totale", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[6, 1], Translator.GetValue("PESO_TOTALE_2", ":"), false, currentRegularFontSize);

            Utility.RepStyle.SetCellStyle(Cells[1, 2], prof.series, false, false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[2, 2], prof.code, false, false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[3, 2],
                prof.externalTreatment.name + " " + prof.externalTreatment.color + "/" +
                prof.internalTreatment.name + " " + prof.internalTreatment.color, false, false, currentRegularFontSize);

            Cells[4, 2].SpanCols = 3;

            Utility.RepStyle.SetCellStyle(Cells[4, 2], prof.Description, false, false, currentRegularFontSize);
            // As in the other Opt layout, the total length is printed with its default ToString
            // and a literal " m" suffix rather than through MeasurementUnits.
            Utility.RepStyle.SetCellStyle(Cells[5, 2], totLength.ToString() + " m", false, false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[6, 2], MeasurementUnits.FormatMass(totWeight, true, 1, 1), false, false, currentRegularFontSize);

            // The labels here are looked up with literal keys that already end in a colon, such as
            // "Num Barre:", and an empty second argument.
            Utility.RepStyle.SetBoldCellStyle(Cells[5, 3], Translator.GetValue("Num Barre:", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[5, 4], totNumbPieces.ToString(), false, false, currentRegularFontSize);
            Utility.RepStyle.SetBoldCellStyle(Cells[6, 3], Translator.GetValue("Lungh. Barra:", ""), false, currentRegularFontSize);
            Utility.RepStyle.SetCellStyle(Cells[6, 4], prof.length.ToString(), false, false, currentRegularFontSize);

            // Rows 5 and 6 of columns 3 and 4 are shaded light gray, with a left border on both
            // label cells and a top border over row 5. Together these outline the bar count and
            // bar length pair as one block.
            Cells[6, 3].Style.BackColor = System.Drawing.Color.LightGray;
            Cells[6, 4].Style.BackColor = System.Drawing.Color.LightGray;
            Cells[6, 3].Style.Borders.Left = C1.C1Preview.LineDef.Default;
            Cells[5, 3].Style.BackColor = System.Drawing.Color.LightGray;
            Cells[5, 4].Style.BackColor = System.Drawing.Color.LightGray;
            Cells[5, 3].Style.Borders.Left = C1.C1Preview.LineDef.Default;
            Cells[5, 3].Style.Borders.Top = C1.C1Preview.LineDef.Default;
            Cells[5, 4].Style.Borders.Top = C1.C1Preview.LineDef.Default;
        }
    }
}
