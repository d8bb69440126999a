using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DorraLor.Core.IO
{
    /// <summary>
    /// Managed reader/writer of Windows-style ini files (the profile API of kernel32 does not exist
    /// on Mono). Sections and keys match without regard to case; keys and values are trimmed, and a
    /// value enclosed in double quotes loses the quotes. The file is read again on every call.
    /// </summary>
    public class Ini
    {
        private readonly string _fileName;

        public Ini(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        /// The per-user copy &lt;ApplicationData&gt;/DorraLor/&lt;folder&gt;/&lt;fileName&gt; when it
        /// exists, else the bare file name (current directory).
        /// </summary>
        protected static string Locate(string folder, string fileName)
        {
            string appDataIni = Path.Combine(Path.Combine(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DorraLor"), folder), fileName);
            return File.Exists(appDataIni) ? appDataIni : fileName;
        }

        public string GetString(string section, string key)
        {
            return GetString(section, key, string.Empty);
        }

        public string GetString(string section, string key, string defaultValue)
        {
            List<string> lines = ReadLines();
            int index = FindKey(lines, section, key);
            if (index < 0)
                return defaultValue;
            string line = lines[index];
            string value = line.Substring(line.IndexOf('=') + 1).Trim();
            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                value = value.Substring(1, value.Length - 2);
            return value;
        }

        public int GetInt(string section, string key)
        {
            return GetInt(section, key, 0);
        }

        /// <summary>
        /// As GetPrivateProfileInt: the leading digits of the value (with an optional sign) are
        /// taken; a value without leading digits gives 0, a missing key the default.
        /// </summary>
        public int GetInt(string section, string key, int defaultValue)
        {
            string value = GetString(section, key, null);
            if (value == null)
                return defaultValue;
            int end = 0;
            if (end < value.Length && (value[end] == '-' || value[end] == '+'))
                end++;
            while (end < value.Length && char.IsDigit(value[end]))
                end++;
            int result;
            return int.TryParse(value.Substring(0, end), out result) ? result : 0;
        }

        public uint GetUInt(string section, string key)
        {
            return unchecked((uint)GetInt(section, key, 0));
        }

        /// <summary>
        /// Writes the key in its section, creating the section or the file when missing. A null
        /// value removes the key.
        /// </summary>
        public void SetString(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            key = key.Trim();
            int index = FindKey(lines, section, key);
            if (index >= 0)
            {
                if (value == null)
                    lines.RemoveAt(index);
                else
                    lines[index] = key + "=" + value;
            }
            else if (value != null)
            {
                int sectionLine = FindSection(lines, section);
                if (sectionLine < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(key + "=" + value);
                }
                else
                {
                    // After the last non-empty line of the section.
                    int insertAt = sectionLine + 1;
                    for (int i = sectionLine + 1; i < lines.Count && !IsSection(lines[i]); i++)
                        if (lines[i].Trim().Length > 0)
                            insertAt = i + 1;
                    lines.Insert(insertAt, key + "=" + value);
                }
            }
            File.WriteAllLines(_fileName, lines.ToArray(), Encoding.Default);
        }

        public void SetInt(string section, string key, int value)
        {
            SetString(section, key, value.ToString());
        }

        public void SetUInt(string section, string key, uint value)
        {
            SetString(section, key, value.ToString());
        }

        private List<string> ReadLines()
        {
            if (!File.Exists(_fileName))
                return new List<string>();
            return new List<string>(File.ReadAllLines(_fileName, Encoding.Default));
        }

        private static bool IsSection(string line)
        {
            string l = line.Trim();
            return l.StartsWith("[") && l.EndsWith("]");
        }

        private static int FindSection(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
                if (IsSection(lines[i]) &&
                    string.Compare(lines[i].Trim().Trim('[', ']').Trim(), section.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                    return i;
            return -1;
        }

        private static int FindKey(List<string> lines, string section, string key)
        {
            int sectionLine = FindSection(lines, section);
            if (sectionLine < 0)
                return -1;
            key = key.Trim();
            for (int i = sectionLine + 1; i < lines.Count && !IsSection(lines[i]); i++)
            {
                string line = lines[i].Trim();
                int eq = line.IndexOf('=');
                if (line.StartsWith(";") || eq < 0)
                    continue;
                if (string.Compare(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase) == 0)
                    return i;
            }
            return -1;
        }
    }
}
