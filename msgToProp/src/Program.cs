/*
 * Converts a tab-separated message file into C# source, turning each usable line into a static
 * string property of a partial Translator class whose getter looks up its key in _dictionary. Main
 * collects the output as a list of lines: a header that opens a namespace and the class, then a
 * summary and a property for each entry, then the closing braces. The list then replaces the
 * target file, and each generated entry is also echoed to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
namespace msgToProp
{
    class Program
    {
        static void Main(string[] args)
        {
            string outputfile = @"S:\Projects\FpReport\FpReport\Utilities\Translator.msgs.cs";
            List<string> output = new List<string>();            
            output.Add("using System;");
            output.Add("using System.Collections.Generic;");
            output.Add("using System.Linq;");
            output.Add("using System.Text;");
            output.Add("using System.Windows.Forms;");
            output.Add("using System.IO;");
            output.Add("namespace DorraLor.FpReport{");
            output.Add(" public static partial class Translator{");
            

            String msgfilePath = @"../fp_pro.msg";
            // The relative path resolves against the working directory, and a missing file stops
            // the run before anything is written.
            if (!File.Exists(msgfilePath))
            {
                throw new Exception("Language file was not found" + Environment.NewLine + msgfilePath);
            }

            string[] lines = File.ReadAllLines(msgfilePath, Encoding.UTF8);
            foreach (String line in lines)
            {
                String newLine = line.Trim();
                if (newLine.Length >= 3)
                {
                    // The key is the text before the first tab and the value is everything after
                    // the last tab, so middle columns are dropped; "Save\tx\tSpeichern" gives key
                    // Save and value Speichern.
                    int index = newLine.IndexOf('\t');
                    int lastTab = newLine.LastIndexOf('\t');
                    // A tab at position 0 would leave an empty key, so such lines are skipped.
                    if (index > 0 && index < newLine.Length - 1)
                    {
                        string key = newLine.Substring(0, index);
                        string value = newLine.Substring(lastTab);
                        key = key.Trim();
                        value = value.Trim();
                        if(!String.IsNullOrEmpty(key) && !String.IsNullOrEmpty(value)) {
                            String xmlComment = String.Format(" /// <summary>\r\n///return:{0}\r\n///</summary>", value);
                            output.Add(xmlComment);
                            // C# identifiers cannot start with a digit, so the property of such a
                            // key gets a leading underscore. The dictionary lookup keeps the key.
                            string[] invalidChar = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
                            string property = key;
                            bool shouldChange = invalidChar.Any(prefix => key.StartsWith(prefix));
                            if (shouldChange)
                            {
                                property = "_" + key;
                            }

                            Console.WriteLine(xmlComment);
                            // Braces and quotes are passed as arguments so Format does not parse
                            // them as placeholders; key Save yields public static string Save{
                            // get{ return _dictionary["Save"];}}.
                            string curMeth = String.Format("public static string {0}{1} get{2} return _dictionary[{3}{4}{5}];{6}{7}", new object[] { property, '{', '{', '"', key, '"', '}', '}', '}' });
                            Console.WriteLine(curMeth);
                            output.Add(curMeth);
                        }
                        
                    }
                }
            }
            // These two braces close the class and namespace opened in the header.
            output.Add("}");
            output.Add("}");
            // Any existing file at this path is overwritten.
            System.IO.File.WriteAllLines(outputfile, output);

        }
    }
}
