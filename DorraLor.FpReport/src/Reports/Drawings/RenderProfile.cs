/*
 * Builds a C1 preview table describing one profile. The RenderProfile constructor reads visible
 * cells and table geometry from configuration for a page and section, sizes the rows, and reserves
 * a cell spanning three rows for the profile's DXF drawing. It then chooses the drawing flags from
 * the page name and main-menu radio buttons, fills label and value cells through DrawTable from a
 * RenderProfileStructData, and finally draws the DXF file into a RenderGraphics placed in the
 * reserved cell.
 */
using System.IO;
using System.Collections.Generic;
using C1.C1Preview;
using FppUtilities;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Reports;
using FppTranslator;
using DorraLor.Core.FPPro;

namespace DorraLor.FpReport.Reports.Drawings
{
    /// <summary>
    /// Carries the values shown by RenderProfile. When Singola is nonzero, the totals are divided
    /// by it before display.
    /// </summary>
    public class RenderProfileStructData
    {
        /// <summary>
        /// Piece count shown by ID_BARRE when NumBarre is not positive, and by NUMERO_PEZZI.
        /// </summary>
        public int totNumbPieces;
        public double totLength;
        public double totWeight;
        public double totArea;
        public double PesoScarto;
        public string series;
        public string code;
        public string Description;
        public string stock_code;
        public int usage;
        public double length;
        /// <summary>
        /// Overwritten by the RenderProfile constructor with the configured table font size before
        /// DrawTable reads it.
        /// </summary>
        public int currentRegularFontSize;
        /// <summary>
        /// Multiplied by 10 and passed as the line width to the DXF drawing.
        /// </summary>
        public int currentRegularLineWidth;
        /// <summary>
        /// When nonzero, divides the area, perimeter, length, piece count and weight totals in
        /// DrawTable.
        /// </summary>
        public int Singola;
        public double totPerimetro;
        public bool Resoconto;
        public bool Composti;
        /// <summary>
        /// File name resolved against FPProIni.System.DxfPath when drawing.
        /// </summary>
        public string dxfFile;
        public string ElementTypeDescription;
        /// <summary>
        /// A value of 1 reverses the drawing in milling mode. Any other value draws it unreversed.
        /// </summary>
        public int ProfileMirroring;
        /// <summary>
        /// When positive, replaces totNumbPieces in the ID_BARRE text.
        /// </summary>
        public int NumBarre;
        public FPProTreatmentData externalTreatment;
        public FPProTreatmentData internalTreatment;
        public FPProTreatmentData treatment;
        /// <summary>
        /// When not empty, appended in parentheses after the bar count and length.
        /// </summary>
        public string barLenAltCode;
        public double trasmittanzaTermica;

        /// <summary>
        /// Strings default to empty and the treatment objects are created here. DrawTable reads
        /// stock_code.Length and treatment fields without null checks, so a caller that assigns
        /// null to these fields makes that code throw.
        /// </summary>
        public RenderProfileStructData()
        {
            totNumbPieces = 0;
            totLength = 0;
            totWeight = 0;
            totArea = 0;
            PesoScarto = 0;
            series = string.Empty;
            code = string.Empty;
            Description = string.Empty;
            stock_code = string.Empty;
            usage = 0;
            length = 0;
            currentRegularFontSize = 0;
            currentRegularLineWidth = 0;
            Singola = 0;
            totPerimetro = 0;
            Resoconto = false;
            Composti = false;
            dxfFile = string.Empty;
            ElementTypeDescription = string.Empty;
            ProfileMirroring = 0;
            NumBarre = 0;
            externalTreatment = new FPProTreatmentData();
            internalTreatment = new FPProTreatmentData();
            treatment = new FPProTreatmentData();
            barLenAltCode = string.Empty;
            trasmittanzaTermica = 0;
        }
    }

    public class RenderProfile : RenderTable
    {
        /// <summary>
        /// Geometry read from configuration: row count and height, first-column width, font size,
        /// DXF cell size and border flag.
        /// </summary>
        TableDrawRP tableDrawData;

        public RenderProfile()
            : base()
        {
        }

