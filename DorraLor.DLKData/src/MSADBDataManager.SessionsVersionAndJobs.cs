/*
 * Reads and writes an Access database through OLE DB sessions: it checks and upgrades the schema
 * version, loads jobs and their items by name, code or bar code, and keeps the quality checks of a
 * job together with their counters. Public methods open their own session with OpenSession and
 * dispose it before returning. The private and internal helpers take a session from the caller, so
 * several queries share one connection and, in Upgrade, one transaction. Upgrade reads the
 * version, makes a backup, runs the schema steps in order inside a transactional session, writes
 * the new version, closes the session and then compacts. Saving or deleting a check result also
 * moves the per-check counters in CONTROLLIQUALITA, so those counters stay equal to the stored
 * results only while results change through these methods.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using DorraLor.Core.Device.AladdinHardLock;

namespace DorraLor.DLKData
{
    internal partial class MSADBDataManager : DLKitDataSource
    {
        #region Sessions

        /// <summary>
        /// An open session without transaction.
        /// </summary>
        internal MSADBDataManagerSession OpenSession()
        {
            // Delegates with transaction false, so every statement run on this session stands on
            // its own.
            return OpenSession(false);
        }

        internal MSADBDataManagerSession OpenSession(bool transaction)
        {
            // The session takes the configured connection string and the transaction flag, and it
            // is opened before it is returned. The caller owns it and must dispose it, as every
            // caller here does with using.
            var session = new MSADBDataManagerSession(_configuration.GetConnectionString(), transaction);
            session.Open();
            return session;
        }

        /// <summary>
        /// A session with transaction, still to be opened.
        /// </summary>
        internal override IDLKitDataSourceSession CreateSession()
        {
            // Unlike OpenSession, Open is not called here, so the caller has to open the session
            // before running any command on it.
            return new MSADBDataManagerSession(_configuration.GetConnectionString(), true);
        }

        #endregion

        #region Version

        /// <summary>
        /// The version in INFO; a database without INFO is the first one, 1.0.0.0.
        /// </summary>
        public override Version GetVersion()
        {
            // A session of its own without a transaction, disposed on both the return and the
            // fallback path.
            using (MSADBDataManagerSession session = OpenSession())
            {
                try
                {
                    using (OleDbCommand command = session.CreateCommand("SELECT Versione FROM INFO;"))
                    {
                        return new Version((string)command.ExecuteScalar());
                    }
                }
                catch (Exception)
                {
                    return new Version(1, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Throws BadProviderVersion when the database must be upgraded first, or has a version
        /// this code does not know.
        /// </summary>
        public override void TestVersion()
        {
            Version version = GetVersion();
            DataSourceVersionType type = CheckVersion(version);
            // The flags are tested as a bit mask: the version is refused when it shares any bit
            // with DataSourceVersionToUpdate, as well as when it is Unknown.
            if (type == DataSourceVersionType.Unknown || (type & DataSourceVersionType.DataSourceVersionToUpdate) != 0)
            {
                throw new JobException(JobError.BadProviderVersion, version.ToString());
            }
        }

        /// <summary>
        /// Brings the database to the current schema: a backup copy first (a failure asks the
        /// UpgradeSaveBackupError subscribers whether to go on), then every step from the stored
        /// version on in one transaction, then the compaction when RESTORE is set.
        /// </summary>
        public override void Upgrade()
        {
            // Progress runs from 0 to 1: 0 for the version check, 0.05 for the backup, 0.1 to 0.9
            // shared by the schema steps, 0.9 for writing the version and 0.95 after the session
            // is closed.
            EventManager.OnProcessBegin(this, JobEventProcessType.Upgrade);
            try
            {
                EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, 0d, JobEventType.UpgradeCheckVersion);
                DataSourceVersionType type = CheckVersion(GetVersion());
                if (type == DataSourceVersionType.Unknown)
                {
                    // Thrown inside the try, so listeners still get UpgradeRollBack and a
                    // completion carrying this exception before it is rethrown.
                    throw new JobException(JobError.BadProviderVersion);
                }
                if (type == DataSourceVersionType.Compatible)
                {
                    // Nothing to change: the process completes with false and no backup,
                    // transaction or compaction takes place.
                    EventManager.OnProcessComplete(this, JobEventProcessType.Upgrade, false);
                    return;
                }

                EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, 0.05d, JobEventType.UpgradeSaveBackup);
                try
                {
                    // The backup happens before any schema change, so a failure here leaves the
                    // database untouched.
                    SaveDataSourceBackup();
                }
                catch (Exception ex)
                {
                    bool cancel;
                    // Subscribers decide through the out flag. When none of them sets it, the
                    // upgrade goes on without a backup.
                    EventManager.OnUpgradeSaveBackupError(this, ex, out cancel);
                    if (cancel)
                    {
                        EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, 1d, JobEventType.UpgradeCancelled);
                        // True is passed only on this cancel path; every other completion passes
                        // false.
                        EventManager.OnProcessComplete(this, JobEventProcessType.Upgrade, true);
                        return;
                    }
                }

                // Each step takes the session, the progress fraction where it starts and the width
                // of its window.
                var steps = new List<Action<MSADBDataManagerSession, double, double>>();
                if ((type & DataSourceVersionType.DataSourceSchemaToUpdateFrom_001_000_000_000) != 0)
                    steps.Add(UpgradeFrom001000000To002000005);
                if (steps.Count > 0 || (type & DataSourceVersionType.DataSourceSchemaToUpdateFrom_002_000_000_005) != 0)
                    steps.Add(UpgradeFrom002000005To002005000);
                if (steps.Count > 0 || (type & DataSourceVersionType.DataSourceSchemaToUpdateFrom_002_005_000_000) != 0)
                    steps.Add(UpgradeFrom002005000To002005002);
                if (steps.Count > 0 || (type & DataSourceVersionType.DataSourceSchemaToUpdateFrom_002_005_000_002) != 0)
                    steps.Add(UpgradeFrom002005002To002006001);
                if (steps.Count > 0 || (type & DataSourceVersionType.DataSourceSchemaToUpdateFrom_002_006_001_000) != 0)
                    steps.Add(UpgradeFrom002006001To002007006);

                // One transactional session holds every step and the version update, so the new
                // version is written on the same connection and in the same transaction as the
                // schema changes.
                using (MSADBDataManagerSession session = OpenSession(true))
                {
                    // The 0.8 span between 0.1 and 0.9 is split evenly. With three steps each
                    // window is about 0.2667, so the steps start at 0.1, 0.3667 and 0.6333. With
                    // no step the loop does not run and only the version is written.
                    double window = 0.8d / steps.Count;
                    for (int i = 0; i < steps.Count; i++)
                    {
                        // Steps run strictly in list order, because each one expects the tables
                        // left by the one before it.
                        steps[i](session, 0.1d + (i * window), window);
                    }

                    EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, 0.9d, JobEventType.UpgradeVersion);
                    using (OleDbCommand command = session.CreateCommand("UPDATE INFO SET Versione = @version;"))
                    {
                        // The version written is the one this code works with, so a later
                        // CheckVersion call sees the database as current.
                        command.Parameters.Add(new OleDbParameter("@version", _dataSourceVersionString));
                        command.ExecuteNonQuery();
                    }
                    // Closes the session with true after the version row is written. Any exception
                    // thrown before this line skips the call and leaves the session to the using
                    // disposal.
                    session.Close(true);
                }
                EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, 0.95d, JobEventType.UpgradeCommit);

                // Compaction runs only after the session above has been closed and disposed.
                CompactDataSource();
                EventManager.OnProcessComplete(this, JobEventProcessType.Upgrade, false);
            }
            catch (Exception ex)
            {
                // Every failure is reported, including a JobException thrown by a step or by
                // CompactDataSource, and then rethrown unchanged.
                EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, 1d, JobEventType.UpgradeRollBack);
                EventManager.OnProcessComplete(this, JobEventProcessType.Upgrade, false, ex);
                throw;
            }
        }

        /// <summary>
        /// Runs the commands in the given order on the caller's session and reports progress before
        /// each one. Any failure propagates and stops the remaining commands.
        /// </summary>
        private void ExecuteUpgradeCommands(MSADBDataManagerSession session, IList<string> commands, double baseProgress, double windowProgress)
        {
            for (int i = 0; i < commands.Count; i++)
            {
                // The fraction is base + i / count × window. With three commands, base 0.1 and
                // window 0.2667, the reports are 0.1, about 0.1889 and about 0.2778, so the end of
                // the window is left for the next step.
                EventManager.OnProcessProgress(this, JobEventProcessType.Upgrade, baseProgress + (((double)i / commands.Count) * windowProgress), JobEventType.Upgrade);
                using (OleDbCommand command = session.CreateCommand(commands[i]))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 2.5.0.0 -> 2.5.0.2: the link of nonconformities to corrective actions takes the name the
        /// queries use (NONCONFORMITAHAAZIONICORRETTIVE), keeping its rows.
        /// </summary>
        private void UpgradeFrom002005000To002005002(MSADBDataManagerSession session, double baseProgress, double windowProgress)
        {
            // The order matters: the new table is created, the rows are copied, and only then is
            // the old table dropped. Dropping first would lose the links. Both foreign keys
            // cascade, so deleting a nonconformity or a corrective action removes its links.
            ExecuteUpgradeCommands(session, new string[] {
                "CREATE TABLE NONCONFORMITAHAAZIONICORRETTIVE(NonConformita INTEGER NOT NULL DEFAULT 0, AzioneCorrettiva INTEGER NOT NULL DEFAULT 0, CONSTRAINT fkNONCONFORMITAHAAZIONICORRETTIVENONCONFORMITA FOREIGN KEY(NonConformita) REFERENCES NONCONFORMITA(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT fkNONCONFORMITAHAAZIONICORRETTIVEAZIONICORRETTIVE FOREIGN KEY(AzioneCorrettiva) REFERENCES AZIONICORRETTIVE(PK) ON UPDATE CASCADE ON DELETE CASCADE, CONSTRAINT pkNONCONFORMITAHAAZIONICORRETTIVE PRIMARY KEY(NonConformita, AzioneCorrettiva));",
                "INSERT INTO NONCONFORMITAHAAZIONICORRETTIVE(NonConformita, AzioneCorrettiva) SELECT NonConformita, AzioneCorrettiva FROM NONCONFORMITAHAAZIONECORRETTIVA;",
                "DROP TABLE NONCONFORMITAHAAZIONECORRETTIVA;"
            }, baseProgress, windowProgress);
        }

        /// <summary>
        /// 2.5.0.2 -> 2.6.1.0: the quality checks of each job (CONTROLLIQUALITA, with their counters),
        /// their mapping on the job and its items, and the sets of executed checks. They do not go
        /// with the COMMESSE row: a job replaced by a new import keeps them.
        /// </summary>
        private void UpgradeFrom002005002To002006001(MSADBDataManagerSession session, double baseProgress, double windowProgress)
        {
            // INSIEMICONTROLLIQUALITAESEGUITI is created before CONTROLLIQUALITAESEGUITI because
            // the latter's foreign key refers to it. Its cascade deletes a set's results along
            // with the set. Eseguiti, Verificati and Conformi start at 0 and are only moved by the
            // counter updates further down.
            ExecuteUpgradeCommands(session, new string[] {
                "CREATE TABLE CONTROLLIQUALITA(Commessa TEXT(50) WITH COMPRESSION NOT NULL, Controllo INTEGER NOT NULL, Nome TEXT(50) WITH COMPRESSION, Descrizione MEMO WITH COMPRESSION, TipoStrutture INTEGER DEFAULT 0, DescrizioneTipoStrutture MEMO WITH COMPRESSION, PosizioneInFase INTEGER DEFAULT 0, PFC TEXT(50) WITH COMPRESSION, DescrizionePFC MEMO WITH COMPRESSION, TipoStrutturePFC INTEGER DEFAULT 0, DescrizioneTipoStrutturePFC MEMO WITH COMPRESSION, OpzioniPFC INTEGER DEFAULT 0, Fase TEXT(50) WITH COMPRESSION, DescrizioneFase MEMO WITH COMPRESSION, TipoFase INTEGER DEFAULT 0, DescrizioneTipoFase MEMO WITH COMPRESSION, PosizioneFase INTEGER DEFAULT 0, Caratteristica MEMO WITH COMPRESSION, Accettabilita MEMO WITH COMPRESSION, Documentazione TEXT(50) WITH COMPRESSION, DescrizioneDocumentazione MEMO WITH COMPRESSION, Documento MEMO WITH COMPRESSION, Utensile TEXT(50) WITH COMPRESSION, DescrizioneUtensile MEMO WITH COMPRESSION, ScadenzaUtensile DATE DEFAULT '01/01/2000', ScadenzaUtensileValida YESNO DEFAULT 0, Campionamento MEMO WITH COMPRESSION, FrequenzaCampionamento DOUBLE DEFAULT 0, Eseguiti INTEGER DEFAULT 0, Verificati INTEGER DEFAULT 0, Conformi INTEGER DEFAULT 0, CONSTRAINT pkCONTROLLIQUALITA PRIMARY KEY(Commessa, Controllo));",
                "CREATE TABLE CONTROLLIQUALITAMAPPATI(Commessa TEXT(50) WITH COMPRESSION NOT NULL, Controllo INTEGER NOT NULL, Codice TEXT(50) WITH COMPRESSION NOT NULL, Struttura TEXT(50) WITH COMPRESSION NOT NULL DEFAULT '', CONSTRAINT pkCONTROLLIQUALITAMAPPATI PRIMARY KEY(Commessa, Controllo, Codice));",
                "CREATE TABLE INSIEMICONTROLLIQUALITAESEGUITI(Insieme IDENTITY NOT NULL CONSTRAINT pkINSIEMICONTROLLIQUALITAESEGUITI PRIMARY KEY, Codice TEXT(50) WITH COMPRESSION NOT NULL, Commessa TEXT(50) WITH COMPRESSION NOT NULL, Struttura TEXT(50) WITH COMPRESSION NOT NULL DEFAULT '', Fase TEXT(50) WITH COMPRESSION, DescrizioneFase MEMO WITH COMPRESSION, TipoFase INTEGER DEFAULT 0, DescrizioneTipoFase MEMO WITH COMPRESSION, PosizioneFase INTEGER DEFAULT 0, DataCreazione DATE, Completato YESNO DEFAULT 0);",
                "CREATE TABLE CONTROLLIQUALITAESEGUITI(PK IDENTITY NOT NULL CONSTRAINT pkCONTROLLIQUALITAESEGUITI PRIMARY KEY, Insieme INTEGER NOT NULL, Commessa TEXT(50) WITH COMPRESSION NOT NULL, Controllo INTEGER NOT NULL, NonConformita TEXT(50) WITH COMPRESSION NOT NULL DEFAULT '', DescrizioneNonConformita MEMO WITH COMPRESSION NOT NULL DEFAULT '', AzioneCorrettiva TEXT(50) WITH COMPRESSION NOT NULL DEFAULT '', DescrizioneAzioneCorrettiva MEMO WITH COMPRESSION NOT NULL DEFAULT '', DataVerifica DATE, Nota MEMO WITH COMPRESSION NOT NULL DEFAULT '', Stato INTEGER DEFAULT 0, Utente TEXT(50) WITH COMPRESSION NOT NULL DEFAULT '', CONSTRAINT fkCONTROLLIQUALITAESEGUITIINSIEMI FOREIGN KEY(Insieme) REFERENCES INSIEMICONTROLLIQUALITAESEGUITI(Insieme) ON UPDATE CASCADE ON DELETE CASCADE);"
            }, baseProgress, windowProgress);
        }

        /// <summary>
        /// 2.6.1.0 -> 2.7.6.0: plans chosen by profile series, and the registers of the job items.
        /// A 2.6.1.0 database works without them, so that version stays compatible.
        /// </summary>
        private void UpgradeFrom002006001To002007006(MSADBDataManagerSession session, double baseProgress, double windowProgress)
        {
            // PFCHASERIE refers to PFC(PK) and REGISTRI to STRUTTURE(Codice), both with cascade,
            // so deleting an item removes its registers. The index on Struttura serves the
            // register lookup by item.
            ExecuteUpgradeCommands(session, new string[] {
                "CREATE TABLE PFCHASERIE(PFC INTEGER NOT NULL, Serie TEXT(50) WITH COMPRESSION NOT NULL, CONSTRAINT pkPFCHASERIE PRIMARY KEY(PFC, Serie), CONSTRAINT fkPFCHASERIEPFC FOREIGN KEY(PFC) REFERENCES PFC(PK) ON UPDATE CASCADE ON DELETE CASCADE);",
                "CREATE TABLE REGISTRI(ID IDENTITY NOT NULL CONSTRAINT pkREGISTRI PRIMARY KEY, Struttura TEXT(50) WITH COMPRESSION NOT NULL, Registro MEMO WITH COMPRESSION, CONSTRAINT fkREGISTRISTRUTTURE FOREIGN KEY(Struttura) REFERENCES STRUTTURE(Codice) ON UPDATE CASCADE ON DELETE CASCADE);",
                "CREATE INDEX idxSTRUTTURAREGISTRI ON REGISTRI(Struttura);"
            }, baseProgress, windowProgress);
        }

        #endregion

        #region Jobs

        /// <summary>
        /// Every job, whatever its status, by name.
        /// </summary>
        public override JobProductionCollection GetJobs(FPProVersion fpProVersion)
        {
            // All jobs are read in one session that is closed before the collection is returned.
            var collection = new JobProductionCollection();
            using (MSADBDataManagerSession session = OpenSession())
            {
                // Each row is built as an MSADBJobProduction linked back to this manager.
                foreach (MSADBJobProduction job in SelectJobs(session, JobStatus.All))
                    collection.Items.Add(job);
            }
            return collection;
        }

        /// <summary>
        /// The jobs with the given status (All gives every job), by name.
        /// </summary>
        public override JobCollection GetJobs(JobStatus status, FPProVersion fpProVersion)
        {
            // The same query as above with the status filter, put into a JobCollection.
            var collection = new JobCollection();
            using (MSADBDataManagerSession session = OpenSession())
            {
                foreach (MSADBJobProduction job in SelectJobs(session, status))
                    collection.Items.Add(job);
            }
            return collection;
        }

        private List<MSADBJobProduction> SelectJobs(MSADBDataManagerSession session, JobStatus status)
        {
            // The SQL text and the parameters added below must match: the @status parameter exists
            // only when the filter is in the text. OLE DB binds parameters by position, not by
            // name.
            string sql = status == JobStatus.All ? "SELECT * FROM COMMESSE ORDER BY Nome;" : "SELECT * FROM COMMESSE WHERE Stato = @status ORDER BY Nome;";
            using (OleDbCommand command = session.CreateCommand(sql))
            {
                if (status != JobStatus.All)
                    command.Parameters.Add(new OleDbParameter("@status", (int)status));
                using (OleDbDataReader reader = command.ExecuteReader())
                {
                    // The list is filled from the reader while the command is still open. An empty
                    // table gives an empty list.
                    var jobs = new List<MSADBJobProduction>();
                    while (reader.Read())
                    {
                        jobs.Add(new MSADBJobProduction(this, reader));
                    }
                    return jobs;
                }
            }
        }

        /// <summary>
        /// The job with the given code; JobNotFound when there is none with that status (All
        /// takes any).
        /// </summary>
        private MSADBJobProduction SelectJobWithCode(MSADBDataManagerSession session, string code, JobStatus status)
        {
            // Code alone when status is All, otherwise code and status. Only the first matching
            // row is used.
            string sql = status == JobStatus.All ? "SELECT * FROM COMMESSE WHERE Codice = @code;" : "SELECT * FROM COMMESSE WHERE Codice = @code AND Stato = @status;";
            using (OleDbCommand command = session.CreateCommand(sql))
            {
                // @code is added before @status, in the order the placeholders appear in the text.
                command.Parameters.Add(new OleDbParameter("@code", code));
                if (status != JobStatus.All)
                    command.Parameters.Add(new OleDbParameter("@status", (int)status));
                using (OleDbDataReader reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        return new MSADBJobProduction(this, reader);
                    }
                }
            }
            // Reached only when no row matched. Callers that want null instead check ExistsJob
            // first, as GetJobWithCode and GetJobByCode do.
            throw new JobException(JobError.JobNotFound, Translator.TranslateJobExceptionOnJobNotFound(code));
        }

        public override bool ExistsJobWithName(string name)
        {
            using (MSADBDataManagerSession session = OpenSession())
            {
                // Delegates to the overload that takes a session, within one connection opened for
                // this call.
                return ExistsJobWithName(session, name);
            }
        }

        /// <summary>
        /// The job in production with the given name, or null.
        /// </summary>
        public override IJobProduction GetJobWithName(string name)
        {
            using (MSADBDataManagerSession session = OpenSession())
            {
                IJobProduction job;
                // The boolean result is ignored; the job is whatever the out parameter holds after
                // the call.
                ExistsJobWithName(session, name, out job);
                return job;
            }
        }

        /// <summary>
        /// The job with the given job code, or null.
        /// </summary>
        public override IJobProduction GetJobWithCode(string code)
        {
            using (MSADBDataManagerSession session = OpenSession())
            {
                // The existence check comes first so that a missing code gives null here instead
                // of JobNotFound from SelectJobWithCode.
                return ExistsJob(session, code) ? SelectJobWithCode(session, code, JobStatus.All) : null;
            }
        }

        /// <summary>
        /// The job a bar code (of the job, an item or one of its elements) belongs to, or null.
        /// </summary>
        public override IJobProduction GetJobByCode(string code)
        {
            using (MSADBDataManagerSession session = OpenSession())
            {
                JobType type;
                string jobCode;
                string jobItemCode;
                // SelectCode maps the bar code to its type, its job code and, when the code
                // belongs to an item, the item code. The job is loaded only when the lookup
                // succeeds and that job still exists.
                if (SelectCode(session, code, out type, out jobCode, out jobItemCode) && ExistsJob(session, jobCode))
                {
                    return SelectJobWithCode(session, jobCode, JobStatus.All);
                }
                return null;
            }
        }

        /// <summary>
        /// What a bar code stands for; Unknown (0) for a code not registered.
        /// </summary>
        public override JobType GetJobType(string code)
        {
            using (MSADBDataManagerSession session = OpenSession())
            {
                JobType type;
                string jobCode;
                string jobItemCode;
                // The boolean result is not used; the type comes from the out parameter whether or
                // not a match was found.
                SelectCode(session, code, out type, out jobCode, out jobItemCode);
                return type;
            }
        }

        /// <summary>
        /// The item a bar code (of the item or one of its elements) belongs to, or null.
        /// </summary>
        public override IJobProductionItemInfo GetJobItemInfoByCode(string code)
        {
            using (MSADBDataManagerSession session = OpenSession())
            {
                JobType type;
                string jobCode;
                string jobItemCode;
                // A bar code of the job itself has no item code, so it gives null here even though
                // GetJobByCode finds a job for it.
                if (SelectCode(session, code, out type, out jobCode, out jobItemCode) && !String.IsNullOrEmpty(jobItemCode) && ExistsJob(session, jobCode))
                {
                    // The job is loaded first because the item info is looked up within that job.
                    return SelectJobItemInfo(session, SelectJobWithCode(session, jobCode, JobStatus.All), jobItemCode);
                }
                return null;
            }
        }

        public override IJobProductionItem GetJobItemByCode(string code)
        {
            // Two steps: the item info is resolved by bar code, then the full item comes from its
            // GetItem. A code with no item gives null without calling GetItem.
            IJobProductionItemInfo jobItemInfo = GetJobItemInfoByCode(code);
            return jobItemInfo == null ? null : jobItemInfo.GetItem();
        }

        #endregion

        #region Job items

        /// <summary>
        /// Every PROFILI row whose Struttura equals the item's code becomes a profile linked to
        /// this manager and the item. No rows give an empty collection.
        /// </summary>
        private JobProductionItemProfileCollection SelectJobItemProfile(MSADBDataManagerSession session, MSADBJobProductionItem jobItemInfo)
        {
            var collection = new JobProductionItemProfileCollection();
            using (OleDbCommand command = session.CreateCommand("SELECT * FROM PROFILI WHERE Struttura = @jobItem;"))
            {
                command.Parameters.Add(new OleDbParameter("@jobItem", jobItemInfo.Code));
                using (OleDbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        collection.Items.Add(new MSADBJobProductionItemProfile(this, jobItemInfo, reader));
                }
            }
            return collection;
        }

        /// <summary>
        /// The same lookup as for profiles, on VETRI, building glass entries.
        /// </summary>
        private JobProductionItemGlassCollection SelectJobItemGlass(MSADBDataManagerSession session, MSADBJobProductionItem jobItemInfo)
        {
            var collection = new JobProductionItemGlassCollection();
            using (OleDbCommand command = session.CreateCommand("SELECT * FROM VETRI WHERE Struttura = @jobItem;"))
            {
                command.Parameters.Add(new OleDbParameter("@jobItem", jobItemInfo.Code));
                using (OleDbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        collection.Items.Add(new MSADBJobProductionItemGlass(this, jobItemInfo, reader));
                }
            }
            return collection;
        }

        /// <summary>
        /// The same lookup as for profiles, on PANNELLI, building panel entries.
        /// </summary>
        private JobProductionItemPanelCollection SelectJobItemPanel(MSADBDataManagerSession session, MSADBJobProductionItem jobItemInfo)
        {
            var collection = new JobProductionItemPanelCollection();
            using (OleDbCommand command = session.CreateCommand("SELECT * FROM PANNELLI WHERE Struttura = @jobItem;"))
            {
                command.Parameters.Add(new OleDbParameter("@jobItem", jobItemInfo.Code));
                using (OleDbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        collection.Items.Add(new MSADBJobProductionItemPanel(this, jobItemInfo, reader));
                }
            }
            return collection;
        }

        /// <summary>
        /// Returns the item's registers in ID order, as one string per REGISTRI row. An item
        /// without registers gives an empty array.
        /// </summary>
        internal string[] SelectJobItemInfoRegister(MSADBDataManagerSession session, MSADBJobProductionItem jobItemInfo)
        {
            var registers = new List<string>();
            using (OleDbCommand command = session.CreateCommand("SELECT Registro FROM REGISTRI WHERE Struttura = @jobItem ORDER BY ID;"))
            {
                command.Parameters.Add(new OleDbParameter("@jobItem", jobItemInfo.Code));
                using (OleDbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        registers.Add(reader.GetString(0));
                }
            }
            return registers.ToArray();
        }

        internal void InsertJobItemInfoRegister(MSADBDataManagerSession session, MSADBJobProductionItem jobItemInfo, string register)
        {
            // ID is an IDENTITY column, so only the item code and the text are given. The foreign
            // key requires the item code to exist in STRUTTURE.
            using (OleDbCommand command = session.CreateCommand("INSERT INTO REGISTRI(Struttura, Registro) VALUES(@jobItem, @register);"))
            {
                // Parameters are added in the order of the VALUES list, because OLE DB binds them
                // by position.
                command.Parameters.Add(new OleDbParameter("@jobItem", jobItemInfo.Code));
                command.Parameters.Add(new OleDbParameter("@register", register));
                command.ExecuteNonQuery();
            }
        }

        #endregion

        #region Quality of a job

        internal JobQualityProductionCheckSetCollection SelectJobQualityCheckSetProduction(MSADBDataManagerSession session, IJobProduction job, IJobQualityPhase phase)
        {
            // Job-level sets: the job's own code is the key, and there is no item, so null is
            // passed.
            return SelectJobQualityCheckSetProduction(session, job.Code, job, null, phase);
        }

        internal JobQualityProductionCheckSetCollection SelectJobQualityCheckSetProduction(MSADBDataManagerSession session, IJobProductionItemInfo jobItemInfo, IJobQualityPhase phase)
        {
            // Item-level sets: the item's code is the key and its Parent supplies the job.
            return SelectJobQualityCheckSetProduction(session, jobItemInfo.Code, jobItemInfo.Parent, jobItemInfo, phase);
        }

        /// <summary>
        /// Every set of checks run on the job and its items, oldest first.
        /// </summary>
        internal JobQualityHistoryCheckSetCollection SelectJobQualityCheckSetHistory(MSADBDataManagerSession session, MSADBJobProduction job)
        {
            // The job's items are loaded lazily, once, and only when the first set that belongs to
            // an item is met. A job whose sets are all job-level never loads them.
            JobProductionItemInfoCollection jobItems = null;
            var collection = new JobQualityHistoryCheckSetCollection();
            // DataCreazione orders the sets, and Insieme breaks ties between sets created at the
            // same time.
            using (OleDbCommand command = session.CreateCommand("SELECT * FROM INSIEMICONTROLLIQUALITAESEGUITI WHERE Commessa = @job ORDER BY DataCreazione, Insieme;"))
            {
                command.Parameters.Add(new OleDbParameter("@job", job.Code));
                using (OleDbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        IJobProductionItemInfo jobItemInfo = null;
                        // An empty Struttura marks a set of the whole job. Any other value is an
                        // item code looked up among the job's items.
                        string jobItemCode = Convert.ToString(reader["Struttura"]);
                        if (!String.IsNullOrEmpty(jobItemCode))
                        {
                            if (jobItems == null)
                                jobItems = SelectJobItemInfo(session, job);
                            jobItemInfo = jobItems[jobItemCode];
                        }
                        MSADBJobQualityCheckSet set = MSADBJobQualityCheckSet.LoadFromHistory(this, reader, job, jobItemInfo);
                        // Rows for which LoadFromHistory gives null are skipped and add nothing to
                        // the collection.
                        if (set != null)
                        {
                            // Each kept set gets its executed checks read in the same session
                            // before it joins the collection.
                            set.ProductionChecks.Items.AddRange(SelectJobQualityProductionCheckExec(session, set));
                            collection.Items.Add(set);
                        }
                    }
                }
            }
            return collection;
        }

        /// <summary>
        /// Removes all the quality data of the job: results, mapping and checks.
        /// </summary>
        internal void DeleteJobQualityCheckProduction(MSADBDataManagerSession session, MSADBJobProduction job)
        {
            // Results and sets go first, then the mapping, then the checks themselves. No foreign
            // key ties these tables to CONTROLLIQUALITA, so this order is what keeps them
            // consistent.
            DeleteJobQualityCheckExecProduction(session, job);
            DeleteJobQualityCheckMappedProduction(session, job);
            Execute(session, "DELETE FROM CONTROLLIQUALITA WHERE Commessa = @job;", P("@job", job.Code));
        }

        internal void DeleteJobQualityCheckMappedProduction(MSADBDataManagerSession session, MSADBJobProduction job)
        {
            // Removes only the mapping of the job's checks onto the job and its items; the checks
            // and their results stay.
            Execute(session, "DELETE FROM CONTROLLIQUALITAMAPPATI WHERE Commessa = @job;", P("@job", job.Code));
        }

        /// <summary>
        /// Removes the results of the job's checks and sets their counters back to zero.
        /// </summary>
        internal void DeleteJobQualityCheckExecProduction(MSADBDataManagerSession session, MSADBJobProduction job)
        {
            // The results are deleted before their sets. Deleting the sets would also remove them
            // through the cascade on Insieme.
            Execute(session, "DELETE FROM CONTROLLIQUALITAESEGUITI WHERE Commessa = @job;", P("@job", job.Code));
            Execute(session, "DELETE FROM INSIEMICONTROLLIQUALITAESEGUITI WHERE Commessa = @job;", P("@job", job.Code));
            // With every result gone, the counters are reset directly here instead of being moved
            // one check at a time.
            Execute(session, "UPDATE CONTROLLIQUALITA SET Eseguiti = 0, Verificati = 0, Conformi = 0 WHERE Commessa = @job;", P("@job", job.Code));
        }

        private static int Verified(JobQualityCheckStatus status)
        {
            // A check counts as verified when it reached Compliant, NotCompliant or
            // NotCompliantSolved. Every other status, Unknown included, counts 0.
            return (status == JobQualityCheckStatus.Compliant || status == JobQualityCheckStatus.NotCompliant || status == JobQualityCheckStatus.NotCompliantSolved) ? 1 : 0;
        }

        private static int Compliant(JobQualityCheckStatus status)
        {
            // Only Compliant counts here, so a NotCompliantSolved check is verified but not
            // compliant.
            return status == JobQualityCheckStatus.Compliant ? 1 : 0;
        }

        /// <summary>
        /// Writes the result of a check and moves the check's counters by the change: one more
        /// execution for a new result, and the verified/compliant difference between the stored
        /// status and the new one.
        /// </summary>
        internal void SaveJobQualityCheckExec(MSADBDataManagerSession session, MSADBJobQualityExecCheck check)
        {
            // A result that is not yet stored adds one execution and is compared against Unknown,
            // which counts as neither verified nor compliant. For example, a new Compliant result
            // gives deltas 1, 1, 1, and a stored NotCompliant changed to Compliant gives 0, 0, 1.
            int executedDelta = check.IsExecuted ? 0 : 1;
            JobQualityCheckStatus original = check.IsExecuted ? check.StatusOriginal : JobQualityCheckStatus.Unknown;
            string sql = check.IsExecuted
                ? "UPDATE CONTROLLIQUALITAESEGUITI SET NonConformita = @nonconformity, DescrizioneNonConformita = @nonconformityDescription, AzioneCorrettiva = @solution, DescrizioneAzioneCorrettiva = @solutionDescription, DataVerifica = @date, Nota = @note, Stato = @status, Utente = @account WHERE PK = @id;"
                : "INSERT INTO CONTROLLIQUALITAESEGUITI(NonConformita, DescrizioneNonConformita, AzioneCorrettiva, DescrizioneAzioneCorrettiva, DataVerifica, Nota, Stato, Utente, Insieme, Commessa, Controllo) VALUES(@nonconformity, @nonconformityDescription, @solution, @solutionDescription, @date, @note, @status, @account, @set, @job, @check);";
            using (OleDbCommand command = session.CreateCommand(sql))
            {
                // Parameters are added in the order of both statements: eight shared values first,
                // then @id for UPDATE or @set, @job and @check for INSERT. OLE DB binds them by
                // position, so that order must stay aligned with the SQL.
                command.Parameters.Add(new OleDbParameter("@nonconformity", check.Nonconformity != null ? check.Nonconformity.Name : String.Empty));
                command.Parameters.Add(new OleDbParameter("@nonconformityDescription", check.Nonconformity != null ? check.Nonconformity.Description : String.Empty));
                command.Parameters.Add(new OleDbParameter("@solution", check.NonconformitySolution != null ? check.NonconformitySolution.Name : String.Empty));
                command.Parameters.Add(new OleDbParameter("@solutionDescription", check.NonconformitySolution != null ? check.NonconformitySolution.Description : String.Empty));
                // The date parameter is typed explicitly as Date, and its value is set afterwards.
                command.Parameters.Add(new OleDbParameter("@date", OleDbType.Date) { Value = check.VerificationDate });
                command.Parameters.Add(new OleDbParameter("@note", check.Note ?? String.Empty));
                command.Parameters.Add(new OleDbParameter("@status", (int)check.Status));
                command.Parameters.Add(new OleDbParameter("@account", check.Account));
                if (check.IsExecuted)
                {
                    command.Parameters.Add(new OleDbParameter("@id", check.PKExecuted));
                }
                else
                {
                    command.Parameters.Add(new OleDbParameter("@set", check.PKSet));
                    command.Parameters.Add(new OleDbParameter("@job", check.JobCode));
                    command.Parameters.Add(new OleDbParameter("@check", check.PKCheck));
                }
                command.ExecuteNonQuery();
            }
            if (!check.IsExecuted)
            {
                // @@IDENTITY is read on the same session right after the insert. The FROM clause
                // returns one row per table row, and ExecuteScalar takes the first of them. The
                // table has at least the row just inserted.
                using (OleDbCommand command = session.CreateCommand("SELECT @@IDENTITY FROM CONTROLLIQUALITAESEGUITI;"))
                {
                    // The new key is stored on the check.
                    check.PKExecuted = Convert.ToInt32(command.ExecuteScalar());
                }
            }
            // Counters move by the difference between old and new, so saving the same status twice
            // leaves Verificati and Conformi unchanged.
            UpdateJobQualityCheckExecCounter(session, check, executedDelta,
                Verified(check.Status) - Verified(original), Compliant(check.Status) - Compliant(original));
        }

        /// <summary>
        /// Removes a set with its results, taking them off the checks' counters.
        /// </summary>
        internal void DeleteJobQualityCheckSet(MSADBDataManagerSession session, MSADBJobQualityCheckSet set)
        {
            // Only results that are already stored are taken off the counters, using their stored
            // status. For example, a set with one Compliant and one NotCompliant result takes two
            // executions, two verified and one compliant off the counters.
            foreach (MSADBJobQualityExecCheck check in set.ProductionChecks)
            {
                if (check.IsExecuted)
                {
                    UpdateJobQualityCheckExecCounter(session, check, -1, -Verified(check.StatusOriginal), -Compliant(check.StatusOriginal));
                }
            }
            // The results are deleted before the set row. The cascade on Insieme would also remove
            // them when the set is deleted.
            Execute(session, "DELETE FROM CONTROLLIQUALITAESEGUITI WHERE Insieme = @set;", P("@set", set.PK));
            Execute(session, "DELETE FROM INSIEMICONTROLLIQUALITAESEGUITI WHERE Insieme = @set;", P("@set", set.PK));
        }

        #endregion
    }
}
