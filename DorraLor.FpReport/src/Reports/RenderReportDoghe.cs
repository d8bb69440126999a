/*
 * Builds a report table with one block per job item, each block being a nested grid that shows the
 * item's picture, identifier, type, size, area, description, quantity, series, treatments,
 * fittings, glass, panel, location, blank note lines and a drawn check box. While rows are added,
 * the constructor keeps a running printed height against the renderer's current page body height.
 * When less than 65 units remain, it turns the row just inserted into a repeated section header,
 * advances the renderer's page counter and records that row's index. After all items are placed,
 * the table is appended to the document body and every recorded header row is titled with its page
 * number and the page total. TablePageHeader reads the shared _jobItemInfo field, so the loop must
 * set that field to the current item before calling it.
 */
using System;
using C1.C1Preview;
using System.Collections.Generic;
using C1.Win.C1Chart;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Controls;

namespace DorraLor.FpReport.Reports
{
  public class RenderReportDoghe : RenderTable
  {
    /// <summary>
    /// Replaced by the caller's document in the main constructor; only the parameterless
    /// constructor keeps this fresh empty document.
    /// </summary>
    private C1PrintDocument _doc = new C1PrintDocument();
    /// <summary>
    /// Used as the outer column count passed to the base table, as the span of each item row, and
    /// as a size of the nested grid.
    /// </summary>
    private const int TOT_COLS = 12;
    private DataSources.JobItemInfo _jobItemInfo;
    private List<DataSources.JobItemInfo> _jobItems;
    /// <summary>
    /// Height consumed on the current page since its header; it restarts at SectionHeaderHeight
    /// after each page break and grows by 35 plus 4 per item.
    /// </summary>
    private double _currTotRepPrintedHeight;
    private FpReport.Wpf.CC.MainMenuExp _mainMenuExp;
    /// <summary>
    /// Font size applied to every label and value cell of the nested grids; the main constructor
    /// sets it to 8.
    /// </summary>
    int _currentRegularFontSize;

    public RenderReportDoghe()
    {
    }

