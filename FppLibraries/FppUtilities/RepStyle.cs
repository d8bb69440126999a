/*
 * Supplies the shared look of report tables built with C1 preview render objects: line widths and
 * colours, section-header shading, fonts and row heights. It also provides helpers that style a
 * TableCell or insert section-header rows into a RenderTable. Each style property builds a new
 * LineDef or Unit on every read, and fonts are fetched from FontCache by the name RepFontName
 * gives for the current language. Most overloads of SetBoldCellStyle and SetCellStyle forward to a
 * fuller overload and then add one setting, so a change to a base overload reaches every overload
 * that calls it.
 */
using System;
using C1.C1Report;
using C1.C1Preview;
using System.Drawing;
using System.Text.RegularExpressions;
using DorraLor.Core.FPPro;

namespace FppUtilities
{
    public static partial class FppUtility
    {
        public static class RepStyle
        {
            /// <summary>
            /// Each read builds a new Unit.
            /// </summary>
            public static Unit GridwhiteLineSepWidth
            {
                get
                {
                    return new Unit("0.5mm");
                }

            }

            public static int SectionHeaderHeight
            {
                get
                {
                    return 11;
                }
            }

            public static LineDef GridWhiteLineSep
            {
                get
                {
                    return new LineDef(GridwhiteLineSepWidth, Color.White);
                }

            }

            /// <summary>
            /// Opaque light grey, used for header shading and for any cell the helpers mark gray.
            /// </summary>
            public static Color SectionHeaderBackgroundColor
            {

                get
                {
                    return System.Drawing.Color.FromArgb(255, 230, 230, 230);
                }

            }

            public static Font SectionHeaderFontTitle
            {
                get
                {
                    // Bold, size 13, in the language-dependent report font.
                    return FontCache.GetFontObject(RepFontName, 13, FontStyle.Bold);
                }

            }

            /// <summary>
            /// Final height of the title row inserted by SetSectionHeaderTitleStyle.
            /// </summary>
            public static int RowSectionTitleHeight
            {
                get
                {
                    return 6;
                }
            }

            public static LineDef GridLineStyle
            {
                get
                {
                    return new LineDef((Unit)"0.1mm", Color.Black);
                }
            }

            public static LineDef GridLineSepSectionStyle
            {
                get
                {
                    return new LineDef((Unit)"0.5mm", Color.Black);
                }

            }

            public static LineDef GridLineDashedStyle
            {
                get
                {
                    return new LineDef((Unit)"0.1mm", Color.Gray);
                }
            }

            /// <summary>
            /// Evaluated on every read, so the font name follows the language setting at the moment
            /// a font is requested.
            /// </summary>
            public static string RepFontName
            {
                get
                {


                    if (LanguagesSetup.CurrentFpProLanguage == LanguageSetup.CSY) //chinese simplified
                        return "simsun-extb";
                    else return "calibri";




                }
            }

