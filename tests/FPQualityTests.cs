/*
 * Drives the FPQuality WinForms program in-process against a throwaway setup: each test instance
 * writes DLKIT.INI, FP_PRO.INI and FPPDBCONN.INI into its own temp folder, creates the DLKit
 * schema there and switches the current directory to that folder. OpenMainForm then sets the
 * program's static flags by reflection and shows MainForm. Tests find menu and navigator items by
 * name with Item and click them inside Answering, whose timer records every modal box into
 * _messages and answers it. Most tests assert either no messages or an exact list of them. Dispose
 * undoes the setup in order: form, static event hub, design-database rows, working directory, temp
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorraLor.Core.FPPro;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Controls.Check;
using DorraLor.FPQuality.DataSources;
using DorraLor.FPQuality.Enumerations;
using DorraLor.FPQuality.Forms;
using Xunit;
using static Tests.TestSetup;
using FPProVersion = DorraLor.Core.Device.AladdinHardLock.FPProVersion;

namespace Tests
{
    /// <summary>
    /// FPQuality under Xvfb: the start stops at the hardware key; behind it, MainForm is created as
    /// Main would create it, on a DLKit database (SQLite) and DLKIT.INI made in a temp folder; the
    /// design-program jobs come from the job folder and the MariaDB of 005's start-mariadb.sh.
    /// </summary>
    public class FPQualityTests : IDisposable
    {
        /// <summary>
        /// The program's assembly, used to reach its internal types, private static fields and
        /// entry point by reflection.
        /// </summary>
        private static readonly Assembly Fpq = typeof(MainForm).Assembly;
        /// <summary>
        /// Unique per test instance; xUnit builds a new instance for each test, so no two tests
        /// share INI files or database. Dispose deletes the whole folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "fpq" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// "F" plus six hex digits, giving a seven-character name. It is used as the job name, the
        /// customer name and the job folder name in the design program's data; Dispose deletes the
        /// design rows keyed by it.
        /// </summary>
        private readonly string _job = "F" + Guid.NewGuid().ToString("N").Substring(0, 6);
        /// <summary>
        /// Set only by the test that inserts design-database rows, so Dispose deletes those rows
        /// only when they can exist.
        /// </summary>
        private bool _designRows;
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the directory from
        /// before the switch to _dir.
        /// </summary>
        private readonly string _oldDir = Environment.CurrentDirectory;
        /// <summary>
        /// One entry per modal box seen by Answering: "title: text" for a message box, or "form
        /// type: name, status, nonconformity" for a check's property form.
        /// </summary>
        private readonly List<string> _messages = new List<string>();
        /// <summary>
        /// Set by OpenMainForm; stays null in tests that never open the main form, which Dispose
        /// checks.
        /// </summary>
        private MainForm _form;

        public FPQualityTests()
        {
            // Creating the quality subfolder also creates _dir itself, so the INI files below can
            // be written.
            Directory.CreateDirectory(Path.Combine(_dir, "quality"));
            // The MSADB connection's [PATH] and [MDB] tokens name DLKIT.MDB inside _dir. Quality
            // is enabled, and STARTPATH points at the drv folder where the driver test places its
            // DLKDRV.exe script.
            File.WriteAllText(Path.Combine(_dir, "DLKIT.INI"),
                "[DLKITDATASOURCE]\nDATAMANAGER=MSADB\nQUALITY=" + Path.Combine(_dir, "quality") + "\n" +
                "IMAGE=" + _dir + "/img\nSECTION=" + _dir + "/sect\nDOCUMENT=" + _dir + "/docs\nDXF=" + _dir + "\n" +
                "[MSADBDATAMANAGER]\nCONNECTION=Data Source=[PATH]/[MDB]\nPATH=" + _dir + "\nMDB=DLKIT.MDB\n" +
                "[DLKITDRIVER]\nQUALITYENABLED=TRUE\nIMPORTLEVEL=FULL\nSTARTPATH=" + Path.Combine(_dir, "drv") + "\n");
            // JOB_PATH is the folder under which the driver test writes its job's .JOB and .GLS
            // files.
            File.WriteAllText(Path.Combine(_dir, "FP_PRO.INI"), "[SYSTEM]\nCONN_STR_FP_PRO=1\nSTART_PATH=" + _dir + "\nJOB_PATH=" + _dir + "/jobs/\n");
            // The design program's database is reached through the Odbc connection string imported
            // from TestSetup.
            File.WriteAllText(Path.Combine(_dir, "FPPDBCONN.INI"), "[FPPROMYSQL]\nCONNECTION_STRING=" + Odbc + "\n");
            // The schema must exist before any test inserts rows or opens a data source.
            Sql(DLKDataTests.Schema);
            // Switched last, after every file is written; Dispose restores it before deleting the
            // folder.
            Environment.CurrentDirectory = _dir;
        }

        private void Sql(string sql, params object[] values)
        {
            DLKDataTests.Sql(_dir, sql, values);
        }

        public void Dispose()
        {
            // The window goes first, so its screens are gone before the hub's handlers are
            // cleared.
            if (_form != null)
                _form.Dispose();
            // The program has one window; its screens meet on a static event hub, which each test's
            // window leaves again.
            object hub = Fpq.GetType("DorraLor.FPQuality.Events.EventsProxy").GetField("_manager", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            // Every instance delegate field of the private static hub is set to null, detaching
            // all handlers. The next test's window therefore never raises events into screens of a
            // disposed form.
            foreach (FieldInfo handlers in hub.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
                handlers.SetValue(hub, null);
            // Removes both the customer row and the job-status row inserted with this job name.
            if (_designRows)
                Design(_job, "DELETE FROM clienti WHERE RagSoc = ?", "DELETE FROM statocommesse WHERE NomeCommessa = ?");
            // Restored before the delete, so the process never keeps a removed folder as its
            // working directory.
            Environment.CurrentDirectory = _oldDir;
            // Recursive: removes the INI files, the database and any job or driver folders a test
            // made.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Runs the action; each message box it shows meanwhile is recorded and answered with the
        /// button of the given text (a box without it is closed).
        /// </summary>
        private void Answering(string button, Action action)
        {
            // A Windows Forms timer ticks on the UI thread. Its ticks are still delivered while a
            // modal box runs its own message loop inside the action, so boxes get answered without
            // another thread. At 100 ms, a box is handled within about one interval of appearing.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Snapshotted with ToArray because closing a box changes Application.OpenForms
                // during the loop.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    // A check's property form: its type, the check's name, status and nonconformity.
                    if (box.GetType().Name != "MessageBoxForm")
                    {
                        // Any modal form other than a message box is expected to carry all three
                        // text boxes. Find uses Single, so a form lacking one makes the tick
                        // throw.
                        _messages.Add(box.GetType().Name + ": " + string.Join(", ", new[] { "tbxName", "tbxStatus", "tbxNonconformity" }.Select(n => Find<TextBox>(box, n).Text)));
                        box.Close();
                        // The property form is only closed, never answered, so the next form in
                        // the snapshot is handled.
                        continue;
                    }
                    // The message text is read from the box's private field, since the box itself
                    // exposes only its title.
                    _messages.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                    // Matches the button caption exactly; when no button has that caption, closing
                    // the box lets the action continue instead of hanging.
                    Button answer = box.Controls.OfType<Button>().FirstOrDefault(b => b.Text == button);
                    if (answer != null) answer.PerformClick(); else box.Close();
                }
            };
            timer.Start();
            // The timer is disposed even when the action throws, so no later box is answered by a
            // stale timer.
            try { action(); }
            finally { timer.Dispose(); }
        }

        /// <summary>
        /// Main's setup behind the key: the translations and the full-management flag.
        /// </summary>
        private TabStrip OpenMainForm(bool fullManagement)
        {
            // Loads the program's translations, which the menus and messages shown in the tests
            // read.
            Fpq.GetType("DorraLor.FPQuality.Translator").GetMethod("Load").Invoke(null, null);
            // This static flag decides whether the full-management entries appear;
            // MenuOpensEachScreenOnce checks that the nonconformity entry is hidden when it is
            // false.
            Fpq.GetType("DorraLor.FPQuality.Program").GetField("_useFullQualityManagement", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, fullManagement);
            // Created with the Uno version, the same one the tests' data sources use.
            _form = new MainForm(FPProVersion.Uno);
            _form.Show();
            // Lets the shown window handle its pending messages before the test starts clicking.
            Application.DoEvents();
            // The main form holds exactly one tab strip, which every screen opens into; Single
            // fails otherwise.
            return _form.Controls.OfType<TabStrip>().Single();
        }

        /// <summary>
        /// Walks every ToolStrip under root, taking each top-level item and one level of drop-down
        /// items. Items nested deeper are not searched, and the first item with a matching name
        /// wins.
        /// </summary>
        private ToolStripItem Item(Control root, string name)
        {
            foreach (ToolStrip strip in All(root).OfType<ToolStrip>())
                foreach (ToolStripItem item in strip.Items.Cast<ToolStripItem>().Concat(strip.Items.OfType<ToolStripDropDownItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>())))
                    if (item.Name == name)
                        return item;
            // Reaching here means no item had that name; the exception message carries the name.
            throw new KeyNotFoundException(name);
        }

        /// <summary>
        /// Pre-order: the root first, then each child's subtree in order, so a root with one child
        /// with one grandchild yields three controls.
        /// </summary>
        private static IEnumerable<Control> All(Control root)
        {
            return new[] { root }.Concat(root.Controls.Cast<Control>().SelectMany(All));
        }

        private static T Find<T>(Control root, string name) where T : Control
        {
            // Searches all descendants; Single throws when the name is missing or repeated.
            return (T)root.Controls.Find(name, true).Single();
        }

        private static Control Selected(TabStrip tabs)
        {
            // The screen shown by the selected tab, which is where new editors and lists appear
            // after a click.
            return ((TabStripItem)tabs.SelectedItem).DisplayControl;
        }

        private static string[] Cells(DataGridView grid, int column)
        {
            // Formatted values, so numbers and states are compared as the grid displays them.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].FormattedValue)).ToArray();
        }

        private static string[] Names(DataGridView grid)
        {
            // Finds the column bound to the Name property by its data binding, not by position; it
            // throws unless exactly one column matches.
            return Cells(grid, grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "Name").Index);
        }

        [Fact]
        public void StartShowsTheHardwareKeyErrorAndEnds()
        {
            // No key is present under the test host, so the start stops at the hardware-key check;
            // its error box gets OK.
            Answering("OK", () => Fpq.EntryPoint.Invoke(null, null));

            Assert.Equal(new[] { "FPQuality - Error: No valid hardware key was found." }, _messages);
            // After the key error no MainForm is left open.
            Assert.Empty(Application.OpenForms.OfType<MainForm>());
        }

        [Fact]
        public void MenuOpensEachScreenOnce()
        {
            TabStrip tabs = OpenMainForm(false);
            // Account is clicked both first and last, so the final click must reuse its tab rather
            // than open a thirteenth.
            foreach (string entry in new[] { "tsmiAccount", "tsmiPlan", "tsmiPhase", "tsmiCheck", "tsmiFeature", "tsmiReference",
                "tsmiAcceptance", "tsmiSampling", "tsmiUtensil", "tsmiJobAll", "tsmiJobProduction", "tsmiJobHistory", "tsmiAccount" })
                Answering("OK", () => Item(_form, entry).PerformClick());

            // The failure message lists every recorded box, so an unexpected error shows its text.
            Assert.True(_messages.Count == 0, string.Join("\n", _messages));
            // Twelve tabs for thirteen clicks, in click order: each screen opens once.
            Assert.Equal(new[] { TabStripItemType.ViewAccount, TabStripItemType.ViewPlan, TabStripItemType.ViewPhase, TabStripItemType.ViewCheck,
                TabStripItemType.ViewFeature, TabStripItemType.ViewReference, TabStripItemType.ViewAcceptance, TabStripItemType.ViewSampling,
                TabStripItemType.ViewUtensil, TabStripItemType.ViewJobAll, TabStripItemType.ViewJobProduction, TabStripItemType.ViewJobHistory },
                tabs.Items.Cast<TabStripItem>().Select(t => t.Type).ToArray());
            // The repeated Account click brings its existing tab back to the front.
            Assert.Equal(TabStripItemType.ViewAccount, ((TabStripItem)tabs.SelectedItem).Type);
            // Nonconformities and solutions need full quality management.
            Assert.False(Item(_form, "tsmiNonconformity").Available);
        }

        [Theory]
        [InlineData("tsmiAccount", "tbName", "Operator 1")]
        [InlineData("tsmiFeature", "tbDescription", "Flatness")]
        [InlineData("tsmiReference", "tbName", "Drawing A")]
        [InlineData("tsmiAcceptance", "tbDescription", "Within 1 mm")]
        [InlineData("tsmiSampling", "tbDescription", "Every piece")]
        [InlineData("tsmiUtensil", "tbName", "Caliper")]
        [InlineData("tsmiPhase", "tbName", "Cutting")]
        [InlineData("tsmiPlan", "tbName", "Plan A")]
        [InlineData("tsmiNonconformity", "tbName", "Scratch")]
        [InlineData("tsmiNonconformitySolution", "tbName", "Polish")]
        public void MasterDataIsAddedSeenAndDeleted(string entry, string field, string value)
        {
            // Full management is on, so the nonconformity and solution entries of the last two
            // cases exist.
            TabStrip tabs = OpenMainForm(true);
            Item(_form, entry).PerformClick();
            Control view = Selected(tabs);
            // Each master-data screen holds exactly one grid.
            DataGridView grid = All(view).OfType<DataGridView>().Single();

            // Adding opens the editor as the new selected tab, in place of the list.
            Item(view, "bindingNavigatorAddNewItem").PerformClick();
            Control editor = Selected(tabs);
            Button accept = Find<Button>(editor, "bAccept");
            // The editor refuses an empty required field: Accept stays off.
            Assert.False(accept.Enabled);
            // Setting Text raises the change that re-enables Accept.
            Find<TextBox>(editor, field).Text = value;
            Assert.True(accept.Enabled);
            // A sampling's frequency is the fraction the plan report prints as a percentage: 100 is taken as 1.
            foreach (NumericUpDown frequency in editor.Controls.Find("nudFrequency", true).OfType<NumericUpDown>())
                frequency.Text = "100";
            // Each type is listed once (a phase's types, a plan's item types).
            foreach (ComboBox typology in editor.Controls.Find("cbTypology", true).OfType<ComboBox>())
                Assert.Equal(typology.Items.Count, typology.Items.Cast<object>().Select(typology.GetItemText).Distinct().Count());
            // A plan also needs the item type it applies to.
            foreach (ComboBox typology in editor.Controls.Find("cbTypology", true).OfType<ComboBox>().Where(c => c.SelectedIndex < 0))
                typology.SelectedIndex = 0;
            // Any message box raised by saving is recorded, so the next assertion shows it.
            Answering("OK", () => accept.PerformClick());

            Assert.True(_messages.Count == 0, string.Join("\n", _messages));
            // After saving, the list tab is selected again.
            Assert.Same(view, Selected(tabs));
            // Column 0 shows the field just typed; -1 would mean the row was not saved.
            int row = Array.IndexOf(Cells(grid, 0), value);
            Assert.True(row >= 0);
            // Column 1 of the sampling grid shows the stored frequency, which must read 1.
            if (entry == "tsmiSampling") Assert.Equal("1", Cells(grid, 1)[row]);

            // Delete acts on the current row, so the new row is made current first.
            grid.CurrentCell = grid.Rows[row].Cells[0];
            // The confirmation is answered Yes; it is the only box expected.
            Answering("Yes", () => Item(view, "bindingNavigatorDeleteItem").PerformClick());
            Assert.Single(_messages);
            Assert.DoesNotContain(value, Cells(grid, 0));
        }

        [Fact]
        public void JobsAreListedByStatus()
        {
            // The last value is the status the lists filter on: 1 shows in production, 2 in
            // history, as the assertions below bear out.
            Sql("INSERT INTO COMMESSE VALUES('C1', 'Doors', 'C1', 'Front doors', 'Smith', 'Site A', 0, 0, 0, '2024-01-02', '2024-01-09', 1);" +
                "INSERT INTO COMMESSE VALUES('C2', 'Windows', 'C2', 'Back windows', 'Jones', 'Site B', 0, 0, 0, '2024-02-01', '2024-02-08', 2);");
            TabStrip tabs = OpenMainForm(false);
            // Opens the screen through its menu entry and reads the Name column of its single
            // grid.
            string[] Listed(string entry)
            {
                Answering("OK", () => Item(_form, entry).PerformClick());
                return Names(All(Selected(tabs)).OfType<DataGridView>().Single());
            }

            Assert.Equal(new[] { "Doors", "Windows" }, Listed("tsmiJobAll"));
            Assert.Equal(new[] { "Doors" }, Listed("tsmiJobProduction"));
            Assert.Equal(new[] { "Windows" }, Listed("tsmiJobHistory"));
            Assert.True(_messages.Count == 0, string.Join("\n", _messages));
        }

        // The design program's job (a .JOB item and a glass giving its code, its order row). The
        // screens start DLKDRV.exe of STARTPATH, here a script noting its folder and arguments (the
        // driver's own jobs are tried in ImportTests).
        [Fact]
        public void JobScreensStartTheDriverAndReloadTheirLists()
        {
            // Set before inserting, so Dispose still deletes the design rows if a later step
            // fails.
            _designRows = true;
            // A customer row with the job name, then the job-status row linked to it through
            // LAST_INSERT_ID.
            Design(_job, "INSERT INTO clienti (RagSoc) VALUES (?)", "INSERT INTO statocommesse (NomeCommessa, NomeCommOrdine, Descrizione, IDCliente, Ordine) VALUES (?, ?, 'x', LAST_INSERT_ID(), 1)");
            string folder = Path.Combine(_dir, "jobs", _job);
            Directory.CreateDirectory(folder);
            // Item 1 of the job: one door, 900 by 2100.
            Records(Path.Combine(folder, _job + ".JOB"), new FPProJobItemData { jobName = _job, jobDescription = "Doors", item = 1, label = "D1", description = "Door", quantity = 1, length = 900, height = 2100 });
            // The glass line of item 1, with its code and bar code.
            Records(Path.Combine(folder, _job + ".GLS"), new FPProGlsItemData { jobName = _job, item = 1, code = "V4", quantity = 1, barCode = "100300010002" });
            string driver = Path.Combine(_dir, "drv");
            Directory.CreateDirectory(driver);
            // The "driver" is a shell script that appends its working directory and arguments to a
            // calls file in that directory. The expected lines at the end thus show both where it
            // ran and with what.
            File.WriteAllText(Path.Combine(driver, "DLKDRV.exe"), "#!/bin/sh\necho \"$(pwd) $*\" >> calls\n");
            // Waiting for chmod ensures the script is executable before any screen tries to start
            // it.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(driver, "DLKDRV.exe")).WaitForExit();
            TabStrip tabs = OpenMainForm(false);
            Answering("OK", () => Item(_form, "tsmiImportJob").PerformClick());
            Control import = Selected(tabs);
            DataGridView grid = All(import).OfType<DataGridView>().Single();
            // The job list can hold other jobs of the shared design database, so the row is found
            // by name.
            grid.CurrentCell = grid.Rows[Array.IndexOf(Names(grid), _job)].Cells[0];
            // Importing starts the driver with -a and the job name.
            Answering("OK", () => Item(import, "bindingNavigatorAddNewItem").PerformClick());

            // The script imports nothing, so the rows the driver would produce are inserted here;
            // C0 gives the production list a second job.
            Sql("INSERT INTO COMMESSE VALUES('C1', 'Doors', 'C1', 'Front doors', 'Smith', 'Site A', 0, 0, 0, '2024-01-02', '2024-01-09', 1);" +
                "INSERT INTO COMMESSE VALUES('C0', 'Annex', 'C0', 'Annex', 'Smith', 'Site A', 0, 0, 0, '2024-01-02', '2024-01-09', 1);");
            Item(_form, "tsmiJobProduction").PerformClick();
            grid = All(Selected(tabs)).OfType<DataGridView>().Single();
            // Listed in name order: Annex before Doors.
            Assert.Equal(new[] { "Annex", "Doors" }, Names(grid));
            // Row 1 is Doors, the job exported next.
            grid.CurrentCell = grid.Rows[1].Cells[0];
            // Every job list reloads after the driver has run: the job moved meanwhile, the last row, leaves this one.
            Sql("UPDATE COMMESSE SET Stato = 2 WHERE Codice = 'C1'");
            // Export is confirmed with Yes and runs the driver with -d and the job's name.
            Answering("Yes", () => Item(Selected(tabs), "bindingNavigatorExportItem").PerformClick());
            // The same grid object now lacks Doors, so the list was reloaded in place.
            Assert.Equal(new[] { "Annex" }, Names(grid));
            Item(_form, "tsmiJobHistory").PerformClick();
            grid = All(Selected(tabs)).OfType<DataGridView>().Single();
            Assert.Equal(new[] { "Doors" }, Names(grid));
            grid.CurrentCell = grid.Rows[0].Cells[0];
            // Emptied before the delete, so the list's reload after the driver run finds nothing.
            Sql("DELETE FROM COMMESSE");
            // Delete is confirmed with Yes and runs the driver with -DF and the job's code.
            Answering("Yes", () => Item(Selected(tabs), "bindingNavigatorDeleteItem").PerformClick());
            Assert.Empty(Names(grid));
            // Only the texts after "title: " are compared: the export and erase confirmations, in
            // order.
            Assert.Equal(new[] { "Export the selected job and remove it from production?", "Erase the selected job and its quality history?" },
                _messages.Select(m => m.Substring(m.IndexOf(": ") + 2)));
            // Three driver calls, in click order, each run from the driver folder.
            Assert.Equal(new[] { driver + " -a " + _job, driver + " -d Doors", driver + " -DF C1" }, File.ReadAllLines(Path.Combine(driver, "calls")));
        }

        [Fact]
        public void CheckIsAddedListedUnderItsPhaseAndDeleted()
        {
            // One record of each master-data kind, so every combo box of the check editor has an
            // entry at index 0. The data source is disposed before the window opens.
            using (DLKitDataSource ds = DLKitDataSource.Create(DLKitDataConfiguration.Read(JobDataManagerType.Unknown), FPProVersion.Uno))
            {
                IJobQualityProductionPhase phase = ds.CreateJobQualityPhase(); phase.Name = "Assembly"; phase.Save();
                IJobQualityProductionFeature feature = ds.CreateJobQualityFeature(); feature.Description = "Squareness"; feature.Save();
                IJobQualityProductionDocument document = ds.CreateJobQualityDocument(); document.Name = "Spec"; document.Save();
                IJobQualityProductionAcceptance acceptance = ds.CreateJobQualityAcceptance(); acceptance.Description = "1 mm"; acceptance.Save();
                IJobQualityProductionSampling sampling = ds.CreateJobQualitySampling(); sampling.Description = "All"; sampling.Save();
                IJobQualityProductionUtensil utensil = ds.CreateJobQualityUtensil(); utensil.Name = "Square"; utensil.Save();
            }
            TabStrip tabs = OpenMainForm(true);
            Item(_form, "tsmiCheck").PerformClick();
            Control view = Selected(tabs);
            Item(view, "bindingNavigatorAddNewItem").PerformClick();
            Control editor = Selected(tabs);
            // With full management the editor is taller than the window: its tab scrolls to Accept.
            Button accept = Find<Button>(editor, "bAccept");
            // The editor sits in a scrollable tab page; scrolling to the bottom of its display
            // area brings Accept into view.
            ScrollableControl tab = (ScrollableControl)editor.Parent;
            tab.AutoScrollPosition = new System.Drawing.Point(0, tab.DisplayRectangle.Height);
            // Accept's bounds, mapped from screen to form coordinates, must lie inside the form's
            // client area.
            Assert.True(_form.ClientRectangle.Contains(_form.RectangleToClient(accept.RectangleToScreen(accept.ClientRectangle))));
            Find<TextBox>(editor, "tbName").Text = "Diagonals";
            // Accept stays off until the last combo box is set; the first pass also covers the
            // name already being filled in.
            foreach (ComboBox combo in All(editor).OfType<ComboBox>())
            {
                // Accept needs every choice made.
                Assert.False(Find<Button>(editor, "bAccept").Enabled);
                combo.SelectedIndex = 0;
            }
            Answering("OK", () => Find<Button>(editor, "bAccept").PerformClick());
            Assert.True(_messages.Count == 0, string.Join("\n", _messages));
            // Column 0 of the check list shows the saved check's name.
            Assert.Equal(new[] { "Diagonals" }, Cells(All(view).OfType<DataGridView>().Single(), 0));

            Item(_form, "tsmiPhase").PerformClick();
            DataGridView phases = All(Selected(tabs)).OfType<DataGridView>().Single();
            // The only phase, Assembly, is made current so its checks open.
            phases.CurrentCell = phases.Rows[0].Cells[0];
            Item(Selected(tabs), "bindingNavigatorViewChecksItem").PerformClick();
            Assert.Equal(TabStripItemType.ViewCheckByPhase, ((TabStripItem)tabs.SelectedItem).Type);
            // The tab title names the phase the checks belong to.
            Assert.Equal("Checks of Assembly", tabs.SelectedItem.Title);
            DataGridView checks = All(Selected(tabs)).OfType<DataGridView>().Single();
            Assert.Equal(new[] { "Diagonals" }, Cells(checks, 0));

            checks.CurrentCell = checks.Rows[0].Cells[0];
            Answering("Yes", () => Item(Selected(tabs), "bindingNavigatorDeleteItem").PerformClick());
            Assert.Equal(new[] { "FPQuality: Delete the selected check?" }, _messages);
            Assert.Empty(Cells(checks, 0));
            // A fresh data source confirms the check is gone from the database, not just from the
            // grid.
            using (DLKitDataSource ds = DLKitDataSource.Create(DLKitDataConfiguration.Read(JobDataManagerType.Unknown), FPProVersion.Uno))
                Assert.Empty(ds.GetJobQualityCheck());

            // A closed tab no longer follows the phase: renaming it afterwards goes through.
            tabs.RemoveTab(tabs.SelectedItem);
            // Closing the checks tab leaves the phase list selected, so its edit item opens the
            // phase editor.
            Item(Selected(tabs), "bindingNavigatorEditItem").PerformClick();
            Find<TextBox>(Selected(tabs), "tbName").Text = "Final assembly";
            Answering("OK", () => Find<Button>(Selected(tabs), "bAccept").PerformClick());
            // Renaming raised no new box; the list still holds only the earlier delete
            // confirmation.
            Assert.Equal(new[] { "FPQuality: Delete the selected check?" }, _messages);
            // The phase grid kept from before shows the new name.
            Assert.Equal(new[] { "Final assembly" }, Cells(phases, 0));
        }

        // A production job with one item, mapped on the default plan (item checks FRAME and GLASS of
        // ASSEMBLY, job check PACKED of DELIVERY); the item's set records FRAME compliant and GLASS
        // not compliant, the job's set PACKED compliant.
        private void MappedJob()
        {
            // One production job named after _job (status 1) and one item of it, W1, whose code is
            // the one looked up below.
            Sql("INSERT INTO COMMESSE VALUES('100001000000', @p0, '100001000000', 'Front doors', 'Smith', 'Site A', 0, 0, 0, '2024-01-02', '2024-01-09', 1);" +
                "INSERT INTO STRUTTURE VALUES('100001010000', '100001000000', 1, 2, 'W1', 'Window', '100001010000', 2, 1400, 1200, 1.68, '', '', 0, 0, 0, 0, '', '', '', '', '');", _job);
            using (DLKitDataSource ds = DLKitDataSource.Create(DLKitDataConfiguration.Read(JobDataManagerType.Unknown), FPProVersion.Uno))
            {
                // The item phase at position 1, the job phase at position 2; checks are assigned
                // to them by name below.
                IJobQualityProductionPhase assembly = ds.CreateJobQualityPhase(); assembly.Name = "ASSEMBLY"; assembly.Type = JobQualityPhaseType.JobItem; assembly.Position = 1; assembly.Save();
                IJobQualityProductionPhase delivery = ds.CreateJobQualityPhase(); delivery.Name = "DELIVERY"; delivery.Type = JobQualityPhaseType.Job; delivery.Position = 2; delivery.Save();
                IJobQualityProductionFeature feature = ds.CreateJobQualityFeature(); feature.Description = "Squareness"; feature.Save();
                IJobQualityProductionDocument document = ds.CreateJobQualityDocument(); document.Name = "Spec"; document.Save();
                IJobQualityProductionAcceptance acceptance = ds.CreateJobQualityAcceptance(); acceptance.Description = "1 mm"; acceptance.Save();
                // A frequency of 1 is what the reports print as 100.00%.
                IJobQualityProductionSampling sampling = ds.CreateJobQualitySampling(); sampling.Description = "All"; sampling.Frequency = 1; sampling.Save();
                IJobQualityProductionUtensil utensil = ds.CreateJobQualityUtensil(); utensil.Name = "Square"; utensil.Save();
                IJobQualityProductionPlan plan = ds.CreateJobQualityPlan();
                plan.Name = "DEFAULT";
                plan.Option = JobQualityPlanOption.Default;
                // FRAME and GLASS go to ASSEMBLY and PACKED to DELIVERY; every check shares the
                // same master records.
                plan.AddCheck(new[] { "FRAME", "GLASS", "PACKED" }.Select(name =>
                {
                    IJobQualityProductionCheck check = ds.CreateJobQualityCheck();
                    check.Name = name;
                    check.Phase = name == "PACKED" ? delivery : assembly;
                    check.Feature = feature; check.Document = document; check.Acceptance = acceptance; check.Sampling = sampling; check.Utensil = utensil;
                    check.Save();
                    return check;
                }).ToArray());
                plan.Save();
                IJobProduction job = ds.GetJobWithName(_job);
                // Applies the default plan to the job, creating its check sets before they are
                // fetched below.
                ds.ExecuteJobQualityDefaultMapping(new[] { job });
                // The item's ASSEMBLY set and the job's DELIVERY set.
                foreach (IJobQualityProductionCheckSet set in new[] { ds.CreateJobQualityCheckSet(job.GetItem("100001010000"), assembly), ds.CreateJobQualityCheckSet(job, delivery) })
                {
                    foreach (IJobQualityProductionCheckExec check in set.Checks)
                    {
                        check.Account = "ROSSI";
                        check.VerificationDate = new DateTime(2024, 1, 5, 10, 30, 0);
                        // The check name is read through IJobQualityCheck; GLASS is made not
                        // compliant and gets a nonconformity, every other check is compliant.
                        check.Status = ((IJobQualityCheck)check).Name == "GLASS" ? JobQualityCheckStatus.NotCompliant : JobQualityCheckStatus.Compliant;
                        if (check.Status == JobQualityCheckStatus.NotCompliant)
                            check.Nonconformity = new JobQualityNonconformity { Name = "SCRATCH", Description = "On the sash" };
                    }
                    set.Save();
                }
            }
        }

        // The property form of a check follows where it was made: on the job, or on an item of a job
        // in production or in history.
        [Fact]
        public void CheckHistoryIsFilteredByStatusAndOpensTheFormOfEachCheck()
        {
            // Full management is on, which the check history and property forms below use.
            MappedJob();
            TabStrip tabs = OpenMainForm(true);
            Control History(string entry)
            {
                Item(_form, entry).PerformClick();
                DataGridView grid = All(Selected(tabs)).OfType<DataGridView>().Single();
                // The mapped job is the only row, so row 0 is made current before its checks are
                // opened.
                grid.CurrentCell = grid.Rows[0].Cells[0];
                Item(Selected(tabs), "bindingNavigatorViewItemCheck").PerformClick();
                return Selected(tabs);
            }
            Control view = History("tsmiJobProduction");
            ListView checks = All(view).OfType<ListView>().Single();
            // One string per row: name, status (subitem 2) and account (subitem 5).
            string[] Rows() => checks.Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[2].Text + "=" + i.SubItems[5].Text).ToArray();
            Assert.Equal(new[] { "FRAME=Compliant=ROSSI", "GLASS=Not compliant=ROSSI", "PACKED=Compliant=ROSSI" }, Rows());
            // Each button toggles one status off and back on: first compliant rows are hidden,
            // then not compliant ones too.
            Item(view, "tsbShowCompliant").PerformClick();
            Assert.Equal(new[] { "GLASS=Not compliant=ROSSI" }, Rows());
            Item(view, "tsbShowNotCompliant").PerformClick();
            Assert.Empty(Rows());
            // Clicking both again brings every row back before the groups are counted.
            Item(view, "tsbShowCompliant").PerformClick();
            Item(view, "tsbShowNotCompliant").PerformClick();
            // One group for each set, however often the list is refilled.
            Assert.Equal(2, checks.Groups.Count);
            // A check's panel, first set empty as its form does, shows the status icon beside the status box.
            CheckPropertyControl panel = new CheckPropertyControl { Check = null };
            // Each list item's Tag carries the history record that feeds the panel.
            panel.Check = (JobQualityHistoryCheckDataSource)checks.Items[0].Tag;
            Assert.True(Find<PictureBox>(panel, "pbxStatus").Visible);
            // The icon starts exactly at the status box's right edge.
            Assert.Equal(Find<PictureBox>(panel, "pbxStatus").Left, Find<TextBox>(panel, "tbxStatus").Right);
            // Selects only the named row, then opens its property form, which Answering records
            // and closes.
            void Info(string check)
            {
                checks.SelectedItems.Clear();
                checks.Items.Cast<ListViewItem>().First(i => i.Text == check).Selected = true;
                Answering("OK", () => Item(view, "tsbInfo").PerformClick());
            }
            Info("FRAME");
            Info("PACKED");

            // The job leaves production: its history opens afresh from the history list.
            Sql("UPDATE COMMESSE SET Stato = 2");
            tabs.RemoveTab(tabs.SelectedItem);
            view = History("tsmiJobHistory");
            checks = All(view).OfType<ListView>().Single();
            Info("GLASS");
            // The form type depends on where the check was made: an item in production, the job,
            // or an item in history.
            Assert.Equal(new[] { "JobItemInfoProductionCheckPropertyForm: FRAME, Compliant, No information", "JobCheckPropertyForm: PACKED, Compliant, No information",
                "JobItemInfoHistoryCheckPropertyForm: GLASS, Not compliant, SCRATCH: On the sash" }, _messages);
        }

        // Each report lists its data set by set (the viewer stand-in shows each row's fields).
        [Fact]
        public void PlanAndHistoryReportsShowTheMappedAndRecordedChecks()
        {
            MappedJob();
            // The report definitions are read beside the program (Application.StartupPath).
            string reports = Path.Combine(Application.StartupPath, "Reports");
            // Copied only when the folder was missing, so the finally block never deletes an
            // existing folder.
            bool copied = !Directory.Exists(reports);
            if (copied)
            {
                Directory.CreateDirectory(reports);
                // The definitions are taken from the Reports folder beside the program's assembly.
                foreach (string file in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(Fpq.Location), "Reports")))
                    File.Copy(file, Path.Combine(reports, Path.GetFileName(file)));
            }
            try
            {
                TabStrip tabs = OpenMainForm(true);
                Item(_form, "tsmiJobProduction").PerformClick();
                Control jobs = Selected(tabs);
                DataGridView grid = All(jobs).OfType<DataGridView>().Single();
                grid.CurrentCell = grid.Rows[0].Cells[0];
                // Prints the plan, then the check history, the job check and the item check
                // reports, each into a new tab.
                foreach (string button in new[] { "bindingNavigatorPrintItemPlan", "tsmiHistoryCheckReport", "tsmiJobHistoryCheckReport", "tsmiJobItemHistoryCheckReport" })
                    Answering("OK", () => Item(jobs, button).PerformClick());

                Assert.True(_messages.Count == 0, string.Join("\n", _messages));
                // Tab 0 is the job list; the four report tabs follow in click order.
                Assert.Equal(new[] { "Quality plan of " + _job, "Check history report of " + _job, "Job check report of " + _job, "Item check report of " + _job },
                    tabs.Items.Skip(1).Select(t => t.Title).ToArray());
                // Reads the fields of one group's rows of a report tab, joining the chosen columns
                // with "=".
                string[] Rows(int tab, string group, params int[] columns) => All(tabs.Items[tab]).OfType<ListView>().Single().Items.Cast<ListViewItem>()
                    .Where(i => i.Group.Name == group).Select(i => string.Join("=", columns.Select(c => i.SubItems[c].Text))).ToArray();
                // The Parameters group carries the job's customer name.
                Assert.Contains("JobCustomerName=Smith", Rows(1, "Parameters", 0, 1));
                // The first row of each group holds the field names, the rest the mapped checks.
                Assert.Equal(new[] { "Phase=Name=JobItemInfoDescription=SamplingDescription", "ASSEMBLY=FRAME=[W1] Window=All (100.00%)",
                    "ASSEMBLY=GLASS=[W1] Window=All (100.00%)", "DELIVERY=PACKED=No information=All (100.00%)" }, Rows(1, "Checks", 0, 2, 4, 5));
                // Set 1 is ASSEMBLY and set 2 DELIVERY, the order in which MappedJob saved them.
                Assert.Equal(new[] { "Id=Phase", "1=ASSEMBLY", "2=DELIVERY" }, Rows(2, "Sets", 0, 2));
                // Checks refer to their set by id: FRAME and GLASS in set 1, PACKED in set 2.
                Assert.Equal(new[] { "Set=Name=StatusDescription=Account", "1=FRAME=Compliant=ROSSI", "1=GLASS=Not compliant=ROSSI", "2=PACKED=Compliant=ROSSI" }, Rows(2, "Checks", 0, 1, 3, 5));
                // The job report keeps the sets of the job, the item report those of its items.
                Assert.Equal(new[] { "Phase", "DELIVERY" }, Rows(3, "Sets", 2));
                Assert.Equal(new[] { "Name", "PACKED" }, Rows(3, "Checks", 1));
                Assert.Equal(new[] { "Phase", "ASSEMBLY" }, Rows(4, "Sets", 2));
                Assert.Equal(new[] { "Name", "FRAME", "GLASS" }, Rows(4, "Checks", 1));
            }
            finally
            {
                // Removes only the folder this test created.
                if (copied)
                    Directory.Delete(reports, true);
            }
        }
    }
}
