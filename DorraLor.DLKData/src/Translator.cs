/*
 * Gives the library's user texts: English by default, replaced per key by a language file once
 * Load finds one. Every public method goes through Text, which asks the loaded translator for a
 * key, falls back to the built-in English, then fills in the arguments. The enum descriptions
 * build both key and fallback from the member name, so a new member gets a readable text without a
 * new entry. Until Load has run, or when no file exists for the language, the English texts are
 * used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using DorraLor.Core.Globalization;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Texts of this library. A language file DorraLor.DLKData.&lt;language&gt;.lng (key=value lines,
    /// {0}, {1}... for the arguments) next to the assembly replaces the English texts below; keys
    /// it lacks keep them.
    /// </summary>
    internal static class Translator
    {
        /// <summary>
        /// Names both the language file and the translator slot that Load fills, Unload clears and
        /// Text reads.
        /// </summary>
        private const string SourceName = "DorraLor.DLKData";

        public static void Load()
        {
            // Uses the UI culture's two-letter code as the language part of the file name, e.g. de
            // gives DorraLor.DLKData.de.lng.
            Load(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
        }

        public static void Load(string language)
        {
            string fileName = Path.Combine(Utility.AssemblyLocation, string.Format("{0}.{1}.lng", SourceName, language));
            // A missing file unloads any earlier translator, so switching to a language without a
            // file goes back to English instead of keeping the previous language.
            if (File.Exists(fileName))
                FENLERENTranslator.Load(SourceName, new FENLERENTranslator(fileName));
            else
                FENLERENTranslator.Unload(SourceName);
        }

        private static string Text(string key, string text, params object[] args)
        {
            // A null or empty translation counts as an absent key, and the English text is kept.
            string translated = FENLERENTranslator.Translate(SourceName, key);
            if (!string.IsNullOrEmpty(translated))
                text = translated;
            // Formatting runs only when arguments are given, so a text without them comes back as
            // is even if it holds braces; with arguments, a translated text must use only
            // placeholders below the argument count, or string.Format throws FormatException.
            return args.Length == 0 ? text : string.Format(text, args);
        }

        /// <summary>
        /// An enum member as words: InsertJobItemsPieces gives "Insert job items pieces".
        /// </summary>
        private static string Words(object value)
        {
            // The lookarounds insert a space at each point where a lowercase letter is followed by
            // an uppercase one, without consuming any character.
            string words = Regex.Replace(value.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
            // Only the first character keeps its case, and runs of capitals are not split by the
            // regex, so XMLFile comes out as Xmlfile.
            return words.Substring(0, 1) + words.Substring(1).ToLowerInvariant();
        }

        /// <summary>
        /// A null job gives an empty name, and Label does the same for a null item, so the messages
        /// still format when the object is missing.
        /// </summary>
        private static string Name(IJob job)
        {
            return job == null ? string.Empty : job.Name;
        }

        private static string Label(IJobItemInfo jobItemInfo)
        {
            return jobItemInfo == null ? string.Empty : jobItemInfo.Label;
        }

        #region Exceptions

        public static string TranslateExceptionJobItemsOver(string jobName)
        {
            return Text("EXCEPTION_JOBITEMSOVER", "The job {0} has more than 99 items.", jobName);
        }

        public static string TranslateExceptionOnExistingCode(string code)
        {
            return Text("EXCEPTION_EXISTINGCODE", "The code {0} is already in use.", code);
        }

        public static string TranslateExceptionOnExistingJobCode(string code, IJob job)
        {
            return Text("EXCEPTION_EXISTINGJOBCODE", "The code {0} is already used by the job {1}.", code, Name(job));
        }

        public static string TranslateExceptionOnExistingJobItemCode(string code, IJob job, IJobItemInfo jobItemInfo)
        {
            // The placeholders are out of argument order: {1} is the job name and {2} the item
            // label, so translations must keep those indexes.
            return Text("EXCEPTION_EXISTINGJOBITEMCODE", "The code {0} is already used by the item {2} of the job {1}.", code, Name(job), Label(jobItemInfo));
        }

        public static string TranslateExceptionOnExistingJobItemPieceCode(string code, IJob job, IJobItemInfo jobItemInfo)
        {
            return Text("EXCEPTION_EXISTINGJOBITEMPIECECODE", "The code {0} is already used by a piece of the item {2} of the job {1}.", code, Name(job), Label(jobItemInfo));
        }

        public static string TranslateExceptionOnExistingJobItemGlassCode(string code, IJob job, IJobItemInfo jobItemInfo)
        {
            return Text("EXCEPTION_EXISTINGJOBITEMGLASSCODE", "The code {0} is already used by a glass of the item {2} of the job {1}.", code, Name(job), Label(jobItemInfo));
        }

        public static string TranslateExceptionOnExistingJobItemPanelCode(string code, IJob job, IJobItemInfo jobItemInfo)
        {
            return Text("EXCEPTION_EXISTINGJOBITEMPANELCODE", "The code {0} is already used by a panel of the item {2} of the job {1}.", code, Name(job), Label(jobItemInfo));
        }

        public static string TranslateExceptionOnTestServerConnectionFailed(string serverUri)
        {
            return Text("EXCEPTION_TESTSERVERCONNECTIONFAILED", "The DLKit server {0} does not answer.", serverUri);
        }

        public static string TranslateExceptionOnLoadStockProfileOnServerFailed()
        {
            return Text("EXCEPTION_LOADSTOCKPROFILEONSERVERFAILED", "The DLKit server refused to load the bars.");
        }

        public static string TranslateExceptionOnLoadStockFittingOnServerFailed()
        {
            return Text("EXCEPTION_LOADSTOCKFITTINGONSERVERFAILED", "The DLKit server refused to load the fittings.");
        }

        public static string TranslateExceptionOnUnloadStockProfileOnServerFailed()
        {
            return Text("EXCEPTION_UNLOADSTOCKPROFILEONSERVERFAILED", "The DLKit server refused to unload the bars.");
        }

        public static string TranslateExceptionOnUnloadStockFittingOnServerFailed()
        {
            return Text("EXCEPTION_UNLOADSTOCKFITTINGONSERVERFAILED", "The DLKit server refused to unload the fittings.");
        }

        /// <summary>
        /// Arguments come as path, label, full code, job name, job full code; the English text
        /// places the path, {0}, at the end.
        /// </summary>
        public static string TranslateExceptionOnWriteJobItemComponentFailure(string path, string label, string fullCode, string jobName, string jobFullCode)
        {
            return Text("EXCEPTION_WRITEJOBITEMCOMPONENTFAILURE", "The components of the item {1} ({2}) of the job {3} ({4}) could not be written to {0}.", path, label, fullCode, jobName, jobFullCode);
        }

        public static string TranslateJobExceptionOnCodeNotValid(string code)
        {
            return Text("JOBEXCEPTION_CODENOTVALID", "The code {0} is not valid.", code);
        }

        public static string TranslateJobExceptionOnJobNotFound(string jobName)
        {
            return Text("JOBEXCEPTION_JOBNOTFOUND", "The job {0} does not exist.", jobName);
        }

        public static string TranslateJobExceptionOnJobItemNotFound(string code)
        {
            return Text("JOBEXCEPTION_JOBITEMNOTFOUND", "The item {0} does not exist.", code);
        }

        public static string TranslateJobExceptionOnJobItemTypeNotValid(JobItemType type)
        {
            // The type is rendered through TranslateJobItemType, so it is itself translated and
            // may list several flags.
            return Text("JOBEXCEPTION_JOBITEMTYPENOTVALID", "The item type {0} does not match the plans of the check.", TranslateJobItemType(type));
        }

        public static string TranslateJobExceptionOnWriteJobFailure()
        {
            return Text("JOBEXCEPTION_WRITEJOBFAILURE", "The job could not be written.");
        }

        public static string TranslateJobExceptionOnWriteJobDocsFailure()
        {
            return Text("JOBEXCEPTION_WRITEJOBDOCSFAILURE", "The documents of the job could not be written.");
        }

        public static string TranslateJobExceptionOnWriteJobItemsFailure()
        {
            return Text("JOBEXCEPTION_WRITEJOBITEMSFAILURE", "The items of the job could not be written.");
        }

        public static string TranslateJobExceptionOnWriteJobItemsDocsFailure()
        {
            return Text("JOBEXCEPTION_WRITEJOBITEMSDOCSFAILURE", "The documents of the items could not be written.");
        }

        public static string TranslateJobExceptionOnWriteJobItemsPiecesFailure()
        {
            return Text("JOBEXCEPTION_WRITEJOBITEMSPIECESFAILURE", "The pieces of the items could not be written.");
        }

        public static string TranslateJobExceptionOnWriteJobItemsGlassesFailure()
        {
            return Text("JOBEXCEPTION_WRITEJOBITEMSGLASSESFAILURE", "The glasses of the items could not be written.");
        }

        public static string TranslateJobExceptionOnWriteJobItemsPanelsFailure()
        {
            return Text("JOBEXCEPTION_WRITEJOBITEMSPANELSFAILURE", "The panels of the items could not be written.");
        }

        public static string TranslateJobExceptionOnWriteJobItemsFittingsFailure()
        {
            return Text("JOBEXCEPTION_WRITEJOBITEMSFITTINGSFAILURE", "The fittings of the items could not be written.");
        }

        public static string TranslateJobExceptionOnWriteJobItemsSectionsFailure()
        {
            return Text("JOBEXCEPTION_WRITEJOBITEMSSECTIONSFAILURE", "The sections of the items could not be written.");
        }

        public static string TranslateJobExceptionOnWriteJobItemsComponentsFailure()
        {
            return Text("JOBEXCEPTION_WRITEJOBITEMSCOMPONENTSFAILURE", "The components of the items could not be written.");
        }

        public static string TranslateJobExceptionOnWriteJobStockBarsFailure()
        {
            return Text("JOBEXCEPTION_WRITEJOBSTOCKBARSFAILURE", "The bar stock of the job could not be written.");
        }

        public static string TranslateJobExceptionOnWriteJobStockFittingsFailure()
        {
            return Text("JOBEXCEPTION_WRITEJOBSTOCKFITTINGSFAILURE", "The fitting stock of the job could not be written.");
        }

        #endregion

        #region Descriptions

        public static string TranslateJobEventProcessType(JobEventProcessType type)
        {
            // Key and fallback both come from the member name: a member SendData would look up
            // JOBEVENTPROCESSTYPE_SendData and, untranslated, read Send data.
            return Text("JOBEVENTPROCESSTYPE_" + type, Words(type));
        }

        /// <summary>
        /// The event followed by its arguments, if any.
        /// </summary>
        public static string TranslateJobEventType(JobEventType type, object[] args)
        {
            string text = Text("JOBEVENTTYPE_" + type, Words(type));
            if (args != null && args.Length > 0)
                text = string.Format("{0}: {1}", text, string.Join(" ", args));
            return text;
        }

        /// <summary>
        /// The names of the flags set, comma separated; None when no flag is set.
        /// </summary>
        public static string TranslateJobItemType(JobItemType type)
        {
            var names = new List<string>();
            // Each member whose bits are all present in type is named, in the order Enum.GetValues
            // returns them, so a combined value lists every flag it contains.
            foreach (JobItemType flag in Enum.GetValues(typeof(JobItemType)))
            {
                // None and All are kept out of the bit test, so neither name is listed beside
                // other flags; a type equal to All lists the members it contains.
                if (flag != JobItemType.None && flag != JobItemType.All && (type & flag) == flag)
                    names.Add(Text("JOBITEMTYPE_" + flag, Words(flag)));
            }
            if (names.Count == 0)
                names.Add(Text("JOBITEMTYPE_" + JobItemType.None, Words(JobItemType.None)));
            return string.Join(", ", names);
        }

        public static string TranslatePhaseTypology(JobQualityPhaseType type)
        {
            return Text("PHASETYPOLOGY_" + type, Words(type));
        }

        public static string TranslateUsage(int usage)
        {
            // Numeric key: usage 2 looks up USAGE_2 and falls back to "2".
            return Text("USAGE_" + usage, usage.ToString());
        }

        public static char TranslateOrientationHorizontal(char identifier)
        {
            // In all four orientation methods only the first character is kept, so a translation
            // supplies a one-letter abbreviation; untranslated, the identifier passed in comes
            // back unchanged, and the text is never empty since an empty translation falls back to
            // that one-character string.
            return Text("ORIENTATION_HORIZONTAL", identifier.ToString())[0];
        }

        public static char TranslateOrientationVertical(char identifier)
        {
            return Text("ORIENTATION_VERTICAL", identifier.ToString())[0];
        }

        public static char TranslateOrientationOblique(char identifier)
        {
            return Text("ORIENTATION_OBLIQUE", identifier.ToString())[0];
        }

        public static char TranslateOrientationArch(char identifier)
        {
            return Text("ORIENTATION_ARCH", identifier.ToString())[0];
        }

        #endregion
    }
}
