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
        // The design-program database (MariaDB of 005_DorraLorFpProDalm/sql/start-mariadb.sh) over ODBC.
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
}