        public RenderProfile(RenderProfileStructData profData, string page, string section, RenderTable secondTab = null, int secondTabTotH = 0)
            : base()
        {
            // Configuration is read first because the row count, the DXF row and the cell layout
            // all depend on it.
            listVisibleColumns = ConfigRead.ReadCellDataRP(page, section, false);
            tableDrawData = ConfigRead.ReadTabDrawDataRP(page, section);
            // The drawing cell starts two rows above the configured row count, or three rows above
            // it on the optimization results page. For example, 10 rows give row 8, or row 7 on
            // that page.
            int drawDxfRow = tableDrawData.tabRowCount - 2;
            // The flags stay false for pages not matched below. The results page sets its own
            // flags later.
            bool drawSolid = false;
            bool drawReverse = false;
            bool drawOriented = false;

            if (page == "RENDEROPTRESULTS")
            {
                drawDxfRow = tableDrawData.tabRowCount - 3;
            }

            for (int i = 0; i < tableDrawData.tabRowCount; i++)
            {
                this.Rows[i].Height = tableDrawData.tabRowHeight;
            }
            this.Cols[0].Width = tableDrawData.tabFstColWidth;

            this.Cells[drawDxfRow, 0].SpanRows = 3;
            // The image keeps its aspect ratio, is neither stretched nor tiled, and is centered in
            // the cell.
            this.Cells[drawDxfRow, 0].CellStyle.ImageAlign.KeepAspectRatio = true;
            this.Cells[drawDxfRow, 0].CellStyle.ImageAlign.StretchHorz = false;
            this.Cells[drawDxfRow, 0].CellStyle.ImageAlign.StretchVert = false;
            this.Cells[drawDxfRow, 0].CellStyle.ImageAlign.TileVert = false;
            this.Cells[drawDxfRow, 0].CellStyle.ImageAlign.TileHorz = false;
            this.Cells[drawDxfRow, 0].CellStyle.ImageAlign.BestFit = false;
            this.Cells[drawDxfRow, 0].CellStyle.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
            this.Cells[drawDxfRow, 0].CellStyle.ImageAlign.AlignVert = ImageAlignVertEnum.Center;

            // forzo un orientamento predefinito dei pezzi del profilo per lo spellaggio
            if (page == "RENDEROPTCUTTINGLIST" || page == "RENDERUNOPTCUTTINGLIST")
            {
                // The three radio buttons are tested in order and the first checked one wins. If
                // none is checked, the flags stay false. A null IsChecked makes .Value throw.
                if (RendererCutList.CurrentMainMenuConfig.rdbPuntaBassa.IsChecked.Value)
                {
                    drawSolid = true;
                    drawReverse = false;
                    drawOriented = false;
                }
                else if (RendererCutList.CurrentMainMenuConfig.rdbPuntAlta.IsChecked.Value)
                {
                    // This INI setting decides whether the profile is drawn oriented in this mode.
                    if (FPProIni.General.JobShowOrientedProfiles)
                    {
                        drawSolid = true;
                        drawReverse = false;
                        drawOriented = true;
                    }
                    else
                    {
                        drawSolid = true;
                        drawReverse = false;
                        drawOriented = false;
                    }

                }
                else if (RendererCutList.CurrentMainMenuConfig.rdbFresatrice.IsChecked.Value)
                {
                    // A mirrored profile is drawn reversed. Both branches draw it oriented.
                    if (profData.ProfileMirroring == 1)
                    {
                        drawSolid = true;
                        drawReverse = true;
                        drawOriented = true;
                    }
                    else
                    {
                        drawSolid = true;
                        drawReverse = false;
                        drawOriented = true;
                    }
                }
            }
            // Same selection as for the cutting lists, using the machining-list radio buttons.
            if (page == "RENDERMACHININGLIST")
            {
                if (RendererCutList.CurrentMainMenuConfig.rdbPuntaBassaMac.IsChecked.Value)
                {
                    drawSolid = true;
                    drawReverse = false;
                    drawOriented = false;
                }
                else if (RendererCutList.CurrentMainMenuConfig.rdbPuntAltaMac.IsChecked.Value)
                {
                    if (FPProIni.General.JobShowOrientedProfiles)
                    {
                        drawSolid = true;
                        drawReverse = false;
                        drawOriented = true;
                    }
                    else
                    {
                        drawSolid = true;
                        drawReverse = false;
                        drawOriented = false;
                    }
                }
                else if (RendererCutList.CurrentMainMenuConfig.rdbFresatriceMac.IsChecked.Value)
                {
                    if (profData.ProfileMirroring == 1)
                    {
                        drawSolid = true;
                        drawReverse = true;
                        drawOriented = true;
                    }
                    else
                    {
                        drawSolid = true;
                        drawReverse = false;
                        drawOriented = true;
                    }
                }
            }
            // The configured font size replaces the caller's value before DrawTable styles the
            // cells.
            profData.currentRegularFontSize = tableDrawData.tabFontSize;
            DrawTable(profData);

            // DrawTable addresses cells by their configured row and column, so the row count may
            // have grown. Heights are reapplied to every row. partialHeadHeight is row height
            // times row count, for example 12 × 8 = 96.
            int totRows = this.Rows.Count;
            for (int i = 0; i < totRows; i++)
            {
                this.Rows[i].Height = tableDrawData.tabRowHeight;
            }
            this.partialHeadHeight = tableDrawData.tabRowHeight * this.Rows.Count;
            int width = profData.currentRegularLineWidth * 10;

            // The optimization results page forces a solid, unreversed and unoriented drawing,
            // overriding any earlier choice.
            if (page == "RENDEROPTRESULTS")
            {
                drawSolid = true;
                drawReverse = false;
                drawOriented = false;
            }
            RenderGraphics g = new RenderGraphics();
            // Draws from origin (0,0) at the configured cell size using the chosen flags and the
            // scaled line width.
            DxfDocument dxf = new DxfDocument();
            dxf.DrawDXFProfileDirectly(g.Graphics, 0, 0, tableDrawData.cellDrawDxfWidth,
                                                      tableDrawData.cellDrawDxfHeight,
                                                      Path.Combine(FPProIni.System.DxfPath, profData.dxfFile), drawSolid, drawReverse, drawOriented, 0, width);

            // The drawing becomes the content of the spanned DXF cell configured above.
            this.Cells[drawDxfRow, 0].RenderObject = g;
            if (tableDrawData.tabShowBorder)
            {
                // The table border follows the configuration flag.
                Style.Borders.All = LineDef.Default;
            }
            else
            {
                Style.Borders.All = LineDef.Empty;
            }
        }


