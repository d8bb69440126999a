/*
 * Builds the window for one report mode and runs that mode's renderer, which fills a single shared
 * multi-document. The constructor sets the job, empties the font and DXF caches, checks the
 * configuration, builds the controls and the mode's WPF menu; for FP_WORKSHOP it also runs the
 * cut-list renderer and writes the PDFs at once. GenerateReport works in two phases, loading under
 * the wait screen and generating under the progress screen, then puts the document into the
 * preview. Generation starts when the window is shown (EXPORT_GEST, or automatic preview) or when
 * the button is clicked. On closing, cut-list modes save their item data once a render has
 * started.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using C1.C1Preview;
using C1.Win.C1Preview;
using C1.Win.C1Ribbon;
using DorraLor.FpReport.Config;
using DorraLor.FpReport.Reports;
using DorraLor.FpReport.Utilities;
using DorraLor.FpReport.Wpf.CC;
using DorraLor.FpReport.Wpf.Windows;
using FppLogManager;
using FppTranslator;
using FppUtilities;
using ProgressIndicator;
using WaitIndicator;

namespace DorraLor.FpReport.Forms
{
    /// <summary>
    /// The report program's window: on top the ribbon (generate, sight, settings, automatic
    /// preview, inch fractions), on the left the WPF menu of the report mode in an ElementHost, on
    /// the right the preview of the generated documents. Each mode has its menu and its renderer:
    /// STANDARD, EXPORT_GEST and FP_WORKSHOP the cutting lists (RendererCutList), FP_EXPORT_DLKIT
    /// the phase checklists, DOC_CE the CE documents, TT, JX, DBCLIENTE and DBFORNITORE their documents. FP_WORKSHOP is
    /// never shown: the constructor writes its PDF files. EXPORT_GEST is shown invisible: it
    /// generates once shown and closes.
    /// </summary>
    public class MainForm : Form
    {
        public string ExternJobNama;

        /// <summary>
        /// Never null after the constructor, which substitutes default parameters; its report mode
        /// picks the menu, the renderer and the visible controls.
        /// </summary>
        private readonly FpReportParamObject _fpo;
        private readonly string _labelList;
        /// <summary>
        /// The renderers fill this one document and GenerateReport hands it to the preview pane, so
        /// every mode shares it.
        /// </summary>
        private readonly C1MultiDocument _doc = new C1MultiDocument();
        private System.Windows.Controls.UserControl _menu;
        private ElementHost _menuHost;
        private FlowLayoutPanel _ribbon;
        private RibbonToggleButton _ribBtnSightInt;
        private Button _btnGenerate;
        private Button _btnSettings;
        private CheckBox _chkAutoPreview;
        private CheckBox _chkInchFraction;
        private C1PreviewPane _preview;
        /// <summary>
        /// Becomes true once a renderer's loading step succeeds; it gates SaveItemsData on closing,
        /// so cut-list data is only saved after a load.
        /// </summary>
        private bool _renderStarted;

        /// <summary>Started from the command line: the STANDARD reports of CurrentJob.JobName.</summary>
        public MainForm() : this(CurrentJob.JobName, new FpReportParamObject(), "")
        {
        }

        public MainForm(string job, FpReportParamObject fpo, string LabelList)
        {
            // Set before InitializeComponent and CreateMenu, which read CurrentJob.JobName for the
            // window title and the DBCLIENTE and DBFORNITORE menus.
            CurrentJob.JobName = job;
            _fpo = fpo ?? new FpReportParamObject();
            _labelList = LabelList ?? "";

            // Replaces the static font and DXF caches with empty lists before any renderer uses
            // them.
            FontCache.FontList = new List<FontCache.Modelfont>();
            DXFCache.DXFList = new List<DXFCache.ModelDXF>();
            ConfigRead.CheckConfigFileCompatibility();
            LogManager.LoggingLevel = ConfigRead.GetLogLevel();

            // Must come first: the menu host must exist to receive the menu, and the sight toggle
            // must exist before the FP_WORKSHOP branch passes it to the renderer.
            InitializeComponent();
            _menu = CreateMenu();
            _menuHost.Child = _menu;

            // The cast to MainMenuExp holds because CreateMenu returns that menu for FP_WORKSHOP;
            // the PDFs are written here, with no Shown or preview step.
            if (_fpo.fpReportMode == FpReportParamObject.FpReportMode.FP_WORKSHOP)
            {
                CurrentJob.ws = _fpo.fpReportMode.ToString();
                bool ok;
                RendererCutList.InitializeRender(_doc, (MainMenuExp)_menu, out ok, _fpo, _labelList, _ribBtnSightInt);
                if (ok)
                    RendererCutList.Ws_GeneratePdf(null, (MainMenuExp)_menu, _ribBtnSightInt.Pressed);
                _renderStarted = ok;
            }
        }

        /// <summary>
        /// The three modes served by RendererCutList; they decide the visible ribbon controls, the
        /// page check before generating and the save on closing.
        /// </summary>
        private bool IsCutListMode
        {
            get
            {
                return _fpo.fpReportMode == FpReportParamObject.FpReportMode.STANDARD
                    || _fpo.fpReportMode == FpReportParamObject.FpReportMode.EXPORT_GEST
                    || _fpo.fpReportMode == FpReportParamObject.FpReportMode.FP_WORKSHOP;
            }
        }

        /// <summary>
        /// GenerateReport casts _menu to the type chosen here for each mode, so a mode mapped here
        /// needs the matching case there, or the cast throws InvalidCastException.
        /// </summary>
        private System.Windows.Controls.UserControl CreateMenu()
        {
            switch (_fpo.fpReportMode)
            {
                case FpReportParamObject.FpReportMode.DOC_CE:
                case FpReportParamObject.FpReportMode.MATRICOLA_CE:
                    return new MainMenuDocCE();
                case FpReportParamObject.FpReportMode.FP_EXPORT_DLKIT:
                    return new MainMenuExpDLKIT();
                case FpReportParamObject.FpReportMode.TT:
                    return new MainMenuTT();
                case FpReportParamObject.FpReportMode.JX:
                    return new MainMenuJX();
                case FpReportParamObject.FpReportMode.DBCLIENTE:
                    return new MainMenuDBCliente(CurrentJob.JobName, _fpo.IdVersioneCommessa, (int)_fpo.DocumentoClientType);
                case FpReportParamObject.FpReportMode.DBFORNITORE:
                    return new MainMenuDBFornitore(CurrentJob.JobName);
                default:
                    return new MainMenuExp();
            }
        }

        /// <summary>
        /// Loads the data of the mode's renderer (under the wait screen) and generates its
        /// documents (under the progress screen), then shows them in the preview.
        /// </summary>
        private void GenerateReport()
        {
            // Starts true because the DBCLIENTE and DBFORNITORE loaders return no flag, so those
            // modes always go on to generation.
            bool ok = true;
            WaitForm.ShowSplashScreen();
            // The finally closes the wait screen even when a loader throws; the exception then
            // reaches the caller, such as btnGenerate_Click's handler.
            try
            {
                switch (_fpo.fpReportMode)
                {
                    case FpReportParamObject.FpReportMode.FP_EXPORT_DLKIT:
                        RendererDLKIT.InitializeRenderDLKIT(_doc, (MainMenuExpDLKIT)_menu, out ok, _fpo);
                        break;
                    case FpReportParamObject.FpReportMode.TT:
                        RendererTT.InitializeRenderTT(_doc, (MainMenuTT)_menu, out ok, _fpo);
                        break;
                    case FpReportParamObject.FpReportMode.JX:
                        RendererJX.InitializeRenderJX(_doc, (MainMenuJX)_menu, out ok, _fpo);
                        break;
                    case FpReportParamObject.FpReportMode.DBCLIENTE:
                        RendererDBCliente.InitializeRenderDBCliente(_doc, (MainMenuDBCliente)_menu, _fpo);
                        break;
                    case FpReportParamObject.FpReportMode.DBFORNITORE:
                        RendererDBFornitore.InitializeRenderDBFornitore(_doc, (MainMenuDBFornitore)_menu, _fpo);
                        break;
                    case FpReportParamObject.FpReportMode.DOC_CE:
                    case FpReportParamObject.FpReportMode.MATRICOLA_CE:
                        RendererDocCE.InitializeRenderDocCE(_doc, (MainMenuDocCE)_menu, out ok, _fpo, _labelList);
                        break;
                    default:
                        RendererCutList.InitializeRender(_doc, (MainMenuExp)_menu, out ok, _fpo, _labelList, _ribBtnSightInt);
                        break;
                }
            }
            finally
            {
                WaitForm.CloseForm();
            }
            // A failed load leaves the preview and _renderStarted unchanged.
            if (!ok)
                return;
            _renderStarted = true;
            // Runs after _renderStarted is set, so closing still saves item data even when no page
            // is selected and nothing is generated.
            if (IsCutListMode && !RendererCutList.CheckPageIsSelected())
            {
                MessageBox.Show(FppTranslatorMsg.GetValue("SELEZIONARE_ALMENO_UNA_PAGINA", ""), FppTranslatorMsg.GetValue("STAMPA", ""));
                return;
            }

            // As with loading, the finally closes the progress screen whatever the renderer does.
            ProgressForm.ShowSplashScreen();
            try
            {
                switch (_fpo.fpReportMode)
                {
                    case FpReportParamObject.FpReportMode.FP_EXPORT_DLKIT:
                        RendererDLKIT.GenerateReport(_fpo.fpReportMode);
                        break;
                    case FpReportParamObject.FpReportMode.TT:
                        RendererTT.GenerateReport(_fpo);
                        break;
                    case FpReportParamObject.FpReportMode.JX:
                        RendererJX.GenerateReport(_fpo);
                        break;
                    case FpReportParamObject.FpReportMode.DBCLIENTE:
                        RendererDBCliente.GenerateReport(_fpo);
                        break;
                    case FpReportParamObject.FpReportMode.DBFORNITORE:
                        RendererDBFornitore.GenerateReport(_fpo);
                        break;
                    case FpReportParamObject.FpReportMode.DOC_CE:
                    case FpReportParamObject.FpReportMode.MATRICOLA_CE:
                        RendererDocCE.GenerateReport(_fpo);
                        break;
                    default:
                        RendererCutList.GenerateReport();
                        break;
                }
            }
            finally
            {
                ProgressForm.CloseForm();
            }
            // Reached only when generation returned normally; the preview then shows whatever
            // pages the renderer added to _doc.
            _preview.Document = _doc;
        }

        /// <summary>
        /// EXPORT_GEST generates and then closes, which raises FormClosing and so saves the
        /// cut-list item data; other modes generate here only when automatic preview is checked.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            if (_fpo.fpReportMode == FpReportParamObject.FpReportMode.EXPORT_GEST)
            {
                GenerateReport();
                Close();
            }
            else if (_chkAutoPreview.Checked)
            {
                GenerateReport();
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only cut-list modes keep item data, and only after a successful load is there
            // anything to save.
            if (IsCutListMode && _renderStarted)
                RendererCutList.SaveItemsData();
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            // Errors from either phase are logged and shown here; both splash screens are already
            // closed by GenerateReport's finally blocks.
            try
            {
                GenerateReport();
            }
            catch (Exception ex)
            {
                LogManager.WriteLogException("MainForm GenerateReport - " + ex.Message);
                MessageBox.Show(ex.Message, FppTranslatorMsg.GetValue("STAMPA", ""));
            }
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            // Modal: the report window waits until the settings window closes.
            SettingsWindow settings = new SettingsWindow(_fpo.fpReportMode);
            settings.ShowDialog();
        }

        private void ribBtnSightInt_CheckedChanged(object sender, EventArgs e)
        {
            ShowSight();
        }

        private void ShowSight()
        {
            // The icon always follows Pressed, but the caption changes only while the toggle is
            // enabled.
            _ribBtnSightInt.Image = _ribBtnSightInt.Pressed ? Properties.Resources.icona_Vista_Interna_2018 : Properties.Resources.icona_Vista_Esterna_2018;
            if (_ribBtnSightInt.Enabled)
                _ribBtnSightInt.Text = FppTranslatorMsg.GetValue(_ribBtnSightInt.Pressed ? "VISTA_INTERNA" : "VISTA_ESTERNA", "");
        }

        /// <summary>
        /// Docking is laid out from the last added control back, so the ribbon takes the full top,
        /// the menu host the left below it and the preview fills the rest; the two checkboxes write
        /// to the configuration as soon as they change, and ShowSight sets the toggle's initial
        /// look.
        /// </summary>
        private void InitializeComponent()
        {
            _ribbon = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64, Padding = new Padding(4) };
            _btnGenerate = new Button { Text = FppTranslatorMsg.GetValue("ANTEPRIMA", ""), Image = Properties.Resources.doc_preview, TextImageRelation = TextImageRelation.ImageAboveText, Size = new Size(90, 56) };
            _btnGenerate.Click += btnGenerate_Click;
            _ribBtnSightInt = new RibbonToggleButton { Size = new Size(110, 56), TextImageRelation = TextImageRelation.ImageAboveText };
            _ribBtnSightInt.CheckedChanged += ribBtnSightInt_CheckedChanged;
            _btnSettings = new Button { Text = FppTranslatorMsg.GetValue("IMPOSTAZIONI", ""), Image = Properties.Resources.settings_32, TextImageRelation = TextImageRelation.ImageAboveText, Size = new Size(90, 56) };
            _btnSettings.Click += btnSettings_Click;
            _chkAutoPreview = new CheckBox { Text = FppTranslatorMsg.GetValue("ANTEPRIMA_AUTOMATICA", ""), AutoSize = true, Checked = ConfigRead.GetIsAutoPreview() };
            _chkAutoPreview.CheckedChanged += (s, e) => ConfigRead.SetIsAutoPreview(_chkAutoPreview.Checked);
            _chkInchFraction = new CheckBox { Text = FppTranslatorMsg.GetValue("FRAZIONI_DI_POLLICE", ""), AutoSize = true, Checked = ConfigRead.GetIsInchFraction() };
            _chkInchFraction.CheckedChanged += (s, e) => ConfigRead.SetIsInchFraction(_chkInchFraction.Checked);
            _ribbon.Controls.AddRange(new Control[] { _btnGenerate, _ribBtnSightInt, _btnSettings, _chkAutoPreview, _chkInchFraction });
            _ribBtnSightInt.Visible = IsCutListMode;
            _chkInchFraction.Visible = IsCutListMode;
            ShowSight();

            _menuHost = new ElementHost { Dock = DockStyle.Left, Width = 340 };
            _preview = new C1PreviewPane { Dock = DockStyle.Fill, BackColor = Color.Gray };

            Text = "FpReport - " + CurrentJob.JobName;
            ClientSize = new Size(1280, 860);
            StartPosition = FormStartPosition.CenterScreen;
            WindowState = FormWindowState.Maximized;
            Controls.Add(_preview);
            Controls.Add(_menuHost);
            Controls.Add(_ribbon);
            Shown += MainForm_Shown;
            FormClosing += MainForm_FormClosing;
        }
    }
}
