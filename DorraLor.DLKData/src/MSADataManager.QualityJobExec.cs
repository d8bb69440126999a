/*
 * Reads and maintains the quality data behind a production plan: which checks and profile series a
 * plan links, which iButtons an account holds, which nonconformities a check may raise and which
 * corrective actions answer them. It also loads a job's mapped checks and saves an executed check
 * set. Every method runs on the caller's session, and each SQL statement is a separate
 * parameterized command from session.CreateCommand, so all of them share that session's
 * connection. Most link-table saves read the keys already linked and insert only the missing ones,
 * while profile series are replaced by a delete followed by inserts. Saving a check set first
 * writes the set row and fixes its key, then hands that key to each check it saves.
 */
namespace DorraLor.DLKData
{
    using System;
    using System.Collections.Generic;
    using System.Data.OleDb;
    using System.Linq;
    using System.Text;
    using DorraLor.DLKit;
    using DLKitServer;
    using DorraLor.DLKITServer.DataManager.MSASocket;
    using DorraLor.DLKData;

    internal partial class MSADBDataManager : DLKitDataSource 
    {
        #region Job quality plan counts
        

        /// <summary>
        /// Counts the PFCHACONTROLLI rows that name this check, across all plans and not just one.
        /// A check linked to plans 4 and 9 gives 2, and a result of 0 means no plan uses it.
        /// </summary>
        public Int32 CountJobQualityPlan(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check)
        {
            using(OleDbCommand cmd = session.CreateCommand("SELECT COUNT(*) FROM PFCHACONTROLLI WHERE Controllo = @check"))
            {
                cmd.Parameters.Add(new OleDbParameter("@check", check.PK));

                // Convert.ToInt32 is used because the provider may return COUNT(*) as a wider
                // numeric type than Int32, which a direct cast would reject.
                return(System.Convert.ToInt32(cmd.ExecuteScalar()));
            }
        }
     
        #endregion

        #region Job quality account iButton
        


