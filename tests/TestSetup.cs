using System;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

// Tests change the process's current directory and settings files: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The helpers more test classes share (using static Tests.TestSetup).</summary>
    internal static class TestSetup
    {
        // The design-program database (MariaDB of DorraLor.FpPro.Dal_m/sql/start-mariadb.sh) over ODBC.
        internal const string Odbc = "Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;Database=fppro;User=fpp;Password=fpp;";

        // Each statement on the design-program database, with as many job-name parameters as it has ? marks.
        internal static void Design(string job, params string[] statements)
        {
            using (OdbcConnection connection = new OdbcConnection(Odbc))
            {
                connection.Open();
                foreach (string sql in statements)
                    using (OdbcCommand command = new OdbcCommand(sql, connection))
                    {
                        foreach (char c in sql.Where(c => c == '?'))
                            command.Parameters.AddWithValue("@p" + command.Parameters.Count, job);
                        command.ExecuteNonQuery();
                    }
            }
        }

        // A record's bytes, marshalled as the programs read them.
        internal static byte[] Raw<T>(T record)
        {
            byte[] bytes = new byte[Marshal.SizeOf(typeof(T))];
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            Marshal.StructureToPtr(record, handle.AddrOfPinnedObject(), false);
            handle.Free();
            return bytes;
        }

        // A job file holding the record.
        internal static void Records<T>(string file, T record)
        {
            File.WriteAllBytes(file, Raw(record));
        }

        // A text field of fixed size (ASCII, zero-padded).
        internal static void Str(BinaryWriter w, string s, int size)
        {
            byte[] b = new byte[size];
            Encoding.ASCII.GetBytes(s, 0, s.Length, b, 0);
            w.Write(b);
        }
    }

    /// <summary>
    /// The report program's START_PATH in a temp folder, the current directory while a test runs: FP_PRO.INI
    /// (MySQL mode, the query files, the given [SYSTEM] and [GENERAL] lines, ~ standing for the folder),
    /// FPPDBCONN.INI, FPDB.INI when given, the language file, the program's fpreport/ folder and the per-user folder
    /// (XDG_CONFIG_HOME).
    /// </summary>
    public abstract class FpReportStartPath : IDisposable
    {
        protected const string Db = "Server=127.0.0.1;Port=3306;Database=fppro;User=fpp;Password=fpp;";
        protected static readonly string Bin = Path.GetDirectoryName(typeof(FpReportStartPath).Assembly.Location);
        protected readonly string _dir;
        private readonly string _oldDir, _oldConfig;

        protected FpReportStartPath(string prefix, string system, string general, string fpdb)
        {
            _dir = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(_dir, "user/DorraLor/FP_PRO"));
            string sql = Path.GetFullPath(Path.Combine(Bin, "../../../../DorraLor.FpPro.Dal_m/sql")) + "/";
            File.WriteAllText(Path.Combine(_dir, "FP_PRO.INI"),
                ("[SYSTEM]\nCONN_STR_FP_PRO=1\nSQL_PATH=" + sql + "\nSTART_PATH=~\nJOB_PATH=~\nLOG_PATH=~\n" + system +
                "[GENERAL]\nMEASUREMENT_UNIT=MM\n" + general +
                "[MYSQL]\nDB_SERVER_NAME=127.0.0.1\nDB_PORT=3306\nDB_NAME=fppro\nDB_USER=fpp\nDB_PASSWORD=fpp\n").Replace("~", _dir));
            File.WriteAllText(Path.Combine(_dir, "FPPDBCONN.INI"), "[FPPROMYSQL]\nCONNECTION_STRING=" + Db + "\n");
            if (fpdb != null)
                File.WriteAllText(Path.Combine(_dir, "FPDB.INI"), fpdb);
            File.WriteAllText(Path.Combine(_dir, "fp_pro.msg"), "COMMESSA\tJob:\nID_TRASM_TERMICA\tTrasmittanza termica\n");
            CopyDir(Path.Combine(Bin, "fpreport"), Path.Combine(_dir, "fpreport"));
            _oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_dir, "user"));
            _oldDir = Environment.CurrentDirectory;
            Environment.CurrentDirectory = _dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldDir;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfig);
        }

        private static void CopyDir(string from, string to)
        {
            foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string dest = Path.Combine(to, f.Substring(from.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                File.Copy(f, dest);
            }
        }
    }
}
