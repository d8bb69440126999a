namespace DorraLor.DLKData {


    /// <summary>
    /// Rappresenta una gestione del database in formato Microsoft access.
    /// </summary>
    internal partial class MSADBDataManager : DLKitDataSource {

        /// <summary>
        /// Riceve il valore con la quatità complessiva della commessa
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="job">Codice della commessa</param>
        /// <returns>Riceve il valore con la quatità complessiva della commessa</returns>
        private int CountJobStock(MSADBDataManagerSession session, string job) {
            // The result is a count of rows, not a sum of quantities. Each profile or fitting row
            // of the job adds 1, whatever its Quantita.
            int cnt = 0;
            // OleDb binds parameters by position, not by name. Each command here must add its
            // parameters in the order the placeholders appear in the SQL.
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT COUNT(*) FROM PROFILICOMMESSE WHERE Commessa = @job;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", job));
                cnt += System.Convert.ToInt32(oleDbCommand.ExecuteScalar());
            }
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT COUNT(*) FROM ACCESSORICOMMESSE WHERE Commessa = @job;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", job));
                cnt += System.Convert.ToInt32(oleDbCommand.ExecuteScalar());
            }
            return cnt;
        }

        /// <summary>
        /// Riceve il valore della quantità parziale
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="job">Codice della commessa</param>
        /// <returns>Riceve il valore della quantità parziale</returns>
        private int CountJobStockUnloaded(MSADBDataManagerSession session, string job) {
            // Counts profile and fitting rows of the job that have been at least partly unloaded.
            // For example, 4 profile rows with 1 partly unloaded and 1 with Quantita 0, plus 2
            // fitting rows with 1 unloaded, returns 3.
            int cnt = 0;
            // Rows with Quantita = 0 have nothing to unload, so they count as already unloaded.
            // Without this, a job with such rows could never reach the full count.
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT COUNT(*) FROM PROFILICOMMESSE WHERE Commessa = @job AND (Quantita = 0 OR QuantitaScaricata > 0);")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", job));
                cnt += System.Convert.ToInt32(oleDbCommand.ExecuteScalar());
            }
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT COUNT(*) FROM ACCESSORICOMMESSE WHERE Commessa = @job AND (Quantita = 0 OR QuantitaScaricata > 0);")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", job));
                cnt += System.Convert.ToInt32(oleDbCommand.ExecuteScalar());
            }
            return cnt;
        }

        /// <summary>
        /// Riceve il valore della quatità totale
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="job">Codice della commessa</param>
        /// <returns>Riceve il valore della quatità totale</returns>
        private int CountJobStockUnloadedComplete(MSADBDataManagerSession session, string job) {
            // Counts rows whose unloaded quantity equals the planned one. A row with Quantita 0
            // and QuantitaScaricata 0 matches too. For example, 3 profiles with 5 of 5 unloaded, 1
            // profile with 2 of 5, and 2 fittings with 0 of 0 returns 5.
            int cnt = 0;
            // The equality test means a row only counts once it is fully unloaded. Partial unloads
            // are covered by CountJobStockUnloaded.
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT COUNT(*) FROM PROFILICOMMESSE WHERE Commessa = @job AND QuantitaScaricata = Quantita;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", job));
                cnt += System.Convert.ToInt32(oleDbCommand.ExecuteScalar());
            }
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT COUNT(*) FROM ACCESSORICOMMESSE WHERE Commessa = @job AND QuantitaScaricata = Quantita;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", job));
                cnt += System.Convert.ToInt32(oleDbCommand.ExecuteScalar());
            }
            return cnt;
        }

        /// <summary>
        /// Restituisce la lista dei controllis eseguiti per uno specifico inside della commessa
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="set">Set dal quale leggere i controlli</param>
        /// <returns>Restituisce la lista dei controllis eseguiti per uno specifico inside della commessa</returns>
        private System.Collections.Generic.List<MSADBJobQualityExecCheck> SelectJobQualityCheckExec(MSADBDataManagerSession session, MSADBJobQualityCheckSet set) {
            System.Collections.Generic.List<MSADBJobQualityExecCheck> result = new System.Collections.Generic.List<MSADBJobQualityExecCheck>();
            // The join matches on both Controllo and Commessa. A check code used in another job
            // therefore never pairs with this job's executed rows.
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT C.*, E.PK, E.Insieme, E.NonConformita, E.DescrizioneNonConformita, E.AzioneCorrettiva, E.DescrizioneAzioneCorrettiva, E.DataVerifica, E.Nota, E.Stato, E.Utente FROM CONTROLLIQUALITA AS C INNER JOIN CONTROLLIQUALITAESEGUITI AS E ON C.Controllo = E.Controllo AND C.Commessa = E.Commessa WHERE E.Insieme = @set AND E.Commessa = @job;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@set", set.PK));
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", set.JobCode));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        while (reader.Read()) {
                            // The loader may return null for a row. Such rows are dropped rather
                            // than added as empty entries.
                            MSADBJobQualityExecCheck check = MSADBJobQualityExecCheck.LoadFromQualityCheckExecuted(this, reader, set);
                            if (check != null) {
                                result.Add(check);
                            }
                        }
                    }
                    finally {
                        reader.Close();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Restituisce la lista dei controllis eseguiti per uno specifico inside della commessa in semplice formato
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="set">Set dal quale leggere i controlli</param>
        /// <returns>Restituisce la lista dei controllis eseguiti per uno specifico inside della commessa in semplice formato</returns>
        private JobQualityProductionCheckExecCollection SelectJobQualityProductionCheckExec(MSADBDataManagerSession session, MSADBJobQualityCheckSet set) {
            // Production and history views wrap the same executed checks. Only the collection type
            // differs.
            JobQualityProductionCheckExecCollection result = new JobQualityProductionCheckExecCollection();
            foreach (MSADBJobQualityExecCheck item in this.SelectJobQualityCheckExec(session, set))
                result.Items.Add(item);
            return result;
        }

        /// <summary>
        /// Restituisce la lista dei controllis eseguiti per uno specifico insieme della commessa in formato storico
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="set">Set dal quale leggere i controlli</param>
        /// <returns>Restituisce la lista dei controllis eseguiti per uno specifico insieme della commessa in formato storico</returns>
        private JobQualityHistoryCheckExecCollection SelectJobQualityHistoryCheckExec(MSADBDataManagerSession session, MSADBJobQualityCheckSet set) {
            JobQualityHistoryCheckExecCollection result = new JobQualityHistoryCheckExecCollection();
            foreach (MSADBJobQualityExecCheck item in this.SelectJobQualityCheckExec(session, set))
                result.Items.Add(item);
            return result;
        }

        /// <summary>
        /// Restituisce la lista degli insieme di controlli eseguiti durante la produzione
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="code">Codice dell'elemento della produzione di cui leggere il codice</param>
        /// <param name="job">Commessa di riferimento</param>
        /// <param name="jobItemInfo">Elemento di riferimento della produzione</param>
        /// <param name="phase">Fasi di Riferimento dell'insieme</param>
        /// <returns>Restituisce la lista degli insieme di controlli eseguiti durante la produzione</returns>
        private JobQualityProductionCheckSetCollection SelectJobQualityCheckSetProduction(MSADBDataManagerSession session, string code, IJobProduction job, IJobProductionItemInfo jobItemInfo, IJobQualityPhase phase) {
            JobQualityProductionCheckSetCollection collection = new JobQualityProductionCheckSetCollection();
            // Filters by element code and phase name only. Sets of every job sharing that element
            // code and phase are returned.
            using (System.Data.OleDb.OleDbCommand cmd = session.CreateCommand("SELECT * FROM INSIEMICONTROLLIQUALITAESEGUITI WHERE Codice = @code AND Fase = @phase")) {
                cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("@code", code));
                cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("@phase", phase.Name));
                using (System.Data.OleDb.OleDbDataReader reader = cmd.ExecuteReader()) {
                    try {
                        while (reader.Read()) {
                            // LoadFromProduction may reject a row with null. Rejected sets get no
                            // checks loaded and are not added.
                            MSADBJobQualityCheckSet set = MSADBJobQualityCheckSet.LoadFromProduction(this, reader, phase, job, jobItemInfo);
                            if (set != null) {
                                // Opens a second command while this reader is still open on the
                                // same session. Each accepted set is filled with its executed
                                // checks before it is added.
                                set.ProductionChecks.Items.AddRange(SelectJobQualityProductionCheckExec(session, set));
                                collection.Items.Add(set);
                            }
                        }
                    }
                    finally {
                        reader.Close();
                    }
                }
            }
            return collection;
        }

        /// <summary>
        /// Restituisce il documento associato all'insieme di codici dei controlli, se esso esiste
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="codes">Codici rappresentativi dei controlli</param>
        /// <returns>Restituisce il documento associato all'insieme di codici dei controlli, se esso esiste</returns>
        public string[] SelectDoc(MSADBDataManagerSession session, string[] codes) {
            System.Collections.Generic.List<string> docs = new System.Collections.Generic.List<string>();
            foreach (string code in codes) {
                // Null or empty codes are skipped rather than queried, so they add no documents.
                if (!string.IsNullOrEmpty(code)) {
                    using (System.Data.OleDb.OleDbCommand cmd = session.CreateCommand("SELECT * FROM ALLEGATI WHERE Proprietario = @code;")) {
                        cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("@code", code));
                        using (System.Data.OleDb.OleDbDataReader reader = cmd.ExecuteReader()) {
                            try {
                                while (reader.Read()) {
                                    docs.Add((string)reader["Documento"]);
                                }
                            }
                            finally {
                                reader.Close();
                            }
                        }
                    }
                }
            }
            return docs.ToArray();
        }

        /// <summary>
        /// Conta il numero di documenti associati all'insieme dei codici dei controlli, se esso esiste
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="codes">Codici rappresentativi dei controlli</param>
        /// <returns>Restituisce il numero di documenti associati all'insieme di codici dei controlli</returns>
        public int CountDoc(MSADBDataManagerSession session, string[] codes) {
            int count = 0;
            foreach (var code in codes) {
                if (!string.IsNullOrEmpty(code)) {
                    using (System.Data.OleDb.OleDbCommand cmd = session.CreateCommand("SELECT COUNT(*) FROM ALLEGATI WHERE Proprietario = @code;")) {
                        cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("@code", code));
                        cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("@code", code));
                        count += (int)cmd.ExecuteScalar();
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Riceve la lista degli accessori di magazzino 
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="job">Commessa Chiamante di appartenenza</param>
        /// <returns>Riceve la lista degli accessori di magazzino</returns>
        public JobStockProductionFittingCollection SelectJobStockFitting(MSADBDataManagerSession session, MSADBJobProduction job) {
            // The LEFT JOIN keeps fittings whose category is missing from CATEGORIEACCESSORI.
            // TipoCategoria is then null for those rows.
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT ACCESSORICOMMESSE.*, CATEGORIEACCESSORI.Tipo AS TipoCategoria FROM ACCESSORICOMMESSE LEFT JOIN CATEGORIEACCESSORI ON ACCESSORICOMMESSE.Categoria = CATEGORIEACCESSORI.Categoria WHERE Commessa = @job;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", job.Code));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        // The collection is returned from inside the try. The finally still closes
                        // the reader before control leaves the method.
                        JobStockProductionFittingCollection collection = new JobStockProductionFittingCollection();
                        while (reader.Read()) {
                            collection.Items.Add(new MSADBJobStockProductionFitting(this, job, reader));
                        }
                        return collection;
                    }
                    finally {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Riceve la lista dei profili di magazzino
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="job">Commessa Chiamante di appartenenza</param>
        /// <returns>Riceve la lista dei profili di magazzino</returns>
        public JobStockProductionProfileCollection SelectJobStockProfile(MSADBDataManagerSession session, MSADBJobProduction job) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM PROFILICOMMESSE WHERE Commessa = @job;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", job.Code));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        JobStockProductionProfileCollection collection = new JobStockProductionProfileCollection();
                        while (reader.Read()) {
                            collection.Items.Add(new MSADBJobStockProductionProfile(this, job, reader));
                        }
                        return collection;
                    }
                    finally {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Riceve la lista degli elementi componenti della commessa
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="job">Commessa Chiamante di appartenenza</param>
        /// <returns>Riceve la lista degli elementi componenti della commessa</returns>
        public JobProductionItemInfoCollection SelectJobItemInfo(MSADBDataManagerSession session, MSADBJobProduction job) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM STRUTTURE WHERE Commessa = @job;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", job.Code));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        JobProductionItemInfoCollection collection = new JobProductionItemInfoCollection();
                        while (reader.Read()) {
                            collection.Items.Add(new MSADBJobProductionItem(this, job, reader));
                        }
                        return collection;
                    }
                    finally {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Riceve l'elemento della produzione richiesta
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="job">Commessa Chiamante di appartenenza</param>
        /// <param name="code">Codice ricercato</param>
        /// <returns>Riceve l'elemento della produzione richiesta</returns>
        public MSADBJobProductionItem SelectJobItemInfo(MSADBDataManagerSession session, MSADBJobProduction job, string code) {
            // Throws ItemNotFound both when the code is null or empty and when no row matches.
            if (!string.IsNullOrEmpty(code)) {
                using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM STRUTTURE WHERE Commessa = @job AND Codice = @code;")) {
                    oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", job.Code));
                    oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@code", code));
                    using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                        try {
                            if (reader.Read()) {
                                return (new MSADBJobProductionItem(this, job, reader));
                            }
                        }
                        finally {
                            reader.Close();
                        }
                    }
                }
            }
            throw new JobException(JobError.ItemNotFound, Translator.TranslateJobExceptionOnJobItemNotFound(code));
        }

        /// <summary>
        /// Aggiorna il magazzino della commessa
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="job">Commessa Chiamante di appartenenza</param>
        /// <param name="quantityUnloaded">Quantità da settare parizale</param>
        /// <param name="quantityCompleted">Quantità da settare totale</param>
        public void UpdateJobStockStatus(MSADBDataManagerSession session, IJobProduction job, int quantityUnloaded, int quantityCompleted) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("UPDATE COMMESSE SET MagazzinoParziale = @partial, MagazzinoTotale = @total WHERE Codice = @code;")) {
                // Parameter order must stay partial, total, code to match the SQL placeholders.
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@partial", quantityUnloaded));
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@total", quantityCompleted));
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@code", job.Code));
                oleDbCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Riceve il numero della quantità scaricata
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="job">Commessa Chiamante di appartenenza</param>
        /// <returns>Riceve il numero della quantità scaricata</returns>
        public int CountJobStockUnloaded(MSADBDataManagerSession session, MSADBJobProduction job) {
            return this.CountJobStockUnloaded(session, job.Code);
        }

        /// <summary>
        /// Riceve il numero della quantità totale scaricata
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="job">Commessa Chiamante di appartenenza</param>
        /// <returns>Riceve il numero della quantità totale scaricata</returns>
        public int CountJobStockUnloadedComplete(MSADBDataManagerSession session, MSADBJobProduction job) {
            return this.CountJobStockUnloadedComplete(session, job.Code);
        }

        /// <summary>
        /// Riceve la lista delle sezioni dell'elemento della commessa
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="jobItemInfo">Elemento della commessa</param>
        /// <returns>Riceve la lista delle sezioni dell'elemento della commessa</returns>
        public JobProductionItemSectionCollection SelectJobItemSection(MSADBDataManagerSession session, MSADBJobProductionItem jobItemInfo) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM SEZIONI WHERE Struttura = @jobItem;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@jobItem", jobItemInfo.Code));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        JobProductionItemSectionCollection collection = new JobProductionItemSectionCollection();
                        while (reader.Read()) {
                            collection.Items.Add(new MSADBJobProductionItemSection(this, jobItemInfo, reader));
                        }
                        return collection;
                    }
                    finally {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Riceve l'elemento richiesto della commessa
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="jobItemInfo">Elemento della commessa</param>
        /// <returns>Riceve l'elemento richiesto della commessa</returns>
        public MSADBJobProductionItem SelectJobItem(MSADBDataManagerSession session, MSADBJobProductionItem jobItemInfo) {
            // The lists are cleared first, so repeated calls replace the children instead of
            // appending duplicates.
            jobItemInfo.ClearElements();
            jobItemInfo.ClearFittings();
            jobItemInfo.ClearComponents();
            jobItemInfo.AddProfiles(this.SelectJobItemProfile(session, jobItemInfo));
            jobItemInfo.AddGlasses(this.SelectJobItemGlass(session, jobItemInfo));
            jobItemInfo.AddPanels(this.SelectJobItemPanel(session, jobItemInfo));
            jobItemInfo.AddFittings(this.SelectJobItemFitting(session, jobItemInfo));
            jobItemInfo.AddComponents(this.SelectJobItemComponent(jobItemInfo));
            return jobItemInfo;
        }

        /// <summary>
        /// Riceve l'elemento successivo in base al suo indice di campo dell'elemento della commessa richiesto
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="jobItemInfo">Elemento della commessa</param>
        /// <returns>Riceve l'elemento successivo in base al suo indice di campo dell'elemento della commessa richiesto</returns>
        public MSADBJobProductionItem SelectNextJobItemByID(MSADBDataManagerSession session, MSADBJobProductionItem jobItemInfo) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM STRUTTURE WHERE Commessa = @job AND ID = (SELECT MIN(ID) FROM STRUTTURE WHERE Commessa = @job AND ID > @id);")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", jobItemInfo.Parent.Code));
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@id", jobItemInfo.ID));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    if (reader.Read()) {
                        // The returned element is fully loaded with profiles, glasses, panels,
                        // fittings and components.
                        return this.SelectJobItem(session, new MSADBJobProductionItem(this, jobItemInfo.Parent, reader));
                    }
                    // Reached when the given element has the largest ID in the job, so there is no
                    // next one.
                    throw new JobException(JobError.ItemNotFound);
                }
            }
        }

        /// <summary>
        /// Riceve l'elemento precedente in base al suo indice di campo dell'elemento della commessa richiesto
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="jobItemInfo">Elemento della commessa</param>
        /// <returns>Riceve l'elemento precedente in base al suo indice di campo dell'elemento della commessa richiesto</returns>
        public MSADBJobProductionItem SelectPrevJobItemByID(MSADBDataManagerSession session, MSADBJobProductionItem jobItemInfo) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM STRUTTURE WHERE Commessa = @job AND ID = (SELECT MAX(ID) FROM STRUTTURE WHERE Commessa = @job AND ID < @id);")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", jobItemInfo.Parent.Code));
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@id", jobItemInfo.ID));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    if (reader.Read()) {
                        return this.SelectJobItem(session, new MSADBJobProductionItem(this, jobItemInfo.Parent, reader));
                    }
                    // Reached when the given element has the smallest ID in the job.
                    throw new JobException(JobError.ItemNotFound);
                }
            }
        }

        /// <summary>
        /// Aggiorna la quantità da scaricare dell'accessorio 
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="jobStockFitting">Accessorio da aggiornare</param>
        /// <param name="quantityToUnload">Quantità da settare</param>
        /// <returns>Riceve true o false in base al risultato dell'operazione </returns>
        public bool UpdateJobStockFittingQuantityUnloaded(MSADBDataManagerSession session, MSADBJobStockProductionFitting jobStockFitting, double quantityToUnload) {
            // The value must lie within 0 and the fitting's planned quantity. Out-of-range values
            // return false without touching the database. For example, with a Quantity of 10, a
            // value of 10 is written and 10.5 is refused.
            if ((quantityToUnload >= 0.0d) && (quantityToUnload <= jobStockFitting.Quantity)) {
                using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("UPDATE ACCESSORICOMMESSE SET QuantitaScaricata = @quantityToUnload WHERE Commessa = @job AND ID = @id;")) {
                    oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@quantityToUnload", quantityToUnload));
                    oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", jobStockFitting.Parent.Code));
                    oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@id", jobStockFitting.ID));
                    // Rows are matched by job and ID, so true means the fitting row still exists.
                    return (oleDbCommand.ExecuteNonQuery() > 0);
                }
            }
            return false;
        }

        /// <summary>
        /// Aggiorna il campo con la quantità da scaricare del profilo
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="jobStockProfile">Profilo da aggiornare</param>
        /// <param name="quantity">Quantità da settare</param>
        /// <returns>Riceve true o false in base al risultato dell'operazione </returns>
        public bool UpdateJobStockProfileQuantityUnloaded(MSADBDataManagerSession session, MSADBJobStockProductionProfile jobStockProfile, int quantity) {
            if ((quantity >= 0) && (quantity <= jobStockProfile.Quantity)) {
                using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("UPDATE PROFILICOMMESSE SET QuantitaScaricata = @quantityToUnload WHERE Commessa = @job AND ID = @id;")) {
                    oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@quantityToUnload", quantity));
                    oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@job", jobStockProfile.Parent.Code));
                    oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@id", jobStockProfile.ID));
                    return (oleDbCommand.ExecuteNonQuery() > 0);
                }
            }
            return false;
        }

        /// <summary>
        /// Aggiorna il campo con la data di fine produzione
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="job">Commessa da aggiornare</param>
        public void UpdateJobEndProductionDate(MSADBDataManagerSession session, MSADBJobProduction job) {
            using (System.Data.OleDb.OleDbCommand command = session.CreateCommand("UPDATE COMMESSE SET DataFineProduzione=@endProduction WHERE Codice = @code")) {
                // The date is passed as the job object holds it, with no conversion.
                command.Parameters.Add(new System.Data.OleDb.OleDbParameter("@endProduction", job.EndProductionDate));
                command.Parameters.Add(new System.Data.OleDb.OleDbParameter("@code", job.Code));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Riceve la lista dei controlli all'interno di una specifica fase di produzione
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="phase">Fase Chiamante</param>
        /// <returns>Riceve la lista dei controlli all'interno di una specifica fase di produzione</returns>
        public JobQualityProductionCheckCollection SelectJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionPhase phase) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM CONTROLLI WHERE Fase = @phase;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@phase", phase.PK));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        JobQualityProductionCheckCollection collection = new JobQualityProductionCheckCollection();
                        while (reader.Read()) {
                            collection.Items.Add(new MSADBJobQualityProductionCheck(this, reader));
                        }
                        return collection;
                    }
                    finally {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Conta i controlli all'interno di una specifica fase di produzione
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="phase">Fase Chiamante</param>
        /// <returns>Conta i controlli all'interno di una specifica fase di produzione</returns>
        public int CountJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionPhase phase) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT COUNT(*) FROM CONTROLLI WHERE Fase = @phase;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@phase", phase.PK));
                // Cast directly to int because Access returns COUNT(*) as a 32-bit integer.
                return (int)oleDbCommand.ExecuteScalar();
            }
        }

        /// <summary>
        /// Riceve la fase per il controllo della commessa
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="check">Controllo del quale riceve la fase</param>
        /// <returns>Riceve la fase del controllo richiesto</returns>
        public MSADBJobQualityProductionPhase SelectJobQualityPhase(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM FASI WHERE PK = @id;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@id", check.IDPhase));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        if (reader.Read()) {
                            return new MSADBJobQualityProductionPhase(this, reader);
                        }
                    }
                    finally {
                        reader.Close();
                    }
                    // Reached only when Read found no row. The finally has already closed the
                    // reader.
                    throw new JobException(JobError.DataNotFound) { Data = { { "Check", check.Name } } };
                }
            }
        }

        /// <summary>
        /// Riceve la lista dei controlli all'interno di una specifica caratteristica di produzione
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="feature">Caratteristica Chiamante</param>
        /// <returns>Riceve la lista dei controlli all'interno di una specifica caratteristica di produzione</returns>
        public JobQualityProductionCheckCollection SelectJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionFeature feature) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM CONTROLLI WHERE Caratteristica = @feature;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@feature", feature.PK));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        JobQualityProductionCheckCollection collection = new JobQualityProductionCheckCollection();
                        while (reader.Read()) {
                            collection.Items.Add(new MSADBJobQualityProductionCheck(this, reader));
                        }
                        return collection;
                    }
                    finally {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Conta i controlli all'interno di una specifica caratteristica di produzione
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="feature">Caratteristica Chiamante</param>
        /// <returns>Conta i controlli all'interno di una specifica caratteristica di produzione</returns>
        public int CountJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionFeature feature) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT COUNT(*) FROM CONTROLLI WHERE Caratteristica = @feature;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@feature", feature.PK));
                return (int)oleDbCommand.ExecuteScalar();
            }
        }

        /// <summary>
        /// Riceve la caratteristica per il controllo della commessa
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="check">Controllo del quale riceve la caratteristica</param>
        /// <returns>Riceve la caratteristica del controllo richiesto</returns>
        public MSADBJobQualityProductionFeature SelectJobQualityFeature(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM CARATTERISTICHE WHERE PK = @id;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@id", check.IDFeature));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        if (reader.Read()) {
                            return new MSADBJobQualityProductionFeature(this, reader);
                        }
                    }
                    finally {
                        reader.Close();
                    }
                    // Reached only when the check refers to a feature that does not exist.
                    throw new JobException(JobError.DataNotFound) { Data = { { "Check", check.Name } } };
                }
            }
        }

        /// <summary>
        /// Riceve la lista dei controlli all'interno di una specifica accettabilità di produzione
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="acceptance">Accettabilità Chiamante</param>
        /// <returns>Riceve la lista dei controlli all'interno di una specifica accettabilità di produzione</returns>
        public JobQualityProductionCheckCollection SelectJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionAcceptance acceptance) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM CONTROLLI WHERE Accettabilita = @acceptance;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@acceptance", acceptance.PK));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        JobQualityProductionCheckCollection collection = new JobQualityProductionCheckCollection();
                        while (reader.Read()) {
                            collection.Items.Add(new MSADBJobQualityProductionCheck(this, reader));
                        }
                        return collection;
                    }
                    finally {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Conta i controlli all'interno di una specifica accettabilità di produzione
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="acceptance">Accettabilità Chiamante</param>
        /// <returns>Conta i controlli all'interno di una specifica accettabilità di produzione</returns>
        public int CountJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionAcceptance acceptance) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT COUNT(*) FROM CONTROLLI WHERE Accettabilita = @acceptance;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@acceptance", acceptance.PK));
                return (int)oleDbCommand.ExecuteScalar();
            }
        }

        /// <summary>
        /// Riceve la accettabilità per il controllo della commessa
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="check">Controllo del quale riceve la accettabilità</param>
        /// <returns>Riceve la accettabilità del controllo richiesto</returns>
        public MSADBJobQualityProductionAcceptance SelectJobQualityAcceptance(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM ACCETTABILITA WHERE PK = @id;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@id", check.IDAcceptance));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        if (reader.Read()) {
                            return new MSADBJobQualityProductionAcceptance(this, reader);
                        }
                    }
                    finally {
                        reader.Close();
                    }
                    // Reached only when the check refers to an acceptance row that does not exist.
                    throw new JobException(JobError.DataNotFound) { Data = { { "Check", check.Name } } };
                }
            }
        }

        /// <summary>
        /// Riceve la lista dei controlli all'interno di una specifica documentazioen di produzione
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="document">Documentazione Chiamante</param>
        /// <returns>Riceve la lista dei controlli all'interno di una specifica documentazioen di produzione</returns>
        public JobQualityProductionCheckCollection SelectJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionDocument document) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM CONTROLLI WHERE Documentazione = @document;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@document", document.PK));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        JobQualityProductionCheckCollection collection = new JobQualityProductionCheckCollection();
                        while (reader.Read()) {
                            collection.Items.Add(new MSADBJobQualityProductionCheck(this, reader));
                        }
                        return collection;
                    }
                    finally {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Conta i controlli all'interno di una specifica documentazione di produzione
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="document">Documentazione Chiamante</param>
        /// <returns>Conta i controlli all'interno di una specifica documentazione di produzione</returns>
        public int CountJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionDocument document) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT COUNT(*) FROM CONTROLLI WHERE Documentazione = @document;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@document", document.PK));
                return (int)oleDbCommand.ExecuteScalar();
            }
        }

        /// <summary>
        /// Riceve la documentazione per il controllo della commessa
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="check">Controllo del quale riceve la documentazione</param>
        /// <returns>Riceve la documentazione del controllo richiesto</returns>
        public MSADBJobQualityProductionDocument SelectJobQualityDocument(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM DOCUMENTAZIONE WHERE PK = @id;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@id", check.IDDocument));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        if (reader.Read()) {
                            return new MSADBJobQualityProductionDocument(this, reader);
                        }
                    }
                    finally {
                        reader.Close();
                    }
                    // Reached only when the check refers to a documentation row that does not
                    // exist.
                    throw new JobException(JobError.DataNotFound) { Data = { { "Check", check.Name } } };
                }
            }
        }

        /// <summary>
        /// Riceve la lista dei controlli all'interno di una specifica individuazione di produzione
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="utensil">Utensile del quale riceve i controlli</param>
        /// <returns>Riceve la lista dei controlli all'interno di una specifica individuazione di produzione</returns>
        public JobQualityProductionCheckCollection SelectJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionUtensil utensil) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM CONTROLLI WHERE Utensile = @utensil;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@utensil", utensil.PK));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        JobQualityProductionCheckCollection collection = new JobQualityProductionCheckCollection();
                        while (reader.Read()) {
                            collection.Items.Add(new MSADBJobQualityProductionCheck(this, reader));
                        }
                        return collection;
                    }
                    finally {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Conta i controlli all'interno di una specifica individuazione di produzione
        /// </summary>
        /// <param name="session">Sessione chiamante</param>
        /// <param name="utensil">Utensile chiamante</param>
        /// <returns>Conta i controlli all'interno di una specifica individuazione di produzione</returns>
        public int CountJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionUtensil utensil) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT COUNT(*) FROM CONTROLLI WHERE Utensile = @utensil;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@utensil", utensil.PK));
                return (int)oleDbCommand.ExecuteScalar();
            }
        }
        /// <summary>
        /// Riceve l'utensile per il controllo della commessa
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="check">Controllo del quale riceve l'utensile</param>
        /// <returns>Riceve l'utensile del controllo richiesto</returns>
        public MSADBJobQualityProductionUtensil SelectJobQualityUtensil(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM UTENSILI WHERE PK = @id;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@id", check.IDUtensil));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        if (reader.Read()) {
                            return new MSADBJobQualityProductionUtensil(this, reader);
                        }
                    }
                    finally {
                        reader.Close();
                    }
                    // Reached only when the check refers to a tool that does not exist.
                    throw new JobException(JobError.DataNotFound) { Data = { { "Check", check.Name } } };
                }
            }
        }

        /// <summary>
        /// Riceve la lista dei controlli all'interno di un campionamento di produzione
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="sampling">Campionamento Chiamante</param>
        /// <returns>Riceve la lista dei controlli all'interno di un campionamento di produzione</returns>
        public JobQualityProductionCheckCollection SelectJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionSampling sampling) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM CONTROLLI WHERE Campionamento = @sampling;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@sampling", sampling.PK));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        JobQualityProductionCheckCollection collection = new JobQualityProductionCheckCollection();
                        while (reader.Read()) {
                            collection.Items.Add(new MSADBJobQualityProductionCheck(this, reader));
                        }
                        return collection;
                    }
                    finally {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Conta i controlli all'interno di un campionamento di produzione
        /// </summary>
        /// <param name="session">Sessione chiamante</param>
        /// <param name="sampling">Campionamento chiamante</param>
        /// <returns>Conta i controlli all'interno di un campionamento di produzione</returns>
        public int CountJobQualityCheck(MSADBDataManagerSession session, MSADBJobQualityProductionSampling sampling) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT COUNT(*) FROM CONTROLLI WHERE Campionamento = @sampling;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@sampling", sampling.PK));
                return (int)oleDbCommand.ExecuteScalar();
            }
        }
        /// <summary>
        /// Riceve il campionamento per il controllo della commessa
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="check">Controllo del quale riceve il campionamento</param>
        /// <returns>Riceve il campionamento del controllo richiesto</returns>
        public MSADBJobQualityProductionSampling SelectJobQualitySampling(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check) {
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT * FROM CAMPIONAMENTI WHERE PK = @id;")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@id", check.IDSampling));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        if (reader.Read()) {
                            return new MSADBJobQualityProductionSampling(this, reader);
                        }
                    }
                    finally {
                        reader.Close();
                    }
                    // Reached only when the check refers to a sampling row that does not exist.
                    throw new JobException(JobError.DataNotFound) { Data = { { "Check", check.Name } } };
                }
            }
        }

        /// <summary>
        /// Riceve la lista dei piani di controllo di produzione associati al controllo
        /// </summary>
        /// <param name="session">Sessione Chiamante</param>
        /// <param name="check">Controllo Chiamante</param>
        /// <returns>Riceve la lista dei piani di controllo di produzione associati al controllo</returns>
        public JobQualityProductionPlanCollection SelectJobQualityPlan(MSADBDataManagerSession session, MSADBJobQualityProductionCheck check) {
            // Only PFC columns are selected, so each row maps straight onto a plan object.
            using (System.Data.OleDb.OleDbCommand oleDbCommand = session.CreateCommand("SELECT PFC.* FROM PFC INNER JOIN PFCHACONTROLLI ON PFC.PK = PFCHACONTROLLI.PFC WHERE PFCHACONTROLLI.Controllo = @check")) {
                oleDbCommand.Parameters.Add(new System.Data.OleDb.OleDbParameter("@check", check.PK));
                using (System.Data.OleDb.OleDbDataReader reader = oleDbCommand.ExecuteReader()) {
                    try {
                        JobQualityProductionPlanCollection collection = new JobQualityProductionPlanCollection();
                        while (reader.Read()) {
                            collection.Items.Add(new MSADBJobQualityProductionPlan(this, reader));
                        }
                        return collection;
                    }
                    finally {
                        reader.Close();
                    }
                }
            }
        }
    }
}