        /// <summary>
        /// Adds iButtons to an account without creating duplicate link rows for iButtons the
        /// account already has. A null collection does nothing, and iButtons already linked are
        /// skipped without error.
        /// </summary>
        public void SaveJobQualityAccountIButton(MSADBDataManagerSession session, MSADBJobQualityProductionAccount account, IEnumerable<String> iButtonCollection)
        {
            if (iButtonCollection != null)
            {
                // The account's current iButtons are read once, before any insert. Each candidate
                // is then checked against this in-memory list instead of querying the table again.
                List<String> iButtonList = this.SelectJobQualityAccountIButton(session, account);

                foreach (String iButton in iButtonCollection)
                {
                    if (!iButtonList.Contains(iButton))
                    {
                        // Each insert gets its own command, with parameters matching this single
                        // account and iButton pair.
                        using (OleDbCommand cmd = session.CreateCommand("INSERT INTO IBUTTON(Utente, IButton) VALUES(@account, @iButton);"))
                        {
                            cmd.Parameters.Add(new OleDbParameter("@account", account.PK));
                            cmd.Parameters.Add(new OleDbParameter("@iButton", iButton));

                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Removes each listed iButton from the account with one DELETE per item. An iButton that
        /// is not linked deletes nothing. A null collection throws when the foreach enumerates it,
        /// because this overload has no null guard.
        /// </summary>
        public void DeleteJobQualityAccountIButton(MSADBDataManagerSession session, MSADBJobQualityProductionAccount account, IEnumerable<String> iButtonCollection)
        {

            foreach (String iButton in iButtonCollection)
            {
                using (OleDbCommand cmd = session.CreateCommand("DELETE FROM IBUTTON WHERE Utente = @account AND IButton = @iButton;"))
                {
                    cmd.Parameters.Add(new OleDbParameter("@account", account.PK));
                    cmd.Parameters.Add(new OleDbParameter("@iButton", iButton));

                    cmd.ExecuteNonQuery();
                }
            }
        }



        /// <summary>
        /// Removes every iButton linked to the account in a single statement, whatever the iButtons
        /// are.
        /// </summary>
        public void DeleteJobQualityAccountIButton(MSADBDataManagerSession session, MSADBJobQualityProductionAccount account)
        {
            using (OleDbCommand cmd = session.CreateCommand("DELETE FROM IBUTTON WHERE Utente = @account;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@account", account.PK));

                cmd.ExecuteNonQuery();
            }
        }



        /// <summary>
        /// Returns the account's iButtons as strings, in the order the provider returns them. An
        /// account with no rows gives an empty list, never null.
        /// </summary>
        public List<String> SelectJobQualityAccountIButton(MSADBDataManagerSession session, MSADBJobQualityProductionAccount account)
        {

            using (OleDbCommand cmd = session.CreateCommand("SELECT IButton FROM IBUTTON WHERE Utente = @account;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@account", account.PK));

                using (OleDbDataReader reader = cmd.ExecuteReader())
                {
                    // The return inside try still runs the finally block first, so the reader is
                    // closed before the list reaches the caller. The using block then disposes it.
                    try
                    {
                        List<String> iButtons = new List<string>();

                        while (reader.Read())
                        {
                            // GetString(0) expects a non-null text value in the IButton column.
                            iButtons.Add(reader.GetString(0));
                        }

                        return (iButtons);
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
        }



        /// <summary>
        /// Counts the account's linked iButtons. This matches the length of the list from
        /// SelectJobQualityAccountIButton on the same session.
        /// </summary>
        public Int32 CountJobQualityAccountIButton(MSADBDataManagerSession session, MSADBJobQualityProductionAccount account)
        {
            using (OleDbCommand cmd = session.CreateCommand("SELECT COUNT(*) FROM IBUTTON WHERE Utente = @account;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@account", account.PK));

                return (System.Convert.ToInt32(cmd.ExecuteScalar()));
            }
        }



        /// <summary>
        /// Reports whether this exact account and iButton pair is linked. The pair is matched as
        /// two parameters, so an iButton linked to another account does not count.
        /// </summary>
        public Boolean ExistsJobQualityAccountIButton(MSADBDataManagerSession session, MSADBJobQualityProductionAccount account, String iButton)
        {
            using (OleDbCommand cmd = session.CreateCommand("SELECT COUNT(*) FROM IBUTTON WHERE Utente = @account AND IButton = @iButton;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@account", account.PK));
                cmd.Parameters.Add(new OleDbParameter("@iButton", iButton));

                return (System.Convert.ToInt32(cmd.ExecuteScalar()) > 0);
            }
        }

        #endregion      

        #region Phase
        

        /// <summary>
        /// Lists the phases that own at least one of the plan's checks. The join goes from
        /// plan-check link to check, and from the check's Fase to the FASI row.
        /// </summary>
        public JobQualityProductionPhaseCollection SelectJobQualityPhase(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan)
        {
            // DISTINCT collapses repeated phases. For example, a plan with three checks, two in
            // phase X and one in phase Y, yields two rows, X and Y, sorted by FASI.POSIZIONE.
            using(OleDbCommand cmd = session.CreateCommand("SELECT DISTINCT CONTROLLI.Fase AS IDFase, FASI.* FROM PFCHACONTROLLI, CONTROLLI, FASI WHERE PFCHACONTROLLI.PFC = @plan AND PFCHACONTROLLI.Controllo = CONTROLLI.PK AND CONTROLLI.Fase = FASI.PK ORDER BY FASI.POSIZIONE;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));

                using(OleDbDataReader reader = cmd.ExecuteReader())
                {
                    try
                    {
                        JobQualityProductionPhaseCollection phases = new JobQualityProductionPhaseCollection();

                        while (reader.Read())
                        {
                            // Each phase object is built straight from the current reader row, so
                            // it sees the IDFase alias and all the FASI columns that the SELECT
                            // returns.
                            phases.Items.Add(new MSADBJobQualityProductionPhase(this, reader));
                        }

                        return (phases);
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
        }



        /// <summary>
        /// Counts the distinct phase keys of the plan's checks with a subquery. It joins only
        /// PFCHACONTROLLI and CONTROLLI and does not join FASI.
        /// </summary>
        public Int32 CountJobQualityPhase(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan)
        {
            // The outer COUNT(*) counts the rows of the DISTINCT subquery. So three checks spread
            // over phases X, X and Y count as 2, not 3.
            using(OleDbCommand cmd = session.CreateCommand("SELECT COUNT(*) FROM (SELECT DISTINCT CONTROLLI.Fase FROM PFCHACONTROLLI INNER JOIN CONTROLLI ON PFCHACONTROLLI.Controllo = CONTROLLI.PK WHERE PFCHACONTROLLI.PFC = @plan);"))
            {
                 cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));

                 return (System.Convert.ToInt32(cmd.ExecuteScalar()));
            }
        }
        



        #endregion
        
        #region Check


        /// <summary>
        /// Loads the full CONTROLLI row of every check linked to the plan, one collection item per
        /// link row, in no declared order.
        /// </summary>
        public JobQualityProductionCheckCollection SelectJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan)
        {
            using (OleDbCommand cmd = session.CreateCommand("SELECT CONTROLLI.* FROM PFCHACONTROLLI INNER JOIN CONTROLLI ON PFCHACONTROLLI.Controllo = CONTROLLI.PK WHERE PFCHACONTROLLI.PFC = @plan;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));

                using(OleDbDataReader reader = cmd.ExecuteReader())
                {
                    try
                    {
                        JobQualityProductionCheckCollection checks = new JobQualityProductionCheckCollection();

                        while (reader.Read())
                        {
                            // The check object is built straight from the reader, so it sees
                            // exactly the CONTROLLI columns of this row.
                            checks.Items.Add(new MSADBJobQualityProductionCheck(this, reader));
                        }

                        return (checks);
                    }
                    finally
                    {
                        reader.Close();
                    }

                }
            }
        }



        /// <summary>
        /// Counts the plan's link rows in PFCHACONTROLLI without touching CONTROLLI, so it matches
        /// the link rows rather than the joined rows.
        /// </summary>
        public Int32 CountJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan)
        {
            using (OleDbCommand cmd = session.CreateCommand("SELECT COUNT(*) FROM PFCHACONTROLLI WHERE PFCHACONTROLLI.PFC = @plan;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));

                return (System.Convert.ToInt32(cmd.ExecuteScalar()));
            }
        }

        #endregion
        
        #region Profileserie



        /// <summary>
        /// Loads the plan's profile series. Only the Serie column is selected, so each
        /// MSADBJobQualityProductionProfileserie is built from a row holding just that value.
        /// </summary>
        public JobQualityProductionProfileserieCollection SelectJobQualityProfileserie(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan)
        {
            using (OleDbCommand cmd = session.CreateCommand("SELECT Serie FROM PFCHASERIE WHERE PFC = @plan"))
            {
                cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));

                using(OleDbDataReader reader = cmd.ExecuteReader())
                {
                    try
                    {
                        JobQualityProductionProfileserieCollection series = new JobQualityProductionProfileserieCollection();

                        while (reader.Read())
                        {
                            series.Items.Add(new MSADBJobQualityProductionProfileserie(this, reader));
                        }

                        return (series);
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
        }



        /// <summary>
        /// Counts PFCHASERIE rows for the plan. This matches the number of items
        /// SelectJobQualityProfileserie returns on the same data.
        /// </summary>
        public Int32 CountJobQualityProfileserie(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan)
        {
            using (OleDbCommand cmd = session.CreateCommand("SELECT COUNT(*) FROM PFCHASERIE WHERE PFCHASERIE.PFC = @plan;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));

                return (System.Convert.ToInt32(cmd.ExecuteScalar()));
            }
        }

        #endregion
         
        #region Job quality plan_fase_check



        /// <summary>
        /// Like the plan-wide check query, but the extra CONTROLLI.Fase filter keeps only checks of
        /// the given phase. A phase with no checks in the plan gives an empty collection.
        /// </summary>
        public JobQualityProductionCheckCollection SelectJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan, MSADBJobQualityProductionPhase phase)
        {
            using (OleDbCommand cmd = session.CreateCommand("SELECT CONTROLLI.* FROM PFCHACONTROLLI INNER JOIN CONTROLLI ON PFCHACONTROLLI.Controllo = CONTROLLI.PK WHERE PFCHACONTROLLI.PFC = @plan AND CONTROLLI.Fase = @phase;"))
            {
                // The plan key is added before the phase key because the provider binds parameters
                // in order: plan comes first in the WHERE clause, then phase.
                cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));
                cmd.Parameters.Add(new OleDbParameter("@phase", phase.PK));

                using(OleDbDataReader reader = cmd.ExecuteReader())
                {
                    try
                    {
                        JobQualityProductionCheckCollection checks = new JobQualityProductionCheckCollection();

                        while (reader.Read())
                        {
                            checks.Items.Add(new MSADBJobQualityProductionCheck(this, reader));
                        }

                        return (checks);
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
        }


        /// <summary>
        /// Convenience overload: it first resolves the phase from the string through the
        /// SelectJobQualityPhase overload that takes a string, then delegates to the overload that
        /// takes a phase object.
        /// </summary>
        public JobQualityProductionCheckCollection SelectJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan, String phase)
        {
            return (this.SelectJobQualityCheck(session, plan, this.SelectJobQualityPhase(session, phase)));
        }



        /// <summary>
        /// Links checks to a plan, skipping checks already linked and checks whose item type does
        /// not fit the plan. It never removes existing links. Pair it with
        /// DeleteJobQualityPlanCheck to remove them.
        /// </summary>
        public void SaveJobQualityPlanCheck(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan, IEnumerable<MSADBJobQualityProductionCheck> checkCollection)
        {
            // Collects the check keys already linked to the plan. Only keys that
            // MSADBJobQualityProductionCheck.IsValid accepts are kept, so a stored key it rejects
            // is not treated as an existing link.
            List<Int32> checkIdList = new List<Int32>();

            using (OleDbCommand cmd = session.CreateCommand("SELECT Controllo FROM PFCHACONTROLLI WHERE PFC = @plan;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));

                using (OleDbDataReader reader = cmd.ExecuteReader())
                {
                    try
                    {
                        while (reader.Read())
                        {
                            // The column is read by name and converted, so the stored value may be
                            // any numeric type that Convert.ToInt32 accepts.
                            Int32 id = System.Convert.ToInt32(reader["Controllo"]);

                            if (MSADBJobQualityProductionCheck.IsValid(id))
                            {
                                checkIdList.Add(id);
                            }
                        }
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }

            foreach (MSADBJobQualityProductionCheck check in checkCollection)
            {
                // JobItemType.None on either side works as a wildcard. Otherwise a check is
                // linked only when its item type equals the plan's. For example, a plan of type A
                // accepts checks of type A or None and skips type B without error.
                if (plan.JobItemType == JobItemType.None || check.JobItemType == JobItemType.None || plan.JobItemType == check.JobItemType)
                {
                    // Only a check whose type fits and whose key is not already linked reaches the
                    // insert. A check already linked is skipped silently rather than reported.
                    if (!checkIdList.Contains(check.PK))
                    {
                        using (OleDbCommand cmd = session.CreateCommand("INSERT INTO PFCHACONTROLLI(PFC, Controllo) VALUES(@plan, @check);"))
                        {
                            cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));
                            cmd.Parameters.Add(new OleDbParameter("@check", check.PK));

                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Removes one link per listed check with a separate DELETE each. Checks not linked to the
        /// plan delete nothing and raise no error.
        /// </summary>
        public void DeleteJobQualityPlanCheck(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan, IEnumerable<MSADBJobQualityProductionCheck> checkCollection)
        {

            foreach (MSADBJobQualityProductionCheck check in checkCollection)
            {
                using (OleDbCommand cmd = session.CreateCommand("DELETE FROM PFCHACONTROLLI WHERE PFC = @plan AND Controllo = @check;"))
                {
                    cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));
                    cmd.Parameters.Add(new OleDbParameter("@check", check.PK));

                    cmd.ExecuteNonQuery();
                }
            }
        }



        /// <summary>
        /// Removes every check link of the plan at once. It leaves the CONTROLLI rows themselves
        /// untouched.
        /// </summary>
        public void DeleteJobQualityPlanCheck(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan)
        {
            using (OleDbCommand cmd = session.CreateCommand("DELETE FROM PFCHACONTROLLI WHERE PFC = @plan;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));

                cmd.ExecuteNonQuery();
            }
        }

        #endregion
        
        #region Job quality plan_profileserie



        /// <summary>
        /// Replaces the plan's profile series with exactly the given set. All existing rows are
        /// deleted first, so an empty collection leaves the plan with no series.
        /// </summary>
        public void SaveJobQualityPlanProfileserie(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan, IEnumerable<MSADBJobQualityProductionProfileserie> profileSerieCollection)
        {
            // The delete has already run by the time the inserts start. If an insert or the
            // enumeration fails, the plan keeps only the rows inserted so far, unless the
            // session's transaction is rolled back.
            using (OleDbCommand cmd = session.CreateCommand("DELETE FROM PFCHASERIE WHERE PFC = @plan; "))
            {
                cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));

                cmd.ExecuteNonQuery();
            }

            foreach (MSADBJobQualityProductionProfileserie profileSerie in profileSerieCollection)
            {
                using (OleDbCommand cmd = session.CreateCommand("INSERT INTO PFCHASERIE(PFC, Serie) VALUES(@plan, @profileSerie);"))
                {
                    cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));
                    // The series is stored by its Name, which is the value
                    // SelectJobQualityProfileserie later reads back from Serie.
                    cmd.Parameters.Add(new OleDbParameter("@profileSerie", profileSerie.Name));

                    cmd.ExecuteNonQuery();
                }
            }
        }



        /// <summary>
        /// Same replace-all behaviour as the overload above, but the series are passed as plain
        /// strings and stored as given.
        /// </summary>
        public void SaveJobQualityPlanProfileserie(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan, List<String> profileSerieCollection)
        {
            using (OleDbCommand cmd = session.CreateCommand("DELETE FROM PFCHASERIE WHERE PFC = @plan; "))
            {
                cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));

                cmd.ExecuteNonQuery();
            }

            foreach (String profileSerie in profileSerieCollection)
            {
                using (OleDbCommand cmd = session.CreateCommand("INSERT INTO PFCHASERIE(PFC, Serie) VALUES(@plan, @profileSerie);"))
                {
                    cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));
                    cmd.Parameters.Add(new OleDbParameter("@profileSerie", profileSerie));

                    cmd.ExecuteNonQuery();
                }
            }
        }



        /// <summary>
        /// Removes only the listed series from the plan, matching each one on its Name. Names not
        /// linked to the plan delete nothing.
        /// </summary>
        public void DeleteJobQualityPlanProfileserie(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan, IEnumerable<MSADBJobQualityProductionProfileserie> profileSerieCollection)
        {

            foreach (MSADBJobQualityProductionProfileserie profileSerie in profileSerieCollection)
            {
                using (OleDbCommand cmd = session.CreateCommand("DELETE FROM PFCHASERIE WHERE PFC = @plan AND Serie = @profileSerie;"))
                {
                    cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));
                    cmd.Parameters.Add(new OleDbParameter("@profileSerie", profileSerie.Name));

                    cmd.ExecuteNonQuery();
                }
            }
        }



        /// <summary>
        /// Clears every series of the plan in one statement.
        /// </summary>
        public void DeleteJobQualityPlanProfileserie(MSADBDataManagerSession session, MSADBJobQualityProductionPlan plan)
        {
            using (OleDbCommand cmd = session.CreateCommand("DELETE FROM PFCHASERIE WHERE PFC = @plan;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@plan", plan.PK));

                cmd.ExecuteNonQuery();
            }
        }

        #endregion

        #region Job quality check

        /// <summary>
        /// Builds a phase collection by looking up each id with the single-id overload, one query
        /// per id, in input order. An empty input gives an empty collection, and a repeated id
        /// appears twice.
        /// </summary>
        public JobQualityProductionPhaseCollection SelectJobQualityPhase(MSADBDataManagerSession session, IEnumerable <Int32> idPhaseCollection)
        {
            JobQualityProductionPhaseCollection phases = new JobQualityProductionPhaseCollection();

            foreach(Int32 idPhase in idPhaseCollection)
            {
                phases.Items.Add(this.SelectJobQualityPhase(session, idPhase));
            }

            return (phases);
        }



        /// <summary>
        /// Reports whether CONTROLLIQUALITA has any row for this check. It matches on Controllo
        /// only, regardless of job.
        /// </summary>
        public Boolean IsJobQualityCheckMapped(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check)
        {
            using(OleDbCommand cmd = session.CreateCommand("SELECT COUNT(*) FROM CONTROLLIQUALITA WHERE Controllo = @id;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@id", check.PK));

                return (System.Convert.ToInt32(cmd.ExecuteScalar()) > 0);
            }
        }