            /// <summary>
            /// Inserts two rows at rowIndex: a shaded, right-aligned title row spanning all
            /// columns, then a spacer row of height 3. Existing rows from rowIndex on move down by
            /// two. With mustBreakPage, the title row is marked to start a new page.
            /// </summary>
            public static void SetSectionHeaderTitleStyle(RenderTable rndTable, int rowIndex, bool mustBreakPage, string title)
            {

                rndTable.Rows.Insert(rowIndex);

                if (mustBreakPage)
                {
                    rndTable.Rows[rowIndex].PageBreakBehavior = PageBreakBehaviorEnum.MustBreak;
                }

                // The bold bottom border is set on each cell before cell 0 is made to span the
                // whole row.
                for (int i = 0; i < rndTable.Cols.Count; i++)
                {
                    rndTable.Cells[rowIndex, i].CellStyle.Borders.Bottom = LineDef.DefaultBold;
                }


                rndTable.Rows[rowIndex].Height = 7;

                rndTable.Rows.Insert(rowIndex + 1);
                rndTable.Rows[rowIndex + 1].Height = 3;
                rndTable.Cells[rowIndex + 1, 0].SpanCols = rndTable.Cols.Count;

                rndTable.Cells[rowIndex, 0].SpanCols = rndTable.Cols.Count;

                // The final title-row height comes from RowSectionTitleHeight.
                rndTable.Rows[rowIndex].Height = FppUtility.RepStyle.RowSectionTitleHeight;
                rndTable.Cells[rowIndex, 0].CellStyle.Padding.Right = 1;
                rndTable.Cells[rowIndex, 0].CellStyle.BackColor = FppUtility.RepStyle.SectionHeaderBackgroundColor;
                // Left and right borders drawn in the background colour extend the shading by 3
                // pixels on each side.
                rndTable.Cells[rowIndex, 0].CellStyle.Borders.Left = new LineDef((Unit)"3pix", FppUtility.RepStyle.SectionHeaderBackgroundColor);
                rndTable.Cells[rowIndex, 0].CellStyle.Borders.Right = new LineDef((Unit)"3pix", FppUtility.RepStyle.SectionHeaderBackgroundColor);



                rndTable.Cells[rowIndex, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
                rndTable.Cells[rowIndex, 0].Style.TextAlignVert = AlignVertEnum.Center;
                rndTable.Cells[rowIndex, 0].Style.Font = FppUtility.RepStyle.SectionHeaderFontTitle;
                rndTable.Cells[rowIndex, 0].Text = title;

            }

            public static void SetSectionHeaderTitleStyle(RenderTable rndTable, int rowIndex, bool mustBreakPage)
            {
                SetSectionHeaderTitleStyle(rndTable, rowIndex, mustBreakPage, string.Empty);
            }

            /// <summary>
            /// As SetSectionHeaderTitleStyle, with the shaded title row split into a left and a right half.
            /// </summary>
            public static void SetSectionHeaderTitleStyleTwoCol(RenderTable rndTable, int rowIndex, bool mustBreakPage)
            {
                SetSectionHeaderTitleStyle(rndTable, rowIndex, mustBreakPage, string.Empty);
                // Example: with 5 columns, half is 2, so cell 0 spans columns 0-1 and cell 2 spans
                // columns 2-4. Only the first half keeps the title font and padding from the base
                // call; the second half gets just the background.
                int half = rndTable.Cols.Count / 2;
                rndTable.Cells[rowIndex, 0].SpanCols = half;
                rndTable.Cells[rowIndex, half].SpanCols = rndTable.Cols.Count - half;
                rndTable.Cells[rowIndex, half].CellStyle.BackColor = SectionHeaderBackgroundColor;
            }

            public static void SetBoldCellStyle(TableCell cell, string text, int size)
            {
                SetBoldCellStyle(cell, text, false, size);
            }

            /// <summary>
            /// The font is one point larger than fontsize, so 9 becomes 10, in bold; padding sets
            /// only the left inner space.
            /// </summary>
            public static void SetBoldCellStyle(TableCell cell, string text, bool bottomBorderDashed, int fontsize, double padding = 0.5)
            {
                fontsize++;
                Font fnt = FontCache.GetFontObject(RepFontName, fontsize, FontStyle.Bold);


                cell.Style.Font = fnt;
                if (bottomBorderDashed)
                {
                    cell.CellStyle.Borders.Bottom = GridLineDashedStyle;
                }
                cell.CellStyle.Padding.Left = (Unit)padding;
                cell.Text = text;
            }

            public static void SetBoldCellStyle(TableCell cell, string text, bool bottomBorderDashed, AlignHorzEnum alignHoriz, int fontSize, double padding = 0.5)
            {

                SetBoldCellStyle(cell, text, bottomBorderDashed, fontSize, padding);
                cell.Style.TextAlignHorz = alignHoriz;
            }

            /// <summary>
            /// The gray background goes on Style here, whereas SetCellStyle puts it on CellStyle.
            /// </summary>
            public static void SetBoldCellStyle(TableCell cell, string text, bool bottomBorderDashed, AlignHorzEnum alignHoriz, int fontSize, bool setBackColorToGray)
            {

                SetBoldCellStyle(cell, text, bottomBorderDashed, alignHoriz, fontSize);
                if (setBackColorToGray)
                    cell.Style.BackColor = FppUtility.RepStyle.SectionHeaderBackgroundColor;
            }

            public static void SetBoldCellStyle(TableCell cell, string text, bool bottomBorderDashed, AlignVertEnum alignVert,
                AlignHorzEnum alignHoriz, int fontSize, bool setBackColorToGray)
            {

                SetBoldCellStyle(cell, text, bottomBorderDashed, alignHoriz, fontSize, setBackColorToGray);
                if (setBackColorToGray)
                    cell.Style.BackColor = FppUtility.RepStyle.SectionHeaderBackgroundColor;
                cell.Style.TextAlignVert = alignVert;
            }

            /// <summary>
            /// Replaces the cell's content with a nested 2 by 3 table. Row 0 is a thin separator
            /// with a thick top line over the first two columns. Row 1 holds an info glyph from a
            /// symbol font in column 0, a narrow gap in column 1, and the text in column 2, in
            /// italics one point smaller than fontSize.
            /// </summary>
            public static void SetCellInfoStyle(TableCell cell, string text, int fontSize)
            {
                Font fntWeb = FontCache.GetFontObject("webdings", fontSize, FontStyle.Regular);
                Font fntCalibri = FontCache.GetFontObject(RepFontName, fontSize - 1, FontStyle.Italic);

                RenderTable rndTable = new RenderTable(2, 3);

                rndTable.Rows[0].Height = 0.5;

                rndTable.Cells[0, 0].Style.Borders.Top = GridLineSepSectionStyle;
                rndTable.Cells[0, 0].Style.Spacing.Top = 2;
                rndTable.Cells[0, 0].Style.Padding.Top = 1;
                rndTable.Cells[0, 1].Style.Borders.Top = GridLineSepSectionStyle;

                rndTable.Cols[0].Width = (Unit)5;
                rndTable.Cols[1].Width = (Unit)2;

                rndTable.Cells[1, 0].Text = "i";
                rndTable.Cells[1, 0].Style.Font = fntWeb;

                rndTable.Cells[1, 2].Text = text;
                rndTable.Cells[1, 2].Style.Font = fntCalibri;
                rndTable.Cells[1, 2].Style.TextAlignVert = AlignVertEnum.Center;
                rndTable.Cells[1, 2].Style.TextAlignHorz = AlignHorzEnum.Left;

                cell.RenderObject = rndTable;
            }

            /// <summary>
            /// Set the standard cell style. Ex header data cell style, track codes style etc
            /// </summary>
            public static void SetCellStyle(TableCell cell, string text, bool bottomBorderDashed,
                bool setBackColorToGray, int fontSize, AlignHorzEnum horzAlignEnum = AlignHorzEnum.Left, AlignVertEnum vertAlignEnum = AlignVertEnum.Top, double padding = 0.5)
            {
                // Unlike SetBoldCellStyle, the font is regular and uses fontSize without
                // adjustment.
                Font fnt = FontCache.GetFontObject(RepFontName, fontSize, FontStyle.Regular);
                cell.Style.Font = fnt;
                if (bottomBorderDashed)
                {
                    cell.CellStyle.Borders.Bottom = GridLineDashedStyle;
                }

                if (setBackColorToGray)
                {
                    cell.CellStyle.BackColor = FppUtility.RepStyle.SectionHeaderBackgroundColor;
                }
                cell.CellStyle.Padding.Left = (Unit)padding;
                cell.Text = text;

                cell.CellStyle.TextAlignVert = vertAlignEnum;
                cell.CellStyle.TextAlignHorz = horzAlignEnum;

                cell.Style.TextAlignHorz = horzAlignEnum;
                cell.Style.TextAlignVert = vertAlignEnum;

            }

            public static void SetCellStyle(TableCell cell, string text, bool bottomBorderDashed, bool setBackColorToGray, int fontSize)
            {

                SetCellStyle(cell, text, bottomBorderDashed, setBackColorToGray, fontSize, AlignHorzEnum.Left, AlignVertEnum.Top);
            }

            /// <summary>
            /// The barcode font is built once, when the class is first used, and is shared by every
            /// SetCellBarCode call.
            /// </summary>
            public static Font _fnBC = FontCache.GetFontObject("EAN13", 30, FontStyle.Regular);

            /// <summary>
            /// Only isOrder equal to 1 puts barcode text in the cell. Other values leave the text
            /// empty but still apply the font, padding and centring.
            /// </summary>
            public static void SetCellBarCode(TableCell cell, string barCode, int ID, int isOrder)
            {
                String barCodeRep = barCode;

                // When characters 6 and 7 are both '0' and ID is 1 to 99, those two characters are
                // replaced by ID as two digits. Example: "12345600789" with ID 7 becomes "123456"
                // + "07" + "789" = "12345607789".
                if (barCodeRep.Length > 7 && barCodeRep[6] == '0' && barCodeRep[7] == '0' && ID > 0 && ID < 100)
                {

                    barCodeRep = String.Format("{0}{1:D2}{2}", barCode.Substring(0, 6), ID, barCode.Substring(8));
                }

                // Every '.' is removed after the ID substitution, so dots still count toward
                // positions 6 and 7 in the test above.
                barCodeRep = Regex.Replace(barCodeRep, "[.]", "");



                cell.Style.Font = _fnBC;

                if (isOrder == 1)
                {
                    cell.Text = barCodeRep;
                    // The cleaned code is passed through FppUtility.CodificaBC before it is shown
                    // in the barcode font.
                    cell.Text = FppUtility.CodificaBC(barCodeRep, 0);
                }
                else
                {
                    cell.Text = "";
                }
                cell.CellStyle.Padding.Top = 2;
                cell.CellStyle.TextAlignHorz = AlignHorzEnum.Center;
                cell.CellStyle.TextAlignVert = AlignVertEnum.Center;
                // Word wrap is turned off so the barcode stays on a single line.
                cell.CellStyle.WordWrap = false;
            }

        }
    }
}
