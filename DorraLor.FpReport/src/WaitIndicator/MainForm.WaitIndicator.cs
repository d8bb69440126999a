/*
 * Shows a borderless, topmost gray wait window with a WPF spinner and a translated caption while
 * the caller loads data. ShowSplashScreen starts the window's thread and sets a static flag.
 * CloseForm checks the flag from any thread and waits on the shared reset event until the form has
 * been shown. It then runs Close on the form's own thread.
 */
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using DorraLor.FpReport.Forms;

namespace WaitIndicator
{
    public class WaitForm : Form
    {
		#region "properties and constructor"

        public System.Windows.Forms.Label _lblPage;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private DorraLor.FpReport.Wpf.CC.CircularProgressBar circularProgressBar1;

        static WaitForm() { }

        public WaitForm()
        {
			InitializeComponent();
			// The designer's default caption is overwritten with the translated message.
			_lblPage.Text = FppTranslator.FppTranslatorMsg.GetValue("CARICAMENTO_DATI_ATTENDERE","");
		}

		#endregion      

		#region "show methods"

		static WaitForm splashForm = null;
        static bool isShow = false;
        static ManualResetEvent formReady = new ManualResetEvent(false);

        /// <summary>
        /// Runs the wait screen on its own STA background thread with its own message loop, so it
        /// keeps painting while the calling thread loads data, and it never keeps the process alive
        /// on exit.
        /// </summary>
        public static void ShowSplashScreen()
        {
            Thread thread = new Thread(new ThreadStart(ShowForm));

            thread.IsBackground = true;
            // STA is required here because the progress bar is a WPF control hosted in an
            // ElementHost.
            thread.SetApartmentState(ApartmentState.STA);
            formReady.Reset();
            thread.Start();
            // The flag is set as soon as the thread starts, before the form exists. A close
            // requested that early still works, because CloseForm then blocks on formReady until
            // the form is shown.
            isShow = true;
        }

        private static void ShowForm()
        {
            splashForm = new WaitForm();
            // Overrides the designer's CenterParent, since on this thread the form has no owner to
            // center on.
            splashForm.StartPosition = FormStartPosition.CenterScreen;
            // Shown fires after the first display, and by then the handle that Invoke needs
            // exists.
            splashForm.Shown += delegate { formReady.Set(); };
            // Blocks this thread until the form closes, and pumps its messages meanwhile.
            Application.Run(splashForm);
        }

        public static void CloseForm()
        {
            // Close has to be marshalled to the thread that owns the form; the flag makes a second
            // call do nothing.
            if (isShow)
            {
                formReady.WaitOne();
                splashForm.Invoke(new CloseDelegate(CloseFormInternal));
                // Invoke waits for CloseFormInternal to return, so the flag is cleared only after
                // Close has run.
                isShow = false;
            }
        }

        delegate void CloseDelegate();

        private static void CloseFormInternal()
        {
            splashForm.Close();
        }
        #endregion

        #region "designer"

        private void InitializeComponent()
        {
            this._lblPage = new System.Windows.Forms.Label();
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.circularProgressBar1 = new DorraLor.FpReport.Wpf.CC.CircularProgressBar();
            this.SuspendLayout();
            // 
            // _lblPage
            // 
            this._lblPage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._lblPage.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblPage.ForeColor = System.Drawing.SystemColors.Window;
            this._lblPage.Location = new System.Drawing.Point(16, 16);
            this._lblPage.Name = "_lblPage";
            this._lblPage.Size = new System.Drawing.Size(405, 81);
            this._lblPage.TabIndex = 1;
            this._lblPage.Text = "Rendering Report...";
            this._lblPage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // elementHost1
            // 
            this.elementHost1.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.elementHost1.Location = new System.Drawing.Point(110, 100);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(200, 100);
            this.elementHost1.TabIndex = 2;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.circularProgressBar1;
            // 
            // WaitForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Gray;
            this.ClientSize = new System.Drawing.Size(437, 224);
            this.ControlBox = false;
            this.Controls.Add(this.elementHost1);
            this.Controls.Add(this._lblPage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rendering Report...";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        #endregion
    }

}