        #endregion
    
        #region Job quality nonconformity
        

        /// <summary>
        /// Forwards to the overload keyed by the check's PK, so the result depends only on that
        /// key.
        /// </summary>
        public JobQualityProductionNonconformityCollection SelectJobQualityNonconformity(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check)
        {
            return (this.SelectJobQualityNonconformity(session, check.PK));
        }



        /// <summary>
        /// For an executed check, its PKCheck rather than its own key selects the nonconformities.
        /// </summary>
        public JobQualityProductionNonconformityCollection SelectJobQualityNonconformity(MSADBDataManagerSession session, MSADBJobQualityExecCheck check)
        {
            return (this.SelectJobQualityNonconformity(session, check.PKCheck));
        }



        /// <summary>
        /// Count counterpart of the selector above, keyed by the production check's PK.
        /// </summary>
        public Int32 CountJobQualityNonconformity(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check)
        {
            return (this.CountJobQualityNonconformity(session, check.PK));
        }



        /// <summary>
        /// Count counterpart for an executed check, keyed by PKCheck.
        /// </summary>
        public Int32 CountJobQualityNonconformity(MSADBDataManagerSession session, MSADBJobQualityExecCheck check)
        {
            return (this.CountJobQualityNonconformity(session, check.PKCheck));
        }


