/*
 * Starts the application: it sets up Windows Forms, loads translations, checks the hardware lock
 * and the quality setting, then runs MainForm. The detected lock version, and whether the import
 * level is Full, go into static fields that are read through FpProVersion and
 * UseFullQualityManagement. Any startup failure is traced and shown in a message box, and then
 * Main returns. While the form runs, unhandled UI-thread exceptions go to
 * Application_ThreadException, which reports them and exits.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;

using DorraLor.FPQuality.Forms;
using DorraLor.Core.Exceptions;
using DorraLor.Core.Forms;
using FPProVersion = DorraLor.Core.Device.AladdinHardLock.FPProVersion;
using DorraLor.Core.Diagnostics;

using DorraLor.DLKData;

namespace DorraLor.FPQuality
{
    static class Program
    {
        /// <summary>
        /// Set in Main before MainForm is created; it stays false if startup fails earlier.
        /// </summary>
        private static bool _useFullQualityManagement = false;

        /// <summary>
        /// Richiede l'utilizzo completo della gestione qualità
        /// </summary>
        public static bool UseFullQualityManagement
        {
            get { return _useFullQualityManagement; }
        }

        /// <summary>
        /// Eventuale variabile di stato sulla versione dell'harlock dell'applicazione
        /// </summary>
        private static FPProVersion _fpProVersion = FPProVersion.None;

        /// <summary>
        /// Indica la versione dell'HARLOCK rilevata
        /// </summary>
        public static FPProVersion FpProVersion
        {
            get { return _fpProVersion; }
        }

        /// <summary>
        /// Punto di ingresso principale dell'applicazione.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                FPProVersion version;

                try
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    // Relative paths then resolve against the executable's folder, whatever
                    // directory the program was launched from.
                    Environment.CurrentDirectory = Application.StartupPath;

                    // Loaded before anything reads Translator messages, including the errors
                    // thrown just below.
                    Translator.Load();

                    version = FPProVersion.None;
                    try
                    {
                        // The release in finally runs whether the test passes, returns None or
                        // throws; its own errors are swallowed so they cannot replace the original
                        // one.
                        version = DorraLor.Core.Device.AladdinHardLock.HardLock.TestFPPro();
                        _fpProVersion = version;
                        if (version == FPProVersion.None)
                            throw new FENLERENException(Translator.ErrorLabelHARDLOCK);
                    }
                    finally
                    {
                        try { DorraLor.Core.Device.AladdinHardLock.HardLock.Release(); }
                        catch { }
                    }

                    // Startup stops with an error when quality is not enabled in DLKitIni.Driver.
                    if (!DLKitIni.Driver.QualityEnabled)
                        throw new FENLERENException(Translator.ErrorLabelQUALITYUNABLED);

                    _useFullQualityManagement = DLKitIni.Driver.ImportLevel == JobImportType.Full;

                    // Registered just before Run; errors raised earlier in startup go to the catch
                    // below.
                    Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

                    Application.Run(new MainForm(version));
                }
                catch (Exception x)
                {
                    FENLERENTracer.TraceEvent(TraceEventType.Critical, x);
                    string caption = null;
                    // Translator may itself be what failed, so the caption falls back to the
                    // product name.
                    try { caption = Translator.ErrorMsgBoxCaption; }
                    catch { caption = Application.ProductName; }
                    FENLERENMessageBox.Show(caption, x);
                }
            }
            finally
            {
                // Removing the handler does nothing harmful even if it was never added.
                Application.ThreadException -= Application_ThreadException;
            }
        }

        /// <summary>
        /// Traces and shows the exception, then exits the application even if showing it failed; an
        /// error inside the reporting is only traced, at Error level.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            try
            {
                FENLERENTracer.TraceEvent(TraceEventType.Critical, e.Exception);

                string caption = null;
                string prefix = null;
                try 
                { 
                    caption = Translator.ErrorMsgBoxCaption;
                    prefix = Translator.ErrorLabelAPPEXCEPTION;
                }
                catch 
                {
                    caption = Application.ProductName;
                    prefix = String.Empty;
                }

                FENLERENMessageBox.Show(caption, prefix, e.Exception, true);
            }
            catch (Exception x)
            {
                FENLERENTracer.TraceEvent(TraceEventType.Error, x);
            }

            Application.Exit();
        }
    }
}