        public int totalTabHeight;
        /// <summary>
        /// Row height times row count, computed after DrawTable.
        /// </summary>
        public int partialHeadHeight;

        /// <summary>
        /// Cells to display with their position, span, width, alignment and label settings. The
        /// constructor fills this list from configuration.
        /// </summary>
        private List<CellDetailRP> listVisibleColumns = new List<CellDetailRP>();

        /// <summary>
        /// For each configured cell, a translated bold label goes at (row, col) and the value goes
        /// at col + 1 spanning spanCol. When the label is hidden, the value takes col itself and
        /// spans spanCol + 1, so it covers the same width.
        /// </summary>
        private void DrawTable(RenderProfileStructData profData)
        {
            foreach (CellDetailRP col in listVisibleColumns)
            {
                int cell_col = col.col;

                if (!col.hideLabel)
                {
                    string title = FppTranslatorMsg.GetValue(col.title, "");
                    // A colon is appended when the translated label has none, so "Codice" becomes
                    // "Codice:".
                    if (!title.Contains(":"))
                    {
                        title += ":";
                    }
                    FppUtility.RepStyle.SetBoldCellStyle(this.Cells[col.row, col.col], title, false, col.alignHorz, profData.currentRegularFontSize, col.isBackColoGrey);
                    cell_col = col.col + 1;
                    this.Cells[col.row, cell_col].SpanCols = col.spanCol;
                }
                else
                {
                    this.Cells[col.row, cell_col].SpanCols = col.spanCol + 1;
                }

                // The width is set on the column that holds the value, not the label.
                this.Cols[cell_col].Width = col.colWidth;

                // The switch uses the untranslated key. A key not listed here leaves the value
                // cell empty apart from its span and width.
                switch (col.title)
                {
                    case "AREA_TOTALE":
                        // With Singola nonzero the per-unit value is shown. For example, totArea 6
                        // with Singola 3 shows 2.
                        if (profData.Singola != 0)
                            FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], MeasurementUnits.FormatArea(profData.totArea / profData.Singola, true, 1, 1), false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        else
                            FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], MeasurementUnits.FormatArea(profData.totArea, true, 1, 1), false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;

                    case "CODICE":
                        FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], profData.code, false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;

                    case "DESCRIZIONE":
                        FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], profData.Description, false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;

                    case "ID_BARRE":
                        // Shows count × formatted length. The count is NumBarre when positive,
                        // otherwise totNumbPieces.
                        if (profData.NumBarre > 0)
                        {
                            if (string.IsNullOrEmpty(profData.barLenAltCode))
                            {
                                FppUtility.RepStyle.SetCellStyle(
                                    this.Cells[col.row, cell_col],
                                    profData.NumBarre.ToString() + " x " + MeasurementUnits.FormatDistance(profData.length, true, false, 1, 3, false, false),
                                    false,
                                    col.isBackColoGrey,
                                    profData.currentRegularFontSize,
                                    col.alignHorz, AlignVertEnum.Top, 0.5);
                            }
                            else
                            {
                                FppUtility.RepStyle.SetCellStyle(
                                    this.Cells[col.row, cell_col],
                                    profData.NumBarre.ToString() + " x " + MeasurementUnits.FormatDistance(profData.length, true, false, 1, 3, false, false) + " (" + profData.barLenAltCode + ")",
                                    false,
                                    col.isBackColoGrey,
                                    profData.currentRegularFontSize,
                                    col.alignHorz, AlignVertEnum.Top, 0.5);
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(profData.barLenAltCode))
                            {
                                FppUtility.RepStyle.SetCellStyle(
                                    this.Cells[col.row, cell_col],
                                    profData.totNumbPieces.ToString() + " x " + MeasurementUnits.FormatDistance(profData.length, true, false, 1, 3, false, false),
                                    false,
                                    col.isBackColoGrey,
                                    profData.currentRegularFontSize,
                                    col.alignHorz, AlignVertEnum.Top, 0.5);
                            }
                            else
                            {
                                FppUtility.RepStyle.SetCellStyle(
                                    this.Cells[col.row, cell_col],
                                    profData.totNumbPieces.ToString() + " x " + MeasurementUnits.FormatDistance(profData.length, true, false, 1, 3, false, false) + " (" + profData.barLenAltCode + ")",
                                    false,
                                    col.isBackColoGrey,
                                    profData.currentRegularFontSize,
                                    col.alignHorz, AlignVertEnum.Top, 0.5);
                            }
                        }
                        break;

