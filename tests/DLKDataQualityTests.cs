/*
 * Each test gets a fresh temp folder holding the DLKit schema, INI files aimed at that folder, and
 * that folder as the current directory. Dispose closes the data source and restores the directory.
 * Tests go through DLKitDataSource's Create and Get methods and each object's Save, Delete and
 * link methods. Two helpers save through reflection, so one round-trip routine serves every kind
 * of object. Only the mapping test also inserts a row into the shared design-program database,
 * keyed by a random job name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorraLor.DLKData;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Quality data of the DLKit database (a SQLite file made from DorraLor.DLKData/sql/dlkit.sql in
    /// a temp folder, as in DLKDataTests) through DLKitDataSource. The mapping test also reads the job's
    /// profile series from the design-program database on the MariaDB of
    /// DorraLor.FpPro.Dal_m/sql/start-mariadb.sh.
    /// </summary>
    public class DLKDataQualityTests : IDisposable
    {
        /// <summary>
        /// Fixed codes of the job and its one item in the local tables; each test has its own
        /// database file, so they never clash.
        /// </summary>
        private const string Job = "100001000000";
        private const string Item = "100001010000";
        private readonly string _dir;
        private readonly string _oldDir;
        /// <summary>
        /// The design-program database is shared between runs, so a new name keeps this test's row
        /// apart from rows inserted earlier.
        /// </summary>
        private readonly string _job = "Q" + Guid.NewGuid().ToString("N").Substring(0, 10);
        private readonly DLKitDataSource _ds;

        public DLKDataQualityTests()
        {
            _dir = Path.Combine(Path.GetTempPath(), "dlq" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_dir);
            DLKDataTests.Sql(_dir, DLKDataTests.Schema);
            File.WriteAllText(Path.Combine(_dir, "DLKIT.INI"),
                "[DLKITDATASOURCE]\nDATAMANAGER=MSADB\nIMAGE=" + _dir + "\nDXF=" + _dir + "\n" +
                "[MSADBDATAMANAGER]\nCONNECTION=Provider=Microsoft.Jet.OLEDB.4.0;Data Source=[PATH]\\[MDB];Jet OLEDB:Database Password=[PASSWORD];\n" +
                "PATH=" + _dir + "\nMDB=DLKIT.MDB\nBACKUP=1\nRESTORE=FALSE\n");
            File.WriteAllText(Path.Combine(_dir, "FP_PRO.INI"), "[SYSTEM]\nCONN_STR_FP_PRO=1\nSTART_PATH=" + _dir + "\nJOB_PATH=" + _dir + "\n");
            File.WriteAllText(Path.Combine(_dir, "FPPDBCONN.INI"),
                "[FPPROMYSQL]\nCONNECTION_STRING=Driver={MariaDB Unicode};Server=127.0.0.1;Port=3306;Database=fppro;User=fpp;Password=fpp;\n");
            _oldDir = Environment.CurrentDirectory;
            Environment.CurrentDirectory = _dir;
            // Opened last, once the schema and INI files exist and the temp folder is the current
            // directory.
            _ds = DLKDataTests.Open();
        }

        public void Dispose()
        {
            // The data source is closed before the directory is switched back.
            _ds.Dispose();
            Environment.CurrentDirectory = _oldDir;
        }

        // Saves a new item, reads it back, changes and saves it, reads it back, deletes it; text gives
        // the fields that must survive the round trip.
        private static void CreateReadChangeDelete<T>(Func<T> create, Func<IEnumerable<T>> all, Func<T, string> text, Action<T, string> change)
        {
            T item = create();
            change(item, "A");
            // GetMethod finds Save only when T itself declares a single public method of that
            // name. Base interfaces of an interface type are not searched, and overloads throw
            // AmbiguousMatchException.
            typeof(T).GetMethod("Save").Invoke(item, null);
            // The table must be empty beforehand, since exactly one stored item is expected, with
            // the A values.
            Assert.Equal(new[] { text(item) }, all().Select(text));
            // A fresh read, so the B change goes to a different object than item.
            T stored = all().Single();
            change(stored, "B");
            typeof(T).GetMethod("Save").Invoke(stored, null);
            // item still holds A and stored holds B, so this fails when change touches nothing
            // that text reads.
            Assert.NotEqual(text(item), text(stored));
            // There is still one row after the second Save, so saving an item that was read back
            // updates it instead of inserting another.
            Assert.Equal(new[] { text(stored) }, all().Select(text));
            // Deleted through yet another read, so Delete must work on an object loaded from the
            // database.
            typeof(T).GetMethod("Delete").Invoke(all().Single(), null);
            Assert.Empty(all());
        }

        private T Saved<T>(T item, Action<T> fill)
        {
            // Fills and saves in one expression so linked objects can be built inline; Save is
            // found by the same reflection rule as above.
            fill(item);
            typeof(T).GetMethod("Save").Invoke(item, null);
            return item;
        }

        private IJobQualityProductionPhase Phase(string name, JobQualityPhaseType type, int position)
        {
            return Saved(_ds.CreateJobQualityPhase(), p => { p.Name = name; p.Type = type; p.Position = position; });
        }

        // A check with all its links (each link made for it).
        private IJobQualityProductionCheck Check(string name, IJobQualityProductionPhase phase, JobItemType type = JobItemType.None, bool save = true)
        {
            IJobQualityProductionCheck check = _ds.CreateJobQualityCheck();
            check.Name = name;
            check.JobItemType = type;
            check.Phase = phase;
            // Each link is saved before the check so there is a stored row to point to. The
            // document and utensil names include the check's name, so checks made in one test get
            // separate ones.
            check.Feature = Saved(_ds.CreateJobQualityFeature(), f => f.Description = "Square");
            check.Acceptance = Saved(_ds.CreateJobQualityAcceptance(), a => a.Description = "< 1 mm");
            check.Document = Saved(_ds.CreateJobQualityDocument(), d => { d.Name = "DOC" + name; d.Document = "rules.pdf"; });
            check.Utensil = Saved(_ds.CreateJobQualityUtensil(), u => { u.Name = "METER" + name; u.Expiration = new DateTime(2030, 6, 1); });
            check.Sampling = Saved(_ds.CreateJobQualitySampling(), s => { s.Description = "All"; s.Frequency = 1; });
            // With save false the caller stores the check itself, after adding more links or
            // through the round-trip helper.
            if (save)
                check.Save();
            return check;
        }

        [Fact]
        public void EachKindIsCreatedReadBackChangedAndDeleted()
        {
            CreateReadChangeDelete(_ds.CreateJobQualityFeature, _ds.GetJobQualityFeature, x => x.Description, (x, v) => x.Description = v);
            CreateReadChangeDelete(_ds.CreateJobQualityAcceptance, _ds.GetJobQualityAcceptance, x => x.Description, (x, v) => x.Description = v);
            CreateReadChangeDelete(_ds.CreateJobQualityDocument, _ds.GetJobQualityDocument, x => x.Name + x.Document, (x, v) => { x.Name = v; x.Document = v + ".pdf"; });
            // The date is compared as yyyyMMdd, so only the day counts. A and B differ in the day
            // and in IsExpirationValid.
            CreateReadChangeDelete(_ds.CreateJobQualityUtensil, _ds.GetJobQualityUtensil, x => x.Name + x.Expiration.ToString("yyyyMMdd") + x.IsExpirationValid,
                (x, v) => { x.Name = v; x.Expiration = new DateTime(2030, 1, v == "A" ? 1 : 2); x.IsExpirationValid = v == "B"; });
            // Frequencies 0.5 and 0.25 show that a fractional value survives storage; both sides
            // format it in the same culture.
            CreateReadChangeDelete(_ds.CreateJobQualitySampling, _ds.GetJobQualitySampling, x => x.Description + x.Frequency, (x, v) => { x.Description = v; x.Frequency = v == "A" ? 0.5 : 0.25; });
            CreateReadChangeDelete(_ds.CreateJobQualityNonconformity, _ds.GetJobQualityNonconformity, x => x.Name + x.Description, (x, v) => { x.Name = v; x.Description = "d" + v; });
            CreateReadChangeDelete(_ds.CreateJobQualityNonconformitySolution, _ds.GetJobQualityNonconformitySolution, x => x.Name + x.Description, (x, v) => { x.Name = v; x.Description = "d" + v; });
            CreateReadChangeDelete(_ds.CreateJobQualityPhase, () => _ds.GetJobQualityPhase(), x => x.Name + x.Type + x.Position,
                (x, v) => { x.Name = v; x.Type = v == "A" ? JobQualityPhaseType.Job : JobQualityPhaseType.JobItem; x.Position = v == "A" ? 1 : 2; });
            // An account keeps the name it was created with.
            CreateReadChangeDelete(_ds.CreateJobQualityAccount, _ds.GetJobQualityAccount, x => x.Name + x.Description + x.Password,
                (x, v) => { x.Name = "ROSSI"; x.Description = v; x.Password = "pw" + v; });
            CreateReadChangeDelete(_ds.CreateJobQualityPlan, () => _ds.GetJobQualityPlan(), x => x.Name + x.Option + x.JobItemType,
                (x, v) => { x.Name = v; x.Option = v == "A" ? JobQualityPlanOption.Default : JobQualityPlanOption.Generic; x.JobItemType = v == "A" ? JobItemType.Frame : JobItemType.None; });
            IJobQualityProductionPhase phase = Phase("CUT", JobQualityPhaseType.JobItem, 1);
            // The phase and utensil names are part of text, so the links must survive both saves.
            // save is false because the helper does the saving.
            CreateReadChangeDelete(() => Check("C", phase, save: false), _ds.GetJobQualityCheck, x => x.Name + x.Description + x.Position + x.Phase.Name + x.Utensil.Name,
                (x, v) => { x.Name = v; x.Description = "d" + v; x.Position = v == "A" ? 1 : 2; });
        }

        [Fact]
        public void ACheckKeepsItsNonconformitiesAndWhatItUsesCannotBeDeleted()
        {
            IJobQualityProductionNonconformity scratch = Saved(_ds.CreateJobQualityNonconformity(), n => n.Name = "SCRATCH");
            IJobQualityProductionNonconformity dent = Saved(_ds.CreateJobQualityNonconformity(), n => n.Name = "DENT");
            IJobQualityProductionCheck check = Check("C1", Phase("CUT", JobQualityPhaseType.JobItem, 1), save: false);
            check.AddNonconformity(scratch);
            // Only the first nonconformity is linked when the check is first stored.
            check.Save();
            Assert.Equal(new[] { "SCRATCH" }, _ds.GetJobQualityCheck().Single().Nonconformities.Select(n => n.Name));
            // These two calls change only the in-memory list; no Save follows before the check is
            // deleted.
            check.AddNonconformity(dent);
            check.RemoveNonconformity(scratch);
            Assert.Equal(new[] { "DENT" }, check.Nonconformities.Select(n => n.Name));

            IJobQualityProductionAcceptance acceptance = check.Acceptance;
            Assert.Equal(new[] { "C1" }, acceptance.Checks.Select(c => c.Name));
            // The check uses both the acceptance and the phase, so deleting either throws
            // OperationForbidden and the acceptance stays stored.
            Assert.Equal(JobError.OperationForbidden, Assert.Throws<JobException>(() => acceptance.Delete()).Error);
            Assert.Equal(JobError.OperationForbidden, Assert.Throws<JobException>(() => check.Phase.Delete()).Error);
            Assert.Single(_ds.GetJobQualityAcceptance());

            IJobQualityProductionCheck unlinked = _ds.CreateJobQualityCheck();
            unlinked.Name = "C2";
            // A check with only a name, and no phase or other links, is refused with DataNotValid.
            Assert.Equal(JobError.DataNotValid, Assert.Throws<JobException>(() => unlinked.Save()).Error);

            check.Delete();
            // Once the check is gone the acceptance is free to delete. Both nonconformities
            // remain, so deleting a check leaves them stored.
            acceptance.Delete();
            Assert.Empty(_ds.GetJobQualityAcceptance());
            Assert.Equal(2, _ds.GetJobQualityNonconformity().Count);
        }

        [Fact]
        public void AnAccountIsFoundByItsIButtons()
        {
            IJobQualityProductionAccount account = _ds.CreateJobQualityAccount();
            account.Name = "ROSSI";
            // One call adds several iButtons, and any of them then finds the account.
            account.AddIButton(new[] { "0A1B", "0C2D" });
            account.Save();
            Assert.Equal("ROSSI", _ds.GetJobQualityAccountWithIButton("0C2D").Name);

            IJobQualityProductionAccount stored = _ds.GetJobQualityAccountWithName("ROSSI");
            Assert.Equal(new[] { "0A1B", "0C2D" }, stored.IButtons);
            // As the account editor saves it: the listed iButtons in place of those it had.
            stored.RemoveIButton();
            stored.AddIButton(new[] { "0A1B", "0E3F" });
            stored.Save();
            Assert.Equal(new[] { "0A1B", "0E3F" }, _ds.GetJobQualityAccountWithName("ROSSI").IButtons);
            // 0C2D was dropped when the list was replaced, so it no longer finds the account.
            Assert.Equal(JobError.DataNotFound, Assert.Throws<JobException>(() => _ds.GetJobQualityAccountWithIButton("0C2D")).Error);
            // No Save follows, yet the lookup already fails, so DeleteIButton takes effect in the
            // store at once.
            stored.DeleteIButton("0A1B");
            Assert.False(stored.HasIButton("0A1B"));
            Assert.Equal(JobError.DataNotFound, Assert.Throws<JobException>(() => _ds.GetJobQualityAccountWithIButton("0A1B")).Error);

            // Deleting the account also frees its remaining iButton.
            stored.Delete();
            Assert.Equal(JobError.DataNotFound, Assert.Throws<JobException>(() => _ds.GetJobQualityAccountWithIButton("0E3F")).Error);
        }

        [Fact]
        public void APlanTakesTheChecksOfItsItemTypeByPhase()
        {
            // ASSEMBLY is created before CUT but has the higher position.
            IJobQualityProductionPhase assembly = Phase("ASSEMBLY", JobQualityPhaseType.JobItem, 2);
            IJobQualityProductionPhase cut = Phase("CUT", JobQualityPhaseType.JobItem, 1);
            IJobQualityProductionCheck any = Check("ANY", assembly);
            IJobQualityProductionCheck casement = Check("CASEMENT", cut, JobItemType.CasementOpening);
            IJobQualityProductionCheck sliding = Check("SLIDING", cut, JobItemType.SlidingOpening);

            IJobQualityProductionPlan plan = _ds.CreateJobQualityPlan();
            plan.Name = "WINDOWS";
            plan.JobItemType = JobItemType.CasementOpening;
            // All three checks are offered. The stored plan keeps ANY, which has no item type, and
            // CASEMENT, but drops SLIDING, whose type differs from the plan's.
            plan.AddCheck(new[] { any, casement, sliding });
            plan.Save();

            IJobQualityProductionPlan stored = _ds.GetJobQualityPlan("WINDOWS");
            Assert.Equal(new[] { "ANY", "CASEMENT" }, stored.Checks.Select(c => c.Name).OrderBy(n => n));
            // Phases come back in position order, CUT (1) before ASSEMBLY (2), not in creation
            // order.
            Assert.Equal(new[] { "CUT", "ASSEMBLY" }, stored.Phases.Select(p => p.Name));
            Assert.Equal(new[] { "CASEMENT" }, stored.GetChecks("CUT").Select(c => c.Name));
            Assert.Equal(new[] { "WINDOWS" }, casement.Plans.Select(p => p.Name));
            // Once the check is in a CasementOpening plan, its setter refuses another item type
            // with DataNotValid.
            Assert.Equal(JobError.DataNotValid, Assert.Throws<JobException>(() => casement.JobItemType = JobItemType.SlidingOpening).Error);

            // The export lists: plans, their phases, the checks of a phase, their nonconformities.
            casement.AddNonconformity(Saved(_ds.CreateJobQualityNonconformity(), n => { n.Name = "DENT"; n.Description = "Dent"; }));
            // GetJobQualityPFC lists the one saved plan. Its PK selects the plan's phases, and a
            // phase's PK selects that phase's checks.
            IJobQualityExpPhaseByPFC[] phases = _ds.GetJobQualityPhaseByPFC(_ds.GetJobQualityPFC().Single().PK).ToArray();
            Assert.Equal(new[] { "CUT", "ASSEMBLY" }, phases.Select(p => p.Nome));
            IJobQualityExpCheckByPhase[] cutChecks = _ds.GetJobQualityCheckByPhase(phases[0].PK).ToArray();
            // CUT holds CASEMENT and SLIDING, and both are counted although the plan took only
            // CASEMENT. Only CASEMENT has a nonconformity, and it is exported with its
            // Description.
            Assert.Equal(2, cutChecks.Length);
            Assert.Equal(new[] { "Dent" }, cutChecks.SelectMany(c => _ds.GetJobQualityExpNcByCheck(c.PK)).Select(n => n.Descrizione));

            stored.RemoveCheck(any);
            // RemoveCheck lowers the count before any Save. Deleting the plan afterwards leaves
            // all three checks stored.
            Assert.Equal(1, stored.ChecksCount);
            stored.Delete();
            Assert.Equal(3, _ds.GetJobQualityCheck().Count);
        }

        [Fact]
        public void ANonconformityListsItsSolutions()
        {
            IJobQualityProductionNonconformitySolution polish = Saved(_ds.CreateJobQualityNonconformitySolution(), s => s.Name = "POLISH");
            IJobQualityProductionNonconformitySolution repaint = Saved(_ds.CreateJobQualityNonconformitySolution(), s => s.Name = "REPAINT");
            IJobQualityProductionNonconformity scratch = _ds.CreateJobQualityNonconformity();
            scratch.Name = "SCRATCH";
            scratch.AddSolution(polish);
            scratch.Save();
            Assert.Equal(new[] { "POLISH" }, _ds.GetJobQualityNonconformity().Single().Solutions.Select(s => s.Name));

            // These changes are not saved before the nonconformity is deleted.
            scratch.AddSolution(repaint);
            Assert.Equal(2, scratch.SolutionsCount);
            scratch.RemoveSolution(polish);
            Assert.Equal(new[] { "REPAINT" }, scratch.Solutions.Select(s => s.Name));

            scratch.Delete();
            // Deleting the nonconformity keeps both solutions stored.
            Assert.Equal(2, _ds.GetJobQualityNonconformitySolution().Count);
        }

        [Fact]
        public void AJobIsMappedByItsSeriesAndItsChecksAreRecorded()
        {
            // The job's row in the design-program database carries series S70, which links the job
            // to S70PLAN.
            DalTests.Sql("INSERT INTO VociCommessa (nome, voce, label, serieprofili) VALUES (@p0, 1, 'W1', 'S70')", _job);
            // @p0, @p1 and @p2 take Job, _job and Item in that order: the job row in COMMESSE and
            // one item row in STRUTTURE under it.
            DLKDataTests.Sql(_dir, "INSERT INTO COMMESSE VALUES(@p0, @p1, @p0, 'Windows', 'Rossi', 'Milano', 0, 0, 0, '2024-03-01', '2024-03-20', 1);" +
                "INSERT INTO STRUTTURE VALUES(@p2, @p0, 1, 2, 'W1', 'Window', @p2, 2, 1400, 1200, 1.68, '', '', 0, 0, 0, 0, '', '', '', '', '');", Job, _job, Item);
            IJobQualityProductionPhase assembly = Phase("ASSEMBLY", JobQualityPhaseType.JobItem, 1);
            // ASSEMBLY is an item phase and DELIVERY a job phase, which decides below whether a
            // mapped check carries the item code or the job code.
            IJobQualityProductionPhase delivery = Phase("DELIVERY", JobQualityPhaseType.Job, 2);
            IJobQualityProductionPlan byseries = Saved(_ds.CreateJobQualityPlan(), p =>
            {
                p.Name = "S70PLAN";
                // SeriesUpdate ties this plan to series S70; the DEFAULT plan below names no
                // series.
                p.SeriesUpdate.Add("S70");
                p.AddCheck(new[] { Check("FRAME", assembly), Check("GLASS", assembly), Check("PACKED", delivery) });
            });
            Saved(_ds.CreateJobQualityPlan(), p => { p.Name = "DEFAULT"; p.Option = JobQualityPlanOption.Default; p.AddCheck(Check("OTHER", assembly)); });

            IJobProduction job = _ds.GetJobWithName(_job);
            // Mapping takes the three checks of S70PLAN through the job's series; OTHER, from the
            // default plan, is not among them.
            _ds.ExecuteJobQualityDefaultMapping(new[] { job });
            Assert.Equal(new[] { "FRAME", "GLASS", "PACKED" }, job.GetQualityCheckMapped().Select(c => c.Name).OrderBy(n => n));
            // Sorted by name, FRAME and GLASS (item phase) carry the item code and PACKED (job
            // phase) carries the job code.
            Assert.Equal(new[] { Item, Item, Job }, job.GetQualityCheckMapped().OrderBy(c => c.Name).Select(c => c.Code));

            IJobProductionItemInfo item = job.GetItem(Item);
            // A set for the item in ASSEMBLY holds only that phase's mapped checks, so PACKED is
            // absent.
            IJobQualityProductionCheckSet set = _ds.CreateJobQualityCheckSet(item, assembly);
            Assert.Equal(new[] { "FRAME", "GLASS" }, set.Checks.Select(c => ((IJobQualityCheck)c).Name).OrderBy(n => n));
            IJobQualityProductionCheckExec frame = set.Checks.Single(c => ((IJobQualityCheck)c).Name == "FRAME");
            frame.Status = JobQualityCheckStatus.Compliant;
            frame.Account = "ROSSI";
            set.Save();
            // GLASS is still Unknown, so the saved set is not completed.
            Assert.False(set.IsCompleted);

            // The set still open is loaded again and completed.
            IJobQualityProductionCheckSet open = _ds.LoadJobQualityCheckSet(item, assembly);
            // Loading returns the open set with the status saved for FRAME.
            Assert.Equal(JobQualityCheckStatus.Compliant, open.Checks.Single(c => c.Status != JobQualityCheckStatus.Unknown).Status);
            IJobQualityProductionCheckExec glass = open.Checks.Single(c => ((IJobQualityCheck)c).Name == "GLASS");
            glass.Status = JobQualityCheckStatus.NotCompliant;
            glass.Nonconformity = new JobQualityNonconformity { Name = "SCRATCH", Description = "On the sash" };
            open.Save();
            // GLASS counts one execution and one verification, but no compliant result.
            Assert.Equal(new[] { 1, 1, 0 }, new[] { glass.Counters.Executed, glass.Counters.Verified, glass.Counters.Compliant });
            // With every check given a status the set is completed, so the next load starts a new
            // set with all checks Unknown.
            Assert.True(_ds.LoadJobQualityCheckSet(item, assembly).Checks.All(c => c.Status == JobQualityCheckStatus.Unknown));

            // The completed set is the job's only history entry, with both statuses and the
            // nonconformity recorded for GLASS.
            IJobQualityHistoryCheckSet history = job.GetQualitySetHistory().Single();
            Assert.Equal("ASSEMBLY", history.Phase.Name);
            Assert.Equal(Item, history.Code);
            Assert.Equal(new[] { "Compliant", "NotCompliant" }, history.Checks.Select(c => c.Status.ToString()).OrderBy(s => s));
            Assert.Equal("SCRATCH", history.Checks.Single(c => c.Status == JobQualityCheckStatus.NotCompliant).Nonconformity.Name);
        }
    }
}