    /// <summary>
    /// Does all the building work, and as a side effect makes the menu's non-printable-classes
    /// button visible.
    /// </summary>
    public RenderReportDoghe(C1PrintDocument doc, List<DataSources.JobItemInfo> jobItems, FpReport.Wpf.CC.MainMenuExp mainMenuExp)
      : base(1, TOT_COLS) // C r e a z i o n e   t a b e l l a 
    {
      _currentRegularFontSize = 8;
      _mainMenuExp = mainMenuExp;
      _mainMenuExp.btnNotPrintableClasses.Visibility = System.Windows.Visibility.Visible;
      _jobItems = jobItems;
      _doc = doc;
      Style.GridLines.All = Utility.RepStyle.GridWhiteLineSep;

      #region S e t   l a r g h e z z e   c o l o n n e 
      Width = Utility.RepWidth;
      Cols[0].Width = 27; // Immagine
      Cols[1].Width = 10; // Voce
      Cols[2].Width = 20; // Valore
      Cols[3].Width = 20; // Tipo
      Cols[4].Width = 20; // Valore
      Cols[5].Width = 20; // Misure
      Cols[6].Width = 20; // Valore
      Cols[7].Width = 15; // Misure
      Cols[8].Width = 15; // Valore
      Cols[9].Width = 15; // Misure
      // The last sized column takes whatever is left of Utility.RepWidth after the listed fixed
      // amounts are subtracted.
      Cols[10].Width = Utility.RepWidth - 27 - 10 - 25 - 20 - 20 - 20 - 20 - 20 - 15 - 15 - 15; // V a l o r e
      #endregion

      // Fixed sizing makes the explicit heights set below (35 and 4) the heights that are used.
      RowSizingMode = TableSizingModeEnum.Fixed;

      Style.Padding.Top = 1;
      Utility.RepStyle.SetSectionHeaderTitleStyle(this, 0, true);
      // The section header styled on row 0 already occupies part of the first page, so the running
      // height starts from its height.
      _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;

      double pageBodyHeight = (Renderer.CurrentRepPageNumber == 0 ? Template.Default(_doc).BodyHeightFirstPage : Template.Default(_doc).BodyHeightDefaultPage);
      int totPieces = 0;
      int tot = 1;
      // Row 0 is the first page's header, so its index is seeded here; each page break adds one
      // more index.
      List<int> lstCellsPgHeaderRowIndex = new List<int>(); lstCellsPgHeaderRowIndex.Add(0);
      // The index is pre-incremented before every Insert, so each item's rows follow the previous
      // item's rows in order.
      int currRowIndex = Rows.Count - 2;
      int pgHeaderRowIndex = 0;
      // Calcolo il num. di righe necessario in funzioni delle caratteristiche del documento JobItem
      foreach (var ji in _jobItems)
      {
        #region   S e z i o n e   i n t e s t a z i o n e    t a b e l l a  ( v o c i )
        _jobItemInfo = ji;

        this.Rows.Insert(++currRowIndex);
        // Example: a body height of 700 with 640 already used leaves 60, which is below 65, so a
        // new page header is started before this item.
        if ((Renderer.CurrentPageBodyHeight - _currTotRepPrintedHeight) < 65)
        {
          Utility.RepStyle.SetSectionHeaderTitleStyle(this, currRowIndex, true);
          Renderer.IncrementRepCurrentPageNumber();
          lstCellsPgHeaderRowIndex.Add(currRowIndex);
          // The inserted row now holds the header, so the item's content moves to the next index,
          // and the running height restarts from the header alone.
          ++currRowIndex;
          _currTotRepPrintedHeight = Utility.RepStyle.SectionHeaderHeight;
          // Counts pages for the "x of total" title; it starts at 1 for the first page.
          ++tot;
          if (Renderer.CurrentRepPageNumber == 1)
            pageBodyHeight = Template.Default(Renderer.C1PrintDocument).BodyHeightDefaultPage;
        }
        // Each item block is given a fixed 35 units, which is added to the page's running height.
        this.Rows[currRowIndex].Height = 35;
        _currTotRepPrintedHeight += 35;

        pgHeaderRowIndex = currRowIndex; this.Rows.Insert(++currRowIndex);
        this.Cells[pgHeaderRowIndex, 0].SpanCols = TOT_COLS;
        // The nested grid is built from the _jobItemInfo set at the top of this iteration and
        // spans every column of the row.
        this.Cells[pgHeaderRowIndex, 0].RenderObject = TablePageHeader();

        // A 4-unit spacer row whose bottom border separates one item from the next.
        this.Rows.Insert(++currRowIndex);
        this.Rows[currRowIndex].Height = 4;
        _currTotRepPrintedHeight += 4;
        this.Rows[currRowIndex].Style.Borders.Bottom = Utility.RepStyle.GridLineSepSectionStyle;
        #endregion
      }
      // Added to the document only after every row exists, so the page count passed next is final.
      _doc.Body.Children.Add(this);
      UpdateReportTitle(tot, lstCellsPgHeaderRowIndex, totPieces);
    }

    /// <summary>
    /// Example: with totPgs 3, the second recorded header reads the translated title followed by "(
    /// 2 di 3 )"; arguments {1} and {2} are always empty strings.
    /// </summary>
    private void UpdateReportTitle(int totPgs, List<int> lstCellsPgHeaderRowIndex, int totPieces)
    {
      for (int i = 0; i < lstCellsPgHeaderRowIndex.Count; i++)
        Cells[lstCellsPgHeaderRowIndex[i], 0].Text = String.Format("{0} - {1} {2} ( {3} {4} {5} )", Translator.GetValue("IDREPORTDOGHE", ""), "", "", i + 1, Translator.GetValue("di",""), totPgs);
    }

