/*
 * Builds pieces of a C1 print document for report subclasses: it locates an XML file in the temp
 * folder, loads images into detached bitmaps, and appends blank lines, divider bars, page breaks
 * and a standard item header table. Each append helper adds to doc.Body.Children at call time, so
 * the order of calls sets the order on the page. The styling helpers read _printFontSize and
 * _printFontName, so subclasses should set those before calling them. SetJXFile, GetBitmap and
 * stampaHeaderStandard log any failure and rethrow a plain Exception whose message is the method
 * name followed by the original message.
 */
using System;
using C1.C1Preview;

namespace DorraLor.FpReport.Reports
{
	/// <summary>
	/// Descrizione di riepilogo per RenderBasePageJX.
	/// </summary>
	internal class RenderBasePageJX : RenderTable
	{
		//TJXPPRINT
		protected const string FILEXML = "TJXPPRINT.XML";
		protected System.Drawing.Font _printFont;
		protected string _printFontName;
		/// <summary>
		/// Base font size for the header table; titles use twice this value.
		/// </summary>
		protected int _printFontSize = 9;
		protected string StartPath = "";
		/// <summary>
		/// Filled by SetJXFile with the full path of FILEXML, even when the file is absent.
		/// </summary>
		protected string XMLPath = "";

		public RenderBasePageJX()
		{
		}

		protected bool SetJXFile()
		{
			try
			{
				// A missing file returns false rather than throwing; only errors in building the
				// path or checking the file reach the catch.
				XMLPath = System.IO.Path.Combine(DorraLor.Core.FPPro.FPProIni.System.TmpPath, FILEXML);
				return System.IO.File.Exists(XMLPath);
			}
			catch (Exception ex)
			{
				FppLogManager.LogManager.WriteLogException("SetJXFile - " + ex.Message);
				throw new Exception("SetJXFile - " + ex.Message);
			}
		}

		protected System.Drawing.Image GetBitmap(string fullName)
		{
			try
			{
				// The loaded image is copied into a new Bitmap and then disposed, so the source
				// file is not held open by GDI+; the caller owns the returned copy.
				using (System.Drawing.Image image = System.Drawing.Image.FromFile(fullName))
				{
					return new System.Drawing.Bitmap(image);
				}
			}
			catch (Exception ex)
			{
				FppLogManager.LogManager.WriteLogException("GetBitmap - " + ex.Message);
				throw new Exception("GetBitmap - " + ex.Message);
			}
		}

		protected void stampaLineaVuota(C1PrintDocument doc)
		{
			RenderText r = new RenderText();
			// Uses a space rather than empty text so the element takes up a line.
			r.Text = " ";
			doc.Body.Children.Add(r);
		}

		/// <summary>
		/// Writes only column 0 and advances the caller's row counter, so the next write lands on
		/// the following row; the default height is 3 table units.
		/// </summary>
		protected void inserisciRigaVuotaOnRndTable(RenderTable rndTable, ref int rigaCorrente, int altezza = 3)
		{
			rndTable.Cells[rigaCorrente, 0].Text = "";
			rndTable.Rows[rigaCorrente].Height = altezza;
			rigaCorrente++;
		}

		protected static void stampaLineaDivisoria(C1PrintDocument doc, int altezzaLinea = 1)
		{
			RenderTable rndTbl = new RenderTable();
			rndTbl.Cells[0, 0].Style.BackColor = System.Drawing.Color.LightGray;
			// A light grey band with a thin grey bottom border, whose height comes from
			// altezzaLinea.
			rndTbl.Cells[0, 0].Style.GridLines.Bottom = new LineDef("0.5pt", System.Drawing.Color.Gray);
			rndTbl.Rows[0].Height = altezzaLinea;
			rndTbl.Cells[0, 0].Text = " ";
			doc.Body.Children.Add(rndTbl);
		}

		protected static void stampaSaltoPagina(C1PrintDocument doc)
		{
			RenderText rndTxt = new RenderText();
			rndTxt.Text = "";
			// The empty text exists only to carry the page break, so later content starts on a new
			// page.
			rndTxt.BreakAfter = BreakEnum.Page;
			doc.Body.Children.Add(rndTxt);
		}

		protected void setTitleTextStyle(RenderText rndTxt, string fontName)
		{
			// The title is twice the base size, for example 9 becomes 18 points.
			rndTxt.Style.FontSize = _printFontSize * 2;
			rndTxt.Style.FontName = fontName;
			rndTxt.Style.FontBold = true;
			rndTxt.Style.TextAlignHorz = AlignHorzEnum.Center;
		}

