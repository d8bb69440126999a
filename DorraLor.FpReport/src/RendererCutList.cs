/*
 * Builds a job's printable reports with C1Preview. InitializeRender creates the one renderer kept
 * in _renderer, splits the loaded job records by reader type into CurrentJob lists and attaches
 * them to each job item. Generate then adds one print document per checked menu option to the
 * shared multi-document, while Ws_Generate_Pdf exports a fixed set of PDF files into a per-job
 * folder. Section documents are reset by DefaultSettingsSingle, filled by report classes
 * constructed with them, and finished by SingleDocumentGenerate, which titles the page header with
 * a running page offset. The static entry points go through _renderer, so InitializeRender must
 * run first.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Persistence;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Wpf.CC;
using FppTranslator;
using FppUtilities;
using C1.Win.C1Ribbon;
using System.Xml.Linq;

namespace DorraLor.FpReport
{
	/// <summary>
	/// Report renderer for a job's item, cut, material and manufacturing lists. The constructor is
	/// private, so instances come only from InitializeRender, which stores the newest one in the
	/// static _renderer used by every static entry point below.
	/// </summary>
	public class RendererCutList : RendererBase    // Base of all future renderer for module report
	{
		/// <summary>
		/// Abstract nested type that declares only a read-write Id string; derived types supply its
		/// storage.
		/// </summary>
		public abstract  class BaseProduct
		{
			public abstract string Id { get; set; }
		}
		/// <summary>
		/// Equality for fitting elements, used with LINQ Except when two openings are compared for
		/// identical fittings. A missing child element makes Element return null, and reading Value
		/// on it throws NullReferenceException.
		/// </summary>
		public class XElementFittingComparer : IEqualityComparer<XElement>
		{

			public bool Equals(XElement x, XElement y)
			{
				string xbrand = x.Element("brand").Value;
				string ybrand = y.Element("brand").Value;
				string xseries = x.Element("series").Value;
				string yseries = y.Element("series").Value;
				string xcode = x.Element("code").Value;
				string ycode = y.Element("code").Value;
				string xdescription = x.Element("description").Value;
				string ydescription = y.Element("description").Value;
				string xclass = x.Element("class").Value;
				string yclass = y.Element("class").Value;
				string xcategory = x.Element("category").Value;
				string ycategory = y.Element("category").Value;
				string xqty = x.Element("qty").Value;
				string yqty = y.Element("qty").Value;

				// Two fittings are equal only when all seven child values match by ordinal string
				// comparison, so the same code with a different qty counts as a different fitting.
				if (xbrand == ybrand && xseries == yseries && xcode == ycode && xdescription == ydescription && xclass == yclass && xcategory == ycategory && xqty == yqty)
					return true;
				else
					return false;
			}

			public int GetHashCode(XElement x)
			{
				// Hashing on code alone keeps the hash contract, because equal fittings always
				// share a code. Fittings that differ only in qty or description land in the same
				// bucket and are then told apart by Equals.
				return (x.Element("code").Value).GetHashCode();
			}
		}
		/// <summary>
		/// Equality for piece elements, where a piece's identity is its compressed_id text alone.
		/// Like the fitting comparer, it throws when the child element is absent.
		/// </summary>
		public class XElementPieceComparer : IEqualityComparer<XElement>
		{

			public bool Equals(XElement x, XElement y)
			{
				string xcomp = x.Element("compressed_id").Value;
				string ycomp = y.Element("compressed_id").Value;
				

				if (xcomp == ycomp)
					return true;
				else
					return false;
			}

			/// <summary>
			/// Consistent with Equals, since both read only compressed_id.
			/// </summary>
			public int GetHashCode(XElement x)
			{
				return (x.Element("compressed_id").Value).GetHashCode();
			}
		}
		/// <summary>
		/// Builds the header table at the top of an item's materials page from the first entry of
		/// _jobItems only, so an empty list throws. Row 0 spans every column and holds the title.
		/// Column 0 holds the item picture in the middle rows and the barcode in the last row. Each
		/// configured cell puts a bold label at (row, col) and its value at (row, col + 1). Page
		/// font size, cell positions and table size all come from the RENDERMATERIALITEM section of
		/// the configuration.
		/// </summary>
		private C1.C1Preview.RenderTable TablePageHeader(List<JobItemInfo> _jobItems, bool mustUseAltSight = false)
		{
			int fSize = ConfigRead.ReadPageDrawOpt("RENDERMATERIALITEM", "PAGEOPTIONS").pageFontSize;
			

			// Both results are stored in instance fields, so each call overwrites what the
			// previous header left there.
			listVisibleColumns = ConfigRead.ReadCellDataRP("RENDERMATERIALITEM", "HEADERTABLE", false);
			tableDrawData = ConfigRead.ReadTabDrawDataHB("RENDERMATERIALITEM", "HEADERTABLE");
			// The row and column counts come from configuration, so every configured cell
			// position, including col + 1, must fall inside them.
			RenderTable hdrLogo = new C1.C1Preview.RenderTable(tableDrawData.tabRowCount, tableDrawData.tabColCount);

			hdrLogo.Rows[0].Height = tableDrawData.tabRowHeight;
			hdrLogo.Cells[0, 0].SpanCols = tableDrawData.tabColCount;
			// The title suffix depends on whether the single-item option is checked: the
			// RESOCONTO_SINGOLO key is used when it is, RESOCONTO_COMPLESSIVO otherwise.
			if (_mainMenuExp.chkSeparateFromItemLstOne.IsChecked.Value)
				FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(hdrLogo.Cells[0, 0], FppTranslatorMsg.GetValue("MATERIALI_PER_TIPOLOGIA", "(") + FppTranslatorMsg.GetValue("RESOCONTO_SINGOLO", ")"), true, AlignHorzEnum.Right, 10, true);
			else
				FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(hdrLogo.Cells[0, 0], FppTranslatorMsg.GetValue("MATERIALI_PER_TIPOLOGIA", "(") + FppTranslatorMsg.GetValue("RESOCONTO_COMPLESSIVO", ")"), true, AlignHorzEnum.Right, 10, true);
			hdrLogo.Cells[0, 0].Style.Borders.Bottom = LineDef.DefaultBold;
			hdrLogo.Cols[0].Width = tableDrawData.tabFstColWidth;
			// The picture follows mustUseAltSight, which callers compute from the sight toggle and
			// from whether every item has an alternate view.
			hdrLogo.Cells[1, 0].Image = _jobItems[0].GetBitmap(mustUseAltSight);
			hdrLogo.Cells[1, 0].Style.ImageAlign.KeepAspectRatio = true;
			// Spanning tabRowCount - 2 rows covers rows 1 to tabRowCount - 2 and leaves the last
			// row for the barcode. With 6 rows, the image covers rows 1 to 4 and the barcode goes
			// in row 5.
			hdrLogo.Cells[1, 0].SpanRows = tableDrawData.tabRowCount - 2;  // Tiro via l'ultra riga tabRowHeight

			foreach (CellDetailRP elm in listVisibleColumns)
			{
				FppUtilities.FppUtility.RepStyle.SetBoldCellStyle(hdrLogo.Cells[elm.row, elm.col], FppTranslatorMsg.GetValue(elm.title, string.Empty), false, AlignHorzEnum.Left, fSize, true);
				hdrLogo.Rows[elm.row].Height = tableDrawData.tabRowHeight;
				// The label column gets a third of the configured width, and the value column gets
				// the full width further down. For colWidth 30, the label column is 10 and the
				// value column is 30. When two entries share a column, the last one written sets
				// its width.
				hdrLogo.Cols[elm.col].Width = elm.colWidth / 3;
				String strOutVal = string.Empty;
				// The switch keys on the translation key of the label. Titles that are not listed
				// leave strOutVal empty, so their value cell prints blank.
				switch (elm.title)
				{
					case "VOCE_2":
						strOutVal = _jobItems[0].item.ToString();
						break;
					case "TIPO":
						strOutVal = _jobItems[0].label;
						break;
					case "MISURE":
						// Total area is the unit area times the quantity. For example, 1.5 m² and
						// quantity 4 give 6 m².
						double area = _jobItems[0].area * _jobItems[0].quantity;
						// Produces "length x height (unit area x quantity = total area)
						// P=perimeter", with each measure formatted by MeasurementUnits in the
						// current units.
						strOutVal = string.Format("{0} x {1} ({2} x {3} = {4}) P={5}",
							MeasurementUnits.FormatDistance(_jobItems[0].length, true, false, -1, -1, false, false),
							MeasurementUnits.FormatDistance(_jobItems[0].height, true, false, -1, -1, false, false),
							MeasurementUnits.FormatArea(_jobItems[0].area, true, 1, 1),
							_jobItems[0].quantity.ToString(),
							MeasurementUnits.FormatArea(area, true, 1, 1),
							MeasurementUnits.FormatDistance(_jobItems[0].Perimeter, false, true, 1, -1, false, true));
						break;
					case "PANNELLO_2":
						strOutVal = _jobItems[0].GetFilteredPanelsCode();
						break;
					case "DESCRIZIONE":
						strOutVal = _jobItems[0].description;
						break;
					case "Quantita_ABR":
						// When the rdbMPIRs option is checked, the header always shows a quantity
						// of 1 instead of the item's quantity.
						if (_mainMenuExp.rdbMPIRs.IsChecked.Value)
							strOutVal = "1";
						else
							strOutVal = _jobItems[0].quantity.ToString();
						break;
					case "SERIE":
						strOutVal = _jobItems[0].GetFilteredProfileSeries('/');
						break;
					case "TRATTAMENTO":
						strOutVal = _jobItems[0].externalTreatment + " " + _jobItems[0].internalTreatment;
						break;
					case "ACCESSORIO":
						strOutVal = _jobItems[0].GetFilteredFittingsSeries();
						break;
					case "VETRO_2":
						strOutVal = _jobItems[0].GetFilteredGlassesCodeTreat();
						break;
					case "VARIABILI":
						strOutVal = _jobItems[0].GetFilteredVars();
						break;
					case "NOTE":
						strOutVal = _jobItems[0].note;
						// The note value cell spans two rows so longer notes have room. The cell
						// below it must not hold another configured value.
						hdrLogo.Cells[elm.row, elm.col + 1].SpanRows = 2;
						break;
					case "AREA":
						strOutVal = MeasurementUnits.FormatArea(_jobItems[0].area, true,2,3);
						break;
				}
				// spanCol applies to the value cell only; the label always occupies a single cell.
				hdrLogo.Cells[elm.row, elm.col + 1].SpanCols = elm.spanCol;
				FppUtilities.FppUtility.RepStyle.SetCellStyle(hdrLogo.Cells[elm.row, elm.col + 1], strOutVal, false, elm.isBackColoGrey, fSize);
				hdrLogo.Cols[elm.col + 1].Width = elm.colWidth;
				// The border choice applies to the whole table and is assigned on each pass with
				// the same result, so only tabShowBorder decides it.
				if (tableDrawData.tabShowBorder)
				{
					hdrLogo.Style.Borders.All = C1.C1Preview.LineDef.Default;
				}
				else
				{
					hdrLogo.Style.Borders.All = C1.C1Preview.LineDef.Empty;
				}
			}


			// The barcode goes in the last row, column 0, under the picture. JobIsOrder, set in
			// InitializeRender from the first profile's barcode, is passed through to the style
			// helper.
			FppUtilities.FppUtility.RepStyle.SetCellBarCode(hdrLogo.Cells[tableDrawData.tabRowCount - 1, 0], _jobItems[0].BarCode, _jobItems[0].item, CurrentJob.JobIsOrder);
			return (hdrLogo);
		}

		/// <summary>
		/// Cell layout read from configuration by TablePageHeader; it is replaced on every header
		/// build.
		/// </summary>
		private List<CellDetailRP> listVisibleColumns = new List<CellDetailRP>();

		/// <summary>
		/// The base constructor loads the job data, including _itemsComputed and _itemsSelected,
		/// and reports success through bresult. Callers must check that flag before using the
		/// instance. The toggle handling below reads the static _ribBtnSightInt rather than the
		/// parameter; InitializeRender assigns that static before constructing, so both refer to
		/// the same button.
		/// </summary>
		private RendererCutList(C1MultiDocument doc, MainMenuExp mainMenuExp,out bool bresult, DorraLor.FpReport.Utilities.FpReportParamObject fpParams = null, String LabelList = "",RibbonToggleButton ribBtnSightInt = null)
			: base(doc, out bresult,fpParams,LabelList)                            //Base renderer constructor where info are already loaded
		{
			this._mainMenuExp = mainMenuExp;
			// The menu is also published statically, so code without the renderer instance can
			// read the current menu configuration.
			CurrentMainMenuConfig = mainMenuExp;
			// The printable-class list is loaded once here and consulted by
			// CheckIfClassIsPrintable. Generate reloads it at the start of every run.
			_lstPrintableClass = QueryHandler.GetAllPrintableClass();

			// The alternate sight is possible only when every computed item has an alternate view.
			// One item with alt_view_present == 0 turns it off. An empty item list leaves it true.
			_isPossibleSightAlt = true;
			foreach (JobItemInfo ji in this._itemsComputed)
			{
				if (ji.alt_view_present == 0)
				{
					_isPossibleSightAlt = false;
					break;
				}
			}
			// When the alternate view is not available for all items, the toggle is disabled. Its
			// caption becomes the translated VISTA text with colons removed.
			if (!_isPossibleSightAlt && _ribBtnSightInt != null)
			{
				_ribBtnSightInt.Text = FppTranslatorMsg.GetValue("VISTA", string.Empty).Replace(":", string.Empty);
				_ribBtnSightInt.Enabled = false;
			}
		}

		/// <summary>
		/// The static multi-document property has a private setter, so only this class can assign
		/// it.
		/// </summary>
		public static C1MultiDocument C1MultiDocument { get; private set; }

		/// <summary>
		/// Menu whose checkboxes choose which sections Generate builds. Ws_Generate_Pdf and
		/// InitINIValue also write into it.
		/// </summary>
		private MainMenuExp _mainMenuExp;
		/// <summary>
		/// Table geometry of the header, refreshed on each TablePageHeader call.
		/// </summary>
		private TableDrawHeadBase tableDrawData;
		/// <summary>
		/// Printing groups from the database, searched by class name in CheckIfClassIsPrintable.
		/// </summary>
		private List<DorraLor.FpPro.Dal_m.BL.GruppiStampaInfo> _lstPrintableClass;
		/// <summary>
		/// True only when every computed item has an alternate view, as decided in the constructor.
		/// </summary>
		private bool _isPossibleSightAlt;
		/// <summary>
		/// Sight toggle supplied to InitializeRender. Generate reads its Pressed state without a
		/// null check, so a preview run needs a button to have been passed.
		/// </summary>
		public static RibbonToggleButton _ribBtnSightInt = null;
		/// <summary>
		/// The single live renderer used by the static methods and properties. It is replaced on
		/// every InitializeRender call.
		/// </summary>
		public static RendererCutList _renderer;

		/// <summary>
		/// Resets the shared multi-document before a run: it clears it, sets millimetre units and
		/// records the first-page body height on the static renderer for each remaining item, then
		/// enables GDI+ text and resets the report page counter.
		/// </summary>
		public void DefaultSettings()
		{
			_doc.Clear();

			foreach (C1.C1Preview.C1MultiDocumentItem itm in (_doc.Items))
			{
				C1.C1Preview.C1PrintDocument tmpDoc = (C1.C1Preview.C1PrintDocument)itm.GetDocument();
				tmpDoc.DefaultUnit = C1.C1Preview.UnitTypeEnum.Millimeter;
				tmpDoc.ResolvedUnit = C1.C1Preview.UnitTypeEnum.Millimeter;
				_renderer._currentPageBodyHeight = Template.Default(tmpDoc).BodyHeightFirstPage;
			}
			_doc.UseGdiPlusTextRendering = true;
			_curRepPgNumber = 0;
		}
		/// <summary>
		/// Prepares one section document: it clears it, uses millimetres so widths such as 190 are
		/// millimetres, and enables GDI+ text. It also resets the report page counter and stores
		/// the template's first-page body height for CurrentPageBodyHeight. Each section document
		/// is passed through here before its templates render.
		/// </summary>
		public void DefaultSettingsSingle(C1.C1Preview.C1PrintDocument prDoc)
		{
			prDoc.Clear();
			prDoc.DefaultUnit = C1.C1Preview.UnitTypeEnum.Millimeter;
			prDoc.ResolvedUnit = C1.C1Preview.UnitTypeEnum.Millimeter;
			prDoc.UseGdiPlusTextRendering = true;
			_curRepPgNumber = 0;
			_renderer._currentPageBodyHeight = Template.Default(prDoc).BodyHeightFirstPage;
		}

		/// <summary>
		/// Copies the machining-list settings from the ini file into the menu controls. Each radio
		/// button gets its enum value in Tag, and the one matching the stored mode is checked. An
		/// unrecognised value checks none of them.
		/// </summary>
		public void InitINIValue(MainMenuExp _mainMenuExp)
		{
			_mainMenuExp.chkMachiningsLst.IsChecked = DorraLor.Core.FPPro.FPProIni.General.ShowMacLst;
			_mainMenuExp.chkSeparateFromItemMac.IsChecked = DorraLor.Core.FPPro.FPProIni.General.ShowMacLstForItems;

			_mainMenuExp.rdbPuntAltaMac.Tag = MacListMode.Punta_alta;
			_mainMenuExp.rdbPuntaBassaMac.Tag = MacListMode.Punta_bassa;
			_mainMenuExp.rdbFresatriceMac.Tag = MacListMode.Fresatrice;

			switch (DorraLor.Core.FPPro.FPProIni.General.MacListMode)
			{
				case MacListMode.Punta_alta:
					_mainMenuExp.rdbPuntAltaMac.IsChecked = true;
					break;
				case MacListMode.Punta_bassa:
					_mainMenuExp.rdbPuntaBassaMac.IsChecked = true;
					break;
				case MacListMode.Fresatrice:
					_mainMenuExp.rdbFresatriceMac.IsChecked = true;
					break;
				default:
					break;
			}

			_mainMenuExp.rdbAlettaEsternaMac.Tag = MacListMeasureReference.Wing;
			_mainMenuExp.rdbAlettaInternaMac.Tag = MacListMeasureReference.InternalWing;
			_mainMenuExp.rdbCameraEsternaMac.Tag = MacListMeasureReference.Glass;
			_mainMenuExp.rdbCameraInternaMac.Tag = MacListMeasureReference.InternalGlass;
			_mainMenuExp.rdbIngombroMassimoMac.Tag = MacListMeasureReference.TotalOverall;
			switch (DorraLor.Core.FPPro.FPProIni.General.MacListReference)
			{
				case MacListMeasureReference.Wing:
					_mainMenuExp.rdbAlettaEsternaMac.IsChecked = true;
					break;
				case MacListMeasureReference.Glass:
					_mainMenuExp.rdbCameraEsternaMac.IsChecked = true;
					break;
				case MacListMeasureReference.InternalGlass:
					_mainMenuExp.rdbCameraInternaMac.IsChecked = true;
					break;
				case MacListMeasureReference.InternalWing:
					_mainMenuExp.rdbAlettaInternaMac.IsChecked = true;
					break;
				case MacListMeasureReference.TotalOverall:
					_mainMenuExp.rdbIngombroMassimoMac.IsChecked = true;
					break;
				default:
					break;
			}

			// Any sorting value other than ByUtilization checks sort by code. Any order other than
			// Ascending checks descending.
			if (DorraLor.Core.FPPro.FPProIni.General.MacListPiecesSorting == MacListPiecesSorting.ByUtilization)
			{
				_mainMenuExp.rdbSortByUilizationMac.IsChecked = true;
			}
			else
			{
				_mainMenuExp.rdbSortByCodeMac.IsChecked = true;
			}
			if (DorraLor.Core.FPPro.FPProIni.General.MacListOrder == MacListSortLength.Ascending)
			{
				_mainMenuExp.rdbSortAscendingMac.IsChecked = true;
			}
			else
			{
				_mainMenuExp.rdbSortDecsendingMac.IsChecked = true;
			}
			_mainMenuExp.chkPrintProfilesByClassMac.IsChecked = DorraLor.Core.FPPro.FPProIni.General.PrintProfilesByClassMac;
			// The separate-page option is enabled only while printing profiles by class is on.
			// Value is available here because IsChecked was just assigned from a bool.
			_mainMenuExp.chkPrintInSeparetePageMac.IsEnabled = _mainMenuExp.chkPrintProfilesByClassMac.IsChecked.Value;
			_mainMenuExp.chkManualMachine.IsChecked = DorraLor.Core.FPPro.FPProIni.General.ManualMachine;

			_mainMenuExp.chkPrintProfilesByClass.IsChecked = DorraLor.Core.FPPro.FPProIni.General.PrintProfilesByClass;
			_mainMenuExp.chkPrintInSeparetePage.IsEnabled = _mainMenuExp.chkPrintProfilesByClass.IsChecked.Value;
			// Accounting by class is enabled only when profiles are not printed by class, so the
			// two options exclude each other in the menu.
			_mainMenuExp.chkAccountByClass.IsEnabled = !_mainMenuExp.chkPrintProfilesByClass.IsChecked.Value;
		}

		/// <summary>
		/// Writes the job's PDFs into WS_ExportPath/JobName: Abaco.PDF;
		/// DistintaTaglioOttimizzata.PDF when any data record exists; Fabbisogni.PDF; one
		/// &lt;label&gt;_DistintaMaterialiPerVoce.PDF per selected item; and ListaLavorazioni.PDF
		/// when machinings exist. A single print document is reused and cleared between files. Menu
		/// checkboxes are overwritten from the ini file and by the forced options below, so the
		/// visible menu state changes after a run.
		/// </summary>
		private void Ws_Generate_Pdf(bool jobIsSightInt)
		{
			C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
			// An empty web-service export path falls back to the general export path, and that
			// value is stored back into the ini setting.
			if (DorraLor.Core.FPPro.FPProIni.System.WS_ExportPath == "")
				DorraLor.Core.FPPro.FPProIni.System.WS_ExportPath = DorraLor.Core.FPPro.FPProIni.System.ExportPath;
			// Menu options are reloaded from the ini file first, so the PDFs use stored settings
			// rather than what the user last ticked.
			InitINIValue(_mainMenuExp);
			string path = "";
			path = Path.Combine(DorraLor.Core.FPPro.FPProIni.System.WS_ExportPath, CurrentJob.JobName);
			// CreateDirectory builds any missing parent folders too.
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}


			// Resets the shared multi-document and counters. The local doc is separate and is
			// never added to _doc.
			DefaultSettings();
			doc.EmfType = EmfType.EmfOnly;

			#region Generate_Assembly_List
			DefaultSettingsSingle(doc);
			Template.Default(doc).RenderFirstPage();
			Template.Default(doc).RenderFooter();
			// The compacted items list reports its page count back through _curRepPgNumber. The
			// list object is added to the body explicitly, unlike most later report objects.
			Reports.RenderCompactedItemsList rendAssembly = new Reports.RenderCompactedItemsList(doc, this._itemsComputed, out _curRepPgNumber,_isPossibleSightAlt,jobIsSightInt);
			doc.Body.Children.Add(rendAssembly);
			string outTitleMessage = rendAssembly.TitleMessage;
			SingleDocumentGenerate(doc, outTitleMessage);
			C1.C1Preview.Export.PdfExportProvider pdfExport = new C1.C1Preview.Export.PdfExportProvider();
			pdfExport.CanExportRange(OutputRangeTypeEnum.AllPages);
			string pdfName = "";
			pdfName = Path.Combine(path, "Abaco.PDF");
			doc.Export(pdfName, pdfExport, new OutputRange(), true);
           
			// Clearing empties the document so the next file starts from a blank body.
			doc.Clear();
			#endregion

			#region Generate_Cutting_List
			DefaultSettings();
			doc.EmfType = EmfType.EmfOnly;
			DefaultSettingsSingle(doc);
			Template.Default(doc).RenderFirstPage();
			Template.Default(doc).RenderDefaultPage();
			// The optimised cutting list is exported only when the file manager holds at least one
			// record. Otherwise no file is written, but the document is still cleared.
			if (_fppFileManagerData.FpProDataList.Count() >= 1)
			{
				// Restarting the page counter makes the title's page offset start at 0 in this
				// file.
				_countPagesNum = 0;
				Reports.RenderCuttingList rendCetCutListOpt = new Reports.RenderCuttingList(_fppFileManagerData, doc, _itemsComputed, _mainMenuExp, DorraLor.Core.FPPro.FPReaderType.rPrf_Machine_Opt, true, true);
				outTitleMessage = rendCetCutListOpt.TitleMessage;
				SingleDocumentGenerate(doc, outTitleMessage);
				pdfExport = new C1.C1Preview.Export.PdfExportProvider();
				pdfExport.CanExportRange(OutputRangeTypeEnum.AllPages);
				pdfName = "";
				pdfName = Path.Combine(path, "DistintaTaglioOttimizzata.PDF");
				doc.Export(pdfName, pdfExport, new OutputRange(), true);
			}
			doc.Clear();
			#endregion
			#region Generate_Mat_List
			DefaultSettings();
			doc.EmfType = EmfType.EmfOnly;
			DefaultSettingsSingle(doc);
			Template.Default(doc).RenderFirstPage();
			Template.Default(doc).RenderFooter();
			_countPagesNum = 0;
			outTitleMessage = string.Empty;
			// Fabbisogni gathers glass, panel, fitting, bar-optimisation and arc-optimisation
			// sections into one document, each only when the job has such items. The title is
			// built by appending "-" plus each section's key, so glass with fittings gives
			// "-<glass title>-<fittings title>". The report objects receive doc in their
			// constructors and are not added to the body here.
			if (CurrentJob.GLSItems.Count > 0)
			{
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				Reports.RenderGlassPanList rendGlassPanList = new Reports.RenderGlassPanList(doc, _itemsComputed, _mainMenuExp, "", DorraLor.Core.FPPro.FPReaderType.rGls_Machine, 0);
				outTitleMessage = "-" + FppTranslatorMsg.GetValue("DISTINTA_VETRI_2", "");
			}
			if (CurrentJob.PANItems.Count > 0)
			{
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				Reports.RenderGlassPanList rendGlassPanList = new Reports.RenderGlassPanList(doc, _itemsComputed, _mainMenuExp, "", DorraLor.Core.FPPro.FPReaderType.rPnl_Machine, 0);
				outTitleMessage = outTitleMessage + "-" + FppTranslatorMsg.GetValue("DISTINTA_PANNELLI_2", "");
			}
			if (CurrentJob.FITItems.Count > 0)
			{
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				Reports.RenderFittingsList rendFittingList = new Reports.RenderFittingsList(doc, _itemsComputed, _mainMenuExp, true, 0);
				outTitleMessage = outTitleMessage + "-" + FppTranslatorMsg.GetValue("DISTINTA_ACCESSORI", "");
			}
			if (CurrentJob.OPTItems.Count() >= 1)
			{
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				Reports.RenderOptResults curRenderOptResult = new Reports.RenderOptResults(doc, _itemsComputed, _mainMenuExp);
				outTitleMessage = outTitleMessage + "-" + FppTranslatorMsg.GetValue("RESOCONTO_OTTIMIZZAZIONE_BARRE_2", "");
			}
			if (CurrentJob.OPAItems.Count() >= 1)
			{
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				Reports.RenderOptResultsArc curRenderOptResultArc = new Reports.RenderOptResultsArc(doc, _itemsComputed, _mainMenuExp);
				outTitleMessage = outTitleMessage + "-" + FppTranslatorMsg.GetValue("RESOCONTO_OTTIMIZZAZIONE_BARRE_2", "") + " " + FppTranslatorMsg.GetValue("ARCHI", "");
			}

			SingleDocumentGenerate(doc, outTitleMessage);
			pdfName = "";
			pdfName = Path.Combine(path, "Fabbisogni.PDF");
			// pdfExport is the provider created for the previous exported file and is reused for
			// every later export.
			doc.Export(pdfName, pdfExport, new OutputRange(), true);
           
			doc.Clear();
			#endregion
			#region Generate_Style_&_Sections_Lists

			// resultCount is the 1-based position of the current item, passed to the report
			// classes. pageNumber counts items handled, and isNewGeneratedPage records that
			// drawing pages were added.
			int resultCount = 1;
			int pageNumber = 0;
			bool isNewGeneratedPage = false;

			#region SetMatList_Parameter
			DefaultSettings();
			doc.EmfType = EmfType.EmfOnly;
			DefaultSettingsSingle(doc);
			Template.Default(doc).RenderFirstPage();
			Template.Default(doc).RenderFooter();
			// These options are forced on for the PDF run. Because chkNoArcs is checked, the arcs
			// test in the materials condition is false and the arcs block needs it unchecked, so
			// arc lists never appear in these files.
			_mainMenuExp.chkSeparateFromItemProfiles.IsChecked = true;
			_mainMenuExp.chkNoArcs.IsChecked = true;
			_mainMenuExp.chkSeparateFromItemGlasses.IsChecked = true;
			_mainMenuExp.chkSeparateFromItemPanels.IsChecked = true;
			_mainMenuExp.chkSeparateFromItemFittings.IsChecked = true;
			_mainMenuExp.chkSeparateFromItemMacs.IsChecked = true;
			#endregion
			// Builds and exports one PDF per selected item, with the document rebuilt from scratch
			// for each.
			foreach (JobItemInfo jobItemInfo in this._itemsSelected)
			{
				DefaultSettings();
				doc.EmfType = EmfType.EmfOnly;
				// The counter is zeroed just above, so the first branch is the one taken.
				_curRepPgNumber = 0;
				// The alternate view is used per item from the caller's flag and from whether
				// every item has an alternate view.
				bool mustUseAltSight = jobItemInfo.mustUseAltSight(jobIsSightInt, _isPossibleSightAlt);
				if (_curRepPgNumber == 0)
				{
					DefaultSettings();
					doc.EmfType = EmfType.EmfOnly;
					DefaultSettingsSingle(doc);
					Template.Default(doc).RenderFirstPage();
					Template.Default(doc).RenderFooter();
				}
				else
				{
					DefaultSettings();
					doc.EmfType = EmfType.EmfOnly;
					DefaultSettingsSingle(doc);
					Template.Default(doc).RenderFirstPage();
					Template.Default(doc).RenderFooter();
				}
		
				Reports.RenderStyle rendStyle = new Reports.RenderStyle(doc, jobItemInfo, resultCount, _itemsSelected.Count(), mustUseAltSight);
				doc.Body.Children.Add(rendStyle);
		
				_curRepPgNumber = _curRepPgNumber + 1;    // Se non faccio cosi al termine di elaborazione non conta le pagine generate dalll RenderStyle
				// CalcSize at width 190 mm measures the style drawing. If it is taller than the
				// page body, one more page is counted. With a body height of 250 and a drawing of
				// 270, the counter goes from 1 to 2.
				SizeD rendStyleSize = rendStyle.CalcSize(190, Unit.Auto);

				if (_curRepPgNumber == 1)
				{
					if (Template.Default(doc).BodyHeightFirstPage < rendStyleSize.Height)
						_curRepPgNumber = _curRepPgNumber + 1;
				}
				else
				{
					if (Template.Default(doc).BodyHeightDefaultPage < rendStyleSize.Height)
						_curRepPgNumber = _curRepPgNumber + 1;
				}
				isNewGeneratedPage = true;

				#region SECTIONS_DRAW_PAGE_GENERATION
				// Section drawings are counted from PRN files in the job's DXF folder. For item 7,
				// the patterns are "_007_SECT*_H*.PRN" for horizontal and "_007_SECT*_V*.PRN" for
				// vertical sections.
				DirectoryInfo info = new DirectoryInfo(CurrentJob.FullDxfPath);
				string LSearchA = "";
				LSearchA = "_" + string.Format("{0:D3}", jobItemInfo.item) + "_SECT*_H*.PRN";
				double horCutCount = info.GetFiles(LSearchA).Count();
				LSearchA = "_" + string.Format("{0:D3}", jobItemInfo.item) + "_SECT*_V*.PRN";
				double verCutCount = info.GetFiles(LSearchA).Count();
				// The per-page quantity comes from the menu text box. Non-numeric text makes
				// Convert.ToInt32 throw FormatException.
				int tmpQtaForPage = Convert.ToInt32(_mainMenuExp.TxTQtaForPage.Text);
				// Page count for the sections. With 4 sections at 2 per page, PgN is 2, which is
				// even and at least 1, so there are 2 pages. With 5 at 2, PgN is 2.5;
				// Convert.ToInt16 rounds it to 2, which differs, so there are 3 pages. With 6 at
				// 2, PgN is 3, odd but whole, so truncation gives 3. With 3 at 4, PgN is 0.75,
				// which truncates to 0.
				double PgN = (horCutCount + verCutCount) / tmpQtaForPage;
				int PgNum = 0;
				if ((PgN % 2 == 0) && (PgN >= 1))
					PgNum = (int)PgN;
				else if ((PgN > 1) && tmpQtaForPage > 1 && PgN != Convert.ToInt16(PgN))
					PgNum = (int)PgN + 1;
				else
					PgNum = (int)PgN;

				// When there are fewer sections than fit on one page, the count above is 0. This
				// puts all of them on a single page. For 3 sections at 4 per page, that is one
				// page holding 3.
				if ((horCutCount + verCutCount) > 0 && PgNum == 0)
				{
					tmpQtaForPage = (int)(horCutCount + verCutCount);
					PgNum = 1;
				}
				int resultValue = 1;
				// i is the page index, and resultValue is the number of the first section on that
				// page. With 2 per page, pages start at sections 1, 3 and 5. The step always comes
				// from the text box, not from the adjusted tmpQtaForPage.
				for (int i = 1; i <= PgNum; i++)
				{
					Template.Default(doc).RenderDefaultPage();
					Reports.RenderSectionsList rendSectionsList = new Reports.RenderSectionsList(doc, jobItemInfo, i, PgNum, tmpQtaForPage, info, resultValue,mustUseAltSight);
					resultValue = resultValue + Convert.ToInt32(_mainMenuExp.TxTQtaForPage.Text);
					doc.Body.Children.Add(rendSectionsList);
					// One page is counted per section page, plus one more when its measured height
					// exceeds the page body.
					_curRepPgNumber = _curRepPgNumber + 1;
					SizeD mySize = rendSectionsList.CalcSize(190, Unit.Auto);

					if (_curRepPgNumber == 1)
					{
						if (Template.Default(doc).BodyHeightFirstPage < mySize.Height)
							_curRepPgNumber = _curRepPgNumber + 1;
					}
					else
					{
						if (Template.Default(doc).BodyHeightDefaultPage < mySize.Height)
							_curRepPgNumber = _curRepPgNumber + 1;
					}
					isNewGeneratedPage = true;
				}
				#endregion

				#region ASSEMBLY_DRAW_PAGE_GENERATION
				// The assembly drawing follows the sections, on a page using the default template.
				Template.Default(doc).RenderDefaultPage();
				Reports.RenderAssembly rendItemAssembly = new Reports.RenderAssembly(doc, jobItemInfo, resultCount, _itemsSelected.Count(),mustUseAltSight);
				doc.Body.Children.Add(rendItemAssembly);
				_curRepPgNumber = _curRepPgNumber + 1;       // Se non faccio cosi al termine di elaborazione non conta le pagine generate dalla RenderAssembly
				SizeD rendSStyleSize = rendStyle.CalcSize(190, Unit.Auto);

				if (_curRepPgNumber == 1)
				{
					if (Template.Default(doc).BodyHeightFirstPage < rendSStyleSize.Height)
						_curRepPgNumber = _curRepPgNumber + 1;
				}
				else
				{
					if (Template.Default(doc).BodyHeightDefaultPage < rendSStyleSize.Height)
						_curRepPgNumber = _curRepPgNumber + 1;
				}
				isNewGeneratedPage = true;

				#endregion

				#region MACHINING_DRAW_PAGE_GENERATION
				// The compact manufacturing sheet comes next, with the same page-count handling as
				// the drawings before it.
				Template.Default(doc).RenderDefaultPage();
				Reports.RenderManufacturingCompact rendManCompact = new Reports.RenderManufacturingCompact(doc, jobItemInfo, _mainMenuExp,mustUseAltSight);
				doc.Body.Children.Add(rendManCompact);
				_curRepPgNumber = _curRepPgNumber + 1;  // Se non faccio cosi al termine di elaborazione non conta le pagine generate dalla RenderManufacturingCompact
				SizeD rendMStyleSize = rendStyle.CalcSize(190, Unit.Auto);

				if (_curRepPgNumber == 1)
				{
					if (Template.Default(doc).BodyHeightFirstPage < rendMStyleSize.Height)
						_curRepPgNumber = _curRepPgNumber + 1;
				}
				else
				{
					if (Template.Default(doc).BodyHeightDefaultPage < rendMStyleSize.Height)
						_curRepPgNumber = _curRepPgNumber + 1;
				}
				isNewGeneratedPage = true;

				#endregion

				// The template is reapplied. The first-page layout is used only if no page has
				// been counted yet.
				Template.Default(doc).RenderDefaultPage();

				if (_curRepPgNumber == 0)
				{
					Template.Default(doc).RenderFirstPage();
				}
				else
				{
					Template.Default(doc).RenderDefaultPage();
				}

				// isNewGeneratedPage is always true by this point after the drawing sections, so a
				// page break always separates the drawings from the materials part. The flag is
				// then cleared.
				if ((_curRepPgNumber != 0 && pageNumber == 0) || isNewGeneratedPage)
				{
					RenderText rendTextObjectNew = new RenderText();
					rendTextObjectNew.Text = "";
					rendTextObjectNew.BreakAfter = BreakEnum.Page;
					doc.Body.Children.Add(rendTextObjectNew);
					isNewGeneratedPage = false;
				}


				// A one-item list lets the list-based renderers, such as TablePageHeader and
				// RenderCuttingList, work on this item alone.
				List<JobItemInfo> _localCount = new List<JobItemInfo>();
				pageNumber = pageNumber + 1;
				_localCount.Clear();
				_localCount.Add(jobItemInfo);
				#region NEXT_PAGE_OF_CURRENT_ITEM
				// The materials part is built only when the item has some material whose separate
				// option is enabled. && binds tighter than ||, so each pair is a unit. For arcs,
				// the option is inverted: chkNoArcs must be unchecked.
				if ((jobItemInfo.LSTList.Count > 0) && _mainMenuExp.chkSeparateFromItemProfiles.IsChecked == true ||
				(jobItemInfo.LSAList.Count > 0) && _mainMenuExp.chkNoArcs.IsChecked == false ||
				(jobItemInfo.GLSList.Count > 0) && _mainMenuExp.chkSeparateFromItemGlasses.IsChecked == true ||
				(jobItemInfo.PANList.Count > 0) && _mainMenuExp.chkSeparateFromItemPanels.IsChecked == true ||
				(jobItemInfo.FITList.Count > 0) && _mainMenuExp.chkSeparateFromItemFittings.IsChecked == true ||
				(jobItemInfo.MACList.Count > 0) && _mainMenuExp.chkSeparateFromItemMacs.IsChecked == true)
				{
					// The header image uses the same alternate-view rule as the drawings.
					bool headerAltSight = _localCount[0].mustUseAltSight(jobIsSightInt, _isPossibleSightAlt);
					RenderTable rendObj = TablePageHeader(_localCount, headerAltSight);
					doc.Body.Children.Add(rendObj);
					rendObj.CalcSize(190, Unit.Auto);

					if (jobItemInfo.LSTList.Count > 0)
					{
						// Each materials section opens with a two-row table of 4 mm rows whose
						// second row holds the bold translated heading over a bold bottom line.
						// The glass heading uses three rows.
						RenderTable prYes = new RenderTable(2, 1);
						prYes.Rows[0].Height = 4;
						prYes.Rows[1].Height = 4;
						prYes.Style.TextAlignHorz = AlignHorzEnum.Center;
						prYes.Style.FontBold = true;
						prYes.Cells[1, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
						prYes.Cells[1, 0].Text = FppTranslatorMsg.GetValue("PROFILI", "");
						doc.Body.Children.Add(prYes);
						Reports.RenderCuttingList rendCurCutList = new Reports.RenderCuttingList(_fppFileManagerData, doc, _localCount, _mainMenuExp, DorraLor.Core.FPPro.FPReaderType.rPrf_Machine,false,false);
					}

					if (jobItemInfo.LSAList.Count > 0)
					{
						// Arcs print only when chkNoArcs is both unchecked and enabled.
						if (_mainMenuExp.chkNoArcs.IsChecked == false && _mainMenuExp.chkNoArcs.IsEnabled)
						{
							RenderTable prYes = new RenderTable(2, 1);
							prYes.Rows[0].Height = 4;
							prYes.Rows[1].Height = 4;
							prYes.Style.TextAlignHorz = AlignHorzEnum.Center;
							prYes.Style.FontBold = true;
							prYes.Cells[1, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
							prYes.Cells[1, 0].Text = FppTranslatorMsg.GetValue("ARCHI", "");
							doc.Body.Children.Add(prYes);
							Reports.RenderUnOptArcsCuttingList rendCurArcsCutList = new Reports.RenderUnOptArcsCuttingList(doc, _localCount, _mainMenuExp,false);
						}
					}
					if (jobItemInfo.GLSList.Count > 0)
					{
						RenderTable prYes = new RenderTable(3,1);
						prYes.Rows[0].Height = 4;
						prYes.Rows[1].Height = 4;
						prYes.Rows[2].Height = 4;
						prYes.Style.TextAlignHorz = AlignHorzEnum.Center;
						prYes.Style.FontBold = true;
						prYes.Cells[1, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
						prYes.Cells[1, 0].Text = FppTranslatorMsg.GetValue("VETRI", "");
						doc.Body.Children.Add(prYes);
						// Glass and panel lists receive the style drawing's height, measured
						// earlier for this item.
						Reports.RenderStyleGlassPan rendSGPList_G = new Reports.RenderStyleGlassPan(doc, jobItemInfo, resultCount, _itemsSelected.Count(), _mainMenuExp, DorraLor.Core.FPPro.FPReaderType.rGls_Machine, rendStyleSize.Height);
					}
					if (jobItemInfo.PANList.Count > 0)
					{
						RenderTable prYes = new RenderTable(2, 1);
						prYes.Rows[0].Height = 4;
						prYes.Rows[1].Height = 4;
						prYes.Style.TextAlignHorz = AlignHorzEnum.Center;
						prYes.Style.FontBold = true;
						prYes.Cells[1, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
						prYes.Cells[1, 0].Text = FppTranslatorMsg.GetValue("PANNELLI", "");
						doc.Body.Children.Add(prYes);
						Reports.RenderStyleGlassPan rendSGPList_P = new Reports.RenderStyleGlassPan(doc, jobItemInfo, resultCount, _itemsSelected.Count(), _mainMenuExp, DorraLor.Core.FPPro.FPReaderType.rPnl_Machine, rendStyleSize.Height);
					}
					if (jobItemInfo.FITList.Count > 0)
					{
						RenderTable prYes = new RenderTable(2, 1);
						prYes.Rows[0].Height = 4;
						prYes.Rows[1].Height = 4;
						prYes.Style.TextAlignHorz = AlignHorzEnum.Center;
						prYes.Style.FontBold = true;
						prYes.Cells[1, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
						prYes.Cells[1, 0].Text = FppTranslatorMsg.GetValue("ACCESSORI", "");
						doc.Body.Children.Add(prYes);
						Reports.RenderFittingsList rendFitList = new Reports.RenderFittingsList(doc, _localCount, _mainMenuExp,false,rendStyleSize.Height);
					}
					if (jobItemInfo.MACList.Count > 0)
					{
						RenderTable prYes = new RenderTable(2, 1);
						prYes.Rows[0].Height = 4;
						prYes.Rows[1].Height = 4;
						prYes.Style.TextAlignHorz = AlignHorzEnum.Center;
						prYes.Style.FontBold = true;
						prYes.Cells[1, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
						prYes.Cells[1, 0].Text = FppTranslatorMsg.GetValue("LAVORAZIONI", "");
						doc.Body.Children.Add(prYes);
						Reports.RenderMachiningsList rendMList = new Reports.RenderMachiningsList(doc, _localCount, _mainMenuExp, false, rendStyleSize.Height);
					}

					// pageNumber has already been incremented for this item. While it is below
					// count - 1, a page break follows. When it equals count - 1, a break is added
					// only if the last selected item has any material, and pageNumber then moves
					// one further. With 4 items, the first two always get a break and the third
					// gets one conditionally.
					if (pageNumber < _itemsSelected.Count() - 1)
					{
						RenderText rendTextObject = new RenderText();
						rendTextObject.Text = "";
						rendTextObject.BreakAfter = BreakEnum.Page;
						doc.Body.Children.Add(rendTextObject);
					}
					else if (pageNumber == _itemsSelected.Count() - 1)
					{
						if (_itemsSelected[_itemsSelected.Count() - 1].LSTList.Count > 0 || _itemsSelected[_itemsSelected.Count() - 1].LSAList.Count > 0 || _itemsSelected[_itemsSelected.Count() - 1].GLSList.Count > 0 ||
							_itemsSelected[_itemsSelected.Count() - 1].PANList.Count > 0 || _itemsSelected[_itemsSelected.Count() - 1].FITList.Count > 0 || _itemsSelected[_itemsSelected.Count() - 1].MACList.Count > 0)
						{
							RenderText rendTextObject = new RenderText();
							rendTextObject.Text = "";
							rendTextObject.BreakAfter = BreakEnum.Page;
							doc.Body.Children.Add(rendTextObject);
							pageNumber = pageNumber + 1;
						}
					}
				}
				#endregion
				// resultCount advances once per item, giving the next item's position.
				resultCount = resultCount + 1;

				pdfName = "";
				// The file name is built from the item label, so labels must be valid in file
				// names, and items sharing a label target the same file name.
				pdfName = Path.Combine(path, jobItemInfo.label.ToString() + "_DistintaMaterialiPerVoce.PDF");
				doc.Export(pdfName, pdfExport, new OutputRange(), true);
				doc.Clear();
			}
			doc.Clear();

			#endregion

			#region Generate_Machineing_List
			//3 Manufacturing List

			if (CurrentJob.MACItems.Count > 0)
			{
				// The machining list covers all computed items in one document and one file.
				DefaultSettings();
				doc.EmfType = EmfType.EmfOnly;
				_countPagesNum = 0;
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Reports.RenderMachiningsList rendMachiningList = new Reports.RenderMachiningsList(doc, _itemsComputed, _mainMenuExp, true, 0);
				SingleDocumentGenerate(doc, rendMachiningList.TitleMessage);

				pdfName = "";
				pdfName = Path.Combine(path, "ListaLavorazioni.PDF");
				doc.Export(pdfName, pdfExport, new OutputRange(), true);
				

				doc.Clear();
			}
			#endregion
		}

		/// <summary>
		/// Main preview path. Each checked menu option builds its own print document, finishes it
		/// with SingleDocumentGenerate and appends it to _doc, so the order of the blocks below is
		/// the order of sections in the preview. _countPagesNum is zeroed once here, so page
		/// offsets in the titles run across all sections.
		/// </summary>
		private void Generate()                                     //Utilized procedure
		{
			// The printable classes are reloaded so class filters reflect the current database
			// contents.
			_lstPrintableClass = QueryHandler.GetAllPrintableClass();
			_doc.EmfType = EmfType.EmfOnly;
			_countPagesNum = 0;
			int resultCount = 1;
			if (_mainMenuExp.chkLstVoci.IsChecked == true)
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				string outTitleMessage = string.Empty;
				// The sight toggle's Pressed state and the alternate-view flag decide which view
				// the compacted list draws. The list's page count comes back through
				// _curRepPgNumber.
				Reports.RenderCompactedItemsList rendAssembly = new Reports.RenderCompactedItemsList(doc, this._itemsComputed, out _curRepPgNumber,_isPossibleSightAlt,_ribBtnSightInt.Pressed);
				doc.Body.Children.Add(rendAssembly);
				outTitleMessage = rendAssembly.TitleMessage;
				SingleDocumentGenerate(doc, outTitleMessage);
				_doc.Items.Add(doc);
			}
			// Shared by the per-item materials section further down, which uses them to decide
			// page breaks.
			int pageNumber = 0;
			bool isNewGeneratedPage = false;

			if (_mainMenuExp.chkStyleSections.IsChecked == true)
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				string outTitleMessage = string.Empty;
				foreach (JobItemInfo jobItemInfo in this._itemsComputed)
				{
					bool mustUseAltSight = jobItemInfo.mustUseAltSight(_ribBtnSightInt.Pressed, _isPossibleSightAlt);
					// When DISEGNI_STRUTT_SEZIONE is checked, the combined style and sections
					// renderer is used instead of the style drawing alone. In both cases the title
					// is whatever the last item produced.
					if (_mainMenuExp.DISEGNI_STRUTT_SEZIONE.IsChecked == true)
					{
						Reports.RenderStyleAndSectionsList rendStyleAndSections = new Reports.RenderStyleAndSectionsList(doc, jobItemInfo, resultCount, _itemsComputed.Count(),mustUseAltSight);
						doc.Body.Children.Add(rendStyleAndSections);
						outTitleMessage = rendStyleAndSections.TitleMessage;
					}
					else
					{
						Reports.RenderStyle rendStyle = new Reports.RenderStyle(doc, jobItemInfo, resultCount, _itemsComputed.Count(),mustUseAltSight);
						doc.Body.Children.Add(rendStyle);
						outTitleMessage = rendStyle.TitleMessage;
					}
				}
				SingleDocumentGenerate(doc, outTitleMessage);
				_doc.Items.Add(doc);
			}

			if (_mainMenuExp.chkAssemblyList.IsChecked == true)
			{
				
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				string outTitleMessage = string.Empty;
				foreach (JobItemInfo jobItemInfo in this._itemsComputed)
				{
					bool mustUseAltSight = jobItemInfo.mustUseAltSight(_ribBtnSightInt.Pressed, _isPossibleSightAlt);
					Reports.RenderAssembly rendAssembly = new Reports.RenderAssembly(doc, jobItemInfo, resultCount, _itemsComputed.Count(),mustUseAltSight);
					doc.Body.Children.Add(rendAssembly);
					outTitleMessage = rendAssembly.TitleMessage;
				}
				SingleDocumentGenerate(doc, outTitleMessage);
				_doc.Items.Add(doc);
			}
			#region Generating section assembly page
			// Section drawings follow the same page arithmetic as in Ws_Generate_Pdf. Items
			// without PRN files add nothing.
			if (_mainMenuExp.chkSectionLst.IsChecked == true)
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				string outTitleMessage = string.Empty;
				foreach (JobItemInfo jobItemInfo in this._itemsComputed)
				{
					bool mustUseAltSight = jobItemInfo.mustUseAltSight(_ribBtnSightInt.Pressed, _isPossibleSightAlt);
					DirectoryInfo info = new DirectoryInfo(CurrentJob.FullDxfPath);
					string LSearch = "";
					LSearch = "_" + string.Format("{0:D3}", jobItemInfo.item) + "_SECT*_H*.PRN";
					double horCutCount = info.GetFiles(LSearch).Count();
					LSearch = "_" + string.Format("{0:D3}", jobItemInfo.item) + "_SECT*_V*.PRN";
					double verCutCount = info.GetFiles(LSearch).Count();
					int tmpQtaForPage = Convert.ToInt32(_mainMenuExp.TxTQtaForPage.Text);
					double PgN = (horCutCount + verCutCount) / tmpQtaForPage;
					int PgNum = 0;
					if ((PgN % 2 == 0) && (PgN >= 1))
						PgNum = (int)PgN;
					else if ((PgN > 1) && tmpQtaForPage > 1 && PgN != Convert.ToInt16(PgN))
						PgNum = (int)PgN + 1;
					else
						PgNum = (int)PgN;

					if ((horCutCount + verCutCount) > 0 && PgNum == 0)
					{
						tmpQtaForPage = (int)(horCutCount + verCutCount);
						PgNum = 1;
					}
					int resultValue = 1;
					for (int i = 1; i <= PgNum; i++)
					{
						Template.Default(doc).RenderDefaultPage();
						Reports.RenderSectionsList rendSectionsList = new Reports.RenderSectionsList(doc, jobItemInfo, i, PgNum, tmpQtaForPage, info, resultValue,mustUseAltSight);
						resultValue = resultValue + Convert.ToInt32(_mainMenuExp.TxTQtaForPage.Text);
						doc.Body.Children.Add(rendSectionsList);
						outTitleMessage = rendSectionsList.TitleMessage;
					}
				}
				// The title is set only by section pages, so a job with no section drawings adds
				// no document.
				if (outTitleMessage.Length > 0)
				{
					SingleDocumentGenerate(doc, outTitleMessage);
					_doc.Items.Add(doc);
				}
			}
			#endregion
			//Generating georgian bars page
			if (_mainMenuExp.chkBarrotillosList.IsChecked == true)
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				string outTitleMessage = string.Empty;
				// Cleared once any item has Barrotillo equal to 1. Only then is the document
				// added.
				bool flagGeorgian = true;
				foreach (JobItemInfo jobItemInfo in this._itemsComputed)
				{
					bool mustUseAltSight = jobItemInfo.mustUseAltSight(_ribBtnSightInt.Pressed, _isPossibleSightAlt);
					if (jobItemInfo.Barrotillo == 1)
					{
						Reports.RenderGeorgian rendGeorgian = new Reports.RenderGeorgian(doc, jobItemInfo, resultCount, _itemsComputed.Count(),mustUseAltSight);
						doc.Body.Children.Add(rendGeorgian);
						outTitleMessage = rendGeorgian.TitleMessage;
						flagGeorgian = false;
					}
				}
				if (flagGeorgian == false)
				{
					SingleDocumentGenerate(doc, outTitleMessage);
					_doc.Items.Add(doc);
				}
			}
			// Manufacturing sheets, one per computed item. The table type and split type come from
			// configuration, and the split type chooses between per-item sheets, module groups
			// from the job XML, and per-layer sheets.
			if (_mainMenuExp.chkManufacturingLst.IsChecked == true)
			{
				//3 Manufacturing List
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				//2 Header Type
				Template.Default(doc).RenderFirstPage();

				Template.Default(doc).RenderCompleteHeader();
				string outTitleMessage = string.Empty;
				int countVar = 0;

				ConfigRead.GetRMImageType();
				// The configured integers are cast directly to the report enums, so the stored
				// values must match their members.
				Reports.TableType tableType = (Reports.TableType)ConfigRead.GetRMTableType();
				Reports.SplitType splitType = (Reports.SplitType)ConfigRead.GetRMSplitType();
				ConfigRead.GetRMSplitFacadeType();
				foreach (JobItemInfo jobItemInfo in this._itemsComputed)
				{
					bool mustUseAltSight = jobItemInfo.mustUseAltSight(_ribBtnSightInt.Pressed, _isPossibleSightAlt);
					// STANDARD uses the compact sheet and any other table type uses the extended
					// one. Each is followed by a page break, except the last item when splitting
					// by order.
					if (tableType == Reports.TableType.STANDARD)
					{
						Reports.RenderManufacturingCompact rendManCompact = new Reports.RenderManufacturingCompact(doc, jobItemInfo, _mainMenuExp,mustUseAltSight);
						rendManCompact.BreakAfter = BreakEnum.Page;
						if ((countVar == _itemsComputed.Count - 1) && splitType == Reports.SplitType.BY_ORDER)
						{
							rendManCompact.BreakAfter = BreakEnum.None;
						}
						doc.Body.Children.Add(rendManCompact);

						outTitleMessage = rendManCompact.TitleMessage;
					}
					else
					{
						Reports.RenderManufacturingExtended rendManextended = new Reports.RenderManufacturingExtended(doc, jobItemInfo, _mainMenuExp, mustUseAltSight);
						rendManextended.BreakAfter = BreakEnum.Page;
						if ((countVar == _itemsComputed.Count - 1) && splitType == Reports.SplitType.BY_ORDER)
						{
							rendManextended.BreakAfter = BreakEnum.None;
						}
						doc.Body.Children.Add(rendManextended);
						outTitleMessage = rendManextended.TitleMessage;
					}
					// FACADE and MODULE splits read the job XML at JobPath/JobName/JobName.xml and
					// group the item's openings into modules with identical content. Each group
					// prints on one module sheet. Without the XML file, only the item sheet above
					// is produced.
					if (splitType == Reports.SplitType.FACADE || splitType == Reports.SplitType.MODULE)
					{
						if (File.Exists(Path.Combine(DorraLor.Core.FPPro.FPProIni.System.JobPath, CurrentJob.JobName, CurrentJob.JobName + ".xml")))
						{
							XDocument mydoc = XDocument.Load(Path.Combine(DorraLor.Core.FPPro.FPProIni.System.JobPath, CurrentJob.JobName, CurrentJob.JobName + ".xml"));
							List<XElement> newVetElm = new List<XElement>();
							List<XElement> newOpeningList = new List<XElement>();
							// Per-item marker file in the DXF folder, such as faclist_007.txt for
							// item 7. Its existence selects which grouping branch runs.
							string fileDestPath = Path.Combine(CurrentJob.FullDxfPath, "faclist_" + string.Format("{0:D3}{1}", jobItemInfo.item, ".txt"));
							int isFacade = 0;
							// Looks for an item with this label whose item_type is "UNITIZED
							// FACADE". isFacade becomes 1 on the first match, and the checks at
							// each loop level stop all three loops.
							foreach (XElement queryy in mydoc.Descendants("lot"))
							{
								if (isFacade == 1)
									break;
								foreach (XElement query1y in queryy.Descendants("job"))
								{
									if (isFacade == 1)
										break;
									foreach (XElement query2y in query1y.Descendants("item"))
									{
										if (query2y.Element("label").Value == jobItemInfo.label && query2y.Element("item_type").Value == "UNITIZED FACADE")
										{
											isFacade = 1;
											break;
										}
									}
								}
							}
							// The first grouping runs for MODULE when the marker file is missing,
							// or for FACADE when the item is a facade. The else branch runs for
							// FACADE with a non-facade item and an existing marker file. Any other
							// combination leaves both lists empty, so no module sheets are added.
							if ((!File.Exists(fileDestPath) && splitType == Reports.SplitType.MODULE) || (isFacade == 1 && splitType == Reports.SplitType.FACADE))
							{
								foreach (XElement queryx in mydoc.Descendants("lot"))
								{
									foreach (XElement query1x in queryx.Descendants("job"))
									{
										foreach (XElement query2x in query1x.Descendants("item"))
										{
											if (query2x.Element("label").Value == jobItemInfo.label)
											{
												newOpeningList.Clear();
												newVetElm.Clear();
												// Openings are visited in document order. Those with
												// no group under pieces, and MACRO_TELAIO ones, are
												// skipped. The first other opening that is not
												// MACRO_TELAIO_FACCIATA starts the list. Nodes added
												// below change only the in-memory document, which
												// nothing here saves.
												foreach (XElement opening in query2x.DescendantsAndSelf("opening"))
												{
													var lpieces = opening.DescendantsAndSelf("pieces");
													if (lpieces != null && lpieces.Count() > 0)
													{
														var lcount = opening.DescendantsAndSelf("pieces").ElementAt(0).DescendantsAndSelf("group");
														if (lcount != null && lcount.Count() > 0 && opening.Attribute("op_type").Value.ToString() != "MACRO_TELAIO")
														{
															if (newOpeningList.Count == 0 && opening.Attribute("op_type").Value.ToString() != "MACRO_TELAIO_FACCIATA")
															{
																if (opening.Element("modcode") != null)
																{
																	// Module code is the item number times 10 followed
																	// by the modcode as three digits. Item 12 with
																	// modcode 5 gives "120" + "005" = "120005". A
																	// modcode that is not a 16-bit integer makes
																	// Convert.ToInt16 throw.
																	String tmpVal = (jobItemInfo.item * 10).ToString() + String.Format("{0:000}",Convert.ToInt16(opening.Element("modcode").Value.ToString()));
																	XElement modcodeElement = new XElement("fp_module", tmpVal);
																	opening.Add(modcodeElement);
																}
																newOpeningList.Add(opening);
																XElement fpMultiply = new XElement("fp_multiply", "1");
																newOpeningList.ElementAt(0).Add(fpMultiply);
															}
															else if (isFacade == 0 || (isFacade == 1) && opening.Attribute("op_type").Value.ToString() != "MACRO_MULTIBATTENTE")
															{
																int canAdd = 0;
																XElement insertModVal = null;
																foreach (XElement NewEl in newOpeningList)
																{
																	// Computes the symmetric difference of fittings and
																	// of pieces between an existing group and this
																	// opening. When both are empty, the opening joins
																	// that group. Except and Union return distinct
																	// elements, so repeated identical fittings count
																	// once, and qty only matters through the comparer.
																	var lfitting = NewEl.Descendants("fitting").Except(opening.Descendants("fitting"), new XElementFittingComparer())
																					.Union(opening.Descendants("fitting").Except(NewEl.Descendants("fitting"), new XElementFittingComparer()));
																	var lpiece = NewEl.Descendants("piece").Except(opening.Descendants("piece"), new XElementPieceComparer())
																				.Union(opening.Descendants("piece").Except(NewEl.Descendants("piece"), new XElementPieceComparer()));
																	if (lfitting.Count() == 0 && lpiece.Count() == 0)
																	{
																		canAdd = 1;
																		insertModVal = NewEl;
																		break;
																	}
																}
																if (canAdd == 1)
																{
																	// The group records the joined opening as a stub
																	// holding copies of xinsert, yinsert and op_type.
																	// These are what the second pass matches on.
																	XElement tmpNewOpening = new XElement("opening");
																	tmpNewOpening.Add(new XElement(opening.Element("xinsert")));
																	tmpNewOpening.Add(new XElement(opening.Element("yinsert")));
																	tmpNewOpening.Add(new XAttribute("op_type", opening.Attribute("op_type").Value));
																	// The multiplier counts openings in the group, and
																	// the module codes accumulate separated by spaces. A
																	// group "120005" with multiplier 1 that gains
																	// modcode 7 becomes multiplier 2 with "120005
																	// 120007".
																	int moltValue = Convert.ToInt16(insertModVal.Element("fp_multiply").Value.ToString());
																	insertModVal.Element("fp_multiply").SetValue(moltValue + 1);
																	if (opening.Element("modcode") != null)
																	{
																		String tmpVal = insertModVal.Element("fp_module").Value.ToString();
																		String moduleCode = (jobItemInfo.item * 10).ToString() + String.Format("{0:000}", Convert.ToInt16(opening.Element("modcode").Value.ToString()));
																		insertModVal.Element("fp_module").SetValue(tmpVal + " " + moduleCode);
																	}
																	insertModVal.Add(tmpNewOpening);
																}
																else
																{
																	// No matching group was found, so the opening starts
																	// a new one with multiplier 1 and, when it has a
																	// modcode, its own module code.
																	XElement fpMultiply = new XElement("fp_multiply", "1");
																	if (opening.Element("modcode") != null)
																	{
																		String tmpVal = (jobItemInfo.item * 10).ToString() + String.Format("{0:000}", Convert.ToInt16(opening.Element("modcode").Value.ToString()));
																		XElement modcodeElement = new XElement("fp_module", tmpVal);
																		opening.Add(modcodeElement);
																	}
																	opening.Add(fpMultiply);
																	newOpeningList.Add(opening);
																}
															}
														}
													}
												}
											}
											// Second pass over the same item. An opening already
											// present in a group, or as a stub, is recognised by
											// equal xinsert, yinsert and op_type. Each unmatched
											// opening, other than NODO_CHIUSO and NODO_VUOTO, is
											// copied without nested openings.
											int foundOp = 0;
											foreach (XElement query3 in query2x.DescendantsAndSelf("opening"))
											{
												if (query2x.Element("label").Value == jobItemInfo.label)
												{
													foundOp = 0;
													foreach (XElement newel in newOpeningList)
													{
														foreach (XElement afel in newel.DescendantsAndSelf("opening"))
														{
															if (afel.Element("xinsert") != null && query3.Element("xinsert") != null && afel.Element("yinsert") != null && query3.Element("yinsert") != null && afel.Element("xinsert").Value.ToString() == query3.Element("xinsert").Value.ToString() && afel.Element("yinsert").Value.ToString() == query3.Element("yinsert").Value.ToString() && afel.Attribute("op_type").Value == query3.Attribute("op_type").Value)
															{
																foundOp = 1;
																break;
															}
														}
														if (foundOp == 1)
															break;
													}
													if (foundOp == 0 && query3.Attribute("op_type").Value.ToString() != "NODO_CHIUSO" && query3.Attribute("op_type").Value.ToString() != "NODO_VUOTO")
													{
														XElement newOpeningNew = new XElement(query3);
														var lotel = newOpeningNew.Descendants("opening");
														// Removes child openings one at a time until no
														// descendant opening remains, so only the opening's
														// own data is kept.
														while (lotel != null && lotel.Count() > 0)
														{
															newOpeningNew.Element("opening").Remove();
															lotel = newOpeningNew.Descendants("opening");
														}
														// The first leftover opening becomes the only
														// element of newVetElm, and later ones are nested
														// inside it, so all leftovers print on one sheet.
														if (newVetElm.Count() == 0)
														{
															newVetElm.Add(newOpeningNew);
														}
														else
														{
															newVetElm.ElementAt(0).Add(newOpeningNew);
														}
													}
												}
											}
										}
									}
								}
							}
							else if (File.Exists(fileDestPath) && splitType == Reports.SplitType.FACADE)
							{
								// This grouping considers only openings whose father_ref attribute
								// equals "0::0". Openings without groups under pieces go straight
								// to newVetElm, one element each.
								foreach (XElement queryx in mydoc.Descendants("lot"))
								{
									foreach (XElement query1x in queryx.Descendants("job"))
									{
										foreach (XElement query2x in query1x.Descendants("item"))
										{
											if (query2x.Element("label").Value == jobItemInfo.label)
											{
												newOpeningList.Clear();
												newVetElm.Clear();
												foreach (XElement opening in query2x.Descendants("opening").Where(father_ref => father_ref.Attribute("father_ref") != null && father_ref.Attribute("father_ref").Value == "0::0"))
												{
													var lcountSuback = from c in opening.Descendants("pieces").Descendants("group") select c;
													int countSuback = lcountSuback.Count();
													if (countSuback > 0)
													{
														if (newOpeningList.Count == 0)
														{
															newOpeningList.Add(opening);
															XElement fpMultiply = new XElement("fp_multiply", "1");
															if (opening.Element("modcode") != null)
															{
																String tmpVal = (jobItemInfo.item*10).ToString() + String.Format("{0:000}", Convert.ToInt16(opening.Element("modcode").Value.ToString()));
																XElement modcodeElement = new XElement("fp_module", tmpVal);
																newOpeningList.ElementAt(0).Add(modcodeElement);
															}
															newOpeningList.ElementAt(0).Add(fpMultiply);
														}
														else
														{
															int canAdd = 0;
															XElement insertModVal = null;
															foreach (XElement NewEl in newOpeningList)
															{
																// Here an opening joins a group when either its
																// fittings or its pieces match; in the branch above,
																// both must match.
																if (NewEl.Descendants("fitting").Except(opening.Descendants("fitting"), new XElementFittingComparer()).Union(opening.Descendants("fitting").Except(NewEl.Descendants("fitting"), new XElementFittingComparer())).Count() == 0)
																{
																	canAdd = 1;
																	insertModVal = NewEl;
																	break;
																}
																else if (NewEl.Descendants("piece").Except(opening.Descendants("piece"), new XElementPieceComparer()).Union(opening.Descendants("piece").Except(NewEl.Descendants("piece"), new XElementPieceComparer())).Count() == 0)
																{
																	canAdd = 1;
																	insertModVal = NewEl;
																	break;
																}
															}
															if (canAdd == 1)
															{
																// The stub here copies only xinsert and yinsert,
																// without op_type.
																XElement tmpNewOpening = new XElement("opening");
																tmpNewOpening.Add(new XElement(opening.Element("xinsert")));
																tmpNewOpening.Add(new XElement(opening.Element("yinsert")));
																int moltValue = Convert.ToInt16(insertModVal.Element("fp_multiply").Value.ToString());
																insertModVal.Element("fp_multiply").SetValue(moltValue + 1);
																// Module codes are appended only when the group
																// itself carries a modcode element as well as the
																// opening.
																if (insertModVal.Element("modcode") != null && opening.Element("modcode") != null)
																{
																	String tmpVal = insertModVal.Element("fp_module").Value.ToString();
																	String moduleCode = (jobItemInfo.item * 10).ToString() + String.Format("{0:000}", Convert.ToInt16(opening.Element("modcode").Value.ToString()));
																	insertModVal.Element("fp_module").SetValue(tmpVal + " " + moduleCode);
																}
																insertModVal.Add(tmpNewOpening);
															}
															else
															{
																XElement fpMultiply = new XElement("fp_multiply", "1");
																if (opening.Element("modcode") != null)
																{
																	String tmpVal = (jobItemInfo.item * 10).ToString() + String.Format("{0:000}", Convert.ToInt16(opening.Element("modcode").Value.ToString()));
																	XElement modcodeElement = new XElement("fp_module", tmpVal);
																	opening.Add(modcodeElement);
																}
																opening.Add(fpMultiply);
																newOpeningList.Add(opening);
															}
														}
													}
													else
													{
														newVetElm.Add(opening);
													}
												}
											}
										}
									}
								}
							}
							// One module sheet per group, each followed by a page break except the
							// last group.
							int moduleIndex = 0;
							foreach (XElement newEl in newOpeningList)
							{
								DorraLor.FpReport.Reports.RenderManufacturingModules rendMaModule = new Reports.RenderManufacturingModules(doc, jobItemInfo, _mainMenuExp, newEl, mustUseAltSight);
								rendMaModule.BreakAfter = BreakEnum.Page;
								if (moduleIndex == newOpeningList.Count - 1)
								{
									rendMaModule.BreakAfter = BreakEnum.None;
								}
								doc.Body.Children.Add(rendMaModule);
								moduleIndex++;
							}
							// Leftover openings print only for non-facade items. The break is
							// dropped only after the last leftover of the last item.
							if (isFacade == 0)
							{
								int i = 0;
								foreach (XElement newEl in newVetElm)
								{
									DorraLor.FpReport.Reports.RenderManufacturingModules rendMaModule = new Reports.RenderManufacturingModules(doc, jobItemInfo, _mainMenuExp, newEl, mustUseAltSight);
									rendMaModule.BreakAfter = BreakEnum.Page;
									if ((countVar == _itemsComputed.Count - 1) && (i == newVetElm.Count - 1))
									{
										rendMaModule.BreakAfter = BreakEnum.None;
									}
									doc.Body.Children.Add(rendMaModule);
									outTitleMessage = rendMaModule.TitleMessage;
									i++;
								}
							}
						}
					}
					else if ((splitType == Reports.SplitType.MULTILAYER || splitType == Reports.SplitType.MULTILAYER_OP))
					{
						// Piece and fitting lists for each layer key are read from the job XML for
						// this label. With no layers, nothing is added for the item.
						List<string> tmpList = _fppFileManagerData.GetLayersList(jobItemInfo.item);
						if (tmpList.Count > 0)
						{
							tmpList.Add("0");
						}
						int tmpCount = 0;
						foreach(String layVal in tmpList)
						{
							String tmpLayer = "_" + layVal;
							// For MULTILAYER_OP, layers whose name contains no '0' character are
							// split further per opening, with the key "<opening>_<layer>". Other
							// layers use "_<layer>". Contains matches any '0', so a layer named
							// "10" also takes the single-sheet path.
							if (splitType == Reports.SplitType.MULTILAYER_OP && !layVal.Contains("0"))
							{
								foreach (String opVal in _fppFileManagerData.GetOpeningMLList(jobItemInfo.item))
								{
									tmpLayer = opVal + "_" + layVal;
									List<DorraLor.Core.FPPro.FPProItemData> ltmpItem = _fppFileManagerData.GetPieceListFromLayer(Path.Combine(DorraLor.Core.FPPro.FPProIni.System.JobPath, CurrentJob.JobName, CurrentJob.JobName + ".xml"), jobItemInfo.label, tmpLayer);
									List<DorraLor.Core.FPPro.FPProItemData> ltmpFIT = _fppFileManagerData.GetFitListFromLayer(Path.Combine(DorraLor.Core.FPPro.FPProIni.System.JobPath, CurrentJob.JobName, CurrentJob.JobName + ".xml"), jobItemInfo.label, tmpLayer);
									DorraLor.FpReport.Reports.RenderManufacturingLayers rendMaLaye = new Reports.RenderManufacturingLayers(doc, jobItemInfo, _mainMenuExp, ltmpItem, ltmpFIT, tmpLayer.ToString(), mustUseAltSight);
									rendMaLaye.BreakAfter = BreakEnum.Page;
									// tmpCount counts layers, so the break is dropped on the last
									// layer's sheets.
									if (tmpCount >= tmpList.Count - 1)
									{
										rendMaLaye.BreakAfter = BreakEnum.None;
									}
									doc.Body.Children.Add(rendMaLaye);
									outTitleMessage = rendMaLaye.TitleMessage;
								}
							}
							else
							{
								List<DorraLor.Core.FPPro.FPProItemData> ltmpItem = _fppFileManagerData.GetPieceListFromLayer(Path.Combine(DorraLor.Core.FPPro.FPProIni.System.JobPath, CurrentJob.JobName, CurrentJob.JobName + ".xml"), jobItemInfo.label, tmpLayer);
								List<DorraLor.Core.FPPro.FPProItemData> ltmpFIT = _fppFileManagerData.GetFitListFromLayer(Path.Combine(DorraLor.Core.FPPro.FPProIni.System.JobPath, CurrentJob.JobName, CurrentJob.JobName + ".xml"), jobItemInfo.label, tmpLayer);
								DorraLor.FpReport.Reports.RenderManufacturingLayers rendMaLaye = new Reports.RenderManufacturingLayers(doc, jobItemInfo, _mainMenuExp, ltmpItem, ltmpFIT, tmpLayer.ToString(),mustUseAltSight);
								rendMaLaye.BreakAfter = BreakEnum.Page;
								if (tmpCount >= tmpList.Count - 1)
								{
									rendMaLaye.BreakAfter = BreakEnum.None;
								}
								doc.Body.Children.Add(rendMaLaye);
								outTitleMessage = rendMaLaye.TitleMessage;
							}
							tmpCount++;
						}
					}
					// countVar is the 0-based position of the item, used to find the last item for
					// page breaks.
					countVar++;
				}
				SingleDocumentGenerate(doc, outTitleMessage);
				_doc.Items.Add(doc);
			}
			//Generating materialiforiteb page and managing page break
			if (_mainMenuExp.chkForItem.IsChecked == true)
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				string outTitleMessage = string.Empty;
				int pg = 0;
				foreach (JobItemInfo jobItemInfo in this._itemsSelected)
				{
					bool mustUseAltSight = jobItemInfo.mustUseAltSight(_ribBtnSightInt.Pressed, _isPossibleSightAlt);
					// DefaultSettingsSingle has just reset the page counter, so this break depends
					// on a renderer changing the counter or on isNewGeneratedPage. The flag is
					// cleared so only one such break is added.
					if ((_curRepPgNumber != 0 && pageNumber == 0) || isNewGeneratedPage)
					{
						RenderText rendTextObjectNew = new RenderText();
						rendTextObjectNew.Text = "";
						rendTextObjectNew.BreakAfter = BreakEnum.Page;
						doc.Body.Children.Add(rendTextObjectNew);
						isNewGeneratedPage = false;
					}


					List<JobItemInfo> _localCount = new List<JobItemInfo>();
					pageNumber = pageNumber + 1;
					_localCount.Clear();
					_localCount.Add(jobItemInfo);
					bool isItemPageAdded = false;
					// Drawing pages come first: style or combined sections, assembly, section
					// lists and georgian bars, each only when its separate option is checked.
					// isItemPageAdded records whether any of them produced output.
					if (_mainMenuExp.chkSeparateFromItemStyleSec.IsChecked == true ||
						_mainMenuExp.chkSeparateFromItemSections.IsChecked == true ||
						_mainMenuExp.chkSeparateFromItemAssembly.IsChecked == true ||
						_mainMenuExp.chkSeparateFromItemGeorgianBars.IsChecked == true)
					{
						if (_mainMenuExp.chkSeparateFromItemStyleSec.IsChecked == true)
						{
							if (_mainMenuExp.DISEGNI_STRUTT_SEZIONE.IsChecked == true)
							{
								isItemPageAdded = true;
								Reports.RenderStyleAndSectionsList rendStyleAndSections = new Reports.RenderStyleAndSectionsList(doc, jobItemInfo, resultCount, _itemsSelected.Count(),mustUseAltSight);
								doc.Body.Children.Add(rendStyleAndSections);
								pg = pg + 1;
								outTitleMessage = rendStyleAndSections.TitleMessage;
							}
							else
							{
								isItemPageAdded = true;
								Reports.RenderStyle rendStyle = new Reports.RenderStyle(doc, jobItemInfo, resultCount, _itemsSelected.Count(), mustUseAltSight);
								doc.Body.Children.Add(rendStyle);
								pg = pg + 1;
								outTitleMessage = rendStyle.TitleMessage;
							}
						}
						if (_mainMenuExp.chkSeparateFromItemAssembly.IsChecked == true)
						{
							isItemPageAdded = true;
							Reports.RenderAssembly rendAssembly = new Reports.RenderAssembly(doc, jobItemInfo, resultCount, _itemsSelected.Count(),mustUseAltSight);
							doc.Body.Children.Add(rendAssembly);
							pg = pg + 1;
							outTitleMessage = rendAssembly.TitleMessage;
						}
						if (_mainMenuExp.chkSeparateFromItemSections.IsChecked == true)
						{
							DirectoryInfo info = new DirectoryInfo(CurrentJob.FullDxfPath);
							string LSearch = "";
							LSearch = "_" + string.Format("{0:D3}", jobItemInfo.item) + "_SECT*_H*.PRN";
							double horCutCount = info.GetFiles(LSearch).Count();
							LSearch = "_" + string.Format("{0:D3}", jobItemInfo.item) + "_SECT*_V*.PRN";
							double verCutCount = info.GetFiles(LSearch).Count();
							int tmpQtaForPage = Convert.ToInt32(_mainMenuExp.TxTQtaForPage.Text);
							double PgN = (horCutCount + verCutCount) / tmpQtaForPage;
							int PgNum = 0;
							if ((PgN % 2 == 0) && (PgN >= 1))
								PgNum = (int)PgN;
							else if ((PgN > 1) && tmpQtaForPage > 1 && PgN != Convert.ToInt16(PgN))
								PgNum = (int)PgN + 1;
							else
								PgNum = (int)PgN;

							if ((horCutCount + verCutCount) > 0 && PgNum == 0)
							{
								tmpQtaForPage = (int)(horCutCount + verCutCount);
								PgNum = 1;
							}
							int resultValue = 1;
							for (int i = 1; i <= PgNum; i++)
							{
								isItemPageAdded = true;
								Template.Default(doc).RenderDefaultPage();
								Reports.RenderSectionsList rendSectionsList = new Reports.RenderSectionsList(doc, jobItemInfo, i, PgNum, tmpQtaForPage, info, resultValue, mustUseAltSight);
								resultValue = resultValue + Convert.ToInt32(_mainMenuExp.TxTQtaForPage.Text);
								doc.Body.Children.Add(rendSectionsList);
								pg = pg + 1;
								outTitleMessage = rendSectionsList.TitleMessage;
							}
						}
						if (_mainMenuExp.chkSeparateFromItemGeorgianBars.IsChecked == true)
						{
							if (jobItemInfo.Barrotillo == 1)
							{
								isItemPageAdded = true;
								Reports.RenderGeorgian rendGeorgian = new Reports.RenderGeorgian(doc, jobItemInfo, resultCount, _itemsSelected.Count(), mustUseAltSight);
								doc.Body.Children.Add(rendGeorgian);
								pg = pg + 1;
								outTitleMessage = rendGeorgian.TitleMessage;
							}
						}
					}
					// Counts the item's fittings whose class is printable. This count, not the
					// list size, decides whether fittings alone trigger the materials page.
					int tmpCount = 0;
					foreach (FPProItemData FITData in jobItemInfo.FITList)
					{
						if (CheckIfClassIsPrintable(FITData.classType)) tmpCount++;
					}
						
					if ((jobItemInfo.LSTList.Count > 0 && _mainMenuExp.chkSeparateFromItemProfiles.IsChecked == true) ||
					(jobItemInfo.LSAList.Count > 0 && _mainMenuExp.chkNoArcs.IsChecked == false) ||
					(jobItemInfo.GLSList.Count > 0 && _mainMenuExp.chkSeparateFromItemGlasses.IsChecked == true) ||
					(jobItemInfo.PANList.Count > 0 && _mainMenuExp.chkSeparateFromItemPanels.IsChecked == true) ||
					(tmpCount > 0 && _mainMenuExp.chkSeparateFromItemFittings.IsChecked == true) ||
					(jobItemInfo.MACList.Count > 0 && _mainMenuExp.chkSeparateFromItemMacs.IsChecked == true))
					{
						// A break separates drawings from materials only when some drawing was
						// added for this item.
						if (isItemPageAdded == true)
						{
							RenderText rendTextObject = new RenderText();
							rendTextObject.Text = "";
							rendTextObject.BreakAfter = BreakEnum.Page;
							doc.Body.Children.Add(rendTextObject);
						}
						Template.Default(doc).RenderFirstPage();
						Template.Default(doc).RenderFooter();
						bool headerAltSight = _localCount[0].mustUseAltSight(_ribBtnSightInt.Pressed, _isPossibleSightAlt);
						RenderTable rendObj = TablePageHeader(_localCount, headerAltSight);
						doc.Body.Children.Add(rendObj);
						pg = pg + 1;
						// The header table's measured height is passed to the glass, panel,
						// fitting and machining lists below.
						SizeD tempRendSize = rendObj.CalcSize(190, Unit.Auto);
						if (jobItemInfo.LSTList.Count > 0 && _mainMenuExp.chkSeparateFromItemProfiles.IsChecked == true)
						{
							RenderTable prYes = new RenderTable(2, 1);
							prYes.Rows[0].Height = 4;
							prYes.Rows[1].Height = 4;
							prYes.Style.TextAlignHorz = AlignHorzEnum.Center;
							prYes.Style.FontBold = true;
							prYes.Cells[1, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
							prYes.Cells[1, 0].Text = FppTranslatorMsg.GetValue("PROFILI", "");
							doc.Body.Children.Add(prYes);
							pg = pg + 1;
							Reports.RenderCuttingList rendCurCutList = new Reports.RenderCuttingList(_fppFileManagerData, doc, _localCount, _mainMenuExp, DorraLor.Core.FPPro.FPReaderType.rPrf_Machine,false,false);
						}

						if (jobItemInfo.LSAList.Count > 0 && _mainMenuExp.chkNoArcs.IsChecked == false && _mainMenuExp.chkNoArcs.IsEnabled)
						{
							RenderTable prYes = new RenderTable(2, 1);
							prYes.Rows[0].Height = 4;
							prYes.Rows[1].Height = 4;
							prYes.Style.TextAlignHorz = AlignHorzEnum.Center;
							prYes.Style.FontBold = true;
							prYes.Cells[1, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
							prYes.Cells[1, 0].Text = FppTranslatorMsg.GetValue("ARCHI", "");
							doc.Body.Children.Add(prYes);
							pg = pg + 1;
							Reports.RenderUnOptArcsCuttingList rendCurArcsCutList = new Reports.RenderUnOptArcsCuttingList(doc, _localCount, _mainMenuExp,false);
						}
						if (jobItemInfo.GLSList.Count > 0 && _mainMenuExp.chkSeparateFromItemGlasses.IsChecked == true)
						{
							RenderTable prYes = new RenderTable(3, 1);
							prYes.Rows[0].Height = 4;
							prYes.Rows[1].Height = 4;
							prYes.Rows[2].Height = 4;
							prYes.Style.TextAlignHorz = AlignHorzEnum.Center;
							prYes.Style.FontBold = true;
							prYes.Cells[1, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
							prYes.Cells[1, 0].Text = FppTranslatorMsg.GetValue("VETRI", "");
							doc.Body.Children.Add(prYes);
							pg = pg + 1;
							Reports.RenderStyleGlassPan rendSGPList_G = new Reports.RenderStyleGlassPan(doc, jobItemInfo, resultCount, _itemsSelected.Count(), _mainMenuExp, DorraLor.Core.FPPro.FPReaderType.rGls_Machine,tempRendSize.Height);
						}
						if (jobItemInfo.PANList.Count > 0 && _mainMenuExp.chkSeparateFromItemPanels.IsChecked == true)
						{
							RenderTable prYes = new RenderTable(2, 1);
							prYes.Rows[0].Height = 4;
							prYes.Rows[1].Height = 4;
							prYes.Style.TextAlignHorz = AlignHorzEnum.Center;
							prYes.Style.FontBold = true;
							prYes.Cells[1, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
							prYes.Cells[1, 0].Text = FppTranslatorMsg.GetValue("PANNELLI", "");
							doc.Body.Children.Add(prYes);
							pg = pg + 1;
							Reports.RenderStyleGlassPan rendSGPList_P = new Reports.RenderStyleGlassPan(doc, jobItemInfo, resultCount, _itemsSelected.Count(), _mainMenuExp, DorraLor.Core.FPPro.FPReaderType.rPnl_Machine,tempRendSize.Height);
						}
						if (jobItemInfo.FITList.Count > 0 && _mainMenuExp.chkSeparateFromItemFittings.IsChecked == true)
						{
							RenderTable prYes = new RenderTable(2, 1);
							prYes.Rows[0].Height = 4;
							prYes.Rows[1].Height = 4;
							prYes.Style.TextAlignHorz = AlignHorzEnum.Center;
							prYes.Style.FontBold = true;
							prYes.Cells[1, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
							prYes.Cells[1, 0].Text = FppTranslatorMsg.GetValue("ACCESSORI", "");
							doc.Body.Children.Add(prYes);
							pg = pg + 1;
							Reports.RenderFittingsList rendFitList = new Reports.RenderFittingsList(doc, _localCount, _mainMenuExp,false,tempRendSize.Height);
						}
						if (jobItemInfo.MACList.Count > 0 && _mainMenuExp.chkSeparateFromItemMacs.IsChecked == true)
						{
							RenderTable prYes = new RenderTable(2, 1);
							prYes.Rows[0].Height = 4;
							prYes.Rows[1].Height = 4;
							prYes.Style.TextAlignHorz = AlignHorzEnum.Center;
							prYes.Style.FontBold = true;
							prYes.Cells[1, 0].CellStyle.Borders.Bottom = LineDef.DefaultBold;
							prYes.Cells[1, 0].Text = FppTranslatorMsg.GetValue("LAVORAZIONI", "");
							doc.Body.Children.Add(prYes);
							pg = pg + 1;
							Reports.RenderMachiningsList rendMList = new Reports.RenderMachiningsList(doc, _localCount, _mainMenuExp, false,tempRendSize.Height);
						}

						// pageNumber is this item's 1-based position, so
						// _itemsSelected[pageNumber] is the next item. A break is added only if
						// that item will print materials. With 3 items: item 1 checks item 2; item
						// 2 has pageNumber == count - 1, checks the last item and moves pageNumber
						// to 3; item 3 matches neither branch.
						if (pageNumber < _itemsSelected.Count() - 1)
						{
							if (_itemsSelected[pageNumber].LSTList.Count > 0 && _mainMenuExp.chkSeparateFromItemProfiles.IsChecked == true ||
							(_itemsSelected[pageNumber].LSAList.Count > 0 && _mainMenuExp.chkNoArcs.IsChecked == false) ||
							(_itemsSelected[pageNumber].GLSList.Count > 0 && _mainMenuExp.chkSeparateFromItemGlasses.IsChecked == true) ||
							(_itemsSelected[pageNumber].PANList.Count > 0 && _mainMenuExp.chkSeparateFromItemPanels.IsChecked == true) ||
							(_itemsSelected[pageNumber].FITList.Count > 0 && _mainMenuExp.chkSeparateFromItemFittings.IsChecked == true) ||
							(_itemsSelected[pageNumber].MACList.Count > 0 && _mainMenuExp.chkSeparateFromItemMacs.IsChecked == true))
							{
								RenderText rendTextObject = new RenderText();
								rendTextObject.Text = "";
								rendTextObject.BreakAfter = BreakEnum.Page;
								doc.Body.Children.Add(rendTextObject);
							}
						}
						else if (pageNumber == _itemsSelected.Count() - 1)
						{
							if (_itemsSelected[_itemsSelected.Count() - 1].LSTList.Count > 0 && _mainMenuExp.chkSeparateFromItemProfiles.IsChecked == true ||
							(_itemsSelected[_itemsSelected.Count() - 1].LSAList.Count > 0 && _mainMenuExp.chkNoArcs.IsChecked == false) ||
							(_itemsSelected[_itemsSelected.Count() - 1].GLSList.Count > 0 && _mainMenuExp.chkSeparateFromItemGlasses.IsChecked == true) ||
							(_itemsSelected[_itemsSelected.Count() - 1].PANList.Count > 0 && _mainMenuExp.chkSeparateFromItemPanels.IsChecked == true) ||
							(_itemsSelected[_itemsSelected.Count() - 1].FITList.Count > 0 && _mainMenuExp.chkSeparateFromItemFittings.IsChecked == true) ||
							(_itemsSelected[_itemsSelected.Count() - 1].MACList.Count > 0 && _mainMenuExp.chkSeparateFromItemMacs.IsChecked == true))
							{
								RenderText rendTextObject = new RenderText();
								rendTextObject.Text = "";
								rendTextObject.BreakAfter = BreakEnum.Page;
								doc.Body.Children.Add(rendTextObject);
								pageNumber = pageNumber + 1;
							}
						}
					}
				}
				//Modo diverso per aggiungere e valorizzare il chkForItem
				if (pg > 0)
				{
					outTitleMessage = FppTranslatorMsg.GetValue("MATERIALI_PER_TIPOLOGIA", "");
					SingleDocumentGenerate(doc, outTitleMessage);
					_doc.Items.Add(doc);
				}
			}

			// Whole-job unoptimised cutting list. It unchecks chkSeparateFromItemLst in the menu
			// before rendering, and lets the list split vertically across pages where needed.
			// Nothing is added when the job has no profile items.
			if (_mainMenuExp.chkUnOptCuttingList.IsChecked == true)
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				string outTitleMessage = string.Empty;
				if (CurrentJob.LSTItems.Count > 0)
				{
					_mainMenuExp.chkSeparateFromItemLst.IsChecked = false;
					Reports.RenderCuttingList rendCurCutList = new Reports.RenderCuttingList(_fppFileManagerData, doc, _itemsComputed, _mainMenuExp, DorraLor.Core.FPPro.FPReaderType.rPrf_Machine, true, true);
					rendCurCutList.SplitVertBehavior = C1.C1Preview.SplitBehaviorEnum.SplitIfNeeded;
					outTitleMessage = rendCurCutList.TitleMessage;
					SingleDocumentGenerate(doc, outTitleMessage);
					_doc.Items.Add(doc);
				}
			}
			if (_mainMenuExp.chkGlassLst.IsChecked == true && CurrentJob.GLSItems.Count > 0)
			{
				// Without class division, one document lists all glass. With it, glass items are
				// grouped by classType, and one document per group passes that class as the
				// filter.
				if (_mainMenuExp.chkPrintGlsDivByClass.IsChecked == false)
				{

					C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
					DefaultSettingsSingle(doc);
					Template.Default(doc).RenderFirstPage();
					Template.Default(doc).RenderDefaultPage();
					Reports.RenderGlassPanList rendGPList_G = new Reports.RenderGlassPanList(doc, _itemsComputed, _mainMenuExp, "", DorraLor.Core.FPPro.FPReaderType.rGls_Machine);
				
					string outTitleMessage = rendGPList_G.TitleMessage;
					SingleDocumentGenerate(doc, outTitleMessage);
					_doc.Items.Add(doc);

				}
				else
				{
					var GLSTypeGroup = from FPProGlsItemData in CurrentJob.GLSItems
									   group FPProGlsItemData by FPProGlsItemData.classType into PriceGroup
									   select PriceGroup;
					string outTitleMessage = string.Empty;
					foreach (var item in GLSTypeGroup)
					{
						C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
						DefaultSettingsSingle(doc);
						Template.Default(doc).RenderFirstPage();
						Template.Default(doc).RenderDefaultPage();
						DorraLor.FpReport.Reports.RenderGlassPanList rendGPList_G = new Reports.RenderGlassPanList(doc, _itemsComputed, _mainMenuExp, item.First().classType, DorraLor.Core.FPPro.FPReaderType.rGls_Machine);
						outTitleMessage = rendGPList_G.TitleMessage;
						SingleDocumentGenerate(doc, outTitleMessage);
						_doc.Items.Add(doc);

					}

				}
			}
			if (_mainMenuExp.chkPanLst.IsChecked == true && CurrentJob.PANItems.Count > 0)
			{
				// Panels follow the same single-document or one-document-per-class choice as
				// glass.
				if (_mainMenuExp.chkPrintPanDivByClass.IsChecked == false)
				{
					C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
					DefaultSettingsSingle(doc);
					Template.Default(doc).RenderFirstPage();
					Template.Default(doc).RenderDefaultPage();
					Reports.RenderGlassPanList rendGPList_P = new Reports.RenderGlassPanList(doc, _itemsComputed, _mainMenuExp, "", DorraLor.Core.FPPro.FPReaderType.rPnl_Machine);
					string outTitleMessage = rendGPList_P.TitleMessage;
					SingleDocumentGenerate(doc, outTitleMessage);
					_doc.Items.Add(doc);
				}
				else
				{
					var PanTypeGroup = from FPProPanItemData in CurrentJob.PANItems
									   group FPProPanItemData by FPProPanItemData.classType into PriceGroup
									   select PriceGroup;
					string outTitleMessage = string.Empty;
					foreach (var item in PanTypeGroup)
					{
						C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
						DefaultSettingsSingle(doc);
						Template.Default(doc).RenderFirstPage();
						Template.Default(doc).RenderDefaultPage();
						Reports.RenderGlassPanList rendGPList_P = new Reports.RenderGlassPanList(doc, _itemsComputed, _mainMenuExp, item.First().classType, DorraLor.Core.FPPro.FPReaderType.rPnl_Machine);
						outTitleMessage = rendGPList_P.TitleMessage;

						SingleDocumentGenerate(doc, outTitleMessage);
						_doc.Items.Add(doc);
					}
				}
			}
			if (_mainMenuExp.chkFittingsLst.IsChecked == true)
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				// The fittings list is added only when at least one fitting has a printable class.
				if (CurrentJob.FITItems.Count > 0)
				{
					int tmpCount = 0;
					foreach (FPProItemData FITData in CurrentJob.FITItems)
					{
						if (CheckIfClassIsPrintable(FITData.classType)) tmpCount++;
					}

					if (tmpCount > 0)
					{
						Template.Default(doc).RenderDefaultPage();
						Template.Default(doc).RenderFooter();
						string outTitleMessage = string.Empty;
						Reports.RenderFittingsList rendPList_F = new Reports.RenderFittingsList(doc, _itemsComputed, _mainMenuExp, true);
						outTitleMessage = rendPList_F.TitleMessage;
						SingleDocumentGenerate(doc, outTitleMessage);
						_doc.Items.Add(doc);
					}
				}
			}
			if (_mainMenuExp.chkOptRes.IsChecked == true)
			{
				// Optimisation results for bars and for arcs each get their own document. The
				// by-class option switches to the by-class renderers.
				if (CurrentJob.OPTItems.Count > 0 || CurrentJob.OPAItems.Count > 0)
				{
					if (_mainMenuExp.chkPrintProfilesByClassOpt.IsChecked == true)
					{
						string outTitleMessage = string.Empty;
						if (CurrentJob.OPTItems.Count() >= 1)
						{
							C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
							DefaultSettingsSingle(doc);
							Template.Default(doc).RenderFirstPage();
							Template.Default(doc).RenderDefaultPage();
							Template.Default(doc).RenderFooter();
							outTitleMessage = string.Empty;
							Reports.RenderOptResultsByClass curRenderOptResult = new Reports.RenderOptResultsByClass(doc, _itemsComputed, _mainMenuExp);
							outTitleMessage = curRenderOptResult.TitleMessage;
							SingleDocumentGenerate(doc, outTitleMessage);
							_doc.Items.Add(doc);
						}
						if (CurrentJob.OPAItems.Count() >= 1)
						{
							C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
							DefaultSettingsSingle(doc);
							Template.Default(doc).RenderFirstPage();
							Template.Default(doc).RenderDefaultPage();
							Template.Default(doc).RenderFooter();
							outTitleMessage = string.Empty;
							Reports.RenderOptResultsByClassArc curRenderOptResultArc = new Reports.RenderOptResultsByClassArc(doc, _itemsComputed, _mainMenuExp);
							outTitleMessage = curRenderOptResultArc.TitleMessage;
							SingleDocumentGenerate(doc, outTitleMessage);
							_doc.Items.Add(doc);
						}

					}
					else
					{
						//Standard version

						string outTitleMessage = string.Empty;
						if (CurrentJob.OPTItems.Count() >= 1)
						{
							C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
							DefaultSettingsSingle(doc);
							Template.Default(doc).RenderFirstPage();
							Template.Default(doc).RenderDefaultPage();
							Template.Default(doc).RenderFooter();
							Reports.RenderOptResults curRenderOptResult = new Reports.RenderOptResults(doc, _itemsComputed, _mainMenuExp);
							outTitleMessage = curRenderOptResult.TitleMessage;
							SingleDocumentGenerate(doc, outTitleMessage);
							_doc.Items.Add(doc);
						}
						if (CurrentJob.OPAItems.Count() >= 1)
						{
							C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
							DefaultSettingsSingle(doc);
							Template.Default(doc).RenderFirstPage();
							Template.Default(doc).RenderDefaultPage();
							Template.Default(doc).RenderFooter();
							outTitleMessage = string.Empty;
							Reports.RenderOptResultsArc curRenderOptResultArc = new Reports.RenderOptResultsArc(doc, _itemsComputed, _mainMenuExp);
							outTitleMessage = curRenderOptResultArc.TitleMessage;
							SingleDocumentGenerate(doc, outTitleMessage);
							_doc.Items.Add(doc);
						}


					}
				}
			}
			if (_mainMenuExp.chkOptCuttingList.IsChecked == true)
			{
				// The optimised cutting lists for bars and arcs are built in separate documents.
				// Each is added only when its renderer reports a non-empty page.
				if (CurrentJob.OPTItems.Count > 0 || CurrentJob.OPAItems.Count > 0)
				{
					C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
					DefaultSettingsSingle(doc);
					Template.Default(doc).RenderFirstPage();
					Template.Default(doc).RenderDefaultPage();
					Template.Default(doc).RenderFooter();
					string outTitleMessage = string.Empty;
					Reports.RenderCuttingList rendCurCutListOpt = new Reports.RenderCuttingList(_fppFileManagerData, doc, _itemsComputed, _mainMenuExp, DorraLor.Core.FPPro.FPReaderType.rPrf_Machine_Opt, true, true);
					if (!rendCurCutListOpt.IsPageEmpty)
					{
						outTitleMessage = rendCurCutListOpt.TitleMessage;
						SingleDocumentGenerate(doc, outTitleMessage);
						_doc.Items.Add(doc);
					}

					C1.C1Preview.C1PrintDocument doc1 = new C1.C1Preview.C1PrintDocument();
					DefaultSettingsSingle(doc1);
					Template.Default(doc1).RenderFirstPage();
					Template.Default(doc1).RenderDefaultPage();
					Template.Default(doc1).RenderFooter();
					Reports.RenderCuttingList rendCurCutListArc = new Reports.RenderCuttingList(_fppFileManagerData, doc1, _itemsComputed, _mainMenuExp, DorraLor.Core.FPPro.FPReaderType.rArc_Machine_Opt, true, true);
					if (!rendCurCutListArc.IsPageEmpty)
					{
						outTitleMessage = rendCurCutListArc.TitleMessage;
						SingleDocumentGenerate(doc1, outTitleMessage);
						_doc.Items.Add(doc1);
					}
				}
			}
			if (_mainMenuExp.chkListArcs.IsChecked == true)
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				// The unoptimised arcs list is added only when the job has arc items.
				if (CurrentJob.LSAItems.Count > 0)
				{
					Template.Default(doc).RenderDefaultPage();
					Template.Default(doc).RenderFooter();
					string outTitleMessage = string.Empty;
					Reports.RenderUnOptArcsCuttingList rendCurCutList = new Reports.RenderUnOptArcsCuttingList(doc, _itemsComputed, _mainMenuExp, true);
					outTitleMessage = rendCurCutList.TitleMessage;
					SingleDocumentGenerate(doc, outTitleMessage);
					_doc.Items.Add(doc);
				}
			}

			if (_mainMenuExp.chkMenuDistintaComposti.IsChecked == true && CurrentJob.OPTItems.Count > 0)
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				string outTitleMessage = string.Empty;
				Reports.RenderOptComposti rendCurCutList = new Reports.RenderOptComposti(doc, _itemsComputed, _mainMenuExp);
				outTitleMessage = rendCurCutList.TitleMessage;
				// The composite list is added only when the renderer found entries.
				if (!rendCurCutList.EmptyList)
				{
					SingleDocumentGenerate(doc, outTitleMessage);
					_doc.Items.Add(doc);
				}

			}
			if (_mainMenuExp.chkMachiningsLst.IsChecked == true)
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				// The machining list is added only when some record has applied machinings.
				if (CurrentJob.MACItems.Count > 0)
				{
					Template.Default(doc).RenderDefaultPage();
					Template.Default(doc).RenderFooter();
					string outTitleMessage = string.Empty;
					Reports.RenderMachiningsList rendMachiningList = new Reports.RenderMachiningsList(doc, _itemsComputed, _mainMenuExp,true);
					outTitleMessage = rendMachiningList.TitleMessage;
					SingleDocumentGenerate(doc, outTitleMessage);
					_doc.Items.Add(doc);
				}
			}

			if (_mainMenuExp.chkMenuCheckListInstallazione.IsChecked == true)
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				string outTitleMessage = string.Empty;
				// The title comes straight from the renderer, which also receives the
				// alternate-view flag and the toggle state.
				outTitleMessage = new Reports.RenderCheckListInstallazione(doc, _itemsComputed, _mainMenuExp, _isPossibleSightAlt, _ribBtnSightInt.Pressed).TitleMessage;
				SingleDocumentGenerate(doc, outTitleMessage);
				_doc.Items.Add(doc);
			}
			if (_mainMenuExp.chkMenuReportFinestreMisure.IsChecked == true)
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				string outTitleMessage = string.Empty;
				outTitleMessage = new Reports.RenderReportFinestreMisure(doc, _itemsComputed, _mainMenuExp, _isPossibleSightAlt, _ribBtnSightInt.Pressed).TitleMessage;
				SingleDocumentGenerate(doc, outTitleMessage);
				_doc.Items.Add(doc);
			}
			// The doghe list reuses the glass and panel list renderer with the doghe reader type,
			// and only when such items exist.
			if (_mainMenuExp.chkMenuReportDoghe.IsChecked == true && CurrentJob.DOGItems.Count > 0)
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				Template.Default(doc).RenderDefaultPage();
				Template.Default(doc).RenderFooter();
				string outTitleMessage = string.Empty;
				Reports.RenderGlassPanList rendGPList_G = new Reports.RenderGlassPanList(doc, _itemsComputed, _mainMenuExp, "", DorraLor.Core.FPPro.FPReaderType.rDog_Machine);
				outTitleMessage = rendGPList_G.TitleMessage;
				SingleDocumentGenerate(doc, outTitleMessage);

				_doc.Items.Add(doc);
			}
			// Lays out the multi-document when any section was added. Otherwise a document holding
			// only the first-page template is added, so the preview is not empty.
			if (_doc.Items.Count > 0)
			{
				_doc.Generate();
			}
			else
			{
				C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument();
				DefaultSettingsSingle(doc);
				Template.Default(doc).RenderFirstPage();
				_doc.Items.Add(doc);
			}
		}

	/// <summary>
	/// Static check used before generating. It asks the stored renderer whether any report option
	/// is selected.
	/// </summary>
	public static bool CheckPageIsSelected()
	{
		return _renderer._CheckPageIsSelected();
	}

	private bool _CheckPageIsSelected()
	{
		// Returns false only when all eighteen tested options are unchecked. IsChecked is
		// nullable, so an indeterminate checkbox does not equal false and counts as selected.
		bool check = true;
		if (this._mainMenuExp.chkLstVoci.IsChecked == false)
		{
			if (this._mainMenuExp.chkStyleSections.IsChecked == false)
			{
				if (this._mainMenuExp.chkAssemblyList.IsChecked == false)
				{
					if (this._mainMenuExp.chkSectionLst.IsChecked == false)
					{
						if (this._mainMenuExp.chkBarrotillosList.IsChecked == false)
						{
							if (this._mainMenuExp.chkManufacturingLst.IsChecked == false)
							{
								if (this._mainMenuExp.chkForItem.IsChecked == false)
								{
									if (this._mainMenuExp.chkUnOptCuttingList.IsChecked == false)
									{
										if (this._mainMenuExp.chkListArcs.IsChecked == false)
										{
											if (this._mainMenuExp.chkGlassLst.IsChecked == false)
											{
												if (this._mainMenuExp.chkPanLst.IsChecked == false)
												{
													if (this._mainMenuExp.chkFittingsLst.IsChecked == false)
													{
														if (this._mainMenuExp.chkOptRes.IsChecked == false)
														{
															if (this._mainMenuExp.chkOptCuttingList.IsChecked == false)
															{
																if (this._mainMenuExp.chkMenuDistintaComposti.IsChecked == false)
																{
																	if (this._mainMenuExp.chkMachiningsLst.IsChecked == false)
																	{
																		if (this._mainMenuExp.chkMenuCheckListInstallazione.IsChecked == false)
																		{
																			if (this._mainMenuExp.chkMenuReportFinestreMisure.IsChecked == false)
																			{
																				check = false;
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return check;
	}
		/// <summary>
		/// Finishes a section document. It is laid out first, because the title needs its page
		/// count. The title reads "message ([PageNo - N] &lt;of&gt; total)", where N is the pages
		/// emitted by earlier sections. After 5 earlier pages and 3 here, N is 5 and the running
		/// total becomes 8. Both page headers must be RenderTables for the casts.
		/// </summary>
		private void SingleDocumentGenerate(C1.C1Preview.C1PrintDocument prDoc, string message)
		{
			prDoc.Generate();
			message = message + " ([PageNo - " + _countPagesNum.ToString() + "] " + FppTranslatorMsg.GetValue("di", "") + " " + prDoc.Pages.Count.ToString() + ")";
			_countPagesNum += prDoc.Pages.Count;
			if (prDoc.PageLayouts.FirstPage.PageHeader != null)
			{
				// A one-row header taller than 15 gives up 5 units to a second row. A header of 20
				// becomes rows of 15 and 5.
				int rowCount = ((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Rows.Count;
				if (rowCount == 1)
				{
					Unit actHeight = prDoc.PageLayouts.FirstPage.PageHeader.Height;
					if ((double)actHeight >= 15)
					{
						((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Rows[0].Height = (double)actHeight - 5;
						((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Rows[1].Height = 5;
					}
				}
				((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cells[rowCount, 0].Text = message;
				((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cells[rowCount, 0].SpanCols = ((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cols.Count;
				((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cells[rowCount, 0].Style.FontBold = true;
				((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cells[rowCount, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
			}
			if (prDoc.PageLayout.PageHeader != null)
			{
				int rowCount = ((RenderTable)prDoc.PageLayout.PageHeader).Rows.Count;
				if (rowCount == 1)
				{
					Unit actHeight = prDoc.PageLayout.PageHeader.Height;
					if ((double)actHeight >= 15)
					{
						((RenderTable)prDoc.PageLayout.PageHeader).Rows[0].Height = (double)actHeight - 5;
						((RenderTable)prDoc.PageLayout.PageHeader).Rows[1].Height = 5;
					}
				}
				((RenderTable)prDoc.PageLayout.PageHeader).Cells[rowCount, 0].Text = message;
				((RenderTable)prDoc.PageLayout.PageHeader).Cells[rowCount, 0].SpanCols = ((RenderTable)prDoc.PageLayouts.FirstPage.PageHeader).Cols.Count;
				((RenderTable)prDoc.PageLayout.PageHeader).Cells[rowCount, 0].Style.FontBold = true;
				((RenderTable)prDoc.PageLayout.PageHeader).Cells[rowCount, 0].Style.TextAlignHorz = AlignHorzEnum.Right;
			}
			// The header edits come after Generate, so Reflow lays the pages out again to show the
			// title.
			prDoc.Reflow();
		}

		/// <summary>
		/// Menu of the last renderer constructed. The setter is internal, so other code in this
		/// assembly can also assign it.
		/// </summary>
		public static MainMenuExp CurrentMainMenuConfig { get; internal set; }

		/// <summary>
		/// Static entry point that prepares a run. It picks the MySQL connection string when the
		/// configured database type is MySql, then initialises the query layer and constructs the
		/// renderer. If loading fails, it returns with bResult false, leaving _renderer set to that
		/// instance. On success it fills the CurrentJob lists by reader type and attaches each
		/// list's records to the matching items in both the computed and selected lists.
		/// </summary>
		public static void InitializeRender(C1MultiDocument doc,
												  MainMenuExp mainMenuExp,
												  out bool bResult,
												DorraLor.FpReport.Utilities.FpReportParamObject fpParams = null, String LabelList = "", C1.Win.C1Ribbon.RibbonToggleButton ribBtnSightInt = null)                                                        //Static method for interface
		{
			try
			{
				bResult = false;
				string ConnectString = DorraLor.Core.FPPro.FPPDbConnIni.FPPro.ConnectionString;
				if (DorraLor.Core.FPPro.FPProIni.System.DbType == (int)DorraLor.FPPro.FppDBTypes.MySql)
					ConnectString = DorraLor.Core.FPPro.FPPDbConnIni.FPProMySql.ConnectionString;
				DorraLor.FpPro.Dal_m.QueryHandler.InitQueryHandler(ConnectString, DorraLor.Core.FPPro.FPProIni.System.MdbPath, DorraLor.Core.FPPro.FPProIni.System.DbType, DorraLor.Core.FPPro.FPProIni.System.SQLPath);
				CurrentJob.LabelList = LabelList;
				// The button is stored before construction because the constructor reads this
				// static field.
				_ribBtnSightInt = ribBtnSightInt;
				_renderer = new RendererCutList(doc, mainMenuExp,out bResult ,fpParams,LabelList,_ribBtnSightInt);
				if (!bResult)
					return;
				_renderer.DefaultSettings();
				LogUtils.WriteLogDebug("InitializeRender - Inizio fase 'GET delle liste di items'");
				CurrentJob.JobState = DorraLor.FpPro.Dal_m.QueryHandler.GetJobState(CurrentJob.JobName);
				CurrentJob.NumCyclesOpt = _fppFileManagerData.GetOptCycleCuts();
				// The description comes from the first job item, so the file manager must hold at
				// least one.
				CurrentJob.Description = _fppFileManagerData.JobItemsList[0].jobDescription;
				CurrentJob.DOGItems = _fppFileManagerData.FpProDataList.Where(x => x.readerType == DorraLor.Core.FPPro.FPReaderType.rDog_Machine).ToList();
				CurrentJob.FITItems = _fppFileManagerData.FpProDataList.Where(x => x.readerType == DorraLor.Core.FPPro.FPReaderType.rFit_Machine).ToList();
				CurrentJob.FITItemsSelected = _fppFileManagerData.FpProDataListSelected.Where(x => x.readerType == DorraLor.Core.FPPro.FPReaderType.rFit_Machine).ToList();
				CurrentJob.GLSItems = _fppFileManagerData.FpProDataList.Where(x => x.readerType == DorraLor.Core.FPPro.FPReaderType.rGls_Machine).ToList();
				CurrentJob.GLSItemsSelected = _fppFileManagerData.FpProDataListSelected.Where(x => x.readerType == DorraLor.Core.FPPro.FPReaderType.rGls_Machine).ToList();
				CurrentJob.LSAItems = _fppFileManagerData.FpProDataList.Where(x => x.readerType == DorraLor.Core.FPPro.FPReaderType.rArc_Machine).ToList();
				CurrentJob.LSTItems = _fppFileManagerData.FpProDataList.Where(x => x.readerType == DorraLor.Core.FPPro.FPReaderType.rPrf_Machine).ToList();
				// Machining records are chosen by applied machinings, whatever their reader type,
				// so a record can also appear in another list.
				CurrentJob.MACItems = _fppFileManagerData.FpProDataList.Where(x => x.AppliedMachinings > 0).ToList();
				CurrentJob.OPAItems = _fppFileManagerData.FpProDataList.Where(x => x.readerType == DorraLor.Core.FPPro.FPReaderType.rArc_Machine_Opt).ToList();
				CurrentJob.OPTItems = _fppFileManagerData.FpProDataList.Where(x => x.readerType == DorraLor.Core.FPPro.FPReaderType.rPrf_Machine_Opt).ToList();
				CurrentJob.PANItems = _fppFileManagerData.FpProDataList.Where(x => x.readerType == DorraLor.Core.FPPro.FPReaderType.rPnl_Machine).ToList();
				CurrentJob.PANItemsSelected = _fppFileManagerData.FpProDataListSelected.Where(x => x.readerType == DorraLor.Core.FPPro.FPReaderType.rPnl_Machine).ToList();
				CurrentJob.VARItems = _fppFileManagerData.VarItemsList;
				LogUtils.WriteLogDebug("InitializeRender - Fine fase 'GET delle liste di items'");
				// The job counts as an order (1) when the first profile record has a non-empty
				// barcode; otherwise it is 0. TablePageHeader passes this value to the barcode
				// cell.
				CurrentJob.JobIsOrder = ( (CurrentJob.LSTItems != null) && (CurrentJob.LSTItems.Count>0) && (CurrentJob.LSTItems.First().barCode != "")) ? 1 : 0;

				LogUtils.WriteLogDebug("InitializeRender - Inizio fase 'Riempio le liste di items correnti'");
				// Each list is matched to items by item number with nested loops, so the work
				// grows with items times records. A record whose item number matches no item is
				// attached nowhere.
				foreach (JobItemInfo jobItem in _renderer._itemsComputed)
				{
					foreach (FPProItemData LSTData in CurrentJob.LSTItems)
					{
						if (jobItem.item == LSTData.item)
						{
							jobItem.AddLst(LSTData);
						}
					}
					foreach (FPProItemData LSAData in CurrentJob.LSAItems)
					{
						if (jobItem.item == LSAData.item)
						{
							jobItem.AddLsaItemData(LSAData);
						}
					}
					foreach (FPProItemData FITData in CurrentJob.FITItems)
					{
						if (jobItem.item == FITData.item)
						{
							jobItem.AddFitting(FITData);
						}
					}
					foreach (FPProItemData OPTData in CurrentJob.OPTItems)
					{
						if (jobItem.item == OPTData.item)
						{
							jobItem.AddOpt(OPTData);
						}
					}
					foreach (FPProItemData GLSData in CurrentJob.GLSItems)
					{
						if (jobItem.item == GLSData.item)
						{
							jobItem.AddGlass(GLSData);
						}
					}
					foreach (FPProItemData PANData in CurrentJob.PANItems)
					{
						if (jobItem.item == PANData.item)
						{
							jobItem.AddPanel(PANData);
						}
					}
					foreach (FPProItemData MACData in CurrentJob.MACItems)
					{
						if (jobItem.item == MACData.item)
						{
							jobItem.AddLstMac(MACData);
						}
					}
					foreach (VarItemData varData in CurrentJob.VARItems)
					{
						if (jobItem.item == varData.item)
						{
							jobItem.AddLstVar(varData);
						}
					}
				}
				// The same attachment is repeated for the selected items, which the per-item
				// reports iterate.
				foreach (JobItemInfo jobItem in _renderer._itemsSelected)
				{
					foreach (FPProItemData LSTData in CurrentJob.LSTItems)
					{
						if (jobItem.item == LSTData.item)
						{
							jobItem.AddLst(LSTData);
						}
					}
					foreach (FPProItemData LSAData in CurrentJob.LSAItems)
					{
						if (jobItem.item == LSAData.item)
						{
							jobItem.AddLsaItemData(LSAData);
						}
					}
					foreach (FPProItemData FITData in CurrentJob.FITItems)
					{
						if (jobItem.item == FITData.item)
						{
							jobItem.AddFitting(FITData);
						}
					}
					foreach (FPProItemData OPTData in CurrentJob.OPTItems)
					{
						if (jobItem.item == OPTData.item)
						{
							jobItem.AddOpt(OPTData);
						}
					}
					foreach (FPProItemData GLSData in CurrentJob.GLSItems)
					{
						if (jobItem.item == GLSData.item)
						{
							jobItem.AddGlass(GLSData);
						}
					}
					foreach (FPProItemData PANData in CurrentJob.PANItems)
					{
						if (jobItem.item == PANData.item)
						{
							jobItem.AddPanel(PANData);
						}
					}
					foreach (FPProItemData MACData in CurrentJob.MACItems)
					{
						if (jobItem.item == MACData.item)
						{
							jobItem.AddLstMac(MACData);
						}
					}
					foreach (VarItemData varData in CurrentJob.VARItems)
					{
						if (jobItem.item == varData.item)
						{
							jobItem.AddLstVar(varData);
						}
					}
				}
				LogUtils.WriteLogDebug("InitializeRender - Fine fase 'Riempio le liste di items correnti'");
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Builds the preview on the renderer prepared by InitializeRender.
		/// </summary>
		public static void GenerateReport()
		{
			_renderer.Generate();
		}

		/// <summary>
		/// Forwards only the sight flag to the stored renderer, which writes the PDFs with its own
		/// document and menu.
		/// </summary>
		public static void Ws_GeneratePdf(C1.C1Preview.C1PrintDocument doc, MainMenuExp mainMenuExp,bool jobIsSightInt)
		{
			_renderer.Ws_Generate_Pdf(jobIsSightInt);
		}

		/// <summary>
		/// Both values are read from the stored renderer, so they throw NullReferenceException
		/// before the first InitializeRender.
		/// </summary>
		public static float CurrentPageBodyHeight{get { return _renderer._currentPageBodyHeight; }}
		public static int CurrentRepPageNumber { get { return _renderer._curRepPgNumber; } }

		/// <summary>
		/// Without a renderer there is nothing to write, so the result is success.
		/// </summary>
		public static bool SaveItemsData()
		{
			return _renderer == null ? true : _renderer._saveItemsData();
		}
		/// <summary>
		/// Sets the file manager's save flags from the checked list options, then writes all items.
		/// This happens only when the three tested controls exist. Any exception is logged with its
		/// message and returned as false instead of being thrown.
		/// </summary>
		private bool _saveItemsData()
		{
			bool res = true;
			try
			{
				if (_mainMenuExp.chkOptCuttingList != null && _mainMenuExp.chkListArcs != null && _mainMenuExp.chkFittingsLst != null)
				{
					if (_mainMenuExp.chkOptCuttingList.IsChecked == true)
					{
						_fppFileManagerData.SaveOPTA = true;
					}
					if (_mainMenuExp.chkUnOptCuttingList.IsChecked == true || _mainMenuExp.chkListArcs.IsChecked == true)
					{
						_fppFileManagerData.SaveLSTA = true;
					}
					if (_mainMenuExp.chkFittingsLst.IsChecked == true)
					{
						_fppFileManagerData.SaveFIT = false;
					}
					_fppFileManagerData.WriteAllItems();
				}
			}
			catch (Exception _e)
			{
				res = false;
				LogUtils.WriteLogException("SaveItemsData - EXCEPTION: " + _e.Message);
			}
			return res;

		}

		/// <summary>
		/// The class key is the text before the first '|', so "A|B" looks up "A". A class missing
		/// from the printable list counts as printable, and only a found group with IsPrintable
		/// false returns false. The key is also passed to the menu's ListPrintableClasses.
		/// </summary>
		private bool CheckIfClassIsPrintable(String ClassName)
		{
			String[] splClassName = ClassName.Split('|');
			_mainMenuExp.ListPrintableClasses(splClassName[0]);
			DorraLor.FpPro.Dal_m.BL.GruppiStampaInfo grpStampaLabel = _lstPrintableClass.Find(grpStmpInfo => grpStmpInfo.ClassName == splClassName[0]);
			if (grpStampaLabel == null || grpStampaLabel.IsPrintable == true) return true;
			else return false;
		}
	}
}
