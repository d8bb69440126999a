using C1.C1Preview;
using DorraLor.FpReport.Utilities;
using System;
using System.Windows.Forms;


namespace DorraLor.FpReport.Forms.UC
{
    /// <summary>
    /// Usercontrol necessario per switchare fra i vari template disponibili per la stampa dell'oggetto C1PrintDocument
    /// </summary>
    public partial class SelectTempUC : UserControl
    {
        private Template _template;
        public SelectTempUC()
        {
            InitializeComponent();
            // This runs after InitializeComponent, once the preview pane exists. Templates are
            // switched with the side panels instead of scrolling.
            HideCtrls();
        }

        private void SelectTempUC_Load(object sender, EventArgs e)
        {
            // The template is built on Load, so the click handlers and SetAsDefaultTemplate work
            // only after the control has loaded. Before that, _template is null.
            _template = new Template(c1Doc);
        }

        /// <summary>
        /// Nasconde i pulsanti dello scroll orizzontale e verticale
        /// </summary>
        private void HideCtrls()
        {
            foreach (Control ctrl in c1ppMain.Controls)
            {
                if (ctrl.GetType() == typeof(HScrollBar) ||
                    ctrl.GetType() == typeof(VScrollBar))
                {
                    ctrl.Hide();
                }

            }
        }



        private void c1PrtDoc_PageConfigure(C1PrintDocument sender, PageConfigureEventArgs e)
        {
            int pageCount = e.Page.PageNo;
        }

        /// <summary>
        /// Permette di cambiare il layout utilizzato per la stampa caricando il successivo
        /// </summary>
        private void pnlNext_Click(object sender, EventArgs e)
        {
            _template.GetNextReport();
        }

        /// <summary>
        /// Permette di cambiare il layout utilizzato per la stampa caricando il precedente
        /// </summary>
        private void pnlPrevious_Click(object sender, EventArgs e)
        {
            _template.GetPreviousReport();
        }

        /// <summary>
        /// Imposta il template corrente come predefinito per la stampa del cedolino
        /// </summary>
        public void SetAsDefaultTemplate(FpReportParamObject.FpReportMode fpParams = FpReportParamObject.FpReportMode.STANDARD)
        {
            _template.SetAsDefault(fpParams);
        }
    }
}
