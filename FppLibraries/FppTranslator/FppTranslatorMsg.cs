/*
 * Loads translated texts from fp_pro.msg in the program start folder the first time any member of
 * FppTranslatorMsg is used, keyed by upper-cased, trimmed IDs. GetValue looks a key up and falls
 * back to the key itself. TranslateLabelsOfControls applies it to control texts, and
 * ProfileUseLabels first maps a profile code to a key. TranslateRecursively finds %NAME%
 * placeholders that TranslateByParameters replaces with their own translations. A missing file
 * makes the static constructor throw, which surfaces as TypeInitializationException and leaves the
 * class unusable.
 */
using DorraLor.Core.FPPro;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace FppTranslator
{

    public static class FppTranslatorMsg
    {
        /// <summary>
        /// Replaced by a fresh dictionary in the static constructor before any lookup can run.
        /// </summary>
        private static Dictionary<string, string> _dictionary = new Dictionary<string, string>();
        private static ProfileUseLabels _profileUseLabels = null;

        /// <summary>
        /// Only the first four type codes have labels; any other value, such as FT_PROFILE, gives
        /// an empty string.
        /// </summary>
        public static string TranlastorFitUM(Int16 Type)
        {
            string sFitUm = "";
            switch (Type)
            {
                case Constants.FT_PIECE: sFitUm = GetValue("ACCESSORI_A_PEZZO"); break;
                case Constants.FT_ML: sFitUm = GetValue("ACCESSORI_A_METRO_LINEARE"); break;
                case Constants.FT_MQ: sFitUm = GetValue("ACCESSORI_A_METRO_QUADRO"); break;
                case Constants.FT_GASKET: sFitUm = GetValue("GUARNIZIONI"); break;
            }

            return sFitUm;
        }

        static FppTranslatorMsg()
        {
            string msgfilename = FPProIni.System.StartPath + "\\fp_pro.msg";
           
            if (!File.Exists(msgfilename))
                throw new Exception("Language file was not found" + Environment.NewLine + msgfilename);


            // The file is decoded with Encoding.Default, so it must be saved in that encoding for
            // accented texts to read back correctly.
            using (StreamReader sr = new StreamReader(msgfilename, System.Text.Encoding.Default ))
            {
                _dictionary = new Dictionary<string, string>();

                string line;
                int index = 0, lastIndex = 0;

                CMessageByID newMessage;

                string delimiter = " \t\n";

                //Legge una riga alla volta finchè non c'è più nulla da leggere (è EOF)
                while ((line = sr.ReadLine()) != null)
                {
                    // Each line is an ID, whitespace, then the text: "IDL_KG\tkg" gives ID
                    // "IDL_KG" and text "kg".
                    index = line.IndexOfAny(delimiter.ToCharArray());
                    // Requiring index > 0 skips lines that start with a space or tab and lines
                    // with no separator at all.
                    if (index > 0)
                    {
                        //Crea un nuovo messaggio con ID e il testo di visualizzazione
                        newMessage = new CMessageByID();
                        newMessage.m_ID = line.Substring(0, index);
                        newMessage.m_ID = newMessage.m_ID.Trim();
                        // The ID is upper-cased with the current culture, as GetValue does with
                        // its key, so lookups ignore case.
                        newMessage.m_ID = newMessage.m_ID.ToUpper();
                        string temp = line.Substring(index + 1);
                        newMessage.m_Text = temp.TrimStart(delimiter.ToCharArray());
                        newMessage.m_Text = newMessage.m_Text.Trim(delimiter.ToCharArray());
                        // Empty IDs or texts are dropped, and for a duplicate ID the first line in
                        // the file wins.
                        if (!string.IsNullOrEmpty(newMessage.m_ID) && !string.IsNullOrEmpty(newMessage.m_Text) && !_dictionary.ContainsKey(newMessage.m_ID))
                            _dictionary.Add(newMessage.m_ID, newMessage.m_Text);

                        lastIndex++;
                    }
                }
                sr.Close();
            }
        }

        /// <summary>
        /// Return the traslation for a key
        /// </summary>
        /// <param name="key">Key of the item</param>
        /// <param name="suffix">text to add at the end of the string</param>
        /// <returns></returns>
        public static string GetValue(string key, string suffix="")
        {
           string value;
           // Keys are normalised like the loader's IDs, and a null key throws
           // NullReferenceException; an unknown key comes back as given plus the suffix, so "abc"
           // with ":" gives "abc:".
           if (_dictionary.TryGetValue(key.ToUpper().Trim(), out value))
               return value + suffix;

           return key + suffix;
        }


        public static string GetValue(string key, bool removeAmpersand)
        {
            string value;

            if (_dictionary.TryGetValue(key.ToUpper().Trim(), out value)) 
            {
                // Removes every ampersand, so "&Save" becomes "Save"; the key fallback below keeps
                // its ampersands.
                if (removeAmpersand)
                    return value.Replace("&", string.Empty);
                
                return value;
            }

            return key;
        }

        /// <summary>
        /// Translate the Text of each control in the control tree.
        /// </summary>
        /// <param name="item">Item to translate</param>
        /// <param name="recursive">true to make recursive call for all items</param>
        public static void TranslateLabelsOfControls(Control item, bool recursive)
        {

            if (item == null) return;
           
            // The current Text is the lookup key, so an already translated text normally stays as
            // it is unless it is itself an ID.
            if (!string.IsNullOrEmpty(item.Text))
                item.Text = GetValue(item.Text);

            if (recursive)
            {

                // Walks child controls depth-first; with recursive false, only the given control
                // changes.
                foreach (Control control in item.Controls)
                {
                    TranslateLabelsOfControls(control, recursive);
                }
            }


        }

        /// <summary>
        /// Translate the profile code in it's description (uso profilo)
        /// </summary>
        /// <param name="profileCode">Profile code to translate</param>
        /// <returns></returns>
        public static string ProfileUseLabels(string profileCode)
        {

            if (_profileUseLabels == null)
                _profileUseLabels = new ProfileUseLabels();


            string label = string.Empty;
            // For an unknown code, TryGetValue sets label to null, so null is returned. Codes
            // mapped to "" give "" because no empty ID is ever loaded.
            if (_profileUseLabels.TryGetValue(profileCode, out label))
                return GetValue(label, true);

            return label;
        }

        /// <summary>
        /// Traduce tutte le chiavi %%
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string TranslateRecursively(string key)
        {
            string value;
            // Unlike GetValue, the key is used as given, so it must already be upper-case and
            // trimmed to match.
            if (_dictionary.TryGetValue(key, out value))
            {
                // A piece between '%' signs is kept when it sits between two '%' signs, starts
                // with a non-space and is all upper-case. In "Weight %IDL_KG% total", only
                // "IDL_KG" passes: "Weight " is at index 0 and " total" ends the text.
                string[] parameters = value.Split('%');

                List<string> filteredparameters = new List<string>();

                foreach (string param in parameters)
                {
                    if (value.IndexOf(param) > 0)
                    {
                        if ((value.IndexOf(param) + param.Length) != value.Length)
                        {
                            if (value.Substring(value.IndexOf(param) + param.Length, 1) == "%" && value.Substring(value.IndexOf(param) - 1, 1) == "%")
                            {
                                char res = Convert.ToChar(value.Substring(value.IndexOf(param), 1));

                                if (!Char.IsWhiteSpace(res))
                                {
                                    if (param.ToUpper(CultureInfo.InvariantCulture) == param)
                                        filteredparameters.Add(param);
                                }
                            }
                        }
                    }
                }

                // With no names found, the text comes back with only its braces doubled.
                return TranslateByParameters(key, filteredparameters.ToArray());
            }

            return key;
        }

        public static string TranslateByParameters(string key, string[] parameters)
        {
            string value;
            if (_dictionary.TryGetValue(key, out value))
            {
                StringBuilder newValue = new StringBuilder(value);

                // Every brace is doubled, so "{0}" returns as "{{0}}"; if the result is later used
                // as a string.Format pattern, the braces print literally.
                newValue.Replace("{", "{{");
                newValue.Replace("}", "}}");

                for (int i = 0; i < parameters.Length; i++)
                {
                     

                    if (parameters[i].Length > 0 )
                    {
                        // A name without an entry goes through GetValue's fallback, so "%ABC%"
                        // becomes "ABC".
                        newValue.Replace(string.Format("%{0}%", parameters[i]), GetValue(parameters[i], ""));
                        // Matches backslash, backslash, N, L literally, because the string is
                        // verbatim; it runs only inside the loop, so without a non-empty parameter
                        // these markers stay in the text.
                        newValue.Replace(@"\\NL", Environment.NewLine);
                    }
                }
                
                return newValue.ToString();
            }

            return key;
        }

        private class CMessageByID
        {
            public string m_ID;
            public string m_Text;

            public CMessageByID(string ID, string Text)
            {
                m_ID = ID;
                m_Text = Text;
            }


            public CMessageByID()
            {
                m_ID = "";
                m_Text = "";
            }

        }


        public static class Constants
        {
            public const int FT_PIECE = 1;
            public const int FT_ML = 2;
            public const int FT_MQ = 3;
            public const int FT_GASKET = 4;
            public const int FT_PROFILE = 10;
            public const int FT_GLASS = 11;
            public const int FT_PANEL = 12;
        }
    }
}
