using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;
using DorraLor.FPQuality.Enumerations;
using DorraLor.FPQuality.Forms;
using Xunit;
using FPProVersion = DorraLor.Core.Device.AladdinHardLock.FPProVersion;

namespace Tests
{
    /// <summary>
    /// FPQuality under Xvfb: the start stops at the hardware key; behind it, MainForm is created as
    /// Main would create it, on a DLKit database (SQLite) and DLKIT.INI made in a temp folder.
    /// </summary>
    public class FPQualityTests : IDisposable
    {
        private static readonly Assembly Fpq = typeof(MainForm).Assembly;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "fpq" + Guid.NewGuid().ToString("N"));
        private readonly string _oldDir = Environment.CurrentDirectory;
        private readonly List<string> _messages = new List<string>();
        private MainForm _form;

        public FPQualityTests()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "quality"));
            File.WriteAllText(Path.Combine(_dir, "DLKIT.INI"),
                "[DLKITDATASOURCE]\nDATAMANAGER=MSADB\nQUALITY=" + Path.Combine(_dir, "quality") + "\n" +
                "[MSADBDATAMANAGER]\nCONNECTION=Data Source=[PATH]/[MDB]\nPATH=" + _dir + "\nMDB=DLKIT.MDB\n" +
                "[DLKITDRIVER]\nQUALITYENABLED=TRUE\nIMPORTLEVEL=FULL\nSTARTPATH=" + _dir + "\n");
            Sql(File.ReadAllText(Path.Combine(Path.GetDirectoryName(Fpq.Location), "sql", "dlkit.sql")));
            Environment.CurrentDirectory = _dir;
        }

        private void Sql(string sql)
        {
            Type sqlite = Type.GetType("Mono.Data.Sqlite.SqliteConnection, Mono.Data.Sqlite, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            using (IDbConnection connection = (IDbConnection)Activator.CreateInstance(sqlite, "Data Source=" + Path.Combine(_dir, "DLKIT.MDB")))
            {
                connection.Open();
                IDbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            if (_form != null)
                _form.Dispose();
            Environment.CurrentDirectory = _oldDir;
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Runs the action; each message box it shows meanwhile is recorded and answered with the
        /// button of the given text (a box without it is closed).
        /// </summary>
        private void Answering(string button, Action action)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    _messages.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                    Button answer = box.Controls.OfType<Button>().FirstOrDefault(b => b.Text == button);
                    if (answer != null) answer.PerformClick(); else box.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
        }

        /// <summary>
        /// Main's setup behind the key: the translations and the full-management flag.
        /// </summary>
        private TabStrip OpenMainForm(bool fullManagement)
        {
            Fpq.GetType("DorraLor.FPQuality.Translator").GetMethod("Load").Invoke(null, null);
            Fpq.GetType("DorraLor.FPQuality.Program").GetField("_useFullQualityManagement", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, fullManagement);
            _form = new MainForm(FPProVersion.Uno);
            _form.Show();
            Application.DoEvents();
            return _form.Controls.OfType<TabStrip>().Single();
        }

        private ToolStripItem Item(Control root, string name)
        {
            foreach (ToolStrip strip in All(root).OfType<ToolStrip>())
                foreach (ToolStripItem item in strip.Items.Cast<ToolStripItem>().Concat(strip.Items.OfType<ToolStripDropDownItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>())))
                    if (item.Name == name)
                        return item;
            throw new KeyNotFoundException(name);
        }

        private static IEnumerable<Control> All(Control root)
        {
            return new[] { root }.Concat(root.Controls.Cast<Control>().SelectMany(All));
        }

        private static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        private static Control Selected(TabStrip tabs)
        {
            return ((TabStripItem)tabs.SelectedItem).DisplayControl;
        }

        private static string[] Cells(DataGridView grid, int column)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].FormattedValue)).ToArray();
        }

        [Fact]
        public void StartShowsTheHardwareKeyErrorAndEnds()
        {
            Answering("OK", () => Fpq.EntryPoint.Invoke(null, null));

            Assert.Equal(new[] { "FPQuality - Error: No valid hardware key was found." }, _messages);
            Assert.Empty(Application.OpenForms.OfType<MainForm>());
        }

        [Fact]
        public void MenuOpensEachScreenOnce()
        {
            TabStrip tabs = OpenMainForm(false);
            foreach (string entry in new[] { "tsmiAccount", "tsmiPlan", "tsmiPhase", "tsmiCheck", "tsmiFeature", "tsmiReference",
                "tsmiAcceptance", "tsmiSampling", "tsmiUtensil", "tsmiJobAll", "tsmiJobProduction", "tsmiJobHistory", "tsmiAccount" })
                Answering("OK", () => Item(_form, entry).PerformClick());

            Assert.True(_messages.Count == 0, string.Join("\n", _messages));
            Assert.Equal(new[] { TabStripItemType.ViewAccount, TabStripItemType.ViewPlan, TabStripItemType.ViewPhase, TabStripItemType.ViewCheck,
                TabStripItemType.ViewFeature, TabStripItemType.ViewReference, TabStripItemType.ViewAcceptance, TabStripItemType.ViewSampling,
                TabStripItemType.ViewUtensil, TabStripItemType.ViewJobAll, TabStripItemType.ViewJobProduction, TabStripItemType.ViewJobHistory },
                tabs.Items.Cast<TabStripItem>().Select(t => t.Type).ToArray());
            Assert.Equal(TabStripItemType.ViewAccount, ((TabStripItem)tabs.SelectedItem).Type);
            // Nonconformities and solutions need full quality management.
            Assert.False(Item(_form, "tsmiNonconformity").Available);
        }

        [Theory]
        [InlineData("tsmiAccount", "tbName", "Operator 1", true)]
        [InlineData("tsmiFeature", "tbDescription", "Flatness", false)]
        [InlineData("tsmiReference", "tbName", "Drawing A", false)]
        [InlineData("tsmiAcceptance", "tbDescription", "Within 1 mm", true)]
        [InlineData("tsmiSampling", "tbDescription", "Every piece", false)]
        [InlineData("tsmiUtensil", "tbName", "Caliper", false)]
        [InlineData("tsmiPhase", "tbName", "Cutting", false)]
        [InlineData("tsmiPlan", "tbName", "Plan A", false)]
        [InlineData("tsmiNonconformity", "tbName", "Scratch", true)]
        [InlineData("tsmiNonconformitySolution", "tbName", "Polish", false)]
        public void MasterDataIsAddedSeenAndDeleted(string entry, string field, string value, bool existing)
        {
            // These three views bind the data layer's collection itself; Mono's grid shows its
            // rows only when the list is typed by a record it already holds.
            if (existing)
                using (DLKitDataSource ds = DLKitDataSource.Create(DLKitDataConfiguration.Read(JobDataManagerType.Unknown), FPProVersion.Uno))
                    if (entry == "tsmiAccount") { IJobQualityProductionAccount a = ds.CreateJobQualityAccount(); a.Name = "Existing"; a.Save(); }
                    else if (entry == "tsmiAcceptance") { IJobQualityProductionAcceptance a = ds.CreateJobQualityAcceptance(); a.Description = "Existing"; a.Save(); }
                    else { IJobQualityProductionNonconformity n = ds.CreateJobQualityNonconformity(); n.Name = "Existing"; n.Save(); }
            TabStrip tabs = OpenMainForm(true);
            Item(_form, entry).PerformClick();
            Control view = Selected(tabs);
            DataGridView grid = All(view).OfType<DataGridView>().Single();

            Item(view, "bindingNavigatorAddNewItem").PerformClick();
            Control editor = Selected(tabs);
            Button accept = Find<Button>(editor, "bAccept");
            // The editor refuses an empty required field: Accept stays off.
            Assert.False(accept.Enabled);
            Find<TextBox>(editor, field).Text = value;
            Assert.True(accept.Enabled);
            // A plan also needs the item type it applies to.
            foreach (ComboBox typology in editor.Controls.Find("cbTypology", true).OfType<ComboBox>().Where(c => c.SelectedIndex < 0))
                typology.SelectedIndex = 0;
            Answering("OK", () => accept.PerformClick());

            Assert.True(_messages.Count == 0, string.Join("\n", _messages));
            Assert.Same(view, Selected(tabs));
            int row = Array.IndexOf(Cells(grid, 0), value);
            Assert.True(row >= 0);

            grid.CurrentCell = grid.Rows[row].Cells[0];
            Answering("Yes", () => Item(view, "bindingNavigatorDeleteItem").PerformClick());
            Assert.Single(_messages);
            Assert.DoesNotContain(value, Cells(grid, 0));
        }

        [Fact]
        public void JobsAreListedByStatus()
        {
            Sql("INSERT INTO COMMESSE VALUES('C1', 'Doors', 'C1', 'Front doors', 'Smith', 'Site A', 0, 0, 0, '2024-01-02', '2024-01-09', 1);" +
                "INSERT INTO COMMESSE VALUES('C2', 'Windows', 'C2', 'Back windows', 'Jones', 'Site B', 0, 0, 0, '2024-02-01', '2024-02-08', 2);");
            TabStrip tabs = OpenMainForm(false);
            string[] Listed(string entry)
            {
                Answering("OK", () => Item(_form, entry).PerformClick());
                DataGridView grid = All(Selected(tabs)).OfType<DataGridView>().Single();
                return Cells(grid, grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "Name").Index);
            }

            Assert.Equal(new[] { "Doors", "Windows" }, Listed("tsmiJobAll"));
            Assert.Equal(new[] { "Doors" }, Listed("tsmiJobProduction"));
            Assert.Equal(new[] { "Windows" }, Listed("tsmiJobHistory"));
            Assert.True(_messages.Count == 0, string.Join("\n", _messages));
        }

        [Fact]
        public void CheckIsAddedAndListedUnderItsPhase()
        {
            using (DLKitDataSource ds = DLKitDataSource.Create(DLKitDataConfiguration.Read(JobDataManagerType.Unknown), FPProVersion.Uno))
            {
                IJobQualityProductionPhase phase = ds.CreateJobQualityPhase(); phase.Name = "Assembly"; phase.Save();
                IJobQualityProductionFeature feature = ds.CreateJobQualityFeature(); feature.Description = "Squareness"; feature.Save();
                IJobQualityProductionDocument document = ds.CreateJobQualityDocument(); document.Name = "Spec"; document.Save();
                IJobQualityProductionAcceptance acceptance = ds.CreateJobQualityAcceptance(); acceptance.Description = "1 mm"; acceptance.Save();
                IJobQualityProductionSampling sampling = ds.CreateJobQualitySampling(); sampling.Description = "All"; sampling.Save();
                IJobQualityProductionUtensil utensil = ds.CreateJobQualityUtensil(); utensil.Name = "Square"; utensil.Save();
            }
            TabStrip tabs = OpenMainForm(false);
            Item(_form, "tsmiCheck").PerformClick();
            Control view = Selected(tabs);
            Item(view, "bindingNavigatorAddNewItem").PerformClick();
            Control editor = Selected(tabs);
            Find<TextBox>(editor, "tbName").Text = "Diagonals";
            foreach (ComboBox combo in All(editor).OfType<ComboBox>())
            {
                // Accept needs every choice made.
                Assert.False(Find<Button>(editor, "bAccept").Enabled);
                combo.SelectedIndex = 0;
            }
            Answering("OK", () => Find<Button>(editor, "bAccept").PerformClick());
            Assert.True(_messages.Count == 0, string.Join("\n", _messages));
            Assert.Equal(new[] { "Diagonals" }, Cells(All(view).OfType<DataGridView>().Single(), 0));

            Item(_form, "tsmiPhase").PerformClick();
            DataGridView phases = All(Selected(tabs)).OfType<DataGridView>().Single();
            phases.CurrentCell = phases.Rows[0].Cells[0];
            Item(Selected(tabs), "bindingNavigatorViewChecksItem").PerformClick();
            Assert.Equal(TabStripItemType.ViewCheckByPhase, ((TabStripItem)tabs.SelectedItem).Type);
            Assert.Equal("Checks of Assembly", tabs.SelectedItem.Title);
            Assert.Equal(new[] { "Diagonals" }, Cells(All(Selected(tabs)).OfType<DataGridView>().Single(), 0));
        }

        [Fact]
        public void PlanAndHistoryReportsOpenInTheViewer()
        {
            Sql("INSERT INTO COMMESSE VALUES('C1', 'Doors', 'C1', 'Front doors', 'Smith', 'Site A', 0, 0, 0, '2024-01-02', '2024-01-09', 1);");
            // The report definitions are read beside the program (Application.StartupPath).
            string reports = Path.Combine(Application.StartupPath, "Reports");
            bool copied = !Directory.Exists(reports);
            if (copied)
            {
                Directory.CreateDirectory(reports);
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
                foreach (string button in new[] { "bindingNavigatorPrintItemPlan", "tsmiHistoryCheckReport", "tsmiJobHistoryCheckReport", "tsmiJobItemHistoryCheckReport", "bindingNavigatorViewItemCheck" })
                    Answering("OK", () => Item(jobs, button).PerformClick());

                Assert.True(_messages.Count == 0, string.Join("\n", _messages));
                Assert.Equal(new[] { "Quality plan of Doors", "Check history report of Doors", "Job check report of Doors", "Item check report of Doors", "Check history of Doors" },
                    tabs.Items.Skip(1).Select(t => t.Title).ToArray());
                ListView plan = All(tabs.Items[1]).OfType<ListView>().Single();
                string[] rows = plan.Items.Cast<ListViewItem>().Select(i => string.Join("=", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))).ToArray();
                Assert.Contains("Header=Quality plan of job Doors", rows);
                Assert.Contains("JobCustomerName=Smith", rows);
                Assert.Contains("Phase=PhaseDescription=Name=Description=JobItemInfoDescription=SamplingDescription", rows);
            }
            finally
            {
                if (copied)
                    Directory.Delete(reports, true);
            }
        }
    }
}
