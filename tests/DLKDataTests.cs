/*
 * Runs a job-data source against a fresh temp folder for each test. The constructor builds a
 * SQLite database there from the bundled script and writes the INI files that the source and the
 * design-database reader look for. It then makes that folder the current directory, so those
 * relative reads find the files; Dispose switches back. AddJobs seeds one production job and one
 * history job plus an outline file, and LoadItem loads the item while the design-database
 * connection is open. The tests cover provider choice, schema upgrade, job lookup, item browsing,
 * viewer display and hit-testing, an XML store and stock moves.
 */
using System;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorraLor.Core.Device.AladdinHardLock;
using FPProDBReader = DorraLor.Core.FPPro.FPProDBReader;
using DorraLor.DLKData;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The DLKit database: a SQLite file made from DorraLor.DLKData/sql/dlkit.sql in a temp folder,
    /// named by the DLKIT.INI each test writes there (the current directory) and opened through
    /// DLKitDataSource. Items read from it also ask the design-program database (FPProDBReader, MySQL
    /// mode on the MariaDB of DorraLor.FpPro.Dal_m/sql/start-mariadb.sh) for their profile series.
    /// </summary>
    public class DLKDataTests : IDisposable
    {
        private const string Job = "100001000000";
        private const string Item = "100001010000";
        private const string Piece = "100001010001";
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder and
        /// database file.
        /// </summary>
        private readonly string _dir;
        /// <summary>
        /// The current directory is process-wide, so the previous value is kept here and put back
        /// in Dispose.
        /// </summary>
        private readonly string _oldDir;

        public DLKDataTests()
        {
            // The "N" format gives 32 hex digits with no hyphens, so the folder name is unique and
            // has no separators.
            _dir = Path.Combine(Path.GetTempPath(), "dlk" + Guid.NewGuid().ToString("N"));
            // This xml subfolder is the path that WriteIni puts in [XMLDATAMANAGER];
            // TheXmlStoreListsItsJobs drops its job file here.
            Directory.CreateDirectory(Path.Combine(_dir, "xml"));
            // The schema script runs against DLKIT.MDB in the folder; SQLite creates the file when
            // the connection opens, so it exists before any test body runs.
            Sql(_dir, Schema);
            // MSADB is the default manager; tests call WriteIni again to switch managers or to
            // restore this one.
            WriteIni("MSADB");
            // START_PATH and JOB_PATH both point at the temp folder, so relative job paths such as
            // JOB1/... resolve inside it.
            File.WriteAllText(Path.Combine(_dir, "FP_PRO.INI"), "[SYSTEM]\nCONN_STR_FP_PRO=1\nSTART_PATH=" + _dir + "\nJOB_PATH=" + _dir + "\n");
            // The design-database reader takes this ODBC connection string; it needs the MariaDB
            // server on the local port to be running for any test that calls LoadItem.
            File.WriteAllText(Path.Combine(_dir, "FPPDBCONN.INI"),
                "[FPPROMYSQL]\nCONNECTION_STRING=Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;Database=fppro;User=fpp;Password=fpp;\n");
            // The INI files must be written before the switch, because their paths are built from
            // _dir and not from the current directory.
            _oldDir = Environment.CurrentDirectory;
            Environment.CurrentDirectory = _dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldDir;
        }

        /// <summary>
        /// Overwrites the whole DLKIT.INI each time, so the manager passed in replaces the previous
        /// one. The MSADB connection template carries [PATH] and [MDB] placeholders that are filled
        /// from the PATH and MDB keys; the first test shows the result as _dir\DLKIT.MDB.
        /// </summary>
        private void WriteIni(string manager)
        {
            File.WriteAllText(Path.Combine(_dir, "DLKIT.INI"),
                "[DLKITDATASOURCE]\nDATAMANAGER=" + manager + "\nIMAGE=" + _dir + "\nDXF=" + _dir + "\n" +
                "[MSADBDATAMANAGER]\nCONNECTION=Provider=Microsoft.Jet.OLEDB.4.0;Data Source=[PATH]\\[MDB];Jet OLEDB:Database Password=[PASSWORD];\n" +
                "PATH=" + _dir + "\nMDB=DLKIT.MDB\nBACKUP=1\nRESTORE=FALSE\n" +
                "[XMLDATAMANAGER]\nPATH=" + Path.Combine(_dir, "xml") + "\n");
        }

        // The DLKit database script, for Sql to make DLKIT.MDB (the DLKit tests share it).
        internal static string Schema
        {
            // Read from the sql folder next to the test assembly on every access, so the script
            // must be copied to the build output. DalTests reuses it.
            get { return File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(DLKDataTests).Assembly.Location), "sql", "dlkit.sql")); }
        }

        private object Sql(string sql)
        {
            return Sql(_dir, sql);
        }

        // DLKIT.MDB of the folder; the values are bound to @p0, @p1 ...
        internal static object Sql(string dir, string sql, params object[] values)
        {
            // The factory is looked up by the invariant name Mono.Data.Sqlite, so that provider
            // has to be present in the DbProviderFactories table.
            using (DbConnection connection = DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateConnection())
            {
                // The file name is fixed to DLKIT.MDB, the same name the MDB key of DLKIT.INI
                // gives the data source.
                connection.ConnectionString = "Data Source=" + Path.Combine(dir, "DLKIT.MDB");
                connection.Open();
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    // Parameters are named by position, @p0, @p1 and so on. One name may appear
                    // many times in a script, as @p0 does throughout AddJobs.
                    for (int i = 0; i < values.Length; i++)
                    {
                        DbParameter parameter = command.CreateParameter();
                        parameter.ParameterName = "@p" + i;
                        parameter.Value = values[i];
                        command.Parameters.Add(parameter);
                    }
                    // The whole multi-statement text runs in one call. The result is the first
                    // column of the first row, or null when a script only writes. A COUNT(*) comes
                    // back as a long, hence the 1L and 0L in the asserts.
                    return command.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Reads DLKIT.INI from the current directory. With test set to true, an out-of-date schema
        /// is refused with BadProviderVersion. Passing false opens it anyway, which the upgrade
        /// test needs.
        /// </summary>
        internal static DLKitDataSource Open(bool test = true)
        {
            return DLKitDataSource.Create(DLKitDataConfiguration.Read(JobDataManagerType.Unknown), test, FPProVersion.None);
        }

        // A job in production with one item (a profile, a glass, a panel, a fitting, a section, its
        // components file and a document) and its stock, and a job in history.
        private void AddJobs()
        {
            // VALUES lists are positional, so they follow the column order of the schema script.
            // The two COMMESSE rows differ in their last column, and the listing test finds JOB1
            // under Production and OLDJOB under History.
            Sql(_dir, "INSERT INTO COMMESSE VALUES(@p0, 'JOB1', @p0, 'Windows', 'Rossi', 'Milano', 2, 0, 0, '2024-03-01', '2024-03-20', 1);" +
                "INSERT INTO COMMESSE VALUES('100002000000', 'OLDJOB', '100002000000', 'Doors', 'Bianchi', 'Roma', 0, 0, 0, '2023-01-01', '2023-02-01', 2);" +
                "INSERT INTO STRUTTURE VALUES(@p1, @p0, 1, 2, 'W1', 'Window', @p1, 2, 1400, 1200, 1.68, 'JOB1/00000001.bmp', 'note', 1.5, 2, 3, 4, 'RAL9010', 'RAL7016', 'INOX', 'CLEAR', 'WHITE');" +
                "INSERT INTO PROFILI VALUES(@p1, @p2, @p2, 'S70', 'P100', 'FRAME', 'Frame', 'S70/P100.dxf', 1, 1400, 0, 0, 1, 0, 1, 1, 'RAL7016', 'GREY', 'Grey', 'RAL9010', 'WHITE', 'White');" +
                "INSERT INTO VETRI VALUES(@p1, '100001010002', '100001010002', 'S70', 'V4', 'GLASS', 'Glass', 'v.dxf', 1, 1300, 1100, 1.43, 4.8, 4, 0, 3, 'CLEAR', '', '');" +
                "INSERT INTO PANNELLI VALUES(@p1, '100001010003', '100001010003', 'S70', 'PN1', 'PANEL', 'Panel', 'p.dxf', 1, 300, 1100, 0.33, 2.8, 4, 1, 1, 'WHITE', '', '');" +
                "INSERT INTO ACCESSORI VALUES(@p1, 'ACME', 'S70', 'H1', 'HANDLE', 'HANDLES', 'Handle', 1, 0, 0, 0, 'L1', 'INOX', '', '');" +
                "INSERT INTO SEZIONI VALUES(@p1, 0, 'JOB1/W1_H.dxf', 1);" +
                "INSERT INTO CODICI VALUES(@p0, 1, @p0, '');" +
                "INSERT INTO CODICI VALUES(@p1, 2, @p0, @p1);" +
                "INSERT INTO CODICI VALUES(@p2, 4, @p0, @p1);" +
                "INSERT INTO ALLEGATI VALUES(@p1, 0, 'manual.pdf');" +
                "INSERT INTO PROFILICOMMESSE VALUES(@p0, 0, 'S70', 'P100', 'FRAME', 'Frame', 'S70/P100.dxf', 5, 0, 6500, 1, 0, 'RAL7016', 'RAL9010', 'GREY', 'WHITE', 'Grey', 'White');" +
                "INSERT INTO ACCESSORICOMMESSE VALUES(@p0, 0, 'ACME', 'S70', 'H1', 'HANDLE', 'HANDLES', 'Handle', 2.5, 0, 0, 0, 0, 'INOX', '', '');", Job, Item, Piece);
            // The outline file shares its folder and base name with the picture path stored in the
            // STRUTTURE row.
            Directory.CreateDirectory(Path.Combine(_dir, "JOB1"));
            // One Piece component with four points, (0,0), (1200,0), (1200,1400) and (0,1400): a
            // 1200 x 1400 rectangle, which the viewer test expects back as the item bounds.
            File.WriteAllText(Path.Combine(_dir, "JOB1", "00000001.dlkxml"),
                "<dlk:JobItem xmlns:dlk=\"urn:schemas-dorralor-com:xml-dlkdata-V2_0\" code=\"" + Item + "\"><dlk:Components><dlk:Component>" +
                "<dlk:Code>" + Piece + "</dlk:Code><dlk:Type>Piece</dlk:Type><dlk:Points>" +
                "<dlk:Point><dlk:ID>0</dlk:ID><dlk:X>0</dlk:X><dlk:Y>0</dlk:Y></dlk:Point><dlk:Point><dlk:ID>1</dlk:ID><dlk:X>1200</dlk:X><dlk:Y>0</dlk:Y></dlk:Point>" +
                "<dlk:Point><dlk:ID>2</dlk:ID><dlk:X>1200</dlk:X><dlk:Y>1400</dlk:Y></dlk:Point><dlk:Point><dlk:ID>3</dlk:ID><dlk:X>0</dlk:X><dlk:Y>1400</dlk:Y></dlk:Point>" +
                "</dlk:Points></dlk:Component></dlk:Components></dlk:JobItem>");
        }

        // The item with its elements; the design-program database gives the series.
        private IJobProductionItem LoadItem(DLKitDataSource ds)
        {
            // Loading the item asks the design database for the profile series, so the connection
            // is opened first. The finally block closes it even when the load throws.
            FPProDBReader.OpenConnection();
            try
            {
                // The job is found by name; GetItem(Item) returns the item's entry, and its
                // GetItem() loads the full item with its elements.
                return ds.GetJobWithName("JOB1").GetItem(Item).GetItem();
            }
            finally
            {
                FPProDBReader.CloseConnection();
            }
        }

        [Fact]
        public void CreateTakesTheManagerOfDlkitIni()
        {
            using (DLKitDataSource ds = Open())
                Assert.Equal("MSADBDataSource (" + _dir + "\\DLKIT.MDB)", ds.ToString());

            // XML mode reports the xml subfolder from [XMLDATAMANAGER] instead of the database
            // path.
            WriteIni("XML");
            using (DLKitDataSource ds = Open())
                Assert.Equal("XMLDataSource (" + Path.Combine(_dir, "xml") + ")", ds.ToString());

            // A manager name that matches neither section gives UndefinedProvider.
            WriteIni("Default");
            Assert.Equal(JobError.UndefinedProvider, Assert.Throws<JobException>(() => Open()).Error);

            WriteIni("MSADB");
            // With MSADB chosen but no database file present, opening fails with BadConfiguration
            // instead.
            File.Delete(Path.Combine(_dir, "DLKIT.MDB"));
            Assert.Equal(JobError.BadConfiguration, Assert.Throws<JobException>(() => Open()).Error);
        }

        [Fact]
        public void AnOlderDatabaseIsUpgradedAfterABackup()
        {
            // Turns the database into an older one: the newer tables are dropped, the link table
            // is renamed back and the version is set back. One link row is added under the old
            // name so the test can see that the upgrade carries data across.
            Sql("DROP TABLE PFCHASERIE; DROP TABLE REGISTRI; DROP TABLE CONTROLLIQUALITAESEGUITI; DROP TABLE INSIEMICONTROLLIQUALITAESEGUITI;" +
                "DROP TABLE CONTROLLIQUALITAMAPPATI; DROP TABLE CONTROLLIQUALITA;" +
                "ALTER TABLE NONCONFORMITAHAAZIONICORRETTIVE RENAME TO NONCONFORMITAHAAZIONECORRETTIVA; UPDATE INFO SET Versione = '2.5.0.0';" +
                "INSERT INTO NONCONFORMITA VALUES(1, 'SCRATCH', ''); INSERT INTO AZIONICORRETTIVE VALUES(1, 'POLISH', '');" +
                "INSERT INTO NONCONFORMITAHAAZIONECORRETTIVA VALUES(1, 1);");
            // In test mode the old version is refused before any upgrade is tried.
            Assert.Equal(JobError.BadProviderVersion, Assert.Throws<JobException>(() => Open()).Error);

            using (DLKitDataSource ds = Open(false))
            {
                JobEventCompleteArgs complete = null;
                // The completion arguments are captured so the test can check that the upgrade was
                // neither cancelled nor failed.
                ds.EventManager.ProcessComplete += (s, e) => complete = e;
                ds.Upgrade();

                Assert.Equal(new Version(2, 7, 6, 0), ds.GetVersion());
                ds.TestVersion();
                Assert.False(complete.Cancelled);
                Assert.Null(complete.Exception);
            }
            // The link row survived the rename back to the new table name, the recreated table is
            // empty, and the upgrade left exactly one backup file.
            Assert.Equal(1L, Sql("SELECT COUNT(*) FROM NONCONFORMITAHAAZIONICORRETTIVE;"));
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM PFCHASERIE;"));
            Assert.Single(Directory.GetFiles(_dir, "DLKIT.backup.*"));
        }

        [Fact]
        public void JobsAreListedByStatusAndFoundByNameAndCode()
        {
            AddJobs();
            using (DLKitDataSource ds = Open())
            {
                // All returns both jobs, with JOB1 before OLDJOB.
                Assert.Equal(new[] { "JOB1", "OLDJOB" }, ds.GetJobs(JobStatus.All, FPProVersion.None).Select(j => j.Name));
                Assert.Equal(new[] { "JOB1" }, ds.GetJobs(JobStatus.Production, FPProVersion.None).Select(j => j.Name));
                Assert.Equal(new[] { "OLDJOB" }, ds.GetJobs(JobStatus.History, FPProVersion.None).Select(j => j.Name));

                // Lower-case "job1" still finds JOB1, so name lookup ignores case.
                IJobProduction job = ds.GetJobWithName("job1");
                Assert.Equal(Job, job.Code);
                Assert.Equal("Rossi", job.Customer);
                Assert.Equal(new DateTime(2024, 3, 20), job.EndProductionDate);
                // Lookup by name covers production jobs only: the history job is not found this
                // way, yet GetJobWithCode finds it.
                Assert.Null(ds.GetJobWithName("OLDJOB"));
                Assert.True(ds.ExistsJobWithName("JOB1"));
                Assert.Equal("OLDJOB", ds.GetJobWithCode("100002000000").Name);
                Assert.Null(ds.GetJobWithCode("999999000000"));

                // A piece code is enough to find its job and its type through the CODICI rows; a
                // code with no row gives JobType.Unknown.
                Assert.Equal("JOB1", ds.GetJobByCode(Piece).Name);
                Assert.Equal(JobType.Piece, ds.GetJobType(Piece));
                Assert.Equal(JobType.Unknown, ds.GetJobType("999999999999"));
            }
        }

        [Fact]
        public void AJobIsBrowsedToItsElements()
        {
            AddJobs();
            using (DLKitDataSource ds = Open())
            {
                IJobProduction job = ds.GetJobWithName("JOB1");
                // CODE39 wraps the code in asterisks as start and stop characters.
                Assert.Equal("*" + Job + "*", job.GetBarCode(JobBarCodeType.CODE39));
                IJobProductionItem item = LoadItem(ds);

                Assert.Equal("W1", item.Label);
                Assert.Equal(JobItemType.CasementOpening, item.Type);
                Assert.Equal(1.68, item.Area);
                Assert.Equal(new[] { "manual.pdf" }, item.ItemDocs);
                // EAN13: the check digit of 100001010000 is 3, written as 's'.
                Assert.Equal('s', item.GetBarCode(JobBarCodeType.EAN13)[13]);

                Assert.Equal("P100", item.GetProfiles().Single().Type);
                Assert.Equal("S70", item.GetProfilesSeries());
                Assert.Equal("V4", item.GetGlasses().Single().Type);
                Assert.Equal("PN1", item.GetPanelsTypes());
                // Fittings are filtered by the 'L1' value stored in the ACCESSORI row, so 'L2'
                // yields an empty result.
                Assert.Equal("H1", item.GetFittings("L1").Single().Type);
                Assert.Empty(item.GetFittings("L2"));
                Assert.Equal("JOB1/W1_H.dxf", item.GetSections(JobOrientationType.Horizontal).Single().DXF);
                IJobItemElement element;
                // The first element comes from the outline file, so it is the piece and not a
                // database row.
                Assert.True(item.FindFirstElement(out element));
                Assert.Equal(Piece, element.Code);
                Assert.True(item.GetComponents().Single().ContainsCode(element));

                // A register added to the item shows up at once in Registers.
                item.AddRegister("cut");
                Assert.Equal(new[] { "cut" }, item.Registers);
            }
        }

        [Fact]
        public void AnItemIsShownInTheViewer()
        {
            AddJobs();
            using (DLKitDataSource ds = Open())
            using (var form = new Form { Width = 400, Height = 400 })
            using (var viewer = new JobItemViewer { Dock = DockStyle.Fill })
            {
                // The form is shown so the viewer has a handle and a size before data is set.
                // GetBounds then gives the outline extents of 1200 x 1400.
                IJobProductionItem item = LoadItem(ds);
                form.Controls.Add(viewer);
                form.Show();
                viewer.SetDataSource(item, true);
                Assert.Equal(new SizeF(1200, 1400), viewer.GetBounds().Size);

                viewer.Center(1d, true);
                IJobItemElement element;
                item.FindFirstElement(out element);
                viewer.Select(element, true);
                // Pumps pending window messages so the selection is handled before Elements is
                // read.
                Application.DoEvents();
                Assert.Equal(Piece, viewer.Elements.Single().Code);
            }
        }

        /// <summary>
        /// Exposes the protected OnMouseClick so a test can click at a point without a real mouse.
        /// </summary>
        private class ClickViewer : JobItemViewer
        {
            public void Click(int x, int y)
            {
                // A left button, one click, no wheel delta.
                OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
        }

        [Fact]
        public void AClickAfterATwoPointOutlineSelectsThePieceUnderIt()
        {
            AddJobs();
            string file = Path.Combine(_dir, "JOB1", "00000001.dlkxml");
            // A Glass component with only two points, which encloses no area, is put before the
            // Piece. The click at (600, 700), inside the 1200 x 1400 rectangle, must still select
            // the piece.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<dlk:Components>", "<dlk:Components><dlk:Component>" +
                "<dlk:Code>100001010002</dlk:Code><dlk:Type>Glass</dlk:Type><dlk:Points><dlk:Point><dlk:ID>0</dlk:ID><dlk:X>0</dlk:X><dlk:Y>0</dlk:Y></dlk:Point>" +
                "<dlk:Point><dlk:ID>1</dlk:ID><dlk:X>1200</dlk:X><dlk:Y>0</dlk:Y></dlk:Point></dlk:Points></dlk:Component>"));
            using (DLKitDataSource ds = Open())
            using (var viewer = new ClickViewer())
            {
                viewer.SetDataSource(LoadItem(ds), false);
                viewer.Click(600, 700);
                Assert.Equal(Piece, viewer.Elements.Single().Code);
            }
        }

        [Fact]
        public void TheXmlStoreListsItsJobs()
        {
            // One job in the XML store with Items set to 0; the store lists it under Production
            // and nothing under History.
            File.WriteAllText(Path.Combine(_dir, "xml", "XJOB.xml"),
                "<?xml version=\"1.0\"?><dlk:DLKData xmlns:dlk=\"urn:schemas-dorralor-com:xml-dlkdata-V2_0\"><dlk:Job>" +
                "<dlk:Code>100003000000</dlk:Code><dlk:Name>XJOB</dlk:Name><dlk:FullCode>100003000000</dlk:FullCode><dlk:Description>Gates</dlk:Description>" +
                "<dlk:Customer>Verdi</dlk:Customer><dlk:Site /><dlk:OrderDate>2024-05-02T00:00:00</dlk:OrderDate>" +
                "<dlk:ProductionDate>2024-05-30T00:00:00</dlk:ProductionDate><dlk:Items>0</dlk:Items></dlk:Job></dlk:DLKData>");
            WriteIni("XML");
            using (DLKitDataSource ds = Open())
            {
                IJob job = ds.GetJobs(JobStatus.Production, FPProVersion.None).Single();
                Assert.Equal("XJOB", job.Name);
                Assert.Equal("Verdi", job.Customer);
                Assert.Equal(new DateTime(2024, 5, 30), job.EndProductionDate);
                Assert.Empty(ds.GetJobs(JobStatus.History, FPProVersion.None));
                Assert.Null(ds.GetJobWithName("NONE"));
            }
        }

        [Fact]
        public void StockIsUnloadedAndLoadedForAJob()
        {
            AddJobs();
            using (DLKitDataSource ds = Open())
            {
                IJobProduction job = ds.GetJobWithName("JOB1");
                JobStockProductionProfileCollection bars = job.GetProfiles();
                JobStockProductionFittingCollection fittings = job.GetFittings();

                // QuantityToMove is set on the collection entry, and UnloadProfiles returns the
                // entries it moved.
                bars[0].QuantityToMove = 6;   // more than the 5 bars: refused
                Assert.Equal(0, job.UnloadProfiles(bars).Count);
                bars[0].QuantityToMove = 3;
                // After three of the five bars are unloaded, QuantityAvailable is 5 - 3 = 2.
                Assert.Equal(1, job.UnloadProfiles(bars).Count);
                fittings[0].QuantityToMove = 2.5;
                // All 2.5 fittings are unloaded, and QuantityToMove is reset to 0 afterwards.
                job.UnloadFittings(fittings);

                Assert.Equal(2, bars[0].QuantityAvailable);
                Assert.Equal(0d, fittings[0].QuantityToMove);
                // Both collections now have something unloaded, which gives the two unloaded
                // counts; one of them is counted as completed.
                Assert.Equal(2, job.StockQuantityUnloaded);
                Assert.Equal(1, job.StockQuantityCompleted);

                bars[0].QuantityToMove = 3;
                // The same three bars are loaded back, which brings the unloaded bar count to 0.
                job.LoadProfiles(bars);
                // The job is read again so the asserts check what was stored, not the objects in
                // memory.
                IJobProduction stored = ds.GetJobWithName("JOB1");
                Assert.Equal(0, stored.GetProfiles()[0].QuantityUnloaded);
                Assert.Equal(2.5, stored.GetFittings()[0].QuantityUnloaded);
                // Only the fittings are still unloaded, so the count drops to 1.
                Assert.Equal(1, stored.StockQuantityUnloaded);
            }
        }
    }
}