                    case "ID_CODICE_MAGAZZINO":
                        // Stock codes longer than 15 characters are drawn 2 points smaller.
                        if (profData.stock_code.Length > 15)
                        {
                            FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], profData.stock_code, false, col.isBackColoGrey, profData.currentRegularFontSize - 2, col.alignHorz, AlignVertEnum.Top, 0.5);
                        }
                        else
                        {
                            FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], profData.stock_code, false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        }
                        break;

                    case "LUNGH_BARRA":
                        // Uses the raw number text, without going through MeasurementUnits.
                        FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], profData.length.ToString(), false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;

                    case "PERIMETRO_2":
                        string perimeter = string.Empty;
                        // Per-unit perimeter when Singola is nonzero.
                        if (profData.Singola != 0)
                            perimeter = MeasurementUnits.FormatDistance(profData.totPerimetro / profData.Singola, false, true, 1, -1, false, false);
                        else
                            perimeter = MeasurementUnits.FormatDistance(profData.totPerimetro, false, true, 1, -1, false, false); ;
                        FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], perimeter, false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;

                    case "LUNGHEZZA_TOTALE":
                        if (profData.Singola != 0)
                            FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], MeasurementUnits.FormatDistance(profData.totLength / profData.Singola, false, true, 1, -1, false, true), false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        else
                            FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], MeasurementUnits.FormatDistance(profData.totLength, false, true, 1, -1, false, true), false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;

                    case "NUMERO_BARRE_2":
                        FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], profData.NumBarre.ToString(), false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;

                    case "NUMERO_PEZZI":
                        // Both operands are int, so the division truncates. For example, 7 pieces
                        // with Singola 2 shows "3".
                        if (profData.Singola != 0)
                            FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], (profData.totNumbPieces / profData.Singola).ToString(), false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        else
                            FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], profData.totNumbPieces.ToString(), false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;

                    case "PESO_TOTALE_2":
                        if (profData.Singola != 0)
                            FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], MeasurementUnits.FormatMass(profData.totWeight / profData.Singola, true, 1, 1), false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        else
                            FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], MeasurementUnits.FormatMass(profData.totWeight, true, 1, 1), false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;

                    case "SCARTO":
                        FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], MeasurementUnits.FormatMass(profData.PesoScarto, true, 1, 1), false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;

                    case "SERIE":
                        string str_Code = profData.series;
                        // Without its label, the series is shown in parentheses.
                        if (col.hideLabel)
                        {
                            str_Code = "(" + str_Code + ")";
                        }
                        FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], str_Code, false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;

                    case "TRATTAMENTO":
                        // Compares only name and color. When they differ, the text is "external
                        // name color description/internal name color description". Otherwise only
                        // the external treatment is shown.
                        if (profData.externalTreatment.name + " " + profData.externalTreatment.color != profData.internalTreatment.name + " " + profData.internalTreatment.color)
                            FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], profData.externalTreatment.name + " " + profData.externalTreatment.color + " " + profData.externalTreatment.description + "/" + profData.internalTreatment.name + " " + profData.internalTreatment.color + " " + profData.internalTreatment.description, false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        else
                            FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], profData.externalTreatment.name + " " + profData.externalTreatment.color + " " + profData.externalTreatment.description, false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;

                    case "TRASMIT_TERMICA":
                        // Reuses str_Code, declared in the SERIE case, because switch sections
                        // share one scope. The unit text includes the translated square-meter
                        // label.
                        str_Code = profData.trasmittanzaTermica.ToString() + " (W/" + FppTranslatorMsg.GetValue("IDL_MQ", "") + ")°K";
                        FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], str_Code, false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;

                    case "UTILIZZO":
                        // The numeric usage is turned into a label through the translator.
                        FppUtility.RepStyle.SetCellStyle(this.Cells[col.row, cell_col], FppTranslatorMsg.ProfileUseLabels(profData.usage.ToString()), false, col.isBackColoGrey, profData.currentRegularFontSize, col.alignHorz, AlignVertEnum.Top, 0.5);
                        break;
                }
            }
        }
    }
}
