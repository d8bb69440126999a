/*
 * Loads a key=value text file into a dictionary and returns the sentence stored for a key. Run can
 * also substitute %NAME% tokens with named Argument values through string.Format, and other Run
 * overloads rewrite the visible text of WinForms controls, list and grid column headers, and tool
 * strip items. In those overloads, the text currently shown, with a prefix added, is the lookup
 * key. A static registry maps a source name to a loaded translator. Its Translate methods look up
 * the translator and turn any exception into an empty string, or into no action for the control
 * overloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DorraLor.Core.Globalization
{
    // translates keys read from a key=value file; %NAME% tokens in a sentence are replaced
    // by the data of the argument with that name, using its alignment and/or format string.
    public class FENLERENTranslator
    {
        #region Argument

        /// <summary>
        /// Argument is one named value for token substitution. The name selects the %NAME% token,
        /// and the optional alignment and format string become part of the composite format item.
        /// </summary>
        public class Argument
        {
            private readonly string _name;
            private readonly object _data;
            private readonly string _alignment;
            private readonly string _formatString;

            public string Name
            {
                get { return _name; }
            }

            public object Data
            {
                get { return _data; }
            }

            public Argument(string name, object data) : this(name, data, null, null)
            {
            }

            public Argument(string name, object data, string alignment, string formatString)
            {
                _name = name;
                _data = data;
                _alignment = alignment;
                _formatString = formatString;
            }

            /// <summary>
            /// Builds the composite format item for this argument's position. For example, index 2
            /// with alignment "-10" and format "N2" gives "{2,-10:N2}", and with neither set it
            /// gives "{2}".
            /// </summary>
            public string GetFormat(int index)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(index);
                if (!string.IsNullOrEmpty(_alignment))
                {
                    sb.Append(',');
                    sb.Append(_alignment);
                }

                if (!string.IsNullOrEmpty(_formatString))
                {
                    sb.Append(':');
                    sb.Append(_formatString);
                }

                // The doubled braces in the format pattern emit literal braces around the built
                // text.
                return string.Format("{{{0}}}", sb.ToString());
            }

            /// <summary>
            /// Null data gives an empty string. Formatting in FormatArguments passes Data directly
            /// and does not call this method.
            /// </summary>
            public override string ToString()
            {
                if (_data == null)
                    return string.Empty;

                return _data.ToString();
            }
        }

        #endregion

        #region Private attributes

        /// <summary>
        /// Maps each key to its sentence. Only the first occurrence of a key in the file is kept.
        /// </summary>
        private Dictionary<string, string> _dictionary;
        /// <summary>
        /// When set, a key that has no entry is returned as-is instead of as an empty string.
        /// </summary>
        private readonly bool _echo;

        #endregion

        #region Public properties

        // returns the sentence
        public string this[string key]
        {
            get
            {
                string return_value;
                // TryGetValue throws ArgumentNullException for a null key, so a null key never
                // reaches the echo rule.
                if (_dictionary.TryGetValue(key, out return_value))
                    return return_value;
                if (_echo)
                    return key;

                return string.Empty;
            }
        }

        // returns the sentence
        public string this[string prefix, string key]
        {
            get
            {
                // A key that lacks a non-empty prefix is returned unchanged, with no lookup. For
                // example, with prefix "MSG_", "Close" returns "Close", while "MSG_Close" is
                // looked up. An empty or null prefix always looks up the key.
                return (!string.IsNullOrEmpty(prefix) && !key.StartsWith(prefix) ? key : this[key]);
            }
        }

        #endregion

        #region Constructors

        // constructor
        public FENLERENTranslator(string fileName) : this(fileName, null, false)
        {
        }

        public FENLERENTranslator(string fileName, System.Text.Encoding encoding) : this(fileName, encoding, false)
        {
        }

        public FENLERENTranslator(string fileName, bool echo) : this(fileName, null, echo)
        {
        }

        /// <summary>
        /// When encoding is null, File.ReadAllLines uses its own default decoding. Errors opening
        /// or reading the file propagate before any parsing starts.
        /// </summary>
        public FENLERENTranslator(string fileName, System.Text.Encoding encoding, bool echo)
        {
            _echo = echo;
            _dictionary = null;
            string[] lines = null;
            if (encoding != null)
                lines = File.ReadAllLines(fileName, encoding);
            else
                lines = File.ReadAllLines(fileName);

            try
            {
                _dictionary = new Dictionary<string, string>();
                foreach (string item_line in lines)
                {
                    string line = item_line.Trim();

                    // Lines are trimmed first. Comment lines starting with ';' are dropped, and so
                    // are lines shorter than three characters, since the shortest usable entry is
                    // "a=b".
                    if (line.StartsWith(";") || line.Length < 3) continue;
                    int idx = line.IndexOf('=');
                    // The '=' must be neither the first nor the last character of the trimmed
                    // line. For example, "=x" and "AB=" are skipped, and only the first '='
                    // splits, so "A=b=c" gives key "A" and value "b=c".
                    if (idx <= 0 || idx >= line.Length - 1) continue;

                    string key = line.Substring(0, idx);
                    string value = line.Substring(idx + 1);
                    if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value)) continue;

                    key = key.Trim();
                    value = value.Trim();
                    // Key and value are trimmed again, so "  HELLO = Bonjour " stores "HELLO"
                    // mapped to "Bonjour". A repeated key keeps the earlier value.
                    if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value) || _dictionary.ContainsKey(key)) continue;

                    _dictionary.Add(key, value);
                }
            }
            catch
            {
                // The exception is rethrown, so construction fails and no translator object is
                // returned.
                _dictionary = null;
                throw;
            }
        }

        #endregion

        #region Private methods

        // format arguments
        private string FormatArguments(string message, params Argument[] args)
        {
            StringBuilder sb = new StringBuilder(message);
            object[] parameters = new object[args.Length];

            // Braces already in the sentence are doubled before tokens are replaced, so they print
            // literally. This must come before the token step, or the inserted {n} items would be
            // escaped too.
            sb.Replace("{", "{{");
            sb.Replace("}", "}}");
            for (int par = 0; par < args.Length; par++)
            {
                // An argument with an empty name replaces no token, but its data still fills slot
                // par, so the positions of the arguments after it do not shift.
                if (args[par].Name.Length > 0)
                    sb.Replace(string.Format("%{0}%", args[par].Name), args[par].GetFormat(par));

                parameters[par] = args[par].Data;
            }

            // Example: "Copied %N% files {ok}" with Argument("N", 5, "3", "D2") becomes "Copied
            // {0,3:D2} files {{ok}}", which prints "Copied  05 files {ok}".
            return string.Format(sb.ToString(), parameters);
        }

        #endregion

        #region Public methods

        public string Run(string key, params Argument[] args)
        {
            string return_value = this[key];


            // Substitution runs only when a sentence was found and arguments were given. With echo
            // on, a missing key is itself formatted as the sentence.
            if (!string.IsNullOrEmpty(return_value) && args != null && args.Length != 0)
                return FormatArguments(return_value, args);
            
            return return_value;
        }

        public string Run(string prefix, string key, params Argument[] args)
        {
            // The prefix rule in the two-key indexer applies first, so a key without the prefix is
            // formatted as its own text.
            string return_value = this[prefix, key];
            
            if (!string.IsNullOrEmpty(return_value) && args != null && args.Length != 0)
                return FormatArguments(return_value, args);

            return return_value;
        }

        public void Run(string prefix, Control item, bool recurse)
        {
            string nls = "";
            if (!string.IsNullOrEmpty(item.Text))
            {
                // The lookup key is the prefix plus the control's current text. With echo on, a
                // missing translation returns that same string, and it replaces the text. Running
                // twice looks up the already translated text.
                nls = this[prefix + item.Text];
                if (!string.IsNullOrEmpty(nls))
                    item.Text = nls;
            }

            // Child controls are visited depth-first with the same prefix, whether or not the
            // parent's text changed.
            if (recurse)
            {
                foreach (Control item_subCtrl in item.Controls)
                    Run(prefix, item_subCtrl, true);
            }
        }

        public void Run(string prefix, ListView listView)
        {
            string nls = "";
            foreach (ColumnHeader column in listView.Columns)
            {
                if (!string.IsNullOrEmpty(column.Text))
                {
                    nls = this[prefix + column.Text];
                    if (!string.IsNullOrEmpty(nls))
                        column.Text = nls;
                }
            }
        }

        public void Run(string prefix, DataGridView dataGridView)
        {
            string nls = "";
            foreach (DataGridViewColumn view in dataGridView.Columns)
            {
                if (!string.IsNullOrEmpty(view.HeaderText))
                {
                    nls = this[prefix + view.HeaderText];
                    if (!string.IsNullOrEmpty(nls))
                        view.HeaderText = nls;
                }
            }
        }

        public void Run(string prefix, ToolStrip item)
        {
            foreach (ToolStripItem subItem in item.Items)
                Run(prefix, subItem);
        }

        private void Run(string prefix, ToolStripItem item)
        {
            string nls = "";
            if (!string.IsNullOrEmpty(item.Text))
            {
                nls = this[prefix + item.Text];
                if (!string.IsNullOrEmpty(nls))
                    item.Text = nls;
                // The tooltip is looked up only when the item has text. An empty tooltip makes the
                // key just the prefix.
                nls = this[prefix + item.ToolTipText];
                if (!string.IsNullOrEmpty(nls))
                    item.ToolTipText = nls;
            }

            // Drop-down items such as menu entries are visited recursively, even when the parent
            // item has no text.
            ToolStripDropDownItem sub_item = item as ToolStripDropDownItem;
            if (sub_item != null)
            {
                foreach (ToolStripItem item_subItem in sub_item.DropDownItems)
                    Run(prefix, item_subItem);
            }
        }

        #endregion

        #region Static fields

        /// <summary>
        /// The process-wide registry of translators, keyed by source name, shared by Load, Unload
        /// and every Translate overload.
        /// </summary>
        private static Dictionary<string, FENLERENTranslator> _languages = new Dictionary<string, FENLERENTranslator>();
        #endregion

        #region Static methods

        public static void Load(string sourceName, FENLERENTranslator translator)
        {
            // Loading under a name that is already registered replaces the earlier translator.
            if (_languages.ContainsKey(sourceName))
                _languages.Remove(sourceName);
            _languages.Add(sourceName, translator);
        }

        public static void Unload(string sourceName)
        {
            if (_languages.ContainsKey(sourceName))
                _languages.Remove(sourceName);
        }

        public static string Translate(string sourceName, string key)
        {
            try
            {
                // An unregistered source name throws KeyNotFoundException, which the catch turns
                // into an empty string. Callers cannot tell that apart from a key with no entry.
                return _languages[sourceName][key];
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string Translate(string sourceName, string prefixToCheck, string key)
        {
            try
            {
                return _languages[sourceName][prefixToCheck, key];
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string Translate(string sourceName, string key, params Argument[] args)
        {
            try
            {
                return _languages[sourceName].Run(key, args);
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string Translate(string sourceName, string prefixToCheck, string key, params Argument[] args)
        {
            try
            {
                return _languages[sourceName].Run(prefixToCheck, key, args);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// This overload and the three after it swallow every exception, so an unknown source
        /// leaves the controls' text as it was.
        /// </summary>
        public static void Translate(string sourceName, string prefixToAdd, Control item, bool recurse)
        {
            try
            {
                _languages[sourceName].Run(prefixToAdd, item, recurse);
            }
            catch { }
        }

        public static void Translate(string sourceName, string prefixToAdd, DataGridView dataGridView)
        {
            try
            {
                _languages[sourceName].Run(prefixToAdd, dataGridView);
            }
            catch { }
        }

        public static void Translate(string sourceName, string prefixToAdd, ListView listView)
        {
            try
            {
                _languages[sourceName].Run(prefixToAdd, listView);
            }
            catch { }
        }

        public static void Translate(string sourceName, string prefixToAdd, ToolStrip item)
        {
            try
            {
                _languages[sourceName].Run(prefixToAdd, item);
            }
            catch { }
        }

        #endregion
    }
}