        #endregion

        #region Job quality nonconformity solution

        /// <summary>
        /// Returns the corrective actions linked to the nonconformity through
        /// NONCONFORMITAHAAZIONICORRETTIVE, keyed by the nonconformity's PK. Each AZIONICORRETTIVE
        /// row becomes one solution object.
        /// </summary>
        public JobQualityProductionNonconformitySolutionCollection SelectJobQualityNonconformitySolution(MSADBDataManagerSession session, MSADBJobQualityProductionNonconformity nonconformity)
        {
            using(OleDbCommand cmd = session.CreateCommand("SELECT AZIONICORRETTIVE.* FROM NONCONFORMITAHAAZIONICORRETTIVE INNER JOIN AZIONICORRETTIVE ON NONCONFORMITAHAAZIONICORRETTIVE.AzioneCorrettiva = AZIONICORRETTIVE.PK WHERE NONCONFORMITAHAAZIONICORRETTIVE.NonConformita = @nonconformity;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@nonconformity", nonconformity.PK));

                using(OleDbDataReader reader = cmd.ExecuteReader())
                {
                    try
                    {
                        JobQualityProductionNonconformitySolutionCollection solutions = new JobQualityProductionNonconformitySolutionCollection();

                        while (reader.Read())
                        {
                            solutions.Items.Add(new MSADBJobQualityProductionNonconformitySolution(this, reader));
                        }

                        return (solutions);

                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
        }



        /// <summary>
        /// Same result shape as the PK-based overload, but the nonconformity is found by NC.Nome.
        /// If several nonconformities share a name, the solutions of all of them are returned
        /// together.
        /// </summary>
        public JobQualityProductionNonconformitySolutionCollection SelectJobQualityNonconformitySolution(MSADBDataManagerSession session, IJobQualityNonconformity nonconformity)
        {
            // The nested INNER JOINs are parenthesised because the OLE DB Access provider's SQL
            // dialect needs parentheses when more than two tables are joined.
            using (OleDbCommand cmd = session.CreateCommand("SELECT AC.* FROM (NONCONFORMITA AS NC INNER JOIN (AZIONICORRETTIVE AS AC INNER JOIN NONCONFORMITAHAAZIONICORRETTIVE AS NCHAAC ON AC.PK = NCHAAC.AzioneCorrettiva) ON NC.PK = NCHAAC.NonConformita) WHERE NC.Nome = @nonconformity;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@nonconformity", nonconformity.Name));

                using (OleDbDataReader reader = cmd.ExecuteReader())
                {
                    try
                    {
                        JobQualityProductionNonconformitySolutionCollection solutions = new JobQualityProductionNonconformitySolutionCollection();

                        while(reader.Read())
                        {
                            solutions.Items.Add(new MSADBJobQualityProductionNonconformitySolution(this, reader));
                        }

                        return (solutions);
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
        }



        /// <summary>
        /// Counts link rows of every nonconformity whose name matches. It does not join
        /// AZIONICORRETTIVE, so it counts the links themselves.
        /// </summary>
        public Int32 CountJobQualityNonconformitySolution(MSADBDataManagerSession session, IJobQualityNonconformity nonconformity)
        {
            using(OleDbCommand cmd = session.CreateCommand("SELECT COUNT(*) FROM (NONCONFORMITA AS NC INNER JOIN NONCONFORMITAHAAZIONICORRETTIVE AS NCHAAC ON NC.PK = NCHAAC.NonConformita) WHERE NC.Nome = @nonconformity;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@nonconformity", nonconformity.Name));

                return (System.Convert.ToInt32(cmd.ExecuteScalar()));
            }
        }



        /// <summary>
        /// Adds nonconformity links to a check, skipping keys already linked. Existing links not in
        /// the collection are kept.
        /// </summary>
        public void SaveJobQualityCheckNonconformity(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check, IEnumerable<MSADBJobQualityProductionNonconformity> nonconformityCollection)
        {
            List<Int32> nonconformityList = new List<Int32>();

            // Reads the check's current nonconformity keys before any insert, so the membership
            // test below runs in memory.
            using (OleDbCommand cmd = session.CreateCommand("SELECT NonConformita FROM CONTROLLOHANONCONFORMITA WHERE Controllo = @check;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@check", check.PK));
            
                using (OleDbDataReader reader = cmd.ExecuteReader())
                {
                    try
                    {

                        while (reader.Read())
                        {
                            Int32 nonconformityId = System.Convert.ToInt32(reader["NonConformita"]);

                            // Keys that MSADBJobQualityProductionNonconformity.IsValid rejects are
                            // left out of the already-linked list.
                            if (MSADBJobQualityProductionNonconformity.IsValid(nonconformityId))
                            {
                                nonconformityList.Add(nonconformityId);
                            }
                        }
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }

            foreach(MSADBJobQualityProductionNonconformity nonconformity in nonconformityCollection)
            {
                // An already-linked nonconformity is skipped silently. A new one gets a single
                // insert of the check and nonconformity pair.
                if (!nonconformityList.Contains(nonconformity.PK))
                {
                    using(OleDbCommand cmd = session.CreateCommand("INSERT INTO CONTROLLOHANONCONFORMITA(Controllo, NonConformita) VALUES(@check, @nonconformity);"))
                    {
                        cmd.Parameters.Add(new OleDbParameter("@check", check.PK));
                        cmd.Parameters.Add(new OleDbParameter("@nonconformity", nonconformity.PK));

                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }



        /// <summary>
        /// Unlinks every nonconformity from the check in one statement. The NONCONFORMITA rows and
        /// their corrective-action links stay.
        /// </summary>
        public void DeleteJobQualityCheckNonconformity(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check)
        {
            using(OleDbCommand cmd = session.CreateCommand("DELETE FROM CONTROLLOHANONCONFORMITA WHERE Controllo = @check;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@check", check.PK));

                cmd.ExecuteNonQuery();
            }
        }



        /// <summary>
        /// Unlinks only the listed nonconformities, one DELETE each. Unlinked items match no rows.
        /// </summary>
        public void DeleteJobQualityCheckNonconformity(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check, IEnumerable<MSADBJobQualityProductionNonconformity> nonconformityCollection)
        {
            foreach(MSADBJobQualityProductionNonconformity nonconformity in nonconformityCollection)
            {
                using(OleDbCommand cmd = session.CreateCommand("DELETE FROM CONTROLLOHANONCONFORMITA WHERE Controllo = @check AND NonConformita = @nonconformity;"))
                {
                    cmd.Parameters.Add(new OleDbParameter("@check", check.PK));
                    cmd.Parameters.Add(new OleDbParameter("@nonconformity", nonconformity.PK));

                    cmd.ExecuteNonQuery();
                }
            }
        }



        /// <summary>
        /// Adds corrective-action links to a nonconformity, skipping any already present. It
        /// follows the same read-then-insert pattern as the other link saves.
        /// </summary>
        public void SaveJobQualityNonconformitySolution(MSADBDataManagerSession session, MSADBJobQualityProductionNonconformity nonconformity, IEnumerable<MSADBJobQualityProductionNonconformitySolution> solutionCollection)
        {
            List<Int32> solutionList = new List<Int32>();

            using(OleDbCommand cmd = session.CreateCommand("SELECT AzioneCorrettiva FROM NONCONFORMITAHAAZIONICORRETTIVE WHERE NonConformita = @nonconformity;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@nonconformity", nonconformity.PK));

                using(OleDbDataReader reader = cmd.ExecuteReader()) 
                {
                    try
                    {
                        while (reader.Read())
                        {
                            Int32 solutionId = System.Convert.ToInt32(reader["AzioneCorrettiva"]);

                            // Only action keys that
                            // MSADBJobQualityProductionNonconformitySolution.IsValid accepts count
                            // as existing links.
                            if (MSADBJobQualityProductionNonconformitySolution.IsValid(solutionId))
                            {
                                solutionList.Add(solutionId);
                            }
                        }
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }

            foreach(MSADBJobQualityProductionNonconformitySolution solution in solutionCollection)
            {
                // The membership test uses the in-memory list, so there is no query per solution
                // before the insert.
                if (!solutionList.Contains(solution.PK))
                {
                    using (OleDbCommand cmd = session.CreateCommand("INSERT INTO NONCONFORMITAHAAZIONICORRETTIVE(NonConformita, AzioneCorrettiva) VALUES(@nonconformity, @solution);"))
                    {
                        cmd.Parameters.Add(new OleDbParameter("@nonconformity", nonconformity.PK));
                        cmd.Parameters.Add(new OleDbParameter("@solution", solution.PK));

                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }



        /// <summary>
        /// Removes every corrective-action link of the nonconformity. The AZIONICORRETTIVE rows
        /// themselves are not deleted.
        /// </summary>
        public void DeleteJobQualityNonconformitySolution(MSADBDataManagerSession session, MSADBJobQualityProductionNonconformity nonconformity)
        {
            using (OleDbCommand cmd = session.CreateCommand("DELETE FROM NONCONFORMITAHAAZIONICORRETTIVE WHERE NonConformita = @nonconformity;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@nonconformity", nonconformity.PK));

                cmd.ExecuteNonQuery();
            }
        }



        /// <summary>
        /// Removes only the listed corrective-action links, one statement per solution.
        /// </summary>
        public void DeleteJobQualityNonconformitySolution(MSADBDataManagerSession session, MSADBJobQualityProductionNonconformity nonconformity, IEnumerable<MSADBJobQualityProductionNonconformitySolution> solutionCollection)
        {
            foreach(MSADBJobQualityProductionNonconformitySolution solution in solutionCollection)
            {
                using(OleDbCommand cmd = session.CreateCommand("DELETE FROM NONCONFORMITAHAAZIONICORRETTIVE WHERE NonConformita = @nonconformity AND AzioneCorrettiva = @solution;"))
                {
                    cmd.Parameters.Add(new OleDbParameter("@nonconformity", nonconformity.PK));
                    cmd.Parameters.Add(new OleDbParameter("@solution", solution.PK));

                    cmd.ExecuteNonQuery();
                }
            }
        }


        #endregion

        #region Check mapped



        /// <summary>
        /// Loads the mapped quality checks of a job and ties each one to its job item through the
        /// row's Struttura code.
        /// </summary>
        public JobQualityProductionCheckMappedCollection SelectJobQualityCheckMapped(MSADBDataManagerSession session, MSADBJobProduction job)
        {
            // The job's item info is loaded before the reader opens. It is fully read here, so
            // this earlier command is complete before the check query runs.
            JobProductionItemInfoCollection jobItemInfoCollection = this.SelectJobItemInfo(session, job);

            // CQM and CQ are joined on both Commessa and Controllo, so a check's quality row is
            // paired only with its mapping for the same job.
            using (OleDbCommand cmd = session.CreateCommand("SELECT CQM.Codice, CQM.Struttura, CQ.* FROM CONTROLLIQUALITAMAPPATI AS CQM INNER JOIN CONTROLLIQUALITA AS CQ ON CQM.Commessa = CQ.Commessa AND CQM.Controllo = CQ.Controllo WHERE CQM.Commessa = @job;"))
            {
                cmd.Parameters.Add(new OleDbParameter("@job", job.Code));

                using(OleDbDataReader reader = cmd.ExecuteReader())
                {
                    try
                    {
                        JobQualityProductionCheckMappedCollection checks = new JobQualityProductionCheckMappedCollection();

                        while (reader.Read())
                        {
                            // Struttura is converted to a string and used as the key into the item
                            // info collection. The matching item, together with the row, the job
                            // and this manager, goes to LoadFromQualityCheckMapped.
                            IJobQualityProductionCheckMapped qualityCheck = MSADBJobQualityExecCheck.LoadFromQualityCheckMapped(this, reader, job, jobItemInfoCollection[System.Convert.ToString(reader["Struttura"])]);

                            // LoadFromQualityCheckMapped may return null for a row, and such rows
                            // are dropped. The collection can therefore hold fewer items than the
                            // query returned rows.
                            if (qualityCheck != null)
                            {
                                checks.Items.Add(qualityCheck);
                            }
                        }

                        return (checks);

                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
        }


        #endregion

        #region Queries Save

        /// <summary>
        /// Inserts a new check set or updates the completion flag of an existing one, then saves
        /// the set's executed checks that need it.
        /// </summary>
        public void SaveJobQualityCheckSet(MSADBDataManagerSession session, MSADBJobQualityCheckSet @set)
        {
            // Only a new set writes all of its phase and job columns. An existing set only ever
            // has Completato updated.
            if (@set.IsNew)
            {
                // The OLE DB provider binds parameters by position, not by name, so the Add calls
                // below must follow the order of the VALUES placeholders exactly.
                using (OleDbCommand cmd = session.CreateCommand("INSERT INTO INSIEMICONTROLLIQUALITAESEGUITI(Codice, Commessa, Struttura, Fase, DescrizioneFase, TipoFase, DescrizioneTipoFase, PosizioneFase, DataCreazione, Completato) VALUES(@code, @job, @jobItem, @phase, @phaseDescription, @phaseType, @phaseTypeDescription, @phasePosition, @date, @completed);"))
                {
                    cmd.Parameters.Add(new OleDbParameter("@code", @set.Code));
                    cmd.Parameters.Add(new OleDbParameter("@job", @set.JobCode));
                    cmd.Parameters.Add(new OleDbParameter("@jobItem", @set.JobItemCode));
                    cmd.Parameters.Add(new OleDbParameter("@phase", @set.PhaseName));
                    cmd.Parameters.Add(new OleDbParameter("@phaseDescription", @set.PhaseDescription));
                    cmd.Parameters.Add(new OleDbParameter("@phaseType", @set.PhaseType));
                    cmd.Parameters.Add(new OleDbParameter("@phaseTypeDescription", @set.PhaseTypeDescription));
                    cmd.Parameters.Add(new OleDbParameter("@phasePosition", @set.PhasePosition));
                    // The date parameter is created with an explicit OleDbType.Date before its
                    // value is set, so the provider sends a date type rather than inferring one
                    // from the value.
                    cmd.Parameters.Add(new OleDbParameter("@date", OleDbType.Date)); cmd.Parameters["@date"].Value = @set.VerificationDate;
                    cmd.Parameters.Add(new OleDbParameter("@completed", @set.IsCompleted));

                    cmd.ExecuteNonQuery();
                }

                // @@IDENTITY returns the last auto-number generated on this connection, so this
                // must run on the same session right after the insert. Any insert in between would
                // change it.
                using (OleDbCommand cmd = session.CreateCommand("SELECT @@IDENTITY FROM INSIEMICONTROLLIQUALITAESEGUITI;"))
                {
                    // With FROM, the query returns the identity once per table row. ExecuteScalar
                    // takes the first, and the row just inserted guarantees there is at least one.
                    @set.PK = System.Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            else
            {
                // The update matches on both the set key and the job code. A set whose JobCode
                // differs from the stored Commessa is not updated, and no error is raised.
                using (OleDbCommand cmd = session.CreateCommand("UPDATE INSIEMICONTROLLIQUALITAESEGUITI SET Completato = @completed WHERE Insieme = @set AND Commessa = @job"))
                {
                    // Positional binding again: completed, set and job are added in the same order
                    // they appear in the statement.
                    cmd.Parameters.Add(new OleDbParameter("@completed", @set.IsCompleted));
                    cmd.Parameters.Add(new OleDbParameter("@set", @set.PK));
                    cmd.Parameters.Add(new OleDbParameter("@job", @set.JobCode));

                    cmd.ExecuteNonQuery();
                }
            }

            /*INSERIMENTO Controlli seguiti*/
            if (@set.ProductionChecks != null)
            {
                // A null ProductionChecks skips check saving. The set row itself has already been
                // written above.
                foreach (IJobQualityProductionCheckExec currentcheck in @set.ProductionChecks)
                {
                    MSADBJobQualityExecCheck check = currentcheck as MSADBJobQualityExecCheck;

                    // Only MSADBJobQualityExecCheck items can be saved here. Any other
                    // implementation throws JobException with DataNotValid, after the set row and
                    // any earlier checks have already been written.
                    if (check == null)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }

                    // Checks not yet executed are saved, and so are executed checks that have
                    // changed. An executed, unchanged check is left alone.
                    if (!check.IsExecuted || check.IsChanged)
                    {
                        // PKSet is assigned right before saving. For a new set this is the key
                        // just read from @@IDENTITY, so this step must stay after the insert.
                        check.PKSet = @set.PK;
                        this.SaveJobQualityCheckExec(session, check);                      
                    }
                }
            }
        }


        #endregion
    }

}
