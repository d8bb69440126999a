/*
 * Wraps a single FENLERENTranslator that Load creates from a UTF-8 file beside the assembly, and
 * routes every program text through it. Run(key) serves single strings. Other Run overloads
 * translate controls, grids, list views and tool strips in place. Named properties cover the
 * program's fixed keys. Load must come before any other member, since each of them dereferences
 * _translator. Program calls it at startup and falls back to the product name when a caption
 * cannot be read.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DorraLor.Core.Globalization;
using DorraLor.DLKData;

namespace DorraLor.FPQuality
{
    /// <summary>
    /// Texts of the program, read from the key=value language file FPQuality.lng beside the program.
    /// Screen labels are looked up as prefix + designer text and keep the designer text when no
    /// translation exists; other keys give the key itself.
    /// </summary>
    internal static class Translator
    {
        /// <summary>
        /// Joined by Load to the assembly's folder, not to the current directory.
        /// </summary>
        public const string FileName = "FPQuality.lng";

        /// <summary>
        /// Shared by all members. It is null until Load succeeds, and replaced by each later call
        /// to Load.
        /// </summary>
        private static FENLERENTranslator _translator = null;

        /// <summary>
        /// Lets callers build translation arguments through this class alone.
        /// LabelJOBQUALITYSETDESCRIPTION passes one argument named DATE.
        /// </summary>
        public class Argument : FENLERENTranslator.Argument
        {
            public Argument(string name, object data) : base(name, data) { }
        }

        /// <summary>
        /// Loads the language file; a missing file throws, and until a load succeeds every text
        /// throws too.
        /// </summary>
        public static void Load()
        {
            // The path comes from the assembly location, so it does not depend on the current
            // directory that Program sets before this call.
            _translator = new FENLERENTranslator(Path.Combine(Path.GetDirectoryName(typeof(Translator).Assembly.Location), FileName), System.Text.Encoding.UTF8);
        }

        public static string Run(string key, params Argument[] args)
        {
            string text = _translator.Run(key, args);
            // Both a null and an empty result fall back to the key. For example,
            // Run("LABELNOINFO") returns "LABELNOINFO" when the file gives no text for it, so the
            // screen shows the key instead of a blank.
            return string.IsNullOrEmpty(text) ? key : text;
        }

        /// <summary>
        /// These overloads pass straight through and add no key fallback of their own.
        /// </summary>
        public static void Run(string prefix, Control control, bool recurse)
        {
            _translator.Run(prefix, control, recurse);
        }

        public static void Run(string prefix, DataGridView dataGridView)
        {
            _translator.Run(prefix, dataGridView);
        }

        public static void Run(string prefix, ListView listView)
        {
            _translator.Run(prefix, listView);
        }

        public static void Run(string prefix, ToolStrip toolStrip)
        {
            _translator.Run(prefix, toolStrip);
        }

        public static string Run(JobQualityCheckStatus status)
        {
            return Run("JOBQUALITYCHECKSTATUS_" + status.ToString().ToUpperInvariant());
        }

        public static string LabelJOBQUALITYSETDESCRIPTION(string verificationDate)
        {
            // The verification date is passed as the argument named DATE, for the translated text
            // to place where it needs.
            return Run("LABELJOBQUALITYSETDESCRIPTION", new Argument("DATE", verificationDate));
        }

        /// <summary>
        /// Each property calls Run on every access, so each one throws while no load has succeeded.
        /// Program catches that when it builds its error captions.
        /// </summary>
        public static string ErrorLabelAPPEXCEPTION { get { return Run("ERRORLABELAPPEXCEPTION"); } }
        public static string ErrorLabelHARDLOCK { get { return Run("ERRORLABELHARDLOCK"); } }
        public static string ErrorLabelQUALITYUNABLED { get { return Run("ERRORLABELQUALITYUNABLED"); } }
        public static string ErrorMsgBoxCaption { get { return Run("ERRORMSGBOXCAPTION"); } }
        public static string LabelJOBCOMPLETED { get { return Run("LABELJOBCOMPLETED"); } }
        public static string LabelJOBPROGRESS { get { return Run("LABELJOBPROGRESS"); } }
        public static string LabelNOINFO { get { return Run("LABELNOINFO"); } }
        public static string QuestionMsgBoxCaption { get { return Run("QUESTIONMSGBOXCAPTION"); } }
        public static string QuestionLabelDELETEACCEPTANCE { get { return Run("QUESTIONLABELDELETEACCEPTANCE"); } }
        public static string QuestionLabelDELETEACCOUNT { get { return Run("QUESTIONLABELDELETEACCOUNT"); } }
        public static string QuestionLabelDELETECHECK { get { return Run("QUESTIONLABELDELETECHECK"); } }
        public static string QuestionLabelDELETEDOCUMENT { get { return Run("QUESTIONLABELDELETEDOCUMENT"); } }
        public static string QuestionLabelDELETEFEATURE { get { return Run("QUESTIONLABELDELETEFEATURE"); } }
        public static string QuestionLabelDELETEJOB { get { return Run("QUESTIONLABELDELETEJOB"); } }
        public static string QuestionLabelDELETENONCONFORMITY { get { return Run("QUESTIONLABELDELETENONCONFORMITY"); } }
        public static string QuestionLabelDELETENONCONFORMITYSOLUTION { get { return Run("QUESTIONLABELDELETENONCONFORMITYSOLUTION"); } }
        public static string QuestionLabelDELETEPHASE { get { return Run("QUESTIONLABELDELETEPHASE"); } }
        public static string QuestionLabelDELETEPLAN { get { return Run("QUESTIONLABELDELETEPLAN"); } }
        public static string QuestionLabelDELETESAMPLING { get { return Run("QUESTIONLABELDELETESAMPLING"); } }
        public static string QuestionLabelDELETEUTENSIL { get { return Run("QUESTIONLABELDELETEUTENSIL"); } }
        public static string QuestionLabelERASEJOB { get { return Run("QUESTIONLABELERASEJOB"); } }
    }
}
