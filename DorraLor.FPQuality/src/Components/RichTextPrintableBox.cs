using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorraLor.Core.Win32;

namespace DorraLor.FPQuality.Components
{
    /// <summary>
    /// Erweitert die RichTextBox um eine Druckmöglichkeit mit der Print-Methode.
    /// <br/><br/>
    /// Extension of the RichTextBox with the print feature using the Print method.
    /// </summary>
    public class RichTextPrintableBox : RichTextBox
    {
        /// <summary>
        /// Umrechnungsfaktor von Hundertstel Zoll in Twips.
        /// </summary>
        private const double _anInch = 14.4;

        /// <summary>
        /// Hier werden die Koordinaten geführt.
        /// </summary>
        private struct RECT
        {
            /// <summary>
            /// Field order and int width must match the native RECT, since the struct is copied
            /// into unmanaged memory as is.
            /// </summary>
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Hier werden die Position der Zeichen gespeichert.
        /// </summary>
        private struct CHARRANGE
        {
            /// <summary>
            /// Must match the native CHARRANGE. A cpMax of -1 runs to the end of the text.
            /// </summary>
            public int cpMin;
            public int cpMax;
        }

        /// <summary>
        /// FORMATRANGE wird von der API-Funktion EM_FORMATRANGE benötigt.
        /// </summary>
        private struct FORMATRANGE
        {
            /// <summary>
            /// Must match the native FORMATRANGE, nested structs included, or the control reads the
            /// wrong fields.
            /// </summary>
            public IntPtr hdc;
            public IntPtr hdcTarget;
            public RECT rc;
            public RECT rcPage;
            public CHARRANGE chrg;
        }

        /// <summary>
        /// Dispose(bool disposing) executes in two distinct scenarios.
        /// <br/><br/>
        /// If disposing equals true, the method has been called directly or indirectly by a user's code.
        /// <br/>
        /// Managed and unmanaged resources can be disposed.
        /// <br/><br/>
        /// If disposing equals false, the method has been called by the runtime from inside the finalizer
        /// and you should not reference other objects. Only unmanaged resources can be disposed.
        /// </summary>
        /// <param name="disposing">If true, is managed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary> 
        /// Initialisiert unsere RichTextPrintableBox.
        /// <br/><br/>
        /// Constructor
        /// </summary>
        public RichTextPrintableBox()
            : base()
        {
            // Initialize the container and components.
            InitializeComponent();
        }

        /// <summary> 
        /// Initialisiert unsere RichTextPrintableBox.
        /// <br/><br/>
        /// Constructor
        /// </summary>
        /// <param name="container">A reference to the container.</param>
        public RichTextPrintableBox(IContainer container)
        {
            // The container disposes this box when it is disposed itself. A null container throws
            // here.
            container.Add(this);
            // Initialize the components
            InitializeComponent();
        }

        /// <summary>
        /// Aufruf aus einem PrintDocument um den Druck anzuregen.
        /// 
        /// Call aus a PrintDocument to ignite the print process.
        /// </summary>
        /// <param name="charFrom">A reference to initial character position.</param>
        /// <param name="charTo">A reference to the end character position.</param>
        /// <param name="e">A reference to page event parameters.</param>
        /// <returns>Return the number of printed characters.</returns>
        public int Print(int charFrom, int charTo, PrintPageEventArgs e)
        {
            // Calculate the area to render and print
            RECT rectToPrint;
            // MarginBounds and PageBounds are in hundredths of an inch, but EM_FORMATRANGE expects
            // twips (1440 per inch), hence the factor 14.4. A margin of 100 becomes 1440 twips,
            // and the cast drops fractions.
            rectToPrint.Top = (int)(e.MarginBounds.Top * _anInch);
            rectToPrint.Bottom = (int)(e.MarginBounds.Bottom * _anInch);
            rectToPrint.Left = (int)(e.MarginBounds.Left * _anInch);
            rectToPrint.Right = (int)(e.MarginBounds.Right * _anInch);

            // Calculate the size of the page
            RECT rectPage;
            rectPage.Top = (int)(e.PageBounds.Top * _anInch);
            rectPage.Bottom = (int)(e.PageBounds.Bottom * _anInch);
            rectPage.Left = (int)(e.PageBounds.Left * _anInch);
            rectPage.Right = (int)(e.PageBounds.Right * _anInch);

            // While the HDC is held, nothing may be drawn through e.Graphics. The outer finally
            // releases it even if formatting throws.
            IntPtr hdc = e.Graphics.GetHdc();

            try
            {
                // Set up the structure to communicate with the richtextcontrol box
                var fmtRange = new FORMATRANGE();
                fmtRange.chrg.cpMax = charTo; // Indicate character from to character to 
                fmtRange.chrg.cpMin = charFrom;
                fmtRange.hdc = hdc;            // Use the same DC for measuring and rendering
                fmtRange.hdcTarget = hdc;      // Point at printer hDC
                fmtRange.rc = rectToPrint;   // Indicate the area on page to print
                fmtRange.rcPage = rectPage;  // Indicate entire size of page
                // 1 renders the range; 0 would only measure how much fits.
                var wpFmtRange = new UIntPtr(1); // Indicate that it should render
                // Freed in the inner finally. StructureToPtr gets false because this fresh block
                // holds no earlier structure.
                var lpFmtRange = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange)); // Allocate the space for the structure

                try
                {
                    Marshal.StructureToPtr(fmtRange, lpFmtRange, false); // Copy the structure to unmanaged memory
                    WindowMessage msg = new WindowMessage((uint)WindowMessages.EM_FORMATRANGE, wpFmtRange, lpFmtRange);
                    // The result is the index just past the last character that fit, so it serves
                    // as charFrom for the next page. Once it reaches the text length, no text is
                    // left.
                    return ((int)User32.SendMessage(this, msg));
                }
                finally
                {
                    Marshal.FreeCoTaskMem(lpFmtRange); // Free the allocated memory
                }
            }
            finally
            {
                e.Graphics.ReleaseHdc(hdc);
            }
        }
    }
}
