/*
 * Loads a report template (.frpx) with C1Report and turns its ReportHeader, PageHeader and Footer
 * tables into C1Preview page layouts of a C1PrintDocument, filling placeholder cells with firm,
 * job, customer and site values read once per instance from JobInfo for CurrentJob. The first
 * constructor picks a template from a folder chosen by the report mode and only loads it, so
 * callers then apply layouts with RenderFirstPage, RenderDefaultPage, RenderFooter or the
 * no-header variants. The second constructor scans the templates folder and renders the first file
 * as a preview; GetNextReport and GetPreviousReport step through the others, and SetAsDefault
 * copies the one shown into a mode folder as report.frpx. RenderRepTable and the header methods
 * share _isAuto and the image size fields, so a header's height depends on the table built just
 * before it. The body size properties give the space left on an A4 page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Data.OleDb;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.IO;
using System.Resources;

using C1.C1Report;
using C1.C1Preview;

using FppUtilities;
using DorraLor.FpReport.DataSources;
using DorraLor.FpReport.Templates;
using DorraLor.Core.FPPro;
using FppTranslator;
using FppLogManager;
using DorraLor.FpReport.Utilities;


namespace DorraLor.FpReport
{
    /// <summary>
    /// Holds one loaded template and the document it draws into; instances come from the two
    /// constructors or from the static Default and ChangeDefault helpers, which also keep the
    /// latest one in a static field.
    /// </summary>
    public class Template
    {
        /// <summary>
        /// Template loaded from the chosen .frpx file; every render method reads its ReportHeader,
        /// PageHeader, Footer and Style, and RenderReport replaces it whenever it loads another
        /// file.
        /// </summary>
        private Report _currRep;
        /// <summary>
        /// Target document; layouts and body content are written into it, and DefaultSettings
        /// clears it before each preview render.
        /// </summary>
        private C1PrintDocument _doc;

        /// <summary>
        /// Last instance built by Default or ChangeDefault; being static, it is shared by all
        /// callers.
        /// </summary>
        private static Template _defaultTemplate;
        /// <summary>
        /// Static and shared by all instances: the first constructor sets it to the mode's template
        /// folder, and SetAsDefault sets it to the report.frpx path inside that folder.
        /// </summary>
        private static String _defaultReport = String.Empty;
        /// <summary>
        /// Pixel height of the last image loaded by RenderRepTable; with the next field it sizes a
        /// header whose table switched to auto mode. The starting 40 and 20 stay in use until an
        /// image is read.
        /// </summary>
        private int _altezzaAuto = 40;
        /// <summary>
        /// Vertical resolution, in dots per inch, of that same image, rounded to an integer.
        /// </summary>
        private int _resolutionDpiAuto = 20;


        /// <summary>
        /// Candidate template paths; index 0 is the one the constructors load or render.
        /// </summary>
        private List<string> _files = new List<string>();
        /// <summary>
        /// Index of the next file GetNextReport will show; 0 means no step has been taken yet.
        /// </summary>
        private int _repCounter = 0;
        /// <summary>
        /// Index of the file currently shown; SetAsDefault copies that file.
        /// </summary>
        private int _currIndex = 0;
        /// <summary>
        /// Set by RenderRepTable when any template row has height 0; each header method clears it
        /// before building its table and reads it right after.
        /// </summary>
        private bool _isAuto = false;

        string jobBarcodeGlobal = String.Empty;
        /// <summary>
        /// Guards InitializeRenderTemplateValue; on a new instance it is still false when the
        /// constructors test it, so each instance loads the values once.
        /// </summary>
        private bool isValueInitialized = false;

        #region Field from sql
        /// <summary>
        /// Placeholder texts: a template cell whose whole text equals one of these is replaced in
        /// RenderRepTable by the matching value field below. The match is exact and case-sensitive,
        /// so a cell with extra spaces keeps the placeholder text.
        /// </summary>
        private const string TEXTALTREINFO = "textaltreinfo";
        private const string TEXTRAGSOCDESCR1DESCR2 = "textragsocdescr1descr2";
        private const string TEXTRAGSOC = "textragsoc";
        private const string TEXTINDIRIZZO = "textindirizzo";
        private const string TEXTJOB = "textjob";
        private const string TEXTDESCR = "textdescr";
        private const string TEXTUSER = "textuser";
        private const string TEXTDATE = "textdate";
        private const string TEXTBARCODE = "textbarcode";
        private const string TEXTCLIENTE = "textcliente";
        private const string TEXTRAGSOCCLIENTE = "textragsoccliente";
        private const string TEXTINDIRIZZOCLIENTESTILE1 = "textindirizzoClienteStile1";
        private const string TEXTINDIRIZZOCLIENTESTILE2 = "textindirizzoClienteStile2";
        private const string TEXTRIFERIMENTOCLIENTE = "textriferimentoCliente";
        private const string TEXTTELCLIENTE = "texttelCliente";

        private const string TEXTRAGSOCCANTIERE = "textragsoccantiere";
        private const string TEXTINDIRIZZOCANTIERESTILE1 = "textindirizzoCantiereStile1";
        private const string TEXTINDIRIZZOCANTIERESTILE2 = "textindirizzoCantiereStile2";
        private const string TEXTRIFERIMENTOCANTIERE = "textriferimentoCantiere";
        private const string TEXTTELCANTIERE = "texttelCantiere";

        /// <summary>
        /// Values filled once by InitializeRenderTemplateValue and read by RenderRepTable;
        /// AltreInfo can hold several lines separated by CR LF.
        /// </summary>
        private string AltreInfo;
        private string RagSocAzienda;
        private string IndirizzoAzienda;
        private string Descr1Azienda;
        private string Descr2Azienda;

        private string NomeJob;
        private string DescrJob;
        private string UserJob;
        private string DeliveryDateJob;
        private string BarcodeGlobalJob;

        //per campi da inserire nel file frpx - clienti
        private string NomeClienteCantiere;

        /// <summary>
        /// The customer and site fields below come from the job's CommessaCustomerSite, and each
        /// address is kept in two layouts built by AddressFormat.
        /// </summary>
        private string NomeCliente;

        /// <summary>
        /// Stile1 puts Indirizzo on the first line and CAP, Citta, Prov and Stato on the second;
        /// Stile2 orders the second line as Citta, Stato, CAP and leaves out Prov.
        /// </summary>
        private string indirizzoClienteStile1;
        private string indirizzoClienteStile2;

        private string riferimentoCliente;

        private string telCliente;


        private string NomeCantiere;

        private string indirizzoCantiereStile1;
        private string indirizzoCantiereStile2;

        private string riferimentoCantiere;

        private string telCantiere;

        #endregion

        #region altezza immagini auto
        /// <summary>
        /// Created from the default printer's settings when the instance is built; in this class
        /// only the two ByDefaultPrinter properties read it.
        /// </summary>
        PageSettings ps = new PageSettings();
        #endregion

        /// <summary>
        /// Chooses the template folder from the mode, prefers reportpers.frpx over report.frpx
        /// there, and loads the first match into _currRep without drawing anything into doc. It
        /// throws FileNotFoundException when neither file exists, and GetFiles throws
        /// DirectoryNotFoundException when the folder itself is missing.
        /// </summary>
        public Template(C1PrintDocument doc, string fullPath, FpReportParamObject.FpReportMode fpParams = FpReportParamObject.FpReportMode.STANDARD)
        {

            #region generazione codice a barre
            if (FPProIni.General.ShowBarCode == "YES")
            {
                if (CurrentJob.LSTItems != null && CurrentJob.LSTItems.Count > 0 && CurrentJob.LSTItems.First().barCode != "")
                {
                    string barCode = CurrentJob.LSTItems.First().barCode;
                    this.jobBarcodeGlobal = FppUtility.CodificaBC(barCode.Replace(".", "").Substring(0, 6) + "000000", 0);
                }
            }
            #endregion

            // RenderRepTable needs these fields, AltreInfo above all, to be set before it runs.
            if (isValueInitialized == false)
            {
                InitializeRenderTemplateValue();
            }

            // Each mode maps to its own folder under fpreport\Data, and any mode not listed,
            // STANDARD included, goes to the Report folder. SetAsDefault uses the same mapping, so
            // it writes report.frpx into the folder this constructor reads.
            if (fpParams == FpReportParamObject.FpReportMode.FP_EXPORT_DLKIT)
            {

                #region START template FPC
                _defaultReport = System.IO.Path.Combine(DorraLor.Core.FPPro.FPProIni.System.StartPath, "fpreport\\Data\\ReportFPC\\");
                #endregion
            }
            else if (fpParams == FpReportParamObject.FpReportMode.TT)
            {
                #region START template TT
                _defaultReport = System.IO.Path.Combine(DorraLor.Core.FPPro.FPProIni.System.StartPath, "fpreport\\Data\\ReportTT\\");
                #endregion
            }
            else if (fpParams == FpReportParamObject.FpReportMode.JX)
            {
                #region START template JX
                _defaultReport = System.IO.Path.Combine(DorraLor.Core.FPPro.FPProIni.System.StartPath, "fpreport\\Data\\ReportJX\\");
                #endregion
            }
            else if (fpParams == FpReportParamObject.FpReportMode.DBCLIENTE)
            {
                #region START template per folder DBCli
                _defaultReport = System.IO.Path.Combine(DorraLor.Core.FPPro.FPProIni.System.StartPath, "fpreport\\Data\\ReportDBCli\\");
                #endregion
            }
            else if (fpParams == FpReportParamObject.FpReportMode.DBFORNITORE)
            {
                #region START template per folder DBFor
                _defaultReport = System.IO.Path.Combine(DorraLor.Core.FPPro.FPProIni.System.StartPath, "fpreport\\Data\\ReportDBFor\\");
                #endregion
            }
            else
            {
                #region START template NORMALI
                _defaultReport = System.IO.Path.Combine(DorraLor.Core.FPPro.FPProIni.System.StartPath, "fpreport\\Data\\Report\\");
                #endregion
            }


            // reportpers.frpx is looked for first, so a report.frpx placed by SetAsDefault is read
            // only when the folder has no reportpers.frpx.
            DirectoryInfo dir = new DirectoryInfo(_defaultReport);
            FileInfo[] files = dir.GetFiles("reportpers.frpx");

            foreach (FileInfo file in files)
            {
                _files.Add(file.FullName);
            }

            // Fallback to report.frpx; when neither file is present nothing is loaded and the
            // exception leaves the constructor.
            if (_files.Count() == 0)
            {
                DirectoryInfo dir0 = new DirectoryInfo(_defaultReport);
                var filesR = dir0.GetFiles("report.frpx");

                foreach (FileInfo file in filesR)
                {
                    _files.Add(file.FullName);
                }
                if (_files.Count() == 0)
                    throw new FileNotFoundException("No Template found");
                else
                {
                    // Both branches load the first match the same way; _doc is only stored here,
                    // not cleared or laid out.
                    fullPath = _files[0];
                    _doc = doc;
                    _currRep = new Report(fullPath);
                }
            }
            else
            {
                fullPath = _files[0];
                _doc = doc;
                _currRep = new Report(fullPath);
            }
        }

        /// <summary>
        /// Preview constructor: collects every .frpx in fpreport\templates, clears the document and
        /// renders the first file. Any exception inside, such as a missing folder, no templates or
        /// a render error, is caught and reported only through a message box, so the instance can
        /// come back with _doc or _currRep unset.
        /// </summary>
        public Template(C1PrintDocument doc)
        {
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(FPProIni.System.StartPath, "fpreport\\templates"));
            try
            {
                // Files come in the order GetFiles returns them, and that order decides what Next
                // and Previous step through.
                foreach (FileInfo file in dir.GetFiles("*.frpx")) _files.Add(file.FullName);
                if (_files.Count() == 0)
                    throw new FileNotFoundException("No Template found");

                _doc = doc;
                // DefaultSettings works on _doc, so the assignment has to come first; RenderReport
                // repeats the call for every file it draws.
                DefaultSettings();
                if (isValueInitialized == false)
                {
                    InitializeRenderTemplateValue();
                }
                RenderReport(_files[0]);
            }
            catch (Exception)
            {
                MessageBox.Show("Folder Template not Found");
            }
        }

        /// <summary>
        /// Empties the document and makes millimetres its default unit before anything is drawn.
        /// </summary>
        private void DefaultSettings()
        {
            _doc.Clear();
            _doc.DefaultUnit = UnitTypeEnum.Millimeter;
            _doc.ResolvedUnit = UnitTypeEnum.Millimeter;
            _doc.UseGdiPlusTextRendering = true;
        }

        /// <summary>
        /// Shows the next template in _files. The first call moves the counter from 0 to 1 because
        /// the constructor already drew file 0. With 3 files, successive calls show file 1, then
        /// file 2, then do nothing once the counter reaches 3.
        /// </summary>
        public void GetNextReport()
        {
            if (_repCounter == 0)
            {
                _repCounter++;
            }
            if ((_repCounter < _files.Count) && (_repCounter >= 1))
            {
                RenderReport(_files[_repCounter]);
                _currIndex = _repCounter;
                _repCounter++;
            }
        }

        /// <summary>
        /// Builds a new instance for the given mode and stores it as the static default; the
        /// current _defaultReport is passed as the path, and the constructor picks its own file
        /// from the mode.
        /// </summary>
        public static Template Default(C1PrintDocument doc, FpReportParamObject.FpReportMode fpParams = FpReportParamObject.FpReportMode.STANDARD)
        {
            _defaultTemplate = new Template(doc, _defaultReport, fpParams);
            return _defaultTemplate;
        }

        /// <summary>
        /// Same as the overload above with STANDARD; a call with only a document binds to this
        /// overload rather than to the one with the optional parameter.
        /// </summary>
        public static Template Default(C1PrintDocument doc)
        {
            _defaultTemplate = new Template(doc, _defaultReport, FpReportParamObject.FpReportMode.STANDARD);
            return _defaultTemplate;
        }

        /// <summary>
        /// Does the same work as Default: a new instance for the mode replaces the stored one.
        /// </summary>
        public static Template ChangeDefault(C1PrintDocument doc, FpReportParamObject.FpReportMode fpParams = FpReportParamObject.FpReportMode.STANDARD)
        {
            _defaultTemplate = new Template(doc, _defaultReport, fpParams);
            return _defaultTemplate;
        }

        /// <summary>
        /// Redraws the preview for one file: clears the document, loads the file, sets the
        /// first-page layout, adds the body, sets the layout for later pages, and reflows last so
        /// layouts and body are paginated together. The body holds the red diagonal path text on
        /// page one and two areas that each start a page, so the preview has three pages.
        /// </summary>
        private void RenderReport(string fullPath)
        {
            DefaultSettings();
            _currRep = new Report(fullPath);
            RenderReportHeader();

            //scritta in diagonale nel document preview
            RenderText renderText = new RenderText();
            renderText.Style.TextAngle = 46f;
            renderText.Style.TextColor = Color.Red;
            renderText.Style.Font = new Font("Courier", 25f);
            renderText.Text = fullPath;
            _doc.Body.Children.Add(renderText);

            // Each call adds an area that starts a new page, so these two calls give pages two and
            // three, which show the layout for later pages.
            RenderMockGraphics();
            RenderMockGraphics();

            // Must follow RenderReportHeader: this replaces PageLayouts.Default, while the first
            // page keeps its own layout.
            RenderPagesHeader();
            _doc.Reflow();
        }


        public void GetPreviousReport()
        {
            // The counter points one past the current file, so it is stepped back twice. For
            // example, with 3 files after two Next calls the counter is 3 and file 2 is shown;
            // Previous renders file 1 and leaves the counter at 2.
            if (_repCounter > 1)
            {
                // From the state after the first Next (counter 2) this lands on 0, re-renders the
                // constructor's first file and leaves the counter at 1; the guard then blocks
                // further steps back, and Next continues from file 1.
                _repCounter -= 2;
                RenderReport(_files[_repCounter]);
                _currIndex = _repCounter;
                _repCounter++;
            }
        }

        #region RepRender Section

        /// <summary>
        /// Builds the first page's layout from the template's ReportHeader table and margins on A4
        /// paper, then attaches the footer. Clearing _isAuto before RenderRepTable stops a flag
        /// left by an earlier table from changing this header's height.
        /// </summary>
        private void RenderReportHeader()
        {
            // A new PageLayout on each call, so nothing from a previous template's first page
            // carries over.
            _doc.PageLayouts.FirstPage = new PageLayout();
            _isAuto = false;

            _doc.PageLayouts.FirstPage.PageHeader = RenderRepTable(_currRep.ReportHeader.Table);
            _doc.PageLayouts.FirstPage.PageSettings = new C1PageSettings();
            _doc.PageLayouts.FirstPage.PageSettings.PaperKind = PaperKind.A4;

            // Margins come from the template's Style, the same values that BodyHeightFirstPage and
            // BodyWidthPage subtract.
            _doc.PageLayouts.FirstPage.PageSettings.BottomMargin = _currRep.Style.Margin.Bottom;
            _doc.PageLayouts.FirstPage.PageSettings.LeftMargin = _currRep.Style.Margin.Left;
            _doc.PageLayouts.FirstPage.PageSettings.TopMargin = _currRep.Style.Margin.Top;
            _doc.PageLayouts.FirstPage.PageSettings.RightMargin = _currRep.Style.Margin.Right;

            //Bordo delle celle dove faccio escludere alla fine il bordo di sopra del rettangolo
            //questo per ottenere il bordo com'è nel file .frpx
            _doc.PageLayouts.FirstPage.PageHeader.Style.Borders.Left = _currRep.ReportHeader.Style.Borders.Left;
            _doc.PageLayouts.FirstPage.PageHeader.Style.Borders.Top = _currRep.ReportHeader.Style.Borders.Top;
            _doc.PageLayouts.FirstPage.PageHeader.Style.Borders.Bottom = _currRep.ReportHeader.Style.Borders.Bottom;
            _doc.PageLayouts.FirstPage.PageHeader.Style.Borders.Right = _currRep.ReportHeader.Style.Borders.Right;

            // _isAuto is reset to false above and set again by RenderRepTable, so this test only
            // sees the table just built. With the defaults of 40 and 20: Convert.ToInt32(40 *
            // 25.4) = 1016, and 1016 / 20 = 50 in integer division, plus 5 gives 55.
            if (_isAuto)
                _doc.PageLayouts.FirstPage.PageHeader.Height = Convert.ToInt32(_altezzaAuto * 25.4) / _resolutionDpiAuto + 5;
            else
                _doc.PageLayouts.FirstPage.PageHeader.Height = _currRep.ReportHeader.Height + 5;

            // Called after the header height is set, because building the footer clears _isAuto
            // and may set it again for the footer table.
            RenderReportFooter(_doc.PageLayouts.FirstPage);
        }

        /// <summary>
        /// Same steps as RenderReportHeader but written to PageLayouts.Default, so the full
        /// ReportHeader repeats on every page not covered by the first-page layout; it replaces
        /// whatever RenderPagesHeader or RenderPages put there.
        /// </summary>
        public void RenderCompleteHeader()
        {
            _doc.PageLayouts.Default = new PageLayout();
            _isAuto = false;

            _doc.PageLayouts.Default.PageHeader = RenderRepTable(_currRep.ReportHeader.Table);
            _doc.PageLayouts.Default.PageSettings = new C1PageSettings();
            _doc.PageLayouts.Default.PageSettings.PaperKind = PaperKind.A4;
            _doc.PageLayouts.Default.PageSettings.BottomMargin = _currRep.Style.Margin.Bottom;
            _doc.PageLayouts.Default.PageSettings.LeftMargin = _currRep.Style.Margin.Left;
            _doc.PageLayouts.Default.PageSettings.TopMargin = _currRep.Style.Margin.Top;
            _doc.PageLayouts.Default.PageSettings.RightMargin = _currRep.Style.Margin.Right;

            //Bordo delle celle dove faccio escludere alla fine il bordo di sopra del rettangolo
            //questo per ottenere il bordo com'è nel file .frpx
            _doc.PageLayouts.Default.PageHeader.Style.Borders.Left = _currRep.ReportHeader.Style.Borders.Left;
            _doc.PageLayouts.Default.PageHeader.Style.Borders.Top = _currRep.ReportHeader.Style.Borders.Top;
            _doc.PageLayouts.Default.PageHeader.Style.Borders.Bottom = _currRep.ReportHeader.Style.Borders.Bottom;
            _doc.PageLayouts.Default.PageHeader.Style.Borders.Right = _currRep.ReportHeader.Style.Borders.Right;

            // Same height rule as the first page: the image height in pixels times 25.4 over its
            // dots per inch gives millimetres, and 5 is added.
            if (_isAuto)
                _doc.PageLayouts.Default.PageHeader.Height = Convert.ToInt32(_altezzaAuto * 25.4) / _resolutionDpiAuto + 5;
            else
                _doc.PageLayouts.Default.PageHeader.Height = _currRep.ReportHeader.Height + 5;

            RenderReportFooter(_doc.PageLayouts.Default);
        }

        /// <summary>
        /// Builds the footer from the template's Footer table into the given layout. Its height is
        /// always the template's Footer height, even when the footer table switched to auto mode.
        /// </summary>
        private void RenderReportFooter(PageLayout pageLayout)
        {
            _isAuto = false;

            // Footer placeholders are filled by the same RenderRepTable pass, and their AltreInfo
            // lines start again from the first line.
            pageLayout.PageFooter = RenderRepTable(_currRep.Footer.Table);
            pageLayout.PageFooter.Height = _currRep.Footer.Height;
            pageLayout.PageFooter.Style.Spacing.Top = _currRep.Footer.Style.Margin.Top;
            pageLayout.PageFooter.Style.Spacing.Right = _currRep.Footer.Style.Margin.Right;
            pageLayout.PageFooter.Style.Spacing.Left = _currRep.Footer.Style.Margin.Left;
            pageLayout.PageFooter.Style.Spacing.Top = _currRep.Footer.Style.Margin.Bottom;
        }

        /// <summary>
        /// Layout for the pages after the first: uses the template's PageHeader table instead of
        /// ReportHeader, copies only its bottom border, and attaches the footer.
        /// </summary>
        private void RenderPagesHeader()
        {
            _doc.PageLayouts.Default = new PageLayout();
            _isAuto = false;
            _doc.PageLayouts.Default.PageHeader = RenderRepTable(_currRep.PageHeader.Table);
            _doc.PageLayouts.Default.PageSettings = new C1PageSettings();
            _doc.PageLayouts.Default.PageSettings.PaperKind = PaperKind.A4;
            _doc.PageLayouts.Default.PageSettings.BottomMargin = _currRep.Style.Margin.Bottom;
            _doc.PageLayouts.Default.PageSettings.LeftMargin = _currRep.Style.Margin.Left;
            _doc.PageLayouts.Default.PageSettings.TopMargin = _currRep.Style.Margin.Top;
            _doc.PageLayouts.Default.PageSettings.RightMargin = _currRep.Style.Margin.Right;

            _doc.PageLayouts.Default.PageHeader.Style.Borders.Bottom = _currRep.PageHeader.Style.Borders.Bottom;

            // For a 200-pixel image at 96 dpi: Convert.ToInt32(200 * 25.4) = 5080, 5080 / 96 = 52
            // after integer division, plus 5 gives 57.
            if (_isAuto)
                _doc.PageLayouts.Default.PageHeader.Height = Convert.ToInt32(_altezzaAuto * 25.4) / _resolutionDpiAuto + 5;
            else
                _doc.PageLayouts.Default.PageHeader.Height = _currRep.PageHeader.Height + 5;

            RenderReportFooter(_doc.PageLayouts.Default);
        }

        /// <summary>
        /// Plain A4 layout with the template margins and no header or footer, for pages that carry
        /// no template content.
        /// </summary>
        private void RenderPages()
        {
            _doc.PageLayouts.Default = new PageLayout();
            _doc.PageLayouts.Default.PageSettings = new C1PageSettings();
            _doc.PageLayouts.Default.PageSettings.PaperKind = PaperKind.A4;
            _doc.PageLayouts.Default.PageSettings.BottomMargin = _currRep.Style.Margin.Bottom;
            _doc.PageLayouts.Default.PageSettings.LeftMargin = _currRep.Style.Margin.Left;
            _doc.PageLayouts.Default.PageSettings.TopMargin = _currRep.Style.Margin.Top;
            _doc.PageLayouts.Default.PageSettings.RightMargin = _currRep.Style.Margin.Right;
        }

        /// <summary>
        /// Custom page sized in millimetres, with one border value used for all four margins and no
        /// header or footer. Landscape is set only when asked, so false leaves the new settings at
        /// their default orientation.
        /// </summary>
        private void RenderPages(int border, double widthMM, double heightMM, bool isOrizzontale = false)
        {
            _doc.PageLayouts.Default = new PageLayout();
            _doc.PageLayouts.Default.PageSettings = new C1PageSettings();
            // Width and height are built with explicit millimetre units, apart from the document's
            // default unit.
            _doc.PageLayouts.Default.PageSettings.SetPaperSizes(new Unit(widthMM, UnitTypeEnum.Millimeter), new Unit(heightMM, UnitTypeEnum.Millimeter));
            _doc.PageLayouts.Default.PageSettings.BottomMargin = border;
            _doc.PageLayouts.Default.PageSettings.LeftMargin = border;
            _doc.PageLayouts.Default.PageSettings.TopMargin = border;
            _doc.PageLayouts.Default.PageSettings.RightMargin = border;

            if (isOrizzontale)
                _doc.PageLayouts.Default.PageSettings.Landscape = true;
        }

        /// <summary>
        /// Turns one template table into a C1Preview RenderTable: sets column widths and row
        /// heights, replaces placeholder and label texts, copies spans and styles, then puts text
        /// or an image in each cell. When any row has height 0, the built table is dropped and a
        /// fresh one holding only the last loaded image is returned, so its size follows the image.
        /// </summary>
        private RenderTable RenderRepTable(TableRep table)
        {
            RenderTable rTable = new RenderTable(table.GetRowsCount(), table.GetColumnsCount());

            rTable.Style.TextAlignHorz = table.Style.AlignHorz;
            rTable.Style.TextAlignVert = table.Style.AlignVert;

            // Receives every image loaded below; only the last one stays, and it is used only when
            // the table ends up in auto mode.
            RenderImage imageAuto = new RenderImage();

            //Contatori uso generale e per gestione celle e righe
            int maxRigheAltreInfo = 4, i, j;

            //array per poter ciclare tutte le voci delle altre info
            string[] separator = new string[] { "\r\n" };
            // Lines of AltreInfo; up to maxRigheAltreInfo placeholders take them in reading order.
            // With AltreInfo A CR LF B, the first placeholder gets A, the second gets B and a
            // third is blanked. contaRighe is local, so each table starts again from the first
            // line.
            string[] altreInfoStr = AltreInfo.Split(separator, StringSplitOptions.None);
            int minNumRighe = altreInfoStr.Count();
            int contaRighe = 0;

            // Grid lines are drawn only when the template asks for them, in the template's grid
            // style.
            if (table.ShowGridLines)
            {
                rTable.Style.GridLines.All = table.GridStyle;
            }

            for (int index = 0; index < table.ColumnDefs.Count(); index++)
            {
                rTable.Cols[index].Width = table.ColumnDefs[index].Width;
            }
            i = 0;
            j = 0;
            // i counts rows and j counts cells within a row; both index rTable.Cells below, so
            // template rows and cells have to line up with the sizes rTable was created with.
            foreach (var row in table.Rows)
            {
                // A row with no definition keeps the RenderTable default height; height 0 marks
                // the table for auto mode instead of setting a height.
                if (table.RowDefs[i] != null)
                {
                    if (table.RowDefs[i].RowHeight == 0)
                        _isAuto = true;
                    else
                        rTable.Rows[i].Height = table.RowDefs[i].RowHeight;
                }

                j = 0;
                // Texts are written back into the template cell itself, so a later pass over the
                // same _currRep table meets the filled value instead of the placeholder.
                foreach (TableCellRep tCell in row)
                {
                    // Checks run in order and the first match wins; a cell matches only when its
                    // whole text equals the placeholder or label.
                    if ((tCell.Text == TEXTALTREINFO))
                    {
                        tCell.Text = "";
                        //ogni campo altre info riceve la riga successiva
                        if ((contaRighe < maxRigheAltreInfo) && (contaRighe < minNumRighe))
                        {
                            tCell.Text = altreInfoStr[contaRighe];
                            contaRighe++;
                        }
                    }
                    else if (tCell.Text == TEXTRAGSOCDESCR1DESCR2)
                    {
                        // Joins the parts that are not empty with a dash separator: R, X and Y
                        // give R - X - Y.
                        if (!(RagSocAzienda.Equals("")))
                            tCell.Text = RagSocAzienda;
                        if (!(Descr1Azienda.Equals("")))
                            tCell.Text += " - " + Descr1Azienda;
                        if (!(Descr2Azienda.Equals("")))
                            tCell.Text += " - " + Descr2Azienda;
                    }
                    else if (tCell.Text == TEXTJOB)
                    {
                        tCell.Text = NomeJob;
                    }
                    else if (tCell.Text == TEXTDESCR)
                    {
                        tCell.Text = DescrJob;
                    }
                    else if (tCell.Text == TEXTCLIENTE)
                    {
                        // TEXTCLIENTE takes NomeClienteCantiere, which comes from the job's
                        // Customer and not from CommessaCustomerSite.
                        tCell.Text = NomeClienteCantiere;
                    }
                    else if (tCell.Text == TEXTUSER)
                    {
                        tCell.Text = UserJob;
                    }
                    else if (tCell.Text == TEXTDATE)
                    {
                        tCell.Text = DeliveryDateJob;
                    }
                    else if (tCell.Text == TEXTRAGSOC)
                    {
                        tCell.Text = RagSocAzienda;
                    }
                    else if (tCell.Text == TEXTINDIRIZZO)
                    {
                        tCell.Text = IndirizzoAzienda;
                    }
                    else if (tCell.Text == TEXTINDIRIZZOCLIENTESTILE1)
                    {
                        tCell.Text = indirizzoClienteStile1;
                    }
                    else if (tCell.Text == TEXTINDIRIZZOCLIENTESTILE2)
                    {
                        tCell.Text = indirizzoClienteStile2;
                    }
                    else if (tCell.Text == TEXTRIFERIMENTOCLIENTE)
                    {
                        tCell.Text = riferimentoCliente;
                    }
                    else if (tCell.Text == TEXTTELCLIENTE)
                    {
                        tCell.Text = telCliente;
                    }
                    else if (tCell.Text == TEXTINDIRIZZOCANTIERESTILE1)
                    {
                        tCell.Text = indirizzoCantiereStile1;
                    }
                    else if (tCell.Text == TEXTINDIRIZZOCANTIERESTILE2)
                    {
                        tCell.Text = indirizzoCantiereStile2;
                    }
                    else if (tCell.Text == TEXTRIFERIMENTOCANTIERE)
                    {
                        tCell.Text = riferimentoCantiere;
                    }
                    else if (tCell.Text == TEXTTELCANTIERE)
                    {
                        tCell.Text = telCantiere;
                    }
                    else if (tCell.Text == TEXTBARCODE)
                    {
                        // BarcodeGlobalJob stays empty unless ShowBarCode is YES.
                        tCell.Text = BarcodeGlobalJob;
                    }
                    else if (tCell.Text == TEXTRAGSOCCLIENTE)
                    {
                        tCell.Text = NomeCliente;
                    }
                    else if (tCell.Text == TEXTRAGSOCCANTIERE)
                    {
                        tCell.Text = NomeCantiere;
                    }
                    //CambioFontLingua 
                    else if (tCell.Text == "Commessa:")
                    {
                        // Fixed label texts from the template are replaced by
                        // FppTranslatorMsg.GetValue for a key. COMMESSA, CLIENTE_CANTIERE,
                        // DESCRIZIONE and ID_SPETTLE are used as returned, DATA_ORA gets a
                        // trailing space, and the others get a colon appended.
                        tCell.Text = FppTranslatorMsg.GetValue("COMMESSA", "");
                    }
                    else if (tCell.Text == "Data Consegna:")
                    {
                        tCell.Text = FppTranslatorMsg.GetValue("DATA_DI_CONSEGNA", "") + ":";
                    }
                    else if (tCell.Text == "Cliente:")
                    {

                        tCell.Text = FppTranslatorMsg.GetValue("CLIENTE_CANTIERE", "");
                    }
                    else if (tCell.Text == "RagSocCliente:")
                    {

                        tCell.Text = FppTranslatorMsg.GetValue("CLIENTE", "") + ":";

                    }
                    else if (tCell.Text == "RagSocCantiere:")
                    {

                        tCell.Text = FppTranslatorMsg.GetValue("CANTIERE", "") + ":";
                    }
                    else if (tCell.Text == "Utente:")
                    {
                        tCell.Text = FppTranslatorMsg.GetValue("UTENTE_2", "") + ":";
                    }
                    else if (tCell.Text == "Descrizione:")
                    {
                        tCell.Text = FppTranslatorMsg.GetValue("DESCRIZIONE", "");
                    }
                    else if (tCell.Text == "DATA_ORA")
                    {
                        tCell.Text = FppTranslatorMsg.GetValue("DATA_ORA_STAMPA", "") + " ";
                    }
                    else if (tCell.Text == "[DatePrint]" && !CurrentJob.debug)
                    {
                        String stringaFinale = String.Empty;
                        // Fills in the print date and time in the current culture's short formats.
                        // This branch runs when CurrentJob.debug is false, and the next one covers
                        // debug mode only when CurrentJob.ws is not empty, so in debug mode with
                        // an empty ws the cell keeps the literal [DatePrint].
                        stringaFinale = tCell.Text.Replace("[DatePrint]", System.DateTime.Today.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString());
                        tCell.Text = stringaFinale;
                    }
                    else if (tCell.Text == "[DatePrint]" && CurrentJob.ws != "")
                    {
                        //WS Valori LOCALE
                        String stringaFinale = String.Empty;
                        stringaFinale = tCell.Text.Replace("[DatePrint]", System.DateTime.Today.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString());
                        tCell.Text = stringaFinale;
                    }
                    else if (tCell.Text == "Indirizzo:")
                    {
                        tCell.Text = FppTranslatorMsg.GetValue("INDIRIZZO", "") + ":";
                    }
                    else if (tCell.Text == "RagSoc:")
                    {
                        tCell.Text = FppTranslatorMsg.GetValue("RAGIONE_SOCIALE", "") + ":";
                    }
                    else if (tCell.Text == "Riferimento:")
                    {
                        tCell.Text = FppTranslatorMsg.GetValue("RIFERIMENTO", "") + ":";
                    }
                    else if (tCell.Text == "ID_SPETTLE")
                    {
                        // Here the cell text itself is the translation key.
                        tCell.Text = FppTranslatorMsg.GetValue(tCell.Text, "");
                    }

                    //NOTA: C1Report e C1Preview hanno le coordinate invertite
                    TableCell cell = rTable.Cells[i, j];

                    // Spans are copied as they are; the cells they cover are still visited and
                    // styled by this loop.
                    cell.SpanRows = tCell.SpanRows;
                    cell.SpanCols = tCell.SpanCols;

                    //Applico gli stili alla cella
                    if (tCell.Style != null)
                    {
                        // Styles apply only when the template cell has a Style; borders, font,
                        // padding and background image are each copied only when present.
                        cell.Style.TextAlignHorz = tCell.Style.AlignHorz;
                        cell.Style.TextAlignVert = tCell.Style.AlignVert;
                        cell.Style.TextColor = tCell.Style.ForeColor;
                        cell.CellStyle.BackColor = tCell.Style.BackColor;

                        if (tCell.Style.Borders != null)
                        {
                            cell.Style.Borders.Left = tCell.Style.Borders.Left;
                            cell.Style.Borders.Top = tCell.Style.Borders.Top;
                            cell.Style.Borders.Right = tCell.Style.Borders.Right;
                            cell.Style.Borders.Bottom = tCell.Style.Borders.Bottom;
                        }

                        if (tCell.Style.Font != null)
                        {
                            cell.Style.Font = tCell.Style.Font;
                        }

                        if (tCell.Style.Padding.HasValue)
                        {
                            cell.CellStyle.Padding.Top = tCell.Style.Padding.Value.Top;
                            cell.CellStyle.Padding.Right = tCell.Style.Padding.Value.Right;
                            cell.CellStyle.Padding.Left = tCell.Style.Padding.Value.Left;
                            cell.CellStyle.Padding.Bottom = tCell.Style.Padding.Value.Bottom;
                        }

                        if (tCell.Style.BackgroundImage != null)
                        {
                            cell.Style.BackgroundImage = tCell.Style.BackgroundImage;

                            // Maps the template layout to C1Preview flags: None neither stretches
                            // nor tiles, Tile repeats the image both ways, Stretch fills the cell
                            // without keeping the aspect ratio, and Center and Zoom both centre it
                            // unstretched. Any other value leaves the flags at their defaults.
                            switch (tCell.Style.BackgroundImageLayout)
                            {
                                case BackgroundImageLayoutRep.None:
                                    cell.Style.BackgroundImageAlign.StretchHorz = false;
                                    cell.Style.BackgroundImageAlign.StretchVert = false;
                                    cell.Style.BackgroundImageAlign.TileHorz = false;
                                    cell.Style.BackgroundImageAlign.TileVert = false;
                                    cell.Style.BackgroundImageAlign.KeepAspectRatio = false;
                                    break;
                                case BackgroundImageLayoutRep.Tile:
                                    cell.Style.BackgroundImageAlign.StretchHorz = false;
                                    cell.Style.BackgroundImageAlign.StretchVert = false;
                                    cell.Style.BackgroundImageAlign.TileHorz = true;
                                    cell.Style.BackgroundImageAlign.TileVert = true;
                                    cell.Style.BackgroundImageAlign.KeepAspectRatio = false;
                                    break;
                                case BackgroundImageLayoutRep.Center:
                                    cell.Style.BackgroundImageAlign.StretchHorz = false;
                                    cell.Style.BackgroundImageAlign.StretchVert = false;
                                    cell.Style.BackgroundImageAlign.TileHorz = false;
                                    cell.Style.BackgroundImageAlign.TileVert = false;
                                    cell.Style.BackgroundImageAlign.KeepAspectRatio = false;
                                    cell.Style.BackgroundImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                                    cell.Style.BackgroundImageAlign.AlignVert = ImageAlignVertEnum.Center;
                                    break;
                                case BackgroundImageLayoutRep.Stretch:
                                    cell.Style.BackgroundImageAlign.StretchHorz = true;
                                    cell.Style.BackgroundImageAlign.StretchVert = true;
                                    cell.Style.BackgroundImageAlign.TileHorz = false;
                                    cell.Style.BackgroundImageAlign.TileVert = false;
                                    cell.Style.BackgroundImageAlign.KeepAspectRatio = false;
                                    break;
                                case BackgroundImageLayoutRep.Zoom:
                                    cell.Style.BackgroundImageAlign.StretchHorz = false;
                                    cell.Style.BackgroundImageAlign.StretchVert = false;
                                    cell.Style.BackgroundImageAlign.TileHorz = false;
                                    cell.Style.BackgroundImageAlign.TileVert = false;
                                    cell.Style.BackgroundImageAlign.KeepAspectRatio = false;
                                    cell.Style.BackgroundImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                                    cell.Style.BackgroundImageAlign.AlignVert = ImageAlignVertEnum.Center;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    //Applico i valori alla cella
                    if (!string.IsNullOrEmpty(tCell.Text))
                    {
                        // Text takes priority: the image source is used only when the cell text is
                        // empty, which includes a placeholder replaced by an empty value.
                        cell.Text = tCell.Text;
                    }
                    else
                        if (!string.IsNullOrEmpty(tCell.ImageSource))
                        {
                            //Imposto l'allineamento dell'immagine
                            ImageAlignHorzEnum imgAlign = ImageAlignHorzEnum.Center;

                            // Only the exact strings Left and Right change the horizontal
                            // alignment; anything else centres the image, and the vertical
                            // alignment is always centred.
                            if (tCell.ImageAlignHorz.Equals("Left"))
                                imgAlign = ImageAlignHorzEnum.Left;
                            else
                                if (tCell.ImageAlignHorz.Equals("Right"))
                                    imgAlign = ImageAlignHorzEnum.Right;

                            //Imposto l'allineamento dell'immagine
                            cell.Style.ImageAlign.AlignHorz = imgAlign;
                            cell.Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;

                            cell.CellStyle.ImageAlign.AlignHorz = imgAlign;
                            cell.CellStyle.ImageAlign.AlignVert = ImageAlignVertEnum.Center;

                            try
                            {
                                // The file is read twice, once for the cell and once for
                                // imageAuto. Its pixel height and vertical DPI overwrite the
                                // shared auto-size fields, so the last image loaded in any table
                                // decides later auto header heights.
                                cell.Image = Image.FromFile(tCell.ImageSource);

                                imageAuto.Image = Image.FromFile(tCell.ImageSource);
                                _altezzaAuto = imageAuto.Image.Height;
                                _resolutionDpiAuto = Convert.ToInt32(imageAuto.Image.VerticalResolution);
                            }
                            catch (Exception)
                            {
                                // On any load failure the cell shows the image path in red instead
                                // of an image.
                                cell.CellStyle.TextColor = Color.Red;
                                cell.Style.TextColor = Color.Red;
                                cell.Text = tCell.ImageSource.ToString();
                            }
                        }
                    j++;

                }
                i++;
            }
            // Auto mode discards every text, style and image built above; the new table's first
            // cell holds imageAuto, which has no image when none loaded in this table.
            if (_isAuto)
            {
                rTable = new C1.C1Preview.RenderTable();
                rTable.Cells[0, 0].RenderObject = imageAuto;
            }
            return rTable;
        }

        #region Get Page Sizes Footer, PageHeader, Body a4 Vertical da Template

        /// <summary>
        /// Return height Figlio a4 with return template ReportHeader configuration
        /// </summary>
        public Int32 BodyHeightFirstPage
        {
            get
            {
                // Space left for the body on the first page: the A4 height minus the ReportHeader
                // height plus 5, the footer height and the top and bottom margins. With
                // GetA4Height 297, header 40, footer 15 and margins of 10 each: 297 - (40 + 5 + 15
                // + 10 + 10) = 217. The 5 matches the non-auto header height set by
                // RenderReportHeader; an auto header's height is not reflected here.
                return FppUtility.GetA4Height - (_currRep.ReportHeader.Height + 5 + _currRep.Footer.Height + _currRep.Style.Margin.Top + _currRep.Style.Margin.Bottom);
            }
        }

        /// <summary>
        /// Return height Figlio a4 with return template ReportHeader configuration
        /// </summary>
        public Int32 BodyHeightDefaultPage
        {
            get
            {
                // Same calculation for later pages, using the PageHeader height as
                // RenderPagesHeader does.
                return FppUtility.GetA4Height - (_currRep.PageHeader.Height + 5 + _currRep.Footer.Height + _currRep.Style.Margin.Top + _currRep.Style.Margin.Bottom);
            }
        }

        /// <summary>
        /// Return width Figlio a4 with return template ReportHeader configuration
        /// </summary>
        public Int32 BodyWidthPage
        {
            get
            {
                // Usable width: the A4 width minus the left and right template margins.
                return FppUtility.GetA4Width - (_currRep.Style.Margin.Left + _currRep.Style.Margin.Right);
            }
        }

        #endregion

        #region Get Page Size a4 Vertical from Default Printer

        public Int32 HeightByDefaultPrinter
        {
            get
            {
                // PaperSize.Height is in hundredths of an inch, so times 25.4 over 100 gives
                // millimetres: 1169 becomes 296.926, rounded to 297. Values outside the Int16
                // range make Convert.ToInt16 throw OverflowException.
                return Convert.ToInt16(Math.Round(Convert.ToInt16(ps.PaperSize.Height.ToString()) * 25.4 / 100));
            }
        }

        public Int32 WidthByDefaultPrinter
        {
            get
            {
                // Same conversion for the width: 827 gives 210.058, rounded to 210.
                return Convert.ToInt16(Math.Round(Convert.ToInt16(ps.PaperSize.Width.ToString()) * 25.4 / 100));
            }
        }

        #endregion

        /// <summary>
        /// Adds an empty auto-sized area with a light grey border that starts a new page;
        /// RenderReport uses it to give the preview extra pages.
        /// </summary>
        private void RenderMockGraphics()
        {
            RenderArea area = new RenderArea();
            area.Width = Unit.Auto;
            area.Height = Unit.Auto;
            area.Style.Borders.All = new LineDef("1pix", Color.LightGray);
            area.BreakBefore = BreakEnum.Page;
            _doc.Body.Children.Add(area);
        }

        /// <summary>
        /// Copies the template currently shown, _files[_currIndex], to report.frpx in the mode's
        /// folder, replacing any existing file, and leaves that file path in the static
        /// _defaultReport. Any failure is logged and thrown again as a new Exception whose message
        /// starts with SetAsDefault, so the original exception type is not kept.
        /// </summary>
        public void SetAsDefault(FpReportParamObject.FpReportMode fpParams = FpReportParamObject.FpReportMode.STANDARD)
        {
            try
            {
                if (fpParams == FpReportParamObject.FpReportMode.FP_EXPORT_DLKIT)
                {
                    #region START template FPC
                    _defaultReport = System.IO.Path.Combine(DorraLor.Core.FPPro.FPProIni.System.StartPath, "fpreport\\Data\\ReportFPC\\report.frpx");
                    #endregion
                }
                else if (fpParams == FpReportParamObject.FpReportMode.TT)
                {
                    #region START template TT
                    _defaultReport = System.IO.Path.Combine(DorraLor.Core.FPPro.FPProIni.System.StartPath, "fpreport\\Data\\ReportTT\\report.frpx");
                    #endregion
                }
                else if (fpParams == FpReportParamObject.FpReportMode.JX)
                {
                    #region START template JX
                    _defaultReport = System.IO.Path.Combine(DorraLor.Core.FPPro.FPProIni.System.StartPath, "fpreport\\Data\\ReportJX\\report.frpx");
                    #endregion
                }
                else if (fpParams == FpReportParamObject.FpReportMode.DBCLIENTE)
                {
                    #region START template per folder DBCli
                    _defaultReport = System.IO.Path.Combine(DorraLor.Core.FPPro.FPProIni.System.StartPath, "fpreport\\Data\\ReportDBCli\\report.frpx");
                    #endregion
                }
                else if (fpParams == FpReportParamObject.FpReportMode.DBFORNITORE)
                {
                    #region START template per folder DBFor
                    _defaultReport = System.IO.Path.Combine(DorraLor.Core.FPPro.FPProIni.System.StartPath, "fpreport\\Data\\ReportDBFor\\report.frpx");
                    #endregion
                }
                else
                {
                    #region START template NORMALI
                    _defaultReport = System.IO.Path.Combine(DorraLor.Core.FPPro.FPProIni.System.StartPath, "fpreport\\Data\\Report\\report.frpx");
                    #endregion
                }


                // The existing target is deleted first because File.Copy without overwrite throws
                // when the target exists. When it does not exist, CreateDirectory on the parent
                // makes sure the folder is there; it does nothing if the folder already exists.
                if (System.IO.File.Exists(_defaultReport))
                {
                    System.IO.File.Delete(_defaultReport);
                }
                else if (!System.IO.Directory.Exists(_defaultReport))
                    System.IO.Directory.CreateDirectory(Path.GetDirectoryName(_defaultReport));

                // After the first constructor _files holds a single path and _currIndex is 0, so
                // that loaded template is the one copied.
                System.IO.File.Copy(_files[_currIndex], _defaultReport);
            }
            catch (Exception err)
            {
                LogManager.WriteLogException("SetAsDefault " + err.Message);
                throw new Exception("SetAsDefault " + err.Message);
            }
        }
        #endregion

        #region TEMPLATE SPLIT pre-render per ogni singola parte del file da stampare
        /// <summary>
        /// metodo per renderizzare SOLO il primo foglio del file in stampa
        /// </summary>
        public void RenderFirstPage()
        {
            //renderizza il materiale template e definisce l'header della prima pagina
            RenderReportHeader();
        }

        /// <summary>
        /// metodo per renderizzare header di tutte le pagine di tutti i cantieri successivi, non è inluso il primo foglio if stampa.
        /// </summary>
        public void RenderDefaultPage()
        {
            //renderizza lo stile del template ma esclude materiali, solo stile (colori colonne) header pagina successiva.
            RenderPagesHeader();
        }

        /// <summary>
        /// Metodo di set del footer in relazione al corrente materiale da stampare.
        /// </summary>
        public void RenderFooter()
        {
            //renderizza una disposizione colori del footer
            RenderReportFooter(_doc.PageLayouts.Default);
        }

        /// <summary>
        /// metodo per renderizzare una nuova pagina di stampa SENZA lo stile del template /header
        /// </summary>
        public void RenderDefaultPageNoHeader()
        {
            //renderizza solo la nuova pagina senza alcuno stile
            RenderPages();
        }

        /// <summary>
        /// metodo per renderizzare una nuova pagina di stampa SENZA lo stile del template /header secondo i parametri passati.
        /// </summary>
        public void RenderDefaultPageNoHeader(int border, double widthMM, double heightMM, bool isOrizzontale = false)
        {
            // Public entry for the custom-size page; it replaces PageLayouts.Default, so a header
            // layout set there earlier no longer applies to the pages that follow.
            RenderPages(border, widthMM, heightMM, isOrizzontale);
        }
        #endregion

        /// <summary>
        /// Inizializza la struttura dati delle variabili utilizzate all'interno del report se devono essere stampate
        /// </summary>
        private void InitializeRenderTemplateValue()
        {
            // Builds a JobInfo for CurrentJob.JobName and copies the firm, job, customer and site
            // values into the fields RenderRepTable reads. A DeliveryDate equal to
            // DateTime.MinValue counts as no date and gives an empty string.
            JobInfo j = new JobInfo(CurrentJob.JobName);
            //Inizializzazione valori Stampanti
            AltreInfo = j.FirmInfoObj.AltreInfo;
            RagSocAzienda = j.FirmInfoObj.RagioneSociale;
            Descr1Azienda = j.FirmInfoObj.Descr1;
            Descr2Azienda = j.FirmInfoObj.Descr2;
            IndirizzoAzienda = j.FirmInfoObj.Indirizzo;

            NomeJob = CurrentJob.JobName;
            DescrJob = j.Description;
            UserJob = j.User;
            if (j.DeliveryDate != DateTime.MinValue)
                DeliveryDateJob = j.DeliveryDate.ToShortDateString();
            else
                DeliveryDateJob = "";

            // Barcode rules: with ShowBarCode other than YES it stays empty; with items whose
            // first barcode is empty it stays empty; with a null or empty item list the
            // twelve-zero code is encoded; otherwise the first barcode is cut to six characters
            // and padded with six zeros, as in the constructor.
            BarcodeGlobalJob = String.Empty;
            if (FPProIni.General.ShowBarCode == "YES")
            {
                if (CurrentJob.LSTItems != null && CurrentJob.LSTItems.Count > 0)
                {
                    if (CurrentJob.LSTItems != null && CurrentJob.LSTItems.Count > 0)
                    {
                        if (CurrentJob.LSTItems.First().barCode != "")
                        {
                            String barCode = CurrentJob.LSTItems.First().barCode;
                            BarcodeGlobalJob = FppUtility.CodificaBC(barCode.Replace(".", "").Substring(0, 6) + "000000", 0);
                        }
                    }
                }
                else
                {
                    BarcodeGlobalJob = FppUtility.CodificaBC("000000000000", 0);
                }
            }

            //nuovi valori 
            NomeClienteCantiere = j.Customer;
            NomeCliente = j.CommessaCustomerSite.RagioneSociale;

            indirizzoClienteStile1 = String.Empty;
            // Only the second assignment counts. Every address part goes through AddressFormat,
            // which calls Equals on each part, so none of them may be null.
            indirizzoClienteStile1 = AddressFormat(j.CommessaCustomerSite.Indirizzo, j.CommessaCustomerSite.CAP, j.CommessaCustomerSite.Citta, j.CommessaCustomerSite.Prov, j.CommessaCustomerSite.Stato);

            #region indirizzo cliente stile2
            indirizzoClienteStile2 = String.Empty;
            indirizzoClienteStile2 = AddressFormat(j.CommessaCustomerSite.Indirizzo, j.CommessaCustomerSite.Citta, j.CommessaCustomerSite.Stato, j.CommessaCustomerSite.CAP, "");
            #endregion

            riferimentoCliente = j.CommessaCustomerSite.RiferimentoCliente;

            telCliente = j.CommessaCustomerSite.Tel;

            NomeCantiere = j.CommessaCustomerSite.RagioneSocialeCantiere;


            indirizzoCantiereStile1 = String.Empty;

            indirizzoCantiereStile1 = AddressFormat(j.CommessaCustomerSite.IndirizzoCantiere, j.CommessaCustomerSite.CAPCantiere, j.CommessaCustomerSite.CittaCantiere, j.CommessaCustomerSite.ProvCantiere, j.CommessaCustomerSite.StatoCantiere);

            indirizzoCantiereStile2 = String.Empty;

            indirizzoCantiereStile2 = AddressFormat(j.CommessaCustomerSite.IndirizzoCantiere, j.CommessaCustomerSite.CittaCantiere, j.CommessaCustomerSite.StatoCantiere, j.CommessaCustomerSite.CAPCantiere, "");


            riferimentoCantiere = j.CommessaCustomerSite.RiferimentoCantiere;

            telCantiere = j.CommessaCustomerSite.TelCantiere;

            // Set last, so an exception while reading job data leaves the flag false.
            isValueInitialized = true;
        }

        /// <summary>
        /// Joins up to five address parts: pos1 alone on the first line, then pos2, pos3 and pos4
        /// each followed by a space, then pos5, skipping empty parts. With S, Z, C, P and N the
        /// result is S, a line feed, then Z C P N.
        /// </summary>
        private string AddressFormat(string pos1, string pos2, string pos3, string pos4, string pos5)
        {
            int isCapoRiga = 0;
            String str = String.Empty;
            if ((pos1.Equals(String.Empty)) == false)
            {
                str = pos1;
                isCapoRiga++;
            }
            // The line feed is added only after a non-empty pos1.
            if (isCapoRiga != 0)
            {
                str += "\n";
            }
            if ((pos2.Equals(String.Empty)) == false)
            {
                str = str + pos2 + " ";
            }
            if ((pos3.Equals(String.Empty)) == false)
            {
                str = str + pos3 + " ";
            }
            if ((pos4.Equals(String.Empty)) == false)
            {
                str = str + pos4 + " ";
            }


            // When pos1 is empty, pos5 goes on its own line instead: an empty pos1 with Z, C, P
            // and N gives Z C P, a space, a line feed, then N. When pos5 is empty the text ends
            // with the space after the last non-empty part among pos2 to pos4.
            if ((isCapoRiga == 0) && ((pos5.Equals(String.Empty)) == false))
            {
                str += "\n";
            }

            if ((pos5.Equals(String.Empty)) == false)
            {
                str += pos5;
            }
            return str;
        }

    }
}
