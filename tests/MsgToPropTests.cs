/*
 * Runs the msgToProp tool in-process by reflection against a throwaway temp folder, then checks
 * what it writes or throws. Each test sets the current directory to a work folder, calls the
 * private static Main with no arguments, and restores the directory afterward, since the tool
 * finds its input and output from there.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

namespace Tests
{
    public class MsgToPropTests
    {
        [Fact]
        public void MsgFileBecomesTranslatorProperties()
        {
            string root = Path.Combine(Path.GetTempPath(), "msg" + Guid.NewGuid().ToString("N"));
            string work = Path.Combine(root, "work");
            // The tool writes to its fixed Windows path; under MONO_IOMAP=all that path lies below the current directory.
            string outDir = Path.Combine(work, "S:", "Projects", "FpReport", "FpReport", "Utilities");
            Directory.CreateDirectory(outDir);
            // The message file goes in the parent of the working directory. Its lines cover a
            // plain key, a key starting with a digit with three tab-separated fields, an empty
            // key, a line without a tab and a whitespace-only value.
            File.WriteAllText(Path.Combine(root, "fp_pro.msg"),
                "Ok\tAll right\n1Label\tmiddle\tFirst label\n\tNoKey\nab\nEmpty\t \n", Encoding.UTF8);
            string old = Environment.CurrentDirectory;
            // The directory is restored in finally so that a failing call does not leave later
            // tests running in the temp folder.
            try
            {
                Environment.CurrentDirectory = work;
                MethodInfo main = Assembly.Load("msgToProp").GetType("msgToProp.Program")
                    .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
                main.Invoke(null, new object[] { new string[0] });
            }
            finally { Environment.CurrentDirectory = old; }

            string text = File.ReadAllText(Path.Combine(outDir, "Translator.msgs.cs"));
            Assert.Contains("public static string Ok{ get{ return _dictionary[\"Ok\"];}}", text);
            // A key starting with a digit becomes an identifier prefixed with an underscore, while
            // the dictionary lookup keeps the raw key.
            Assert.Contains("public static string _1Label{ get{ return _dictionary[\"1Label\"];}}", text);
            // With three fields, the last one becomes the return comment text and the middle one
            // is dropped.
            Assert.Contains("///return:First label", text);
            // The empty-key line and the whitespace-only value produce no output.
            Assert.DoesNotContain("NoKey", text);
            Assert.DoesNotContain("Empty", text);
            Assert.DoesNotContain("middle", text);
        }

        [Fact]
        public void MissingMsgFileIsReported()
        {
            string work = Path.Combine(Path.GetTempPath(), "msg" + Guid.NewGuid().ToString("N"), "work");
            Directory.CreateDirectory(work);
            string old = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = work;
                MethodInfo main = Assembly.Load("msgToProp").GetType("msgToProp.Program")
                    .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
                // Invoke wraps any exception Main throws in a TargetInvocationException, so the
                // message is read from the inner exception.
                var e = Assert.Throws<TargetInvocationException>(() => main.Invoke(null, new object[] { new string[0] }));
                Assert.Contains("Language file was not found", e.InnerException.Message);
            }
            finally { Environment.CurrentDirectory = old; }
        }
    }
}