		protected void allineaValoreUmOnRndTable(RenderTable rndTable, int row, int col)
		{
			//allineo il valore a destra
			rndTable.Cols[col].Style.TextAlignHorz = AlignHorzEnum.Right;
			// Column alignment applies to the whole column, but the padding is set only on this
			// row's cells, so the value in col and the unit in col + 1 sit next to each other
			// across their shared border. The caller must make sure col + 1 is a valid column.
			rndTable.Cells[row, col].CellStyle.Padding.Right = 1;
			rndTable.Cols[col + 1].Style.TextAlignHorz = AlignHorzEnum.Left;
			rndTable.Cells[row, col + 1].CellStyle.Padding.Left = 1;
		}

		protected void stampaHeaderStandard(C1PrintDocument doc, FPItemJX currentItemJX, int SightInt, string serieProfili, string coloreInterno, string coloreEsterno, string vetri, string pannelli)
		{
			try
			{
				// Counts the filled rows, so that after the ten label/value pairs it equals the
				// span the image needs.
				int row = 0;

				RenderTable rndTable = new RenderTable();

				rndTable.Style.FontSize = _printFontSize;
				rndTable.Style.FontName = _printFontName;

				rndTable.CellStyle.Borders.All = FppUtilities.FppUtility.RepStyle.GridLineDashedStyle;

				rndTable.Cols[1].CellStyle.Padding.Left = 3;
				rndTable.Cols[2].CellStyle.Padding.Left = 3;

				// Passed to every SetCellStyle call as the row height, so all ten rows share it.
				double tableProfiliHeight = 1;

				//col0 => image, col1 => $, col2 => values
				rndTable.Cols[0].Width = "20%";
				rndTable.Cols[1].Width = "20%";
				rndTable.Cols[2].Width = "60%";

				//VOCE
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 1], FppTranslator.FppTranslatorMsg.GetValue("VOCE_2"), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 2], currentItemJX.JobItem.ToString(), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				row++;

				//TIPO
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 1], FppTranslator.FppTranslatorMsg.GetValue("TIPO_3"), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 2], currentItemJX.JobLabel, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				row++;

				//DESCRIZIONE
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 1], FppTranslator.FppTranslatorMsg.GetValue("DESCRIZIONE_4"), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 2], currentItemJX.Description, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				row++;

				//NUM. PEZZI
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 1], FppTranslator.FppTranslatorMsg.GetValue("NUMERO_PEZZI"), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 2], currentItemJX.Multiply.ToString(), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				row++;

				//MISURE
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 1], FppTranslator.FppTranslatorMsg.GetValue("MISURE"), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 2], currentItemJX.Size, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				row++;

				//SERIE PROFILI
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 1], FppTranslator.FppTranslatorMsg.GetValue("SERIE_IMPIEGATE"), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 2], serieProfili, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				row++;

				//COLORE ESTERNO
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 1], FppTranslator.FppTranslatorMsg.GetValue("COLORE_ESTERNO_5"), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 2], coloreEsterno, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				row++;

				//COLORE INTERNO
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 1], FppTranslator.FppTranslatorMsg.GetValue("COLORE_INTERNO_5"), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 2], coloreInterno, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				row++;

				//VETRI
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 1], FppTranslator.FppTranslatorMsg.GetValue("VETRI_3"), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 2], vetri, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				row++;

				//PANNELLI
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 1], FppTranslator.FppTranslatorMsg.GetValue("PANNELLI_2"), false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				FppUtilities.FppUtility.RepStyle.SetCellStyle(rndTable.Cells[row, 2], pannelli, false, false, _printFontSize, AlignHorzEnum.Left, AlignVertEnum.Top, tableProfiliHeight);
				row++;

				//image
				rndTable.Cells[0, 0].SpanRows = row;
				rndTable.Cells[0, 0].Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
				rndTable.Cells[0, 0].Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
				// If the image fails to load, the error is wrapped twice, giving a message such as
				// "stampaHeaderStandard - GetBitmap - …".
				rndTable.Cells[0, 0].Image = GetBitmap(currentItemJX.imageItem);

				// The table is added only after every cell is filled, so a failure earlier in the
				// method leaves the document unchanged.
				doc.Body.Children.Add(rndTable);
			}
			catch (Exception ex)
			{
				FppLogManager.LogManager.WriteLogException("stampaHeaderStandard - " + ex.Message);
				throw new Exception("stampaHeaderStandard - " + ex.Message);
			}
		}
	}
}
