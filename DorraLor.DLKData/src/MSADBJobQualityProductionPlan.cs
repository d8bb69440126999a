/*
 * Represents a quality plan read from an OleDb row and keeps two kinds of edits in memory: checks
 * waiting on a plan that has no PK yet, and a working list of profile series names. Check reads
 * and edits go to _checkCollection while PK is zero or less, and to the manager through a fresh
 * session once PK is positive. Series reads come from SeriesUpdate once it has been loaded or
 * while the plan is new, and from the database otherwise. Save passes the plan to the manager as a
 * one-element batch and then drops both in-memory states.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Quality plan (PFC row) in the local database. Checks added to an unsaved plan wait in
    /// memory until Save; on a saved plan they are linked at once. The profile series are kept in
    /// SeriesUpdate and written as a whole by Save.
    /// </summary>
    internal class MSADBJobQualityProductionPlan : JobQualityPlan, IJobQualityProductionPlan
    {
        private MSADBDataManager _dataSource;
        private int _id;
        private int _pk;
        /// <summary>
        /// Null means the series have been neither loaded nor edited; SeriesUpdate fills it on
        /// first access and Save resets it to null.
        /// </summary>
        private List<String> _seriesUpdate;
        /// <summary>
        /// Pending checks of an unsaved plan: all are saved checks, and no two are equal by _id.
        /// </summary>
        private readonly List<MSADBJobQualityProductionCheck> _checkCollection = new List<MSADBJobQualityProductionCheck>();

        /// <summary>
        /// Returns the list itself, not a copy.
        /// </summary>
        internal IEnumerable<MSADBJobQualityProductionCheck> CheckCollection
        {
            get { return _checkCollection; }
        }

        internal int CheckCollectionCount
        {
            get { return _checkCollection.Count; }
        }

        private MSADBDataManager Manager
        {
            get
            {
                // Every manager-backed member fails here with UndefinedProvider when no data
                // manager was given.
                if (_dataSource == null)
                {
                    throw new JobException(JobError.UndefinedProvider);
                }
                return _dataSource;
            }
        }

        public int PK
        {
            get { return _pk; }
            set
            {
                // _id keeps the last positive PK, so the reset to 0 in Delete leaves Equals and
                // GetHashCode unchanged.
                if (IsValid(value))
                {
                    _id = value;
                }
                _pk = value;
            }
        }

        public bool IsNew
        {
            get { return _pk <= 0; }
        }

        internal MSADBJobQualityProductionPlan(MSADBDataManager dataSource) : this(dataSource, null)
        {
        }

        internal MSADBJobQualityProductionPlan(MSADBDataManager dataSource, OleDbDataReader reader)
        {
            _dataSource = dataSource;
            if (reader != null)
            {
                PK = (int)reader["PK"];
                Name = (string)reader["Nome"];
                // Unlike Nome, Descrizione is read with as, so a DBNull description becomes null
                // instead of throwing.
                Description = reader["Descrizione"] as string;
                // The enum casts unbox the column value, so TipoStrutture and Opzioni must hold
                // the enums' underlying integer type or the cast throws.
                JobItemType = (JobItemType)reader["TipoStrutture"];
                Option = (JobQualityPlanOption)reader["Opzioni"];
            }
        }

        public static bool IsValid(int id)
        {
            return id > 0;
        }

        public override bool Equals(object obj)
        {
            var plan = obj as MSADBJobQualityProductionPlan;
            // Only equal positive _id values match, so unsaved plans equal nothing, not even
            // themselves.
            return plan != null && IsValid(_id) && IsValid(plan._id) && _id == plan._id;
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        #region Checks and phases

        public JobQualityProductionCheckCollection Checks
        {
            get
            {
                if (IsNew)
                {
                    // Unsaved: a new collection is filled from the pending checks, with no
                    // database call.
                    var pending = new JobQualityProductionCheckCollection();
                    pending.Items.AddRange(_checkCollection);
                    return pending;
                }
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobQualityCheck(session, this);
                }
            }
        }

        public int ChecksCount
        {
            get
            {
                if (IsNew)
                {
                    return _checkCollection.Count;
                }
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.CountJobQualityCheck(session, this);
                }
            }
        }

        /// <summary>
        /// The phases of the plan's checks, once each.
        /// </summary>
        public JobQualityProductionPhaseCollection Phases
        {
            get
            {
                if (IsNew)
                {
                    // Collects each distinct IDPhase of the pending checks once, in first-seen
                    // order; with no pending checks the list is empty.
                    var ids = new List<int>();
                    foreach (MSADBJobQualityProductionCheck check in _checkCollection)
                    {
                        if (!ids.Contains(check.IDPhase))
                            ids.Add(check.IDPhase);
                    }
                    // Even for an unsaved plan the phases are read from the database by id, so
                    // this path also needs a data manager.
                    using (MSADBDataManagerSession session = Manager.OpenSession())
                    {
                        return Manager.SelectJobQualityPhase(session, ids);
                    }
                }
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobQualityPhase(session, this);
                }
            }
        }

        public int PhasesCount
        {
            get
            {
                if (IsNew)
                {
                    // Goes through Phases, so counting on an unsaved plan also opens a session and
                    // loads the phases.
                    return Phases.Count;
                }
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.CountJobQualityPhase(session, this);
                }
            }
        }

        public JobQualityProductionCheckCollection GetChecks(String phase)
        {
            if (IsNew)
            {
                var result = new JobQualityProductionCheckCollection();
                foreach (MSADBJobQualityProductionCheck check in _checkCollection)
                {
                    // The name comparison is exact and case-sensitive, and pending checks whose
                    // Phase is null never match.
                    if (check.Phase != null && check.Phase.Name == phase)
                        result.Items.Add(check);
                }
                return result;
            }
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                return Manager.SelectJobQualityCheck(session, this, phase);
            }
        }

        public JobQualityProductionCheckCollection GetChecks(IJobQualityProductionPhase phase)
        {
            var current = phase as MSADBJobQualityProductionPhase;
            // The phase must be a saved MSADB phase whatever the plan's state; anything else
            // throws DataNotValid.
            if ((current == null) || current.IsNew)
            {
                throw new JobException(JobError.DataNotValid);
            }
            if (IsNew)
            {
                // An unsaved plan filters its pending checks by the phase's name, so two phases
                // with the same name select the same checks.
                return GetChecks(current.Name);
            }
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                return Manager.SelectJobQualityCheck(session, this, current);
            }
        }

        public void AddCheck(IJobQualityProductionCheck check)
        {
            AddCheck(new IJobQualityProductionCheck[] { check });
        }

        public void AddCheck(IEnumerable<IJobQualityProductionCheck> checkCollection)
        {
            // Validation comes first: a single unsaved or foreign check throws DataNotValid before
            // the pending list or the database changes.
            var list = ToSaved(checkCollection);
            if (IsNew)
            {
                foreach (var check in list)
                {
                    // Contains uses the overridden Equals, so a check already pending with the
                    // same _id is skipped.
                    if (!_checkCollection.Contains(check))
                        _checkCollection.Add(check);
                }
                return;
            }
            using (MSADBDataManagerSession session = Manager.OpenSession(true))
            {
                Manager.SaveJobQualityPlanCheck(session, this, list);
                // Reached only when the write returns; on an exception Close(true) is skipped and
                // only Dispose runs.
                session.Close(true);
            }
        }

        public void RemoveCheck()
        {
            if (IsNew)
            {
                // No argument means all checks: the pending list is emptied, and for a saved plan
                // the manager gets this plan with no list.
                _checkCollection.Clear();
                return;
            }
            using (MSADBDataManagerSession session = Manager.OpenSession(true))
            {
                Manager.DeleteJobQualityPlanCheck(session, this);
                session.Close(true);
            }
        }

        public void RemoveCheck(IJobQualityProductionCheck check)
        {
            RemoveCheck(new IJobQualityProductionCheck[] { check });
        }

        public void RemoveCheck(IEnumerable<IJobQualityProductionCheck> checkCollection)
        {
            var list = ToSaved(checkCollection);
            if (IsNew)
            {
                // List.Remove drops the first check equal by _id; checks that are not pending are
                // ignored.
                foreach (var check in list)
                    _checkCollection.Remove(check);
                return;
            }
            using (MSADBDataManagerSession session = Manager.OpenSession(true))
            {
                Manager.DeleteJobQualityPlanCheck(session, this, list);
                session.Close(true);
            }
        }

        private static List<MSADBJobQualityProductionCheck> ToSaved(IEnumerable<IJobQualityProductionCheck> checkCollection)
        {
            var list = new List<MSADBJobQualityProductionCheck>();
            foreach (IJobQualityProductionCheck check in checkCollection)
            {
                // A null element becomes null here and throws DataNotValid; a null collection
                // throws at foreach.
                var current = check as MSADBJobQualityProductionCheck;
                if ((current == null) || current.IsNew)
                {
                    throw new JobException(JobError.DataNotValid);
                }
                list.Add(current);
            }
            return list;
        }

        #endregion

        #region Profile series

        public JobQualityProductionProfileserieCollection Series
        {
            get
            {
                // Once SeriesUpdate exists its names take priority over the stored rows, so edits
                // show before Save. Each entry is a new profile series object that carries only
                // its Name.
                if (IsNew || _seriesUpdate != null)
                {
                    var result = new JobQualityProductionProfileserieCollection();
                    foreach (String name in SeriesUpdate)
                        result.Items.Add(new MSADBJobQualityProductionProfileserie(_dataSource) { Name = name });
                    return result;
                }
                // Saved and untouched: the series are read straight from the database without
                // filling SeriesUpdate.
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobQualityProfileserie(session, this);
                }
            }
        }

        public int SeriesCount
        {
            // Builds the whole collection, so on a saved, untouched plan this costs a database
            // read.
            get { return Series.Count; }
        }

        /// <summary>
        /// The series names Save writes; until changed it holds the stored ones.
        /// </summary>
        public List<String> SeriesUpdate
        {
            get
            {
                // First access on a saved plan copies the stored names; on an unsaved plan the
                // list starts empty.
                if (_seriesUpdate == null)
                {
                    _seriesUpdate = new List<String>();
                    if (!IsNew)
                    {
                        using (MSADBDataManagerSession session = Manager.OpenSession())
                        {
                            foreach (JobQualityProductionProfileserie serie in Manager.SelectJobQualityProfileserie(session, this))
                                _seriesUpdate.Add(serie.Name);
                        }
                    }
                }
                return _seriesUpdate;
            }
            // Assigning null discards the edits, and the next read reloads the stored names.
            set { _seriesUpdate = value; }
        }

        public void AddSerie(JobQualityProductionProfileserie profile)
        {
            AddSerie(new JobQualityProductionProfileserie[] { profile });
        }

        public void AddSerie(IEnumerable<JobQualityProductionProfileserie> profileCollection)
        {
            foreach (JobQualityProductionProfileserie profile in profileCollection)
            {
                // Names are compared exactly, so adding "A" twice keeps one entry while "A" and
                // "a" are both kept. A null profile throws at profile.Name.
                if (!SeriesUpdate.Contains(profile.Name))
                    SeriesUpdate.Add(profile.Name);
            }
        }

        public void RemoveSerie()
        {
            // On a saved plan that is not yet loaded, this reads the stored names first and then
            // clears them, so Save writes an empty set.
            SeriesUpdate.Clear();
        }

        public void RemoveSerie(JobQualityProductionProfileserie serie)
        {
            // Removes the first entry with that name; a missing name is ignored.
            SeriesUpdate.Remove(serie.Name);
        }

        public void RemoveSerie(IEnumerable<JobQualityProductionProfileserie> serieCollection)
        {
            foreach (JobQualityProductionProfileserie serie in serieCollection)
                SeriesUpdate.Remove(serie.Name);
        }

        /// <summary>
        /// The plan's series by name.
        /// </summary>
        public Dictionary<String, String> GetSerie()
        {
            var result = new Dictionary<String, String>();
            // The indexer overwrites instead of throwing, so duplicates placed through the setter
            // collapse: ["A","B","A"] gives two keys, A→A and B→B.
            foreach (String name in SeriesUpdate)
                result[name] = name;
            return result;
        }

        #endregion

        public void Save()
        {
            // Pending checks and series edits are dropped only after the manager returns; if the
            // manager throws, they are kept.
            Manager.SaveJobQualityPlan(new IJobQualityProductionPlan[] { this });
            _checkCollection.Clear();
            // With _seriesUpdate null again, Series and SeriesUpdate read the stored rows once the
            // plan has a PK.
            _seriesUpdate = null;
        }

        public void Delete()
        {
            // An unsaved plan has no row, so nothing is deleted and its pending checks stay.
            if (IsNew) return;
            Manager.DeleteJobQualityPlan(new IJobQualityProductionPlan[] { this });
            _checkCollection.Clear();
            // PK 0 makes IsNew true again, so later check reads use the emptied pending list while
            // _id still holds the old value.
            PK = 0;
        }
    }
}
