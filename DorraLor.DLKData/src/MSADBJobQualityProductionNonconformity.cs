/*
 * Represents a nonconformity read from an OleDb row and sends its solution links either to an
 * in-memory pending list or to the data manager. While PK is zero or less the object counts as
 * new, and Solutions, SolutionsCount, AddSolution and RemoveSolution work on _solutionCollection
 * only. Once PK is positive, each of them opens its own manager session instead. Save and Delete
 * pass the object to the manager as a one-element batch and then empty the pending list. Equals
 * and GetHashCode rest on _id, the last positive PK.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using System.ComponentModel;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Nonconformity (NONCONFORMITA row) in the local database. Solutions added to an unsaved
    /// nonconformity wait in memory and are written by the manager when it is saved; on a saved
    /// one they are written at once.
    /// </summary>
    internal class MSADBJobQualityProductionNonconformity : JobQualityNonconformity, IJobQualityProductionNonconformity
    {
        /// <summary>
        /// Null leaves the object detached, and every manager call then fails through Manager.
        /// </summary>
        private MSADBDataManager _dataSource;
        private int _id;
        private int _pk;
        /// <summary>
        /// Pending solutions of an unsaved nonconformity. It holds only saved solutions, because
        /// every addition goes through ToSaved, and no two equal ones, because AddSolution checks
        /// Contains first.
        /// </summary>
        private readonly List<MSADBJobQualityProductionNonconformitySolution> _solutionCollection =
            new List<MSADBJobQualityProductionNonconformitySolution>();

        /// <summary>
        /// Returns the list itself rather than a copy, so readers see later changes to it.
        /// </summary>
        internal IEnumerable<MSADBJobQualityProductionNonconformitySolution> SolutionCollection
        {
            get { return _solutionCollection; }
        }

        internal int SolutionCollectionCount
        {
            get { return _solutionCollection.Count; }
        }

        private MSADBDataManager Manager
        {
            get
            {
                // Throws UndefinedProvider when no data manager was given, before any session is
                // opened.
                if (_dataSource == null)
                {
                    throw new JobException(JobError.UndefinedProvider);
                }
                return _dataSource;
            }
        }

        // Binding shows the record's own fields as columns: key, new-flag and child lists stay hidden.
        [Browsable(false)]
        public int PK
        {
            get { return _pk; }
            set
            {
                // _id keeps the last positive PK, so the reset to 0 in Delete leaves Equals and
                // GetHashCode as they were.
                if (IsValid(value))
                {
                    _id = value;
                }
                _pk = value;
            }
        }

        [Browsable(false)]
        public bool IsNew
        {
            get { return _pk <= 0; }
        }

        internal MSADBJobQualityProductionNonconformity(MSADBDataManager dataSource) : this(dataSource, null)
        {
        }

        internal MSADBJobQualityProductionNonconformity(MSADBDataManager dataSource, OleDbDataReader reader)
        {
            _dataSource = dataSource;
            if (reader != null)
            {
                // Direct casts throw InvalidCastException on DBNull or another column type, so a
                // null Descrizione makes the constructor throw.
                PK = (int)reader["PK"];
                Name = (string)reader["Nome"];
                Description = (string)reader["Descrizione"];
            }
        }

        public static bool IsValid(int id)
        {
            return id > 0;
        }

        public override bool Equals(object obj)
        {
            var nonconformity = obj as MSADBJobQualityProductionNonconformity;
            // True only when both _id values are positive and equal. Two unsaved nonconformities
            // are never equal, and one is not even equal to itself while _id is 0.
            return nonconformity != null && IsValid(_id) && IsValid(nonconformity._id) && _id == nonconformity._id;
        }

        public override int GetHashCode()
        {
            // Follows _id, so every unsaved object hashes as 0 and the hash changes when the first
            // positive PK is set.
            return _id.GetHashCode();
        }

        [Browsable(false)]
        public JobQualityProductionNonconformitySolutionCollection Solutions
        {
            get
            {
                if (IsNew)
                {
                    // Unsaved: a new collection is filled from the pending list on each read, with
                    // no database call.
                    var pending = new JobQualityProductionNonconformitySolutionCollection();
                    pending.Items.AddRange(_solutionCollection);
                    return pending;
                }
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    // Saved: the manager reads the stored links in a session that is disposed as
                    // soon as the result returns.
                    return Manager.SelectJobQualityNonconformitySolution(session, this);
                }
            }
        }

        [Browsable(false)]
        public int SolutionsCount
        {
            get
            {
                if (IsNew)
                {
                    return _solutionCollection.Count;
                }
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.CountJobQualityNonconformitySolution(session, this);
                }
            }
        }

        public void Save()
        {
            // The pending list is cleared only after the manager returns; if the manager throws,
            // the pending solutions are kept.
            Manager.SaveJobQualityNonconformity(new IJobQualityProductionNonconformity[] { this });
            _solutionCollection.Clear();
        }

        public void Delete()
        {
            // An unsaved nonconformity has no row, so Delete does nothing and PK stays as it is.
            if (IsNew) return;
            Manager.DeleteJobQualityNonconformity(new IJobQualityProductionNonconformity[] { this });
            _solutionCollection.Clear();
            // PK 0 makes IsNew true again, while _id still holds the old value.
            PK = 0;
        }

        public void AddSolution(IJobQualityProductionNonconformitySolution solution)
        {
            AddSolution(new IJobQualityProductionNonconformitySolution[] { solution });
        }

        public void AddSolution(IEnumerable<IJobQualityProductionNonconformitySolution> solutionCollection)
        {
            // ToSaved runs first, so a single unsaved or foreign solution throws DataNotValid
            // before the list or the database changes.
            var list = ToSaved(solutionCollection);
            if (IsNew)
            {
                foreach (var solution in list)
                {
                    // Contains uses the overridden Equals, so a solution already pending with the
                    // same _id is skipped.
                    if (!_solutionCollection.Contains(solution))
                    {
                        _solutionCollection.Add(solution);
                    }
                }
                return;
            }
            using (MSADBDataManagerSession session = Manager.OpenSession(true))
            {
                Manager.SaveJobQualityNonconformitySolution(session, this, list);
                // Reached only when the save returns; an exception skips Close(true) and leaves
                // the session to the using block's Dispose.
                session.Close(true);
            }
        }

        public void RemoveSolution()
        {
            if (IsNew)
            {
                // With no argument every pending solution is dropped; on a saved nonconformity the
                // manager gets only this object, with no list.
                _solutionCollection.Clear();
                return;
            }
            using (MSADBDataManagerSession session = Manager.OpenSession(true))
            {
                Manager.DeleteJobQualityNonconformitySolution(session, this);
                session.Close(true);
            }
        }

        public void RemoveSolution(IJobQualityProductionNonconformitySolution solution)
        {
            RemoveSolution(new IJobQualityProductionNonconformitySolution[] { solution });
        }

        public void RemoveSolution(IEnumerable<IJobQualityProductionNonconformitySolution> solutionCollection)
        {
            var list = ToSaved(solutionCollection);
            if (IsNew)
            {
                foreach (var solution in list)
                {
                    // Remove matches by Equals and drops the first equal item; solutions that are
                    // not pending are ignored.
                    _solutionCollection.Remove(solution);
                }
                return;
            }
            using (MSADBDataManagerSession session = Manager.OpenSession(true))
            {
                Manager.DeleteJobQualityNonconformitySolution(session, this, list);
                session.Close(true);
            }
        }

        /// <summary>
        /// Only saved solutions of this data manager can be linked; anything else is refused
        /// before the database is touched.
        /// </summary>
        private static List<MSADBJobQualityProductionNonconformitySolution> ToSaved(IEnumerable<IJobQualityProductionNonconformitySolution> solutionCollection)
        {
            // A null element becomes null through the as-cast and throws DataNotValid; a null
            // collection throws NullReferenceException at foreach.
            var list = new List<MSADBJobQualityProductionNonconformitySolution>();
            foreach (IJobQualityProductionNonconformitySolution solution in solutionCollection)
            {
                var current = solution as MSADBJobQualityProductionNonconformitySolution;
                if ((current == null) || current.IsNew)
                {
                    throw new JobException(JobError.DataNotValid);
                }
                list.Add(current);
            }
            return list;
        }
    }
}
