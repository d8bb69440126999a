/*
 * Represents one quality check of a production job as a row that is read from and written back to
 * an OleDb database through an MSADBDataManager. The check stores only integer keys for its phase,
 * feature, acceptance, document, utensil and sampling. The matching properties turn a saved object
 * into its key on set, and load the object through a short-lived manager session on get. While PK
 * is not positive the check counts as new: plans read as empty, and nonconformity links are held
 * in a local buffer that Save and Delete empty. Once the check is persisted, nonconformity links
 * are read and written directly in the database, and Delete refuses a check that
 * IsJobQualityCheckMapped reports as mapped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    internal class MSADBJobQualityProductionCheck : JobQualityCheck, IJobQualityProductionCheck
    {
        #region Constants

        /// <summary>
        /// Key value that Delete writes back into PK, so IsNew becomes true again after a
        /// successful delete.
        /// </summary>
        internal const int New = 0;

        #endregion

        #region Private fields informations

        private MSADBDataManager _dataSource;
        /// <summary>
        /// Follows _pk only while the key is positive and is what Equals and GetHashCode use; for
        /// example, PK = 42 sets both fields to 42, and a later PK = 0 leaves _id at 42, so the
        /// deleted object keeps its identity.
        /// </summary>
        private int _id;
        private int _pk;
        private int _idPhase;
        private int _idFeature;
        private int _idAcceptance;
        private int _idUtensil;
        private int _idSampling;
        private int _idDocument;

        /// <summary>
        /// Nonconformity links gathered while the check is new; only AddNonconformity fills it,
        /// Nonconformities and NonconformitiesCount read it, and Save, Delete and the
        /// RemoveNonconformity overloads empty or shrink it.
        /// </summary>
        private readonly List<MSADBJobQualityProductionNonconformity> _nonconformityCollection =
            new List<MSADBJobQualityProductionNonconformity>();

        #endregion

        #region Internal Collections

        /// <summary>
        /// Exposes only the local buffer to code in this assembly, never the database links of a
        /// persisted check.
        /// </summary>
        internal IEnumerable<MSADBJobQualityProductionNonconformity> NonconformityCollection
        {
            get { return _nonconformityCollection; }
        }

        internal int NonconformityCollectionCount
        {
            get { return _nonconformityCollection.Count; }
        }

        #endregion

        #region Private property

        /// <summary>
        /// Every database access goes through this getter, so any path that needs a session fails
        /// with UndefinedProvider when no data source was given; the new-object shortcuts in Plans,
        /// PlansCount and the nonconformity members never reach it.
        /// </summary>
        private MSADBDataManager Manager
        {
            get
            {
                if (_dataSource == null)
                {
                    throw new JobException(JobError.UndefinedProvider);
                }
                return _dataSource;
            }
        }

        #endregion

        #region Internal property

        /// <summary>
        /// Unlike Manager, this returns null without throwing; the copy constructor reads it to
        /// share the source's manager.
        /// </summary>
        internal MSADBDataManager DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        #endregion

        #region Public property

        public int PK
        {
            get { return _pk; }
            set
            {
                // Only positive keys reach _id, so resetting PK to New or to a negative value
                // never clears the identity that Equals uses.
                if (IsValid(value))
                {
                    _id = value;
                }
                _pk = value;
            }
        }

        public bool IsNew
        {
            // Any key of zero or below counts as new, negative values included, not just New.
            get { return _pk <= 0; }
        }

        public int IDPhase
        {
            get { return _idPhase; }
            set { _idPhase = value; }
        }

        public int IDFeature
        {
            get { return _idFeature; }
            set { _idFeature = value; }
        }

        public int IDAcceptance
        {
            get { return _idAcceptance; }
            set { _idAcceptance = value; }
        }

        public int IDUtensil
        {
            get { return _idUtensil; }
            set { _idUtensil = value; }
        }

        public int IDSampling
        {
            get { return _idSampling; }
            set { _idSampling = value; }
        }

        public int IDDocument
        {
            get { return _idDocument; }
            set { _idDocument = value; }
        }

        #endregion

        #region Constructor

        public MSADBJobQualityProductionCheck() : this(null, null)
        {
        }

        internal MSADBJobQualityProductionCheck(OleDbDataReader reader) : this(null, reader)
        {
        }

        internal MSADBJobQualityProductionCheck(MSADBDataManager dataSource) : this(dataSource, null)
        {
        }

        /// <summary>
        /// Without a reader only the data source is stored and all six keys stay 0, so Save rejects
        /// the object until every related object has been assigned.
        /// </summary>
        internal MSADBJobQualityProductionCheck(
            MSADBDataManager dataSource,
            OleDbDataReader reader)
        {
            _dataSource = dataSource;

            if (reader != null)
            {
                // Each column is unboxed with a direct cast, so it must hold a non-null value of
                // exactly that type; a DBNull or a differently typed column throws
                // InvalidCastException.
                PK = (int) reader["PK"];
                IDPhase = (int) reader["Fase"];
                IDFeature = (int) reader["Caratteristica"];
                IDAcceptance = (int) reader["Accettabilita"];
                IDDocument = (int) reader["Documentazione"];
                IDUtensil = (int) reader["Utensile"];
                IDSampling = (int) reader["Campionamento"];
                Name = (string) reader["Nome"];
                Description = (string) reader["Descrizione"];
                // Assigning through base skips the override below, which would load plans through
                // Manager and throw when this constructor received no data source.
                base.JobItemType = (JobItemType) reader["TipoStrutture"];
                Position = (int) reader["PosizioneInFase"];
            }
        }

        /// <summary>
        /// Copies the descriptive fields and the six keys but not PK, _id or buffered
        /// nonconformities, so the copy is a new, unsaved check that compares unequal to its
        /// source; a null argument leaves an empty check with no data source.
        /// </summary>
        internal MSADBJobQualityProductionCheck(MSADBJobQualityProductionCheck check)
        {
            if (check != null)
            {
                _dataSource = check.DataSource;
                Name = check.Name;
                Description = check.Description;
                base.JobItemType = check.JobItemType;
                Position = check.Position;
                IDPhase = check.IDPhase;
                IDFeature = check.IDFeature;
                IDAcceptance = check.IDAcceptance;
                IDDocument = check.IDDocument;
                IDUtensil = check.IDUtensil;
                IDSampling = check.IDSampling;
            }
        }

        #endregion

        #region Equals

        /// <summary>
        /// Shared key rule: only strictly positive values identify a stored row, while 0 and
        /// negative values mean none.
        /// </summary>
        public static bool IsValid(int id)
        {
            return id > 0;
        }

        public override bool Equals(object obj)
        {
            var check = obj as MSADBJobQualityProductionCheck;
            if (check == null) return false;

            // Reference identity is not consulted, so two checks are equal only when both carry
            // the same positive _id, and an instance that never held a positive key equals
            // nothing, not even itself.
            if (IsValid(_id) && IsValid(check._id) && _id == check._id) return true;

            return false;
        }

        public override int GetHashCode()
        {
            // Equal checks share _id, so they hash alike; every never-saved check hashes to 0.
            return _id.GetHashCode();
        }

        #endregion

        #region JobItemType

        public override JobItemType JobItemType
        {
            set
            {
                // The plan test runs only when the type changes to something other than None, so
                // setting None or the current value always succeeds; for example, with plans of
                // type A and None, changing to A passes, while changing to B throws DataNotValid
                // naming this check and the type-A plan.
                if ((value != JobItemType) && (value != JobItemType.None))
                {
                    // For a new check Plans is empty, so nothing can block the change; for a
                    // persisted check each call loads the plans through a fresh session.
                    foreach (IJobQualityProductionPlan planAssociated in Plans)
                    {
                        if ((planAssociated.JobItemType != JobItemType.None) &&
                            (planAssociated.JobItemType != value))
                        {
                            throw new JobException(
                                      JobError.DataNotValid,
                                      Translator.TranslateJobExceptionOnJobItemTypeNotValid(value))
                                  {
                                      Data = {{"Check", Name}
                                      , {"Plan", planAssociated.Name}
                                  }
                                  };
                        }
                    }
                }
                base.JobItemType = value;
            }
        }

        #endregion

        #region Plan

        public JobQualityProductionPlanCollection Plans
        {
            get
            {
                // A new check has no stored plans, so an empty collection is returned without
                // needing a data source.
                if (IsNew) return new JobQualityProductionPlanCollection();
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobQualityPlan(session, this);
                }
            }
        }

        public int PlansCount
        {
            get
            {
                if (IsNew)
                {
                    return 0;
                }

                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.CountJobQualityPlan(session, this);
                }
            }
        }

        #endregion

        #region Phase

        public IJobQualityProductionPhase Phase
        {
            get
            {
                // An unset key returns null without opening a session, so a check with no phase
                // needs no data source here.
                if (!MSADBJobQualityProductionPhase.IsValid(IDPhase)) return null;

                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobQualityPhase(session, this);
                }
            }
            set
            {
                // Only a saved MSADBJobQualityProductionPhase is accepted, because only its
                // positive PK can be stored; another implementation of the interface, or an
                // unsaved phase, throws DataNotValid, and null clears the key to 0.
                if (value != null)
                {
                    var phase = value as MSADBJobQualityProductionPhase;

                    //Controllo che la fase non sia nuova
                    if ((phase == null) || (phase.IsNew))
                    {
                        throw new JobException(JobError.DataNotValid);
                    }
                    IDPhase = phase.PK;
                }
                else
                {
                    IDPhase = 0;
                }
            }
        }

        #endregion

        #region Feature

        public IJobQualityProductionFeature Feature
        {
            get
            {
                if (!MSADBJobQualityProductionFeature.IsValid(IDFeature)) return null;

                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobQualityFeature(session, this);
                }
            }
            set
            {
                // Same rules as the Phase setter; clearing the key to 0 makes Save reject the
                // check until a feature is set again.
                if (value != null)
                {
                    var feature = value as MSADBJobQualityProductionFeature;

                    //Controllo che la caratteristica non sia nuova
                    if ((feature == null) || feature.IsNew)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }
                    IDFeature = feature.PK;
                }
                else
                {
                    IDFeature = 0;
                }
            }
        }

        #endregion

        #region Acceptance

        public IJobQualityProductionAcceptance Acceptance
        {
            get
            {
                if (!MSADBJobQualityProductionAcceptance.IsValid(IDAcceptance)) return null;

                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobQualityAcceptance(session, this);
                }
            }
            set
            {
                // Same rules as the Phase setter, applied to the acceptance key.
                if (value != null)
                {
                    var acceptance = value as MSADBJobQualityProductionAcceptance;

                    //Controllo che l'accettabilitá non sia nuova
                    if ((acceptance == null) || acceptance.IsNew)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }
                    IDAcceptance = acceptance.PK;
                }
                else
                {
                    IDAcceptance = 0;
                }
            }
        }

        #endregion

        #region Document

        public IJobQualityProductionDocument Document
        {
            get
            {
                if (!MSADBJobQualityProductionDocument.IsValid(IDDocument)) return null;

                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobQualityDocument(session, this);
                }
            }
            set
            {
                // Same rules as the Phase setter, applied to the document key.
                if (value != null)
                {
                    var document = value as MSADBJobQualityProductionDocument;

                    //Controllo che la documentazione non sia nuova
                    if ((document == null) || document.IsNew)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }
                    IDDocument = document.PK;
                }
                else
                {
                    IDDocument = 0;
                }
            }
        }

        #endregion

        #region Utensile

        public IJobQualityProductionUtensil Utensil
        {
            get
            {
                if (!MSADBJobQualityProductionUtensil.IsValid(IDUtensil)) return null;

                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobQualityUtensil(session, this);
                }
            }
            set
            {
                // Same rules as the Phase setter, applied to the utensil key.
                if (value != null)
                {
                    var utensil = value as MSADBJobQualityProductionUtensil;

                    //Controllo che l'utensile non sia nuovo
                    if ((utensil == null) || utensil.IsNew)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }
                    IDUtensil = utensil.PK;
                }
                else
                {
                    IDUtensil = 0;
                }
            }
        }

        #endregion

        #region Campionamento

        public IJobQualityProductionSampling Sampling
        {
            get
            {
                if (!MSADBJobQualityProductionSampling.IsValid(IDSampling)) return null;

                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobQualitySampling(session, this);
                }
            }

            set
            {
                // Same rules as the Phase setter; a null sampling leaves IDSampling at 0, which
                // Save rejects.
                if (value != null)
                {
                    var sampling = value as MSADBJobQualityProductionSampling;

                    //Controllo che il campionamento non sia nuovo
                    if ((sampling == null) || sampling.IsNew)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }
                    IDSampling = sampling.PK;
                }
                else
                {
                    IDSampling = 0;
                }
            }
        }

        #endregion

        #region Save - Delete

        /// <summary>
        /// All six keys must be positive before anything is written; for example, IDPhase 3,
        /// IDFeature 5 and IDSampling 0 throws DataNotValid on the sampling key alone, and the
        /// buffer stays as it was.
        /// </summary>
        public void Save()
        {
            //Controllo che non ci siano informazioni persistenti non valide

            if (!(MSADBJobQualityProductionPhase.IsValid(IDPhase))
                || !(MSADBJobQualityProductionFeature.IsValid(IDFeature))
                || !(MSADBJobQualityProductionAcceptance.IsValid(IDAcceptance))
                || !(MSADBJobQualityProductionDocument.IsValid(IDDocument))
                || !(MSADBJobQualityProductionUtensil.IsValid(IDUtensil))
                || !(MSADBJobQualityProductionSampling.IsValid(IDSampling)))
            {
                throw new JobException(JobError.DataNotValid);
            }

            // The manager receives the check in a one-element array, and the buffer is emptied
            // only after that call returns, so a failing save keeps the buffered links.
            Manager.SaveJobQualityCheck(new IJobQualityProductionCheck[] {this});
            this._nonconformityCollection.Clear();
        }

        public void Delete()
        {
            // Deleting a new check does nothing: no row exists, and the buffer is kept.
            if (IsNew) return;
            bool mapped = false;
            // The mapping test uses its own session, which is closed before the manager performs
            // the delete.
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                mapped = Manager.IsJobQualityCheckMapped(session, this);
            }

            // A mapped check is refused with OperationForbidden before any row is removed.
            if (mapped)
            {
                throw new JobException(JobError.OperationForbidden);
            }

            Manager.DeleteJobQualityCheck(new IJobQualityProductionCheck[] {this});
            this._nonconformityCollection.Clear();
            // Resetting PK makes the object new again, but _id keeps the old key, so it still
            // equals other instances loaded with that key.
            PK = New;
        }

        #endregion

        #region Clone

        public IJobQualityProductionCheck Clone(string name)
        {
            // The copy constructor drops the key, so the clone is a new check with the same links
            // and type under the given name, and it must be saved separately.
            return new MSADBJobQualityProductionCheck(this) {Name = name};
        }

        #endregion

        #region Fasi

        public bool HasPhase(IJobQualityProductionPhase phase)
        {
            var phaseAssociated = phase as MSADBJobQualityProductionPhase;

            // Returns false for null, for a phase of another implementation and for an unsaved
            // phase, without touching the database; otherwise only the keys are compared.
            if ((phaseAssociated == null) || (phaseAssociated.IsNew))
            {
                return false;
            }

            return IDPhase == phaseAssociated.PK;
        }

        #endregion

        #region NonConformitá

        public JobQualityProductionNonconformityCollection Nonconformities
        {
            get
            {
                // While the check is new the buffered links are wrapped in a collection; once
                // persisted, the links come from the database and the buffer is not consulted.
                if (IsNew)
                {
                    return new JobQualityProductionNonconformityCollection(_nonconformityCollection);
                }

                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobQualityNonconformity(session, this);
                }
            }
        }

        public int NonconformitiesCount
        {
            get
            {
                if (IsNew)
                {
                    return _nonconformityCollection.Count;
                }

                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.CountJobQualityNonconformity(session, this);
                }
            }
        }

        public void AddNonconformity(IJobQualityProductionNonconformity nonconformity)
        {
            // Delegates to the collection overload so both forms share the same validation.
            AddNonconformity(new IJobQualityProductionNonconformity[] {nonconformity});
        }

        public void AddNonconformity(IEnumerable<IJobQualityProductionNonconformity> nonconformityCollection)
        {
            // A new check has no row to link to yet, so links are buffered until Save.
            if (IsNew)
            {
                foreach (IJobQualityProductionNonconformity nonconformity in nonconformityCollection)
                {
                    // Items are validated one at a time while adding, so an invalid third item
                    // leaves the first two in the buffer; links already present by Equals are
                    // skipped.
                    var currNonconformity = nonconformity as MSADBJobQualityProductionNonconformity;
                    //Controllo che la non conformità non sia nuova
                    if ((currNonconformity == null) || currNonconformity.IsNew)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }
                    if (!_nonconformityCollection.Contains(currNonconformity))
                    {
                        _nonconformityCollection.Add(currNonconformity);
                    }
                }
            }
            else
            {
                // For a persisted check the whole batch is validated before the session opens, so
                // a single invalid item writes nothing.
                var list = new List<MSADBJobQualityProductionNonconformity>();
                foreach (IJobQualityProductionNonconformity nonconformity in nonconformityCollection)
                {
                    var currNonconformity = nonconformity as MSADBJobQualityProductionNonconformity;
                    //Controllo che la non conformità non sia nuova
                    if ((currNonconformity == null) || currNonconformity.IsNew)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }
                    list.Add(currNonconformity);
                }

                // Close(true) is reached only after the write returns; if
                // SaveJobQualityCheckNonconformity throws, the using block just disposes the
                // session.
                using (MSADBDataManagerSession session = Manager.OpenSession(true))
                {
                    Manager.SaveJobQualityCheckNonconformity(session, this, list);
                    session.Close(true);
                }
            }
        }

        /// <summary>
        /// Removes all links: for a new check it clears the buffer, otherwise it deletes every
        /// stored link of this check.
        /// </summary>
        public void RemoveNonconformity()
        {
            if (IsNew)
            {
                _nonconformityCollection.Clear();
                return;
            }

            using (MSADBDataManagerSession session = Manager.OpenSession(true))
            {
                Manager.DeleteJobQualityCheckNonconformity(session, this);
                session.Close(true);
            }
        }

        public void RemoveNonconformity(IJobQualityProductionNonconformity nonconformity)
        {
            RemoveNonconformity(new IJobQualityProductionNonconformity[] {nonconformity});
        }

        public void RemoveNonconformity(IEnumerable<IJobQualityProductionNonconformity> nonconformityCollection)
        {
            if (IsNew)
            {
                foreach (IJobQualityProductionNonconformity nonconformity in nonconformityCollection)
                {
                    // List.Remove returns false for items not in the buffer, so absent links are
                    // ignored; an invalid item throws after earlier items were already removed.
                    var currNonconformity = nonconformity as MSADBJobQualityProductionNonconformity;
                    //Controllo che la non conformità non sia nuova
                    if ((currNonconformity == null) || currNonconformity.IsNew)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }
                    _nonconformityCollection.Remove(currNonconformity);
                }
            }
            else
            {
                // As in AddNonconformity, the whole batch is validated before the database is
                // touched.
                var list = new List<MSADBJobQualityProductionNonconformity>();
                foreach (IJobQualityProductionNonconformity nonconformity in nonconformityCollection)
                {
                    var currNonconformity = nonconformity as MSADBJobQualityProductionNonconformity;
                    //Controllo che la non conformità non sia nuova
                    if ((currNonconformity == null) || currNonconformity.IsNew)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }
                    list.Add(currNonconformity);
                }

                // Same session pattern as AddNonconformity, but this overload deletes only the
                // listed links.
                using (MSADBDataManagerSession session = Manager.OpenSession(true))
                {
                    Manager.DeleteJobQualityCheckNonconformity(session, this, list);
                    session.Close(true);
                }
            }
        }

        #endregion
    }
}
