/*
 * Stores the quality master tables and turns them into check records for each job. Small static
 * helpers wrap OleDb commands. On top of them the master-table sections follow one pattern: Get
 * reads every row in a fresh session through SelectJobQuality; Save inserts rows reported as new
 * and updates the rest in one transactional session through SaveJobQuality; the Delete methods
 * remove the listed rows by PK or clear the whole table. Mapping gathers checks from plans, phases
 * and single check names, drops skipped and duplicate ones, and then writes one snapshot per job
 * and check plus one mapping row per code. A check set for a job or item and a phase is later
 * built from those mapped rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Quality master data (phases, features, acceptance criteria, documents, utensils, samplings,
    /// checks, nonconformities and their solutions), the mapping of jobs to quality checks and the
    /// creation of check sets, on the pattern of the account and plan methods.
    /// </summary>
    internal partial class MSADBDataManager : DLKitDataSource
    {
        #region Helpers

        /// <summary>
        /// Runs one statement with no result on the caller's session; the parameters must follow
        /// the order of their placeholders because OleDb binds by position.
        /// </summary>
        private static void Execute(MSADBDataManagerSession session, string sql, params OleDbParameter[] parameters)
        {
            using (OleDbCommand cmd = session.CreateCommand(sql))
            {
                cmd.Parameters.AddRange(parameters);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first column of the first row as an int; Convert.ToInt32 turns a null
        /// result, which means no rows, into 0. It serves the COUNT(*) tests and Insert's key
        /// read-back.
        /// </summary>
        private static int Count(MSADBDataManagerSession session, string sql, params OleDbParameter[] parameters)
        {
            using (OleDbCommand cmd = session.CreateCommand(sql))
            {
                cmd.Parameters.AddRange(parameters);
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
        }

        /// Inserisce una riga e restituisce la chiave generata
        private static int Insert(MSADBDataManagerSession session, string table, string sql, params OleDbParameter[] parameters)
        {
            // The INSERT and the @@IDENTITY query must run on the same session: @@IDENTITY returns
            // the last autonumber generated on that connection, so another insert run in between
            // would change the key that is read back.
            Execute(session, sql, parameters);
            return Count(session, "SELECT @@IDENTITY FROM " + table + ";");
        }

        /// <summary>
        /// Short form for the positional parameter lists below; the OleDb type is inferred from the
        /// value.
        /// </summary>
        private static OleDbParameter P(string name, object value)
        {
            return new OleDbParameter(name, value);
        }

        private static OleDbParameter PDate(string name, DateTime value)
        {
            // Fixes the type to OleDbType.Date instead of letting it be inferred from the
            // DateTime; it is used for the expiration columns.
            return new OleDbParameter(name, OleDbType.Date) { Value = value };
        }

        /// Carica tutte le righe di una tabella
        private void SelectJobQuality<T>(string sql, List<T> items, Func<OleDbDataReader, T> create)
        {
            // Each call opens and disposes its own session, with no argument and no session needed
            // from the caller. Rows are passed to create one by one and appended to items in
            // reader order, so an exception thrown midway leaves the rows read so far in the list.
            using (MSADBDataManagerSession mSession = OpenSession())
            using (OleDbCommand cmd = mSession.CreateCommand(sql))
            using (OleDbDataReader dataReader = cmd.ExecuteReader())
            {
                while (dataReader.Read())
                {
                    items.Add(create(dataReader));
                }
            }
        }

        /// <summary>
        /// Writes every item in one transaction; an item of another implementation aborts the batch.
        /// </summary>
        private void SaveJobQuality<TItem, TEntity>(IEnumerable<TItem> collection, Action<MSADBDataManagerSession, TEntity> save) where TEntity : class
        {
            // One session, opened with true, covers the whole collection. Close(true) is reached
            // only after every item has been saved, so a type mismatch or a failed statement skips
            // it.
            using (MSADBDataManagerSession mSession = OpenSession(true))
            {
                foreach (TItem item in collection)
                {
                    // A null item also fails the as-cast, so it raises DataNotValid just like an
                    // item of another implementation.
                    TEntity entity = item as TEntity;
                    if (entity == null)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }
                    // save receives this same session, so each insert and its @@IDENTITY read stay
                    // on one connection.
                    save(mSession, entity);
                }
                mSession.Close(true);
            }
        }

        private void DeleteJobQuality<TItem, TEntity>(IEnumerable<TItem> collection, string table, Func<TEntity, int> pk) where TEntity : class
        {
            // Reuses SaveJobQuality, so deletions share its single session and its type check, and
            // pk gives the key of each item; a phase with PK 7, for example, runs DELETE FROM FASI
            // WHERE PK = 7.
            SaveJobQuality(collection, (MSADBDataManagerSession s, TEntity e) => Execute(s, "DELETE FROM " + table + " WHERE PK = @id;", P("@id", pk(e))));
        }

        private void DeleteJobQuality(string table)
        {
            // Clears every row of the table, with no filter, in one transactional session.
            using (MSADBDataManagerSession mSession = OpenSession(true))
            {
                Execute(mSession, "DELETE FROM " + table + ";");
                mSession.Close(true);
            }
        }

        #endregion

        #region Fasi

        override public void SaveJobQualityPhase(IEnumerable<IJobQualityProductionPhase> phaseCollection)
        {
            SaveJobQuality(phaseCollection, (MSADBDataManagerSession s, MSADBJobQualityProductionPhase phase) =>
            {
                // IsNew selects the INSERT, and the generated key is written back to PK. Otherwise
                // the row with that PK is updated, with @id added last to match the WHERE clause
                // at the end of the statement.
                if (phase.IsNew)
                    phase.PK = Insert(s, "FASI", "INSERT INTO FASI(Nome, Descrizione, Tipo, Posizione) VALUES(@name, @description, @type, @position);",
                        P("@name", phase.Name), P("@description", phase.Description), P("@type", (int)phase.Type), P("@position", phase.Position));
                else
                    Execute(s, "UPDATE FASI SET Nome = @name, Descrizione = @description, Tipo = @type, Posizione = @position WHERE PK = @id;",
                        P("@name", phase.Name), P("@description", phase.Description), P("@type", (int)phase.Type), P("@position", phase.Position), P("@id", phase.PK));
            });
        }

        override public void DeleteJobQualityPhase(IEnumerable<IJobQualityProductionPhase> phaseCollection)
        {
            DeleteJobQuality(phaseCollection, "FASI", (MSADBJobQualityProductionPhase phase) => phase.PK);
        }

        override public void DeleteJobQualityPhase()
        {
            DeleteJobQuality("FASI");
        }

        #endregion

        #region Caratteristiche

        /// <summary>
        /// Returns a feature tied to this manager; nothing is written here, and it reaches
        /// CARATTERISTICHE only through SaveJobQualityFeature.
        /// </summary>
        override public IJobQualityProductionFeature CreateJobQualityFeature()
        {
            return new MSADBJobQualityProductionFeature(this);
        }

        override public JobQualityProductionFeatureCollection GetJobQualityFeature()
        {
            var list = new JobQualityProductionFeatureCollection();
            // Every row of CARATTERISTICHE becomes a feature built from the reader and is added
            // through the collection's internal Items list.
            SelectJobQuality("SELECT * FROM CARATTERISTICHE;", list.Items, r => new MSADBJobQualityProductionFeature(this, r));
            return list;
        }

        override public void SaveJobQualityFeature(IEnumerable<IJobQualityProductionFeature> featureCollection)
        {
            SaveJobQuality(featureCollection, (MSADBDataManagerSession s, MSADBJobQualityProductionFeature feature) =>
            {
                // A feature stores only Descrizione, so the INSERT and the UPDATE differ only in
                // the key.
                if (feature.IsNew)
                    feature.PK = Insert(s, "CARATTERISTICHE", "INSERT INTO CARATTERISTICHE(Descrizione) VALUES(@description);", P("@description", feature.Description));
                else
                    Execute(s, "UPDATE CARATTERISTICHE SET Descrizione = @description WHERE PK = @id;", P("@description", feature.Description), P("@id", feature.PK));
            });
        }

        override public void DeleteJobQualityFeature(IEnumerable<IJobQualityProductionFeature> featureCollection)
        {
            DeleteJobQuality(featureCollection, "CARATTERISTICHE", (MSADBJobQualityProductionFeature feature) => feature.PK);
        }

        override public void DeleteJobQualityFeature()
        {
            DeleteJobQuality("CARATTERISTICHE");
        }

        #endregion

        #region Accettabilità

        override public IJobQualityProductionAcceptance CreateJobQualityAcceptance()
        {
            return new MSADBJobQualityProductionAcceptance(this);
        }

        override public JobQualityProductionAcceptanceCollection GetJobQualityAcceptance()
        {
            var list = new JobQualityProductionAcceptanceCollection();
            SelectJobQuality("SELECT * FROM ACCETTABILITA;", list.Items, r => new MSADBJobQualityProductionAcceptance(this, r));
            return list;
        }

        override public void SaveJobQualityAcceptance(IEnumerable<IJobQualityProductionAcceptance> acceptanceCollection)
        {
            SaveJobQuality(acceptanceCollection, (MSADBDataManagerSession s, MSADBJobQualityProductionAcceptance acceptance) =>
            {
                // Acceptance criteria, like features, hold only a description; the mapper later
                // copies that description into CONTROLLIQUALITA.
                if (acceptance.IsNew)
                    acceptance.PK = Insert(s, "ACCETTABILITA", "INSERT INTO ACCETTABILITA(Descrizione) VALUES(@description);", P("@description", acceptance.Description));
                else
                    Execute(s, "UPDATE ACCETTABILITA SET Descrizione = @description WHERE PK = @id;", P("@description", acceptance.Description), P("@id", acceptance.PK));
            });
        }

        override public void DeleteJobQualityAcceptance(IEnumerable<IJobQualityProductionAcceptance> acceptanceCollection)
        {
            DeleteJobQuality(acceptanceCollection, "ACCETTABILITA", (MSADBJobQualityProductionAcceptance acceptance) => acceptance.PK);
        }

        override public void DeleteJobQualityAcceptance()
        {
            DeleteJobQuality("ACCETTABILITA");
        }

        #endregion

        #region Documentazione

        override public IJobQualityProductionDocument CreateJobQualityDocument()
        {
            return new MSADBJobQualityProductionDocument(this);
        }

        override public JobQualityProductionDocumentCollection GetJobQualityDocument()
        {
            var list = new JobQualityProductionDocumentCollection();
            SelectJobQuality("SELECT * FROM DOCUMENTAZIONE;", list.Items, r => new MSADBJobQualityProductionDocument(this, r));
            return list;
        }

        override public void SaveJobQualityDocument(IEnumerable<IJobQualityProductionDocument> documentCollection)
        {
            SaveJobQuality(documentCollection, (MSADBDataManagerSession s, MSADBJobQualityProductionDocument document) =>
            {
                // Name, description and Documento are all later copied into CONTROLLIQUALITA when
                // a check that uses this document is mapped.
                if (document.IsNew)
                    document.PK = Insert(s, "DOCUMENTAZIONE", "INSERT INTO DOCUMENTAZIONE(Nome, Descrizione, Documento) VALUES(@name, @description, @document);",
                        P("@name", document.Name), P("@description", document.Description), P("@document", document.Document));
                else
                    Execute(s, "UPDATE DOCUMENTAZIONE SET Nome = @name, Descrizione = @description, Documento = @document WHERE PK = @id;",
                        P("@name", document.Name), P("@description", document.Description), P("@document", document.Document), P("@id", document.PK));
            });
        }

        override public void DeleteJobQualityDocument(IEnumerable<IJobQualityProductionDocument> documentCollection)
        {
            DeleteJobQuality(documentCollection, "DOCUMENTAZIONE", (MSADBJobQualityProductionDocument document) => document.PK);
        }

        override public void DeleteJobQualityDocument()
        {
            DeleteJobQuality("DOCUMENTAZIONE");
        }

        #endregion

        #region Utensili

        override public IJobQualityProductionUtensil CreateJobQualityUtensil()
        {
            return new MSADBJobQualityProductionUtensil(this);
        }

        override public JobQualityProductionUtensilCollection GetJobQualityUtensil()
        {
            var list = new JobQualityProductionUtensilCollection();
            SelectJobQuality("SELECT * FROM UTENSILI;", list.Items, r => new MSADBJobQualityProductionUtensil(this, r));
            return list;
        }

        override public void SaveJobQualityUtensil(IEnumerable<IJobQualityProductionUtensil> utensilCollection)
        {
            SaveJobQuality(utensilCollection, (MSADBDataManagerSession s, MSADBJobQualityProductionUtensil utensil) =>
            {
                // Expiration is written through PDate next to IsExpirationValid, so the date is
                // stored even when the flag marks it as not valid.
                if (utensil.IsNew)
                    utensil.PK = Insert(s, "UTENSILI", "INSERT INTO UTENSILI(Nome, Descrizione, ScadenzaValida, Scadenza) VALUES(@name, @description, @expirationValid, @expiration);",
                        P("@name", utensil.Name), P("@description", utensil.Description), P("@expirationValid", utensil.IsExpirationValid), PDate("@expiration", utensil.Expiration));
                else
                    Execute(s, "UPDATE UTENSILI SET Nome = @name, Descrizione = @description, ScadenzaValida = @expirationValid, Scadenza = @expiration WHERE PK = @id;",
                        P("@name", utensil.Name), P("@description", utensil.Description), P("@expirationValid", utensil.IsExpirationValid), PDate("@expiration", utensil.Expiration), P("@id", utensil.PK));
            });
        }

        override public void DeleteJobQualityUtensil(IEnumerable<IJobQualityProductionUtensil> utensilCollection)
        {
            DeleteJobQuality(utensilCollection, "UTENSILI", (MSADBJobQualityProductionUtensil utensil) => utensil.PK);
        }

        override public void DeleteJobQualityUtensil()
        {
            DeleteJobQuality("UTENSILI");
        }

        #endregion

        #region Campionamenti

        override public IJobQualityProductionSampling CreateJobQualitySampling()
        {
            return new MSADBJobQualityProductionSampling(this);
        }

        override public JobQualityProductionSamplingCollection GetJobQualitySampling()
        {
            var list = new JobQualityProductionSamplingCollection();
            SelectJobQuality("SELECT * FROM CAMPIONAMENTI;", list.Items, r => new MSADBJobQualityProductionSampling(this, r));
            return list;
        }

        override public void SaveJobQualitySampling(IEnumerable<IJobQualityProductionSampling> samplingCollection)
        {
            SaveJobQuality(samplingCollection, (MSADBDataManagerSession s, MSADBJobQualityProductionSampling sampling) =>
            {
                // Frequency is stored next to the description and is later copied into
                // FrequenzaCampionamento by the mapper.
                if (sampling.IsNew)
                    sampling.PK = Insert(s, "CAMPIONAMENTI", "INSERT INTO CAMPIONAMENTI(Descrizione, Frequenza) VALUES(@description, @frequency);",
                        P("@description", sampling.Description), P("@frequency", sampling.Frequency));
                else
                    Execute(s, "UPDATE CAMPIONAMENTI SET Descrizione = @description, Frequenza = @frequency WHERE PK = @id;",
                        P("@description", sampling.Description), P("@frequency", sampling.Frequency), P("@id", sampling.PK));
            });
        }

        override public void DeleteJobQualitySampling(IEnumerable<IJobQualityProductionSampling> samplingCollection)
        {
            DeleteJobQuality(samplingCollection, "CAMPIONAMENTI", (MSADBJobQualityProductionSampling sampling) => sampling.PK);
        }

        override public void DeleteJobQualitySampling()
        {
            DeleteJobQuality("CAMPIONAMENTI");
        }

        #endregion

        #region Controlli

        override public IJobQualityProductionCheck CreateJobQualityCheck()
        {
            return new MSADBJobQualityProductionCheck(this);
        }

        override public JobQualityProductionCheckCollection GetJobQualityCheck()
        {
            var list = new JobQualityProductionCheckCollection();
            SelectJobQuality("SELECT * FROM CONTROLLI;", list.Items, r => new MSADBJobQualityProductionCheck(this, r));
            return list;
        }

        /// Salva i controlli e le non conformità aggiunte ai controlli nuovi
        override public void SaveJobQualityCheck(IEnumerable<IJobQualityProductionCheck> checkCollection)
        {
            SaveJobQuality(checkCollection, (MSADBDataManagerSession s, MSADBJobQualityProductionCheck check) =>
            {
                // Built once and shared by both branches: the INSERT uses the ten values as they
                // are, and the UPDATE copies them into a new list with @id appended so that it
                // lands last, matching WHERE PK = @id. The related phase, feature, acceptance,
                // document, utensil and sampling are stored through their ID properties.
                var values = new[] { P("@name", check.Name), P("@description", check.Description), P("@jobItemType", (int)check.JobItemType), P("@position", check.Position),
                    P("@phase", check.IDPhase), P("@feature", check.IDFeature), P("@acceptance", check.IDAcceptance), P("@document", check.IDDocument),
                    P("@utensil", check.IDUtensil), P("@sampling", check.IDSampling) };
                if (check.IsNew)
                    check.PK = Insert(s, "CONTROLLI", "INSERT INTO CONTROLLI(Nome, Descrizione, TipoStrutture, PosizioneInFase, Fase, Caratteristica, Accettabilita, Documentazione, Utensile, Campionamento) VALUES(@name, @description, @jobItemType, @position, @phase, @feature, @acceptance, @document, @utensil, @sampling);", values);
                else
                    Execute(s, "UPDATE CONTROLLI SET Nome = @name, Descrizione = @description, TipoStrutture = @jobItemType, PosizioneInFase = @position, Fase = @phase, Caratteristica = @feature, Accettabilita = @acceptance, Documentazione = @document, Utensile = @utensil, Campionamento = @sampling WHERE PK = @id;",
                        new List<OleDbParameter>(values) { P("@id", check.PK) }.ToArray());

                // Runs after the check row is written, so for a new check PK already holds the
                // generated key. Nonconformities are saved in the same session s, and nothing is
                // done when the check has none.
                if (check.NonconformityCollectionCount > 0)
                {
                    SaveJobQualityCheckNonconformity(s, check, check.NonconformityCollection);
                }
            });
        }

        override public void DeleteJobQualityCheck(IEnumerable<IJobQualityProductionCheck> checkCollection)
        {
            DeleteJobQuality(checkCollection, "CONTROLLI", (MSADBJobQualityProductionCheck check) => check.PK);
        }

        override public void DeleteJobQualityCheck()
        {
            DeleteJobQuality("CONTROLLI");
        }

        #endregion

        #region Non conformità

        override public IJobQualityProductionNonconformity CreateJobQualityNonconformity()
        {
            return new MSADBJobQualityProductionNonconformity(this);
        }

        override public JobQualityProductionNonconformityCollection GetJobQualityNonconformity()
        {
            var list = new JobQualityProductionNonconformityCollection();
            SelectJobQuality("SELECT * FROM NONCONFORMITA;", list.Items, r => new MSADBJobQualityProductionNonconformity(this, r));
            return list;
        }

        /// Salva le non conformità e le azioni correttive aggiunte alle non conformità nuove
        override public void SaveJobQualityNonconformity(IEnumerable<IJobQualityProductionNonconformity> nonconformityCollection)
        {
            SaveJobQuality(nonconformityCollection, (MSADBDataManagerSession s, MSADBJobQualityProductionNonconformity nonconformity) =>
            {
                // Same pattern as checks: the row is written first so its PK is known before the
                // solutions are saved.
                if (nonconformity.IsNew)
                    nonconformity.PK = Insert(s, "NONCONFORMITA", "INSERT INTO NONCONFORMITA(Nome, Descrizione) VALUES(@name, @description);",
                        P("@name", nonconformity.Name), P("@description", nonconformity.Description));
                else
                    Execute(s, "UPDATE NONCONFORMITA SET Nome = @name, Descrizione = @description WHERE PK = @id;",
                        P("@name", nonconformity.Name), P("@description", nonconformity.Description), P("@id", nonconformity.PK));

                // Solutions are written only when the nonconformity has some, in the same session
                // and after its PK is set.
                if (nonconformity.SolutionCollectionCount > 0)
                {
                    SaveJobQualityNonconformitySolution(s, nonconformity, nonconformity.SolutionCollection);
                }
            });
        }

        override public void DeleteJobQualityNonconformity(IEnumerable<IJobQualityProductionNonconformity> nonconformityCollection)
        {
            DeleteJobQuality(nonconformityCollection, "NONCONFORMITA", (MSADBJobQualityProductionNonconformity nonconformity) => nonconformity.PK);
        }

        override public void DeleteJobQualityNonconformity()
        {
            DeleteJobQuality("NONCONFORMITA");
        }

        #endregion

        #region Azioni correttive

        override public IJobQualityProductionNonconformitySolution CreateJobQualityNonconformitySolution()
        {
            return new MSADBJobQualityProductionNonconformitySolution(this);
        }

        override public JobQualityProductionNonconformitySolutionCollection GetJobQualityNonconformitySolution()
        {
            var list = new JobQualityProductionNonconformitySolutionCollection();
            SelectJobQuality("SELECT * FROM AZIONICORRETTIVE;", list.Items, r => new MSADBJobQualityProductionNonconformitySolution(this, r));
            return list;
        }

        override public void SaveJobQualityNonconformitySolution(IEnumerable<IJobQualityProductionNonconformitySolution> solutionCollection)
        {
            SaveJobQuality(solutionCollection, (MSADBDataManagerSession s, MSADBJobQualityProductionNonconformitySolution solution) =>
            {
                // Solutions hold a name and a description, and are written with the same
                // insert-or-update choice on IsNew.
                if (solution.IsNew)
                    solution.PK = Insert(s, "AZIONICORRETTIVE", "INSERT INTO AZIONICORRETTIVE(Nome, Descrizione) VALUES(@name, @description);",
                        P("@name", solution.Name), P("@description", solution.Description));
                else
                    Execute(s, "UPDATE AZIONICORRETTIVE SET Nome = @name, Descrizione = @description WHERE PK = @id;",
                        P("@name", solution.Name), P("@description", solution.Description), P("@id", solution.PK));
            });
        }

        override public void DeleteJobQualityNonconformitySolution(IEnumerable<IJobQualityProductionNonconformitySolution> solutionCollection)
        {
            DeleteJobQuality(solutionCollection, "AZIONICORRETTIVE", (MSADBJobQualityProductionNonconformitySolution solution) => solution.PK);
        }

        override public void DeleteJobQualityNonconformitySolution()
        {
            DeleteJobQuality("AZIONICORRETTIVE");
        }

        #endregion

        #region Mappatura commesse

        /// <summary>
        /// The checks of the given plans, phases and checks, each check once (the first plan that
        /// holds it), without the phases and checks to skip.
        /// </summary>
        internal override JobQualityProductionMapper CreateJobQualityProductionMapper(StringCollection plansToAdd, StringCollection phasesToAdd, StringCollection checksToAdd,
                                                                                     StringCollection phasesToSkip, StringCollection checksToSkip)
        {
            var checks = new JobQualityProductionMapperCheckCollection();
            using (MSADBDataManagerSession mSession = OpenSession())
            {
                // A null collection is treated as empty. Plans are walked first, then phases, then
                // single checks, and because the first entry for a check name wins, a check
                // reached through a plan keeps that plan. For example, plansToAdd {P} with P
                // holding A and B, checksToAdd {A, C} and checksToSkip {B} give A with plan P,
                // then C with no plan.
                foreach (string name in plansToAdd ?? new StringCollection())
                {
                    // Each plan is looked up by name in the open session, and its checks are added
                    // with the plan attached.
                    MSADBJobQualityProductionPlan plan = SelectJobQualityPlan(mSession, name);
                    foreach (MSADBJobQualityProductionCheck check in SelectJobQualityCheck(mSession, plan))
                        AddJobQualityMapperCheck(mSession, checks, plan, check, phasesToSkip, checksToSkip);
                }
                foreach (string name in phasesToAdd ?? new StringCollection())
                {
                    // Checks reached through a phase, or by name below, are added with a null
                    // plan, which later stores empty plan fields in CONTROLLIQUALITA.
                    foreach (MSADBJobQualityProductionCheck check in SelectJobQualityCheck(mSession, SelectJobQualityPhase(mSession, name)))
                        AddJobQualityMapperCheck(mSession, checks, null, check, phasesToSkip, checksToSkip);
                }
                foreach (string name in checksToAdd ?? new StringCollection())
                {
                    AddJobQualityMapperCheck(mSession, checks, null, SelectJobQualityCheck(mSession, name), phasesToSkip, checksToSkip);
                }
            }
            return new JobQualityProductionMapper(this, checks);
        }

        private void AddJobQualityMapperCheck(MSADBDataManagerSession session, JobQualityProductionMapperCheckCollection checks, IJobQualityProductionPlan plan,
                                              MSADBJobQualityProductionCheck check, StringCollection phasesToSkip, StringCollection checksToSkip)
        {
            // The phase is read from the database for every candidate, skipped or not, because the
            // phase skip list is matched against its name.
            MSADBJobQualityProductionPhase phase = SelectJobQualityPhase(session, check);
            // Both skip lists are optional and use exact, case-sensitive string matches.
            if ((phasesToSkip != null && phasesToSkip.Contains(phase.Name)) || (checksToSkip != null && checksToSkip.Contains(check.Name)))
                return;
            // Duplicates are found by a linear scan on the check name, so uniqueness is by name,
            // not by PK, and the work grows with the square of the number of checks.
            foreach (JobQualityProductionMapperCheck added in checks)
            {
                if (added.Name == check.Name)
                    return;
            }
            checks.Add(new JobQualityProductionMapperCheck(plan, phase, check));
        }

        /// <summary>
        /// Writes each mapped check: the check as it is now, once per job (CONTROLLIQUALITA, counters
        /// at zero), and its mapping on the job or item (CONTROLLIQUALITAMAPPATI). Checks already
        /// stored for the job, or already mapped on the code, are kept as they are.
        /// </summary>
        internal override void SaveJobQualityProductionMapper(JobQualityProductionMapperCheckCollection collection)
        {
            using (MSADBDataManagerSession mSession = OpenSession(true))
            {
                foreach (JobQualityProductionMapperCheck mapped in collection)
                {
                    // Only checks of this data source can be mapped; anything else throws
                    // DataNotValid, and Close(true) is then never reached.
                    MSADBJobQualityProductionCheck check = mapped.Check as MSADBJobQualityProductionCheck;
                    if (check == null)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }

                    // Keyed on job code and check PK: a check mapped on several items of one job
                    // gets one CONTROLLIQUALITA row, written at its first mapping and reused
                    // afterwards.
                    if (Count(mSession, "SELECT COUNT(*) FROM CONTROLLIQUALITA WHERE Commessa = @job AND Controllo = @check;", P("@job", mapped.JobCode), P("@check", check.PK)) == 0)
                    {
                        // A null plan, meaning the check was added by phase or by name, is stored
                        // as empty strings and zeros in the PFC columns.
                        IJobQualityPlan plan = mapped.Plan;
                        // Document, utensil and sampling are loaded once each because several of
                        // their fields are copied; feature and acceptance are looked up inline for
                        // their descriptions only.
                        MSADBJobQualityProductionDocument document = SelectJobQualityDocument(mSession, check);
                        MSADBJobQualityProductionUtensil utensil = SelectJobQualityUtensil(mSession, check);
                        MSADBJobQualityProductionSampling sampling = SelectJobQualitySampling(mSession, check);
                        // The 28 parameters follow the column order, and the last three columns,
                        // the Eseguiti, Verificati and Conformi counters, are literal zeros. Phase
                        // data is taken from the mapped entry, not read again from FASI.
                        Execute(mSession, "INSERT INTO CONTROLLIQUALITA(Commessa, Controllo, Nome, Descrizione, TipoStrutture, DescrizioneTipoStrutture, PosizioneInFase, PFC, DescrizionePFC, TipoStrutturePFC, DescrizioneTipoStrutturePFC, OpzioniPFC, Fase, DescrizioneFase, TipoFase, DescrizioneTipoFase, PosizioneFase, Caratteristica, Accettabilita, Documentazione, DescrizioneDocumentazione, Documento, Utensile, DescrizioneUtensile, ScadenzaUtensile, ScadenzaUtensileValida, Campionamento, FrequenzaCampionamento, Eseguiti, Verificati, Conformi) " +
                                          "VALUES(@job, @check, @name, @description, @jobItemType, @jobItemTypeDescription, @position, @plan, @planDescription, @planJobItemType, @planJobItemTypeDescription, @planOption, @phase, @phaseDescription, @phaseType, @phaseTypeDescription, @phasePosition, @feature, @acceptance, @document, @documentDescription, @documentText, @utensil, @utensilDescription, @expiration, @expirationValid, @sampling, @frequency, 0, 0, 0);",
                            P("@job", mapped.JobCode), P("@check", check.PK), P("@name", check.Name), P("@description", check.Description),
                            P("@jobItemType", (int)check.JobItemType), P("@jobItemTypeDescription", check.JobItemTypeDescription), P("@position", check.Position),
                            P("@plan", plan != null ? plan.Name : String.Empty), P("@planDescription", plan != null ? plan.Description : String.Empty),
                            P("@planJobItemType", plan != null ? (int)plan.JobItemType : 0), P("@planJobItemTypeDescription", plan != null ? plan.JobItemTypeDescription : String.Empty),
                            P("@planOption", plan != null ? (int)plan.Option : 0),
                            P("@phase", mapped.PhaseName), P("@phaseDescription", mapped.PhaseDescription), P("@phaseType", (int)mapped.PhaseType),
                            P("@phaseTypeDescription", mapped.PhaseTypeDescription), P("@phasePosition", mapped.PhasePosition),
                            P("@feature", SelectJobQualityFeature(mSession, check).Description), P("@acceptance", SelectJobQualityAcceptance(mSession, check).Description),
                            P("@document", document.Name), P("@documentDescription", document.Description), P("@documentText", document.Document),
                            P("@utensil", utensil.Name), P("@utensilDescription", utensil.Description), PDate("@expiration", utensil.Expiration), P("@expirationValid", utensil.IsExpirationValid),
                            P("@sampling", sampling.Description), P("@frequency", sampling.Frequency));
                    }

                    // Unique per job, check and code, so saving the same mapper twice adds no
                    // duplicate mapping rows.
                    if (Count(mSession, "SELECT COUNT(*) FROM CONTROLLIQUALITAMAPPATI WHERE Commessa = @job AND Controllo = @check AND Codice = @code;", P("@job", mapped.JobCode), P("@check", check.PK), P("@code", mapped.Code)) == 0)
                    {
                        // Codice is the code the check is mapped on and Struttura the item info
                        // code, both taken from the mapped entry.
                        Execute(mSession, "INSERT INTO CONTROLLIQUALITAMAPPATI(Commessa, Controllo, Codice, Struttura) VALUES(@job, @check, @code, @jobItem);",
                            P("@job", mapped.JobCode), P("@check", check.PK), P("@code", mapped.Code), P("@jobItem", mapped.JobItemInfoCode));
                    }
                }
                // Reached only after every entry has been processed; an exception anywhere above
                // leaves the session without Close(true).
                mSession.Close(true);
            }
        }

        #endregion

        #region Insiemi di controlli

        /// <summary>
        /// A new set with the checks mapped on the job (job phase) or on the item (item phase) in the
        /// phase; with loadUncompleted, the latest stored set not yet completed when there is one.
        /// </summary>
        internal override IJobQualityProductionCheckSet CreateJobQualityCheckSet(IJobProduction job, IJobProductionItemInfo jobItemInfo, IJobQualityPhase phase, bool loadUncompleted)
        {
            // The set is built first because its Code and JobItem are needed to look up stored
            // sets; when an uncompleted stored set is returned instead, this object is discarded.
            var set = new MSADBJobQualityCheckSet(this, job, jobItemInfo, phase);
            using (MSADBDataManagerSession mSession = OpenSession())
            {
                if (loadUncompleted)
                {
                    IJobQualityProductionCheckSet uncompleted = null;
                    // The last uncompleted set that the enumeration yields wins and completed ones
                    // are ignored; when none is uncompleted, the new set is filled below.
                    foreach (IJobQualityProductionCheckSet stored in SelectJobQualityCheckSetProduction(mSession, set.Code, job, set.JobItem, phase))
                    {
                        if (!stored.IsCompleted)
                            uncompleted = stored;
                    }
                    if (uncompleted != null)
                        return uncompleted;
                }

                // Joins each mapping row to its job check snapshot, keeping only rows of this job,
                // this code and this phase name. They are ordered by PosizioneInFase so the checks
                // come out in their position within the phase.
                using (OleDbCommand cmd = mSession.CreateCommand("SELECT CQM.Codice, CQM.Struttura, CQ.* FROM CONTROLLIQUALITAMAPPATI AS CQM INNER JOIN CONTROLLIQUALITA AS CQ ON CQM.Commessa = CQ.Commessa AND CQM.Controllo = CQ.Controllo WHERE CQM.Commessa = @job AND CQM.Codice = @code AND CQ.Fase = @phase ORDER BY CQ.PosizioneInFase;"))
                {
                    // Added in placeholder order: job, code, phase.
                    cmd.Parameters.AddRange(new[] { P("@job", set.JobCode), P("@code", set.Code), P("@phase", set.PhaseName) });
                    using (OleDbDataReader dataReader = cmd.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // Rows that LoadFromQualityCheckMapped turns into null are dropped, so
                            // the set may hold fewer checks than the query returned.
                            MSADBJobQualityExecCheck check = MSADBJobQualityExecCheck.LoadFromQualityCheckMapped(this, dataReader, set);
                            if (check != null)
                                set.ProductionChecks.Items.Add(check);
                        }
                    }
                }
            }
            return set;
        }

        #endregion
    }
}
