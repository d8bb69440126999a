/*
 * Holds one quality check of a job or job item, built from a single OleDb reader row, and tracks
 * the user's edits to it. The static loaders create an instance and fill it, from a plan row or
 * from an executed row, then return null when the row's job, item, phase, set or code does not
 * match the caller's. Loading an executed row also stores each editable value in a twin
 * ...Original field. IsChanged compares every value with its twin, and RefreshStatus copies
 * current values into the twins. Counter updates are staged in NewCounters, applied by
 * CommitCounters and passed through a static event to every live instance with the same job code
 * and plan check key.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace DorraLor.DLKData
{
    /// <summary>
    /// JobQualityProductionCheckExec per MS Access
    /// </summary>
    internal class MSADBJobQualityExecCheck : MSADBJobQualityCheck, IJobQualityProductionCheckMapped, IJobQualityCheck, IJobQualityProductionCheckExec, IJobQualityHistoryCheckExec
    {
        /// <summary>
        /// Nuovo
        /// </summary>
        internal const int New = 0;

        // dichiarazioni
        private readonly MSADBDataManager _dataSource;
        /// <summary>
        /// Each editable value (account, nonconformity, solution, date, note, status) has an
        /// ...Original twin holding the value last loaded or refreshed; IsChanged compares each
        /// pair and RefreshStatus resets them.
        /// </summary>
        private string _account = string.Empty;
        private string _accountOriginal = string.Empty;
        /// <summary>
        /// Key of the check in the job plan; together with JobCode it decides which instances
        /// OnCountersChanged updates when another instance commits counters.
        /// </summary>
        private int _pkCheck;
        /// <summary>
        /// Key of the executed record, left at zero (the New value) for a check loaded from the
        /// plan only; IsExecuted is true just when it is above zero.
        /// </summary>
        private int _pkExecuted;
        /// <summary>
        /// Key of the check set; LoadFromQualityCheckExecuted keeps a row only when the set key
        /// read from it equals the caller's set PK.
        /// </summary>
        private int _pkSet;
        private IJob _job;
        private IJobItemInfo _jobItem;
        private IJobQualityPlan _plan;
        private IJobQualityPhase _phase;
        private IJobQualityFeature _feature;
        private IJobQualityAcceptance _acceptance;
        private IJobQualityDocument _document;
        private IJobQualitySampling _sampling;
        private IJobQualityUtensil _utensil;
        private IJobQualityNonconformity _nonconformity;
        private IJobQualityNonconformity _nonconformityOriginal;
        private IJobQualityNonconformitySolution _solution;
        private IJobQualityNonconformitySolution _solutionOriginal;
        /// <summary>
        /// MinValue stands for a check with no verification date until an executed row supplies
        /// one.
        /// </summary>
        private DateTime _verificationDate = DateTime.MinValue;
        private DateTime _verificationDateOriginal = DateTime.MinValue;
        private string _note = string.Empty;
        private string _noteOriginal = string.Empty;
        private JobQualityCheckStatus _status;
        private JobQualityCheckStatus _statusOriginal;
        private int _counterExecuted;
        private int _counterVerified;
        private int _counterCompliant;
        /// <summary>
        /// Pending counter values kept apart from the three live counters; null means nothing is
        /// pending, and CommitCounters does nothing in that case.
        /// </summary>
        private JobQualityProductionCheckExecCounter _newCounters;

        /// <summary>
        /// Static, so a single event is shared by all instances of this class; each instance adds a
        /// wrapper that holds it through a weak reference, so the subscription alone does not keep
        /// the instance alive.
        /// </summary>
        private static event EventHandler CountersChanged;
        /// <summary>
        /// Kept so the finalizer can remove exactly the delegate the constructor added, since a
        /// second call to CreateCountersChangedHandler would build a different delegate that the
        /// event would not find.
        /// </summary>
        private readonly EventHandler _countersChangedHandler;

        /// <summary>
        /// Chiave del controllo qualità nel piano del lavoro
        /// </summary>
        public int PKCheck
        {
            get { return _pkCheck; }
            set { _pkCheck = value; }
        }
        /// <summary>
        /// Chiave del controllo qualità eseguito
        /// </summary>
        public int PKExecuted
        {
            get { return _pkExecuted; }
            set { _pkExecuted = value; }
        }
        /// <summary>
        /// Chiave dell'insieme controlli qualità cui appartiene questo controllo
        /// </summary>
        public int PKSet
        {
            get { return _pkSet; }
            set { _pkSet = value; }
        }
        /// <summary>
        /// Lavoro
        /// </summary>
        public IJob Job
        {
            get { return _job; }
            set { _job = value; }
        }
        /// <summary>
        /// Codice del lavoro
        /// </summary>
        public string JobCode
        {
            get
            {
                if (_job != null)
                    return _job.Code;
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// Articolo 
        /// </summary>
        public IJobItemInfo JobItem
        {
            get { return _jobItem; }
            set { _jobItem = value; }
        }
        /// <summary>
        /// Codice dell'articolo
        /// </summary>
        public string JobItemCode
        {
            get
            {
                if (_jobItem != null)
                    return _jobItem.Code;
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// Stato verifica originale
        /// </summary>
        public JobQualityCheckStatus StatusOriginal
        {
            get { return _statusOriginal; }
        }
        /// <summary>
        /// Indica se la caratteristica è stata eseguita
        /// </summary>
        public bool IsExecuted
        {
            get { return _pkExecuted > 0; }
        }
        /// <summary>
        /// Indica se la caratteristica eseguita è stata verificata
        /// </summary>
        public bool IsVerified
        {
            // Any status other than Unknown counts as verified, whether the check passed or
            // failed.
            get { return _status != JobQualityCheckStatus.Unknown; }
        }
        /// <summary>
        /// Indica se la caratteristica eseguita è stata modificata
        /// </summary>
        public bool IsChanged
        {
            get
            {
                // Nonconformity and solution are compared by reference, so a new object with the
                // same name still counts as a change; strings and the date are compared by value.
                if (_nonconformity != _nonconformityOriginal)
                    return true;
                if (_solution != _solutionOriginal)
                    return true;
                if (_verificationDate != _verificationDateOriginal)
                    return true;
                if (_note != _noteOriginal)
                    return true;
                if (_status != _statusOriginal)
                    return true;
                if (_account != _accountOriginal)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Controlli qualità eseguiti su questa caratteristica
        /// </summary>
        public int CounterExecuted
        {
            get { return _counterExecuted; }
            set { _counterExecuted = value; }
        }
        /// <summary>
        /// Controlli qualità verificati su questa caratteristica
        /// </summary>
        public int CounterVerified
        {
            get { return _counterVerified; }
            set { _counterVerified = value; }
        }
        /// <summary>
        /// Controlli qualità conformi su questa caratteristica
        /// </summary>
        public int CounterCompliant
        {
            get { return _counterCompliant; }
            set { _counterCompliant = value; }
        }
        /// <summary>
        /// Nuovi contatori dei controlli qualità su questa caratteristica
        /// </summary>
        public JobQualityProductionCheckExecCounter NewCounters
        {
            get { return _newCounters; }
            set { _newCounters = value; }
        }

        /// <summary>
        /// Private, so instances come only from the static loaders and Clone; a null data source
        /// fails here, before the instance can subscribe to the shared event or open sessions
        /// later.
        /// </summary>
        private MSADBJobQualityExecCheck(MSADBDataManager dataSource)
        {
            if (dataSource == null)
                throw new JobException(JobError.UndefinedProvider);
            _dataSource = dataSource;
            // la registrazione del metodo OnCountersChanged nella chiamata dell'evento non è automatica poiché è definito come static
            _countersChangedHandler = CreateCountersChangedHandler(this);
            CountersChanged += _countersChangedHandler;
        }
        /// <summary>
        /// Runs when the garbage collector finalizes the instance, which the weak reference in the
        /// handler allows while the handler is still subscribed; until then a handler whose target
        /// is gone does nothing.
        /// </summary>
        ~MSADBJobQualityExecCheck()
        {
            // la de-registrazione del metodo OnCountersChanged nella chiamata dell'evento non è automatica poiché è definito come static
            CountersChanged -= _countersChangedHandler;
        }
        /// <summary>
        /// Metodo per la creazione dell'oggetto
        /// </summary>
        /// <param name="reader">L'oggetto che esegue la lettura</param>
        /// <param name="job">Oggetto lavoro</param>
        /// <param name="jobItemInfo">Oggetto info articolo</param>
        public static MSADBJobQualityExecCheck LoadFromQualityCheckMapped(MSADBDataManager dataSource, OleDbDataReader reader, IJobProduction job, IJobProductionItemInfo jobItemInfo)
        {
            // cerco di creare il controllo qualità
            if (String.Compare(Convert.ToString(reader["Commessa"]), job.Code, true) == 0)
            {
                // Created only after the row's Commessa matches job.Code ignoring case.
                // FillQualityCheck has to run before the phase test below because it is what sets
                // _phase.
                MSADBJobQualityExecCheck execCheck = new MSADBJobQualityExecCheck(dataSource);
                // riempio i campi dell'oggettocontrollo qualità
                execCheck.FillQualityCheck(reader);
                // valorizzo Job
                execCheck._job = job;
                // se la fase è di tipo articolo verifico l'articolo
                if (execCheck._phase.Type == JobQualityPhaseType.JobItem)
                {
                    // For an item-phase check the row must belong to this item: jobItemInfo must
                    // be given, its parent's code must equal the job code, and its code must equal
                    // the Struttura column, all ignoring case. Any mismatch gives null. For other
                    // phase types _jobItem stays null.
                    if (jobItemInfo == null || String.Compare(jobItemInfo.Parent.Code, job.Code, true) != 0 || String.Compare(jobItemInfo.Code, Convert.ToString(reader["Struttura"]), true) != 0)
                        return null;
                    else
                        execCheck._jobItem = jobItemInfo;
                }
                // Code returns the item code for item phases and the job code otherwise, so this
                // compares the row's Codice with one of those. Example: a job-phase check of job A
                // is kept only if Codice is A, in any case.
                if (String.Compare(execCheck.Code, Convert.ToString(reader["Codice"]), true) != 0)
                    return null;
                else
                    return execCheck;
            }
            // A row of another job also gives null; callers get null for every kind of mismatch.
            return null;
        }
        /// <summary>
        /// Metodo per la creazione dell'oggetto
        /// </summary>
        /// <param name="reader">L'oggetto che esegue la lettura</param>
        /// <param name="set">Insieme di cui il controllo fa parte</param>
        public static MSADBJobQualityExecCheck LoadFromQualityCheckMapped(MSADBDataManager dataSource, OleDbDataReader reader, MSADBJobQualityCheckSet set)
        {
            // Reuses the job and item matching above with the set's job and item, then adds the
            // set-level tests below.
            MSADBJobQualityExecCheck execCheck = LoadFromQualityCheckMapped(dataSource, reader, set.Job, set.JobItem);
            if (execCheck != null)
            {
                execCheck._pkSet = set.PK;
                // The phase name is compared with != and so is case-sensitive, while the code test
                // below ignores case; either mismatch gives null.
                if (set.PhaseName != execCheck._phase.Name || set.PhaseType != execCheck._phase.Type)
                    return null;
                if (String.Compare(execCheck.Code, set.Code, true) != 0)
                    return null;
            }
            return execCheck;
        }
        /// <summary>
        /// Metodo per la creazione dell'oggetto
        /// </summary>
        /// <param name="reader">L'oggetto che esegue la lettura</param>
        /// <param name="set">Insieme di cui il controllo fa parte</param>
        public static MSADBJobQualityExecCheck LoadFromQualityCheckExecuted(MSADBDataManager dataSource, OleDbDataReader reader, MSADBJobQualityCheckSet set)
        {
            // cerco di creare il controllo qualità
            if (String.Compare(((string)reader["Commessa"]), set.JobCode, true) == 0)
            {
                // Filling from an executed row also reads the set key and the Original snapshots.
                // The row is kept only if its Insieme equals set.PK and, after the set's job and
                // item are assigned, its computed Code matches set.Code ignoring case.
                MSADBJobQualityExecCheck execCheck = new MSADBJobQualityExecCheck(dataSource);
                // riempio i campi dell'oggettocontrollo qualità
                execCheck.FillQualityCheckExecuted(reader);
                if (execCheck._pkSet == set.PK)
                {
                    execCheck._job = set.Job;
                    execCheck._jobItem = set.JobItem;
                    if (String.Compare(execCheck.Code, set.Code, true) == 0)
                        return execCheck;
                }
            }
            return null;
        }
        /// <summary>
        /// Codice dell'oggetto a cui appartiene il controllo qualità (se la fase è di tipo articolo allora è il Codice dell'articolo altrimenti è il codice della commessa cui appartiene l'articolo)
        /// </summary>
        public string Code
        {
            // Returns an empty string when there is no phase, or when the job or item that the
            // phase type needs is missing.
            get
            {
                if (_phase != null)
                {
                    if (_phase.Type == JobQualityPhaseType.JobItem)
                    {
                        if (_jobItem != null)
                            return _jobItem.Code;
                    }
                    else
                    {
                        if (_job != null)
                            return _job.Code;
                    }
                }
                return string.Empty;
            }
        }
         /// <summary>
        /// Fase
        /// </summary>
        public IJobQualityPhase Phase
        {
            get { return _phase; }
        }
        /// <summary>
        /// Piano Controllo Qualità
        /// </summary>
        public IJobQualityPlan Plan
        {
            get { return _plan; }
        }
        /// <summary>
        /// Caratteristica
        /// </summary>
        public IJobQualityFeature Feature
        {
            get { return _feature; }
        }
        /// <summary>
        /// Accettabilita
        /// </summary>
        public IJobQualityAcceptance Acceptance
        {
            get { return _acceptance; }
        }
        /// <summary>
        /// Documento
        /// </summary>
        public IJobQualityDocument Document
        {
            get { return _document; }
        }
        /// <summary>
        /// Utensile
        /// </summary>
        public IJobQualityUtensil Utensil
        {
            get { return _utensil; }
        }
        /// <summary>
        /// Campionamento
        /// </summary>
        public IJobQualitySampling Sampling
        {
            get { return _sampling; }
        }
        /// <summary>
        /// Utente che esegue la caratteristica di qualità
        /// </summary>
        public string Account
        {
            // Null is turned into an empty string on both read and write, so callers never get
            // null from this property.
            get
            {
                if (_account != null)
                    return _account;
                else
                    return string.Empty;
            }
            set
            {
                if (value != null)
                    _account = value;
                else
                    _account = string.Empty;
            }
        }
        /// <summary>
        /// Non conformità rilevata
        /// </summary>
        public IJobQualityNonconformity Nonconformity
        {
            get { return _nonconformity; }
            set { _nonconformity = value; }
        }
        /// <summary>
        /// Soluzioni adottate
        /// </summary>
        public IJobQualityNonconformitySolution NonconformitySolution
        {
            get { return _solution; }
            set { _solution = value; }
        }
        /// <summary>
        /// Data della verifica
        /// </summary>
        public DateTime VerificationDate
        {
            get { return _verificationDate; }
            set { _verificationDate = value; }
        }
        /// <summary>
        /// Note
        /// </summary>
        public string Note
        {
            get { return _note; }
            set { _note = value; }
        }
        /// <summary>
        /// Stato verifica
        /// </summary>
        public JobQualityCheckStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        #region Private methods

        /// <summary>
        /// Static so the lambda captures only the weak reference and not the instance; capturing
        /// the instance would let the static event keep it alive. Once the target is collected the
        /// handler does nothing.
        /// </summary>
        private static EventHandler CreateCountersChangedHandler(MSADBJobQualityExecCheck check)
        {
            WeakReference<MSADBJobQualityExecCheck> weak = new WeakReference<MSADBJobQualityExecCheck>(check);
            return (sender, e) =>
            {
                if (weak.TryGetTarget(out MSADBJobQualityExecCheck target))
                    target.OnCountersChanged(sender, e);
            };
        }

        /// <summary>
        /// Every live instance receives each raise, the sender included. Only those with the same
        /// JobCode and PKCheck copy the three counters, so other instances of the same check pick
        /// up committed values; for the sender itself the copy changes nothing.
        /// </summary>
        private void OnCountersChanged(object sender, EventArgs e)
        {
            if (sender is MSADBJobQualityExecCheck check && JobCode == check.JobCode && PKCheck == check.PKCheck)
            {
                CounterExecuted = check.CounterExecuted;
                CounterVerified = check.CounterVerified;
                CounterCompliant = check.CounterCompliant;
            }
        }
        /// <summary>
        /// Fill Data Shared by all Qualità Check in Every State
        /// </summary>
        private void FillQualityCheck(IDataReader reader)
        {
            // Reads the columns present in both plan rows and executed rows. Each value is cast
            // directly, so a database null in any of these columns throws an InvalidCastException.
            _pkCheck = (int)reader["Controllo"];
            this.Name = (string)reader["Nome"];
            this.Description = (string)reader["Descrizione"];
            this.JobItemType = (JobItemType)reader["TipoStrutture"];
            this.JobItemTypeDescription = (string)reader["DescrizioneTipoStrutture"];
            this.Position = (int)reader["PosizioneInFase"];
            // CreatePlan can return null when the PFC name is empty; the other part objects are
            // always created.
            _plan = CreatePlan(reader);
            _phase = CreatePhase(reader);
            _feature = CreateFeature(reader);
            _acceptance = CreateAcceptance(reader);
            _document = CreateDocument(reader);
            _utensil = CreateUtensil(reader);
            _sampling = CreateSampling(reader);
            _counterExecuted = (int)reader["Eseguiti"];
            _counterVerified = (int)reader["Verificati"];
            _counterCompliant = (int)reader["Conformi"];
        }
        /// <summary>
        /// Fill Data Shared by all Qualità Check in Executed State
        /// </summary>
        private void FillQualityCheckExecuted(IDataReader reader)
        {
            // Fill Data Shared
            FillQualityCheck(reader);
            // Fill Executed
            _pkExecuted = (int)reader["PK"];
            // Each editable value is written to both its field and its Original twin, so a freshly
            // loaded executed check reports IsChanged as false.
            _pkSet = (int)reader["Insieme"];
            _nonconformityOriginal = _nonconformity = CreateNonconformity(reader);
            _solutionOriginal = _solution = CreateNonconformitySolution(reader);
            _verificationDateOriginal = _verificationDate = (DateTime)reader["DataVerifica"];
            _noteOriginal = _note = (string)reader["Nota"];
            _statusOriginal = _status = (JobQualityCheckStatus)(int)reader["Stato"];
            _accountOriginal = _account = (string)reader["Utente"];
        }
        /// <summary>
        /// Create Plan
        /// </summary>
        private IJobQualityPlan CreatePlan(IDataReader reader)
        {
            // An empty name means the check has no plan, and the other PFC columns are then not
            // read.
            string name = (string)reader["PFC"];
            if (string.IsNullOrEmpty(name))
                return null;
            else
            {
                return new MSADBJobQualityPlan
                {
                    Name = name,
                    Description = (string)reader["DescrizionePFC"],
                    JobItemType = (JobItemType)reader["TipoStrutturePFC"],
                    JobItemTypeDescription = (string)reader["DescrizioneTipoStrutturePFC"],
                    Option = (JobQualityPlanOption)(int)reader["OpzioniPFC"]
                };
            }
        }
        /// <summary>
        /// Create Phase
        /// </summary>
        private IJobQualityPhase CreatePhase(IDataReader reader)
        {
            // The phase type read here decides both how Code is computed and whether the loaders
            // require a matching job item.
            return new MSADBJobQualityPhase
            {
                Name = (string)reader["Fase"],
                Description = (string)reader["DescrizioneFase"],
                Type = (JobQualityPhaseType)(int)reader["TipoFase"],
                TypeDescription = (string)reader["DescrizioneTipoFase"],
                Position = (int)reader["PosizioneFase"]
            };
        }
        /// <summary>
        /// Create Feature
        /// </summary>
        private IJobQualityFeature CreateFeature(IDataReader reader)
        {
            return new JobQualityFeature
            {
                Description = (string)reader["Caratteristica"]
            };
        }
        /// <summary>
        /// CreateAcceptance
        /// </summary>
        private IJobQualityAcceptance CreateAcceptance(IDataReader reader)
        {
            return new JobQualityAcceptance
            {
                Description = (string)reader["Accettabilita"]
            };
        }
        /// <summary>
        /// CreateDocument
        /// </summary>
        private IJobQualityDocument CreateDocument(IDataReader reader)
        {
            return new JobQualityDocument
            {
                Name = (string)reader["Documentazione"],
                Description = (string)reader["DescrizioneDocumentazione"],
                Document = (string)reader["Documento"]
            };
        }
        /// <summary>
        /// Create Utensil
        /// </summary>
        private IJobQualityUtensil CreateUtensil(IDataReader reader)
        {
            return new JobQualityUtensil
            {
                Name = (string)reader["Utensile"],
                Description = (string)reader["DescrizioneUtensile"],
                IsExpirationValid = (bool)reader["ScadenzaUtensileValida"],
                Expiration = (DateTime)reader["ScadenzaUtensile"]
            };
        }
        /// <summary>
        /// CreateSampling
        /// </summary>
        private IJobQualitySampling CreateSampling(IDataReader reader)
        {
            return new JobQualitySampling
            {
                Description = (string)reader["Campionamento"],
                Frequency = (double)reader["FrequenzaCampionamento"]
            };
        }
        /// <summary>
        /// Create Nonconformity
        /// </summary>
        private IJobQualityNonconformity CreateNonconformity(IDataReader reader)
        {
            // Create Nonconformity
            string name = (string)reader["NonConformita"];
            // An empty name gives a null nonconformity; NonconformitySolutions and its count then
            // return empty and zero without opening a session.
            if (string.IsNullOrEmpty(name))
                return null;
            return new JobQualityNonconformity
            {
                Name = name,
                Description = (string)reader["DescrizioneNonConformita"]
            };
        }

        private IJobQualityNonconformitySolution CreateNonconformitySolution(IDataReader reader)
        {
            string name = (string)reader["AzioneCorrettiva"];
            if (string.IsNullOrEmpty(name))
                return null;
            return new JobQualityNonconformitySolution
            {
                Name = name,
                Description = (string)reader["DescrizioneAzioneCorrettiva"]
            };
        }
        #endregion

        #region Interface IJobQualityCheckExec

        /// <summary>
        /// Takes the current values as the new baseline, after which IsChanged returns false until
        /// one of them is edited again.
        /// </summary>
        public void RefreshStatus()
        {
            _nonconformityOriginal = _nonconformity;
            _solutionOriginal = _solution;
            _verificationDateOriginal = _verificationDate;
            _noteOriginal = _note;
            _statusOriginal = _status;
            _accountOriginal = _account;
        }

        /// <summary>
        /// Copies the pending values into the live counters, clears them and then raises the shared
        /// event. Example: pending 5/4/3 (executed/verified/compliant) become this instance's
        /// counters, and the event copies them into every other live instance with the same JobCode
        /// and PKCheck.
        /// </summary>
        public void CommitCounters()
        {
            if (_newCounters != null)
            {
                _counterExecuted = _newCounters.Executed;
                _counterVerified = _newCounters.Verified;
                _counterCompliant = _newCounters.Compliant;
                ResetNewCounters();
                // An exception thrown by any handler is caught and ignored, so the commit above
                // stays in place whatever happens during notification.
                try
                {
                    CountersChanged?.Invoke(this, EventArgs.Empty);
                }
                catch
                {
                }
            }
        }

        public void ResetNewCounters()
        {
            _newCounters = null;
        }

        IJobProduction IJobQualityProductionCheckMapped.Job
        {
            // The as cast gives null when the stored job is not an IJobProduction, for example
            // when the IJob-typed Job setter was given some other IJob.
            get { return _job as IJobProduction; }
        }

        IJobProductionItemInfo IJobQualityProductionCheckMapped.JobItem
        {
            get { return _jobItem as IJobProductionItemInfo; }
        }

        IJobProduction IJobQualityProductionCheckExec.Job
        {
            get { return _job as IJobProduction; }
        }

        IJobProductionItemInfo IJobQualityProductionCheckExec.JobItem
        {
            get { return _jobItem as IJobProductionItemInfo; }
        }

        JobQualityProductionCheckExecCounter IJobQualityProductionCheckExec.Counters
        {
            // A new counter object on each call, so changing it does not reach this instance;
            // counter changes go through NewCounters and CommitCounters.
            get { return new JobQualityProductionCheckExecCounter(_counterExecuted, _counterVerified, _counterCompliant); }
        }

        JobQualityProductionNonconformityCollection IJobQualityProductionCheckExec.Nonconformities
        {
            get
            {
                // Each read opens a session and disposes it before returning, so repeated reads
                // query the database again.
                using (var dataManagerSession = _dataSource.OpenSession())
                {
                    return _dataSource.SelectJobQualityNonconformity(dataManagerSession, this);
                }
            }
        }

        int IJobQualityProductionCheckExec.NonconformitiesCount
        {
            get
            {
                using (var dataManagerSession = _dataSource.OpenSession())
                {
                    return _dataSource.CountJobQualityNonconformity(dataManagerSession, this);
                }
            }
        }

        JobQualityProductionNonconformitySolutionCollection IJobQualityProductionCheckExec.NonconformitySolutions
        {
            get
            {
                // Solutions are looked up by the current nonconformity, including one edited but
                // not yet saved.
                if (_nonconformity != null)
                {
                    using (var dataManagerSession = _dataSource.OpenSession())
                    {
                        return _dataSource.SelectJobQualityNonconformitySolution(dataManagerSession, _nonconformity);
                    }
                }
                else
                    return new JobQualityProductionNonconformitySolutionCollection();
            }
        }

        int IJobQualityProductionCheckExec.NonconformitySolutionsCount
        {
            get
            {
                if (_nonconformity != null)
                {
                    using (var dataManagerSession = _dataSource.OpenSession())
                    {
                        return _dataSource.CountJobQualityNonconformitySolution(dataManagerSession, _nonconformity);
                    }
                }
                else return 0;
            }
        }

        void IJobQualityProductionCheckExec.Copy(IJobQualityProductionCheckExec source)
        {
            // Only another instance of this class is accepted; anything else throws DataNotValid.
            // Object fields are copied as references, so both instances share the same plan, phase
            // and other part objects, and the Original twins are copied too, so IsChanged gives
            // the same answer on both.
            if (!(source is MSADBJobQualityExecCheck src))
                throw new JobException(JobError.DataNotValid);

            _acceptance = src._acceptance;
            _account = src._account;
            _accountOriginal = src._accountOriginal;
            _counterExecuted = src._counterExecuted;
            _counterVerified = src._counterVerified;
            _counterCompliant = src._counterCompliant;
            _document = src._document;
            _feature = src._feature;
            _job = src._job;
            _jobItem = src._jobItem;
            _newCounters = src._newCounters;
            _nonconformity = src._nonconformity;
            _nonconformityOriginal = src._nonconformityOriginal;
            _note = src._note;
            _noteOriginal = src._noteOriginal;
            _phase = src._phase;
            _pkCheck = src._pkCheck;
            _pkExecuted = src._pkExecuted;
            _pkSet = src._pkSet;
            _plan = src._plan;
            _sampling = src._sampling;
            _solution = src._solution;
            _solutionOriginal = src._solutionOriginal;
            _status = src._status;
            _statusOriginal = src._statusOriginal;
            _utensil = src._utensil;
            _verificationDate = src._verificationDate;
            _verificationDateOriginal = src._verificationDateOriginal;
        }

        IJobQualityProductionCheckExec IJobQualityProductionCheckExec.Clone()
        {
            // Built through the private constructor, so the clone subscribes its own handler and,
            // having the same job code and plan check key, follows counter commits made by the
            // source.
            return new MSADBJobQualityExecCheck(_dataSource)
            {
                _acceptance = _acceptance,
                _account = _account,
                _accountOriginal = _accountOriginal,
                _counterExecuted = _counterExecuted,
                _counterVerified = _counterVerified,
                _counterCompliant = _counterCompliant,
                _document = _document,
                _feature = _feature,
                _job = _job,
                _jobItem = _jobItem,
                _newCounters = _newCounters,
                _nonconformity = _nonconformity,
                _nonconformityOriginal = _nonconformityOriginal,
                _note = _note,
                _noteOriginal = _noteOriginal,
                _phase = _phase,
                _pkCheck = _pkCheck,
                _pkExecuted = _pkExecuted,
                _pkSet = _pkSet,
                _plan = _plan,
                _sampling = _sampling,
                _solution = _solution,
                _solutionOriginal = _solutionOriginal,
                _status = _status,
                _statusOriginal = _statusOriginal,
                _utensil = _utensil,
                _verificationDate = _verificationDate,
                _verificationDateOriginal = _verificationDateOriginal
            };
        }

        /// <summary>
        /// The history interface exposes the stored job and item with their base types, so unlike
        /// the production interface it never returns null because of a failed cast.
        /// </summary>
        IJob IJobQualityHistoryCheckExec.Job
        {
            get { return _job; }
        }

        IJobItemInfo IJobQualityHistoryCheckExec.JobItem
        {
            get { return _jobItem; }
        }

        string IJobQualityCheck.JobItemTypeDescription
        {
            get { return JobItemTypeDescription; }
        }
        #endregion

    }
}