    /// <summary>
    /// The picture sits in column 0 spanning the rows, labels sit in column 1, and values start in
    /// column 2 with wide spans.
    /// </summary>
    private RenderTable TablePageHeader()
    {
      RenderTable r = new RenderTable(TOT_COLS, 8);

      r.Cols[0].Width = 45; // immagine
      r.Cols[7].Width = 30;

      r.Cells[0, 0].Image = _jobItemInfo.GetBitmap();
      r.Cells[0, 0].Style.ImageAlign.KeepAspectRatio = true;

      for (int i = 1; i < 7; i++)
        r.Cols[i].Width = 20;
      // Every row index except 1 gets a height of 5, so the description row keeps its own height.
      for (int i = 0; i < TOT_COLS; i++)
        if (i != 1)
          r.Rows[i].Height = 5;

      r.Cells[0, 0].SpanRows = 9;
      // Value cells in rows 7 to 11 span 4 columns to leave room for the check area on the right;
      // the other value cells span 6.
      for (int i = 1; i < TOT_COLS; i++)
        if (i == 7 || i == 8 || i == 9 || i == 10 || i == 11 || i == TOT_COLS)
          r.Cells[i, 2].SpanCols = 4;
        else
          r.Cells[i, 2].SpanCols = 6;

      // The dashed right border is set on both Style and CellStyle of each cell, marking the edge
      // between the value area and the check area.
      r.Cells[7, 2].Style.Borders.Right = Utility.RepStyle.GridLineDashedStyle; 
      r.Cells[8,2].Style.Borders.Right = Utility.RepStyle.GridLineDashedStyle;
      r.Cells[9,2].Style.Borders.Right = Utility.RepStyle.GridLineDashedStyle;
      r.Cells[7, 2].CellStyle.Borders.Right = Utility.RepStyle.GridLineDashedStyle;
      r.Cells[8, 2].CellStyle.Borders.Right = Utility.RepStyle.GridLineDashedStyle;
      r.Cells[9, 2].CellStyle.Borders.Right = Utility.RepStyle.GridLineDashedStyle;
      r.Cells[10, 1].Style.Borders.Right = Utility.RepStyle.GridLineDashedStyle;
      r.Cells[11, 1].Style.Borders.Right = Utility.RepStyle.GridLineDashedStyle;
      r.Cells[10, 1].CellStyle.Borders.Right = Utility.RepStyle.GridLineDashedStyle;
      r.Cells[11, 1].CellStyle.Borders.Right = Utility.RepStyle.GridLineDashedStyle;

      #region Titoli colonne
      Utility.RepStyle.SetBoldCellStyle(r.Cells[0, 1], Translator.GetValue("VOCE_2", ""), true, _currentRegularFontSize);
      Utility.RepStyle.SetCellStyle(r.Cells[0, 2], _jobItemInfo.ID.ToString(), true, false, _currentRegularFontSize);
      Utility.RepStyle.SetBoldCellStyle(r.Cells[0, 3], Translator.GetValue("TIPO", ""), true, _currentRegularFontSize);
      Utility.RepStyle.SetCellStyle(r.Cells[0, 4], _jobItemInfo.Label, true, false, _currentRegularFontSize);
      Utility.RepStyle.SetBoldCellStyle(r.Cells[0, 5], Translator.GetValue("MISURE", ""), true, _currentRegularFontSize);
      // The size appears as length x height, with both parts formatted by FormatDistance using the
      // same arguments.
      Utility.RepStyle.SetCellStyle(r.Cells[0, 6], String.Format("{0}x{1}", 
        MeasurementUnits.FormatDistance(_jobItemInfo.Length, true, false, -1, -1, false, false),
        MeasurementUnits.FormatDistance(_jobItemInfo.Height, true, false, -1, -1, false, false)), 
        true, false, _currentRegularFontSize);
        Utility.RepStyle.SetCellStyle(r.Cells[0, 7], String.Format("{0}={1}", Translator.GetValue("AREA", ""), MeasurementUnits.FormatArea(_jobItemInfo.Area, true, 2, 3)), true, false, _currentRegularFontSize);
      #endregion

      #region Righe

      Utility.RepStyle.SetBoldCellStyle(r.Cells[1, 1], Translator.GetValue("DESCRIZIONE", ""), true, _currentRegularFontSize);
      Utility.RepStyle.SetCellStyle(r.Cells[1, 2], _jobItemInfo.Description, true, false, _currentRegularFontSize);

      Utility.RepStyle.SetBoldCellStyle(r.Cells[2, 1], Translator.GetValue("Quantita_ABR", ":"), true, _currentRegularFontSize);
      Utility.RepStyle.SetCellStyle(r.Cells[2, 2], _jobItemInfo.Quantity.ToString(), true, false, _currentRegularFontSize);

      Utility.RepStyle.SetBoldCellStyle(r.Cells[3, 1], Translator.GetValue("SERIE", ""), true, _currentRegularFontSize);
      // The profile series text is requested with '/' as the argument.
      Utility.RepStyle.SetCellStyle(r.Cells[3, 2], _jobItemInfo.GetFilteredProfileSeries('/'), true, false, _currentRegularFontSize);

      Utility.RepStyle.SetBoldCellStyle(r.Cells[4, 1], Translator.GetValue("TRATTAMENTO", ":"), true, _currentRegularFontSize);
      // External and internal treatment are joined with a single space, so a missing one leaves a
      // stray space.
      Utility.RepStyle.SetCellStyle(r.Cells[4, 2], _jobItemInfo.ExternalTreatment + " " + _jobItemInfo.InternalTreatment, true, false, _currentRegularFontSize);

      Utility.RepStyle.SetBoldCellStyle(r.Cells[5, 1], Translator.GetValue("ACCESSORIO", ":"), true, _currentRegularFontSize);
      Utility.RepStyle.SetCellStyle(r.Cells[5, 2], _jobItemInfo.GetFilteredFittingsSeries(), true, false, _currentRegularFontSize);

      Utility.RepStyle.SetBoldCellStyle(r.Cells[6, 1], Translator.GetValue("VETRO_2", ":"), true, _currentRegularFontSize);
      Utility.RepStyle.SetCellStyle(r.Cells[6, 2], _jobItemInfo.GetFilteredGlassesCodeTreat(), true, false, _currentRegularFontSize);

      Utility.RepStyle.SetBoldCellStyle(r.Cells[7, 1], Translator.GetValue("PANNELLO_2", ":"), true, _currentRegularFontSize);
      Utility.RepStyle.SetCellStyle(r.Cells[7, 2], _jobItemInfo.GetFilteredPanelsCode(), true, false, _currentRegularFontSize);

      Utility.RepStyle.SetBoldCellStyle(r.Cells[8, 1], Translator.GetValue("ID_UBICAZIONE", ":"), true, _currentRegularFontSize);
      Utility.RepStyle.SetCellStyle(r.Cells[8, 2], _jobItemInfo.Location, true, false, _currentRegularFontSize);

      Utility.RepStyle.SetBoldCellStyle(r.Cells[9, 1], Translator.GetValue("NOTE", ""), true, _currentRegularFontSize);
      // The note value cell spans 4 columns and holds a single space, which keeps the row styled
      // even with no text.
      r.Cells[9, 2].SpanCols = 4;
      Utility.RepStyle.SetBoldCellStyle(r.Cells[9, 2], " ", true, _currentRegularFontSize);

      // Rows 10 and 11 get blank bold cells spanning 5 columns from column 1, giving empty lines
      // below the note label.
      r.Cells[10, 1].SpanCols = 5;
      Utility.RepStyle.SetBoldCellStyle(r.Cells[10, 1], " ", true, _currentRegularFontSize);
      r.Cells[11, 1].SpanCols = 5;
      Utility.RepStyle.SetBoldCellStyle(r.Cells[11, 1], " ", true, _currentRegularFontSize);

      #region Check
      Utility.RepStyle.SetBoldCellStyle(r.Cells[7, 6], Translator.GetValue("ID_CHECK", ":"), false, _currentRegularFontSize);
      // The check cell spans 8 rows and holds a RenderGraphics with a 30 by 30 rectangle drawn at
      // offset 8,8 in a 3-wide black pen, aligned left and centered vertically.
      r.Cells[7, 7].SpanRows = 8;
      RenderGraphics rg = new RenderGraphics(); rg.Graphics.DrawRectangle(new System.Drawing.Pen(System.Drawing.Color.Black, 3), new Rectangle(8, 8, 30, 30));
      r.Cells[7, 7].Style.ImageAlign.KeepAspectRatio = true;
      r.Cells[7, 7].CellStyle.ImageAlign.KeepAspectRatio = true;
      r.Cells[7, 7].RenderObject = rg;
      r.Cells[7, 7].Style.ImageAlign.AlignVert = C1.C1Preview.ImageAlignVertEnum.Center;
      r.Cells[7, 7].Style.ImageAlign.AlignHorz = C1.C1Preview.ImageAlignHorzEnum.Left;
      #endregion
      #endregion
      return r;
    }
  }
}
