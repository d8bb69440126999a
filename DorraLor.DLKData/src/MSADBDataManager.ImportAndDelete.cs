/*
 * Writes an imported production job, its items, pieces, glasses, panels, fittings and attachments
 * into the database, and deletes jobs on request. The import methods take a session opened by the
 * caller and never open or close one themselves, so they all share its transaction. Each child row
 * stores its parent's code (Commessa or Struttura), and the code registration step uses the job
 * and item codes reached through Parent. The delete side opens its own session, finds the job
 * through a lookup delegate, and can remove the quality rows first. It raises begin, progress and
 * completion events around the commit, cancel or rollback.
 */
using System;
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Import side: the steps FPProDataManager.SaveJobWithName runs in one session. Every bar code
    /// written (job, item, piece, glass, panel) is checked against those in use and registered in
    /// CODICI.
    /// </summary>
    internal partial class MSADBDataManager : DLKitDataSource
    {
        #region Import

        /// <summary>
        /// The job in production with the given name.
        /// </summary>
        internal override bool ExistsJobWithName(IDLKitDataSourceSession session, string name, out IJobProduction job)
        {
            // The out value must be set on every path; it stays null when no row matches, which is
            // what makes the return value false.
            job = null;
            // The cast throws InvalidCastException for a session of another type. Only rows whose
            // Stato equals JobStatus.Production match, so a job with the same name in any other
            // status is not found here.
            using (OleDbCommand command = ((MSADBDataManagerSession)session).CreateCommand("SELECT * FROM COMMESSE WHERE Nome = @name AND Stato = @status;"))
            {
                // OleDb binds parameters by position, not by name, so every command in this class
                // adds them in the order their placeholders appear in the SQL.
                command.Parameters.Add(new OleDbParameter("@name", name));
                command.Parameters.Add(new OleDbParameter("@status", (int)JobStatus.Production));
                using (OleDbDataReader reader = command.ExecuteReader())
                {
                    // Only the first row is read: if several production jobs share the name, the
                    // one the database returns first is used.
                    if (reader.Read())
                        job = new MSADBJobProduction(this, reader);
                }
            }
            return job != null;
        }

        internal override bool IsJobMappedOnQuality(IDLKitDataSourceSession session, IJobProduction job)
        {
            // True when at least one CONTROLLIQUALITAMAPPATI row carries the job's code, that is,
            // some check has been mapped on the job or on one of its items.
            return Count((MSADBDataManagerSession)session, "SELECT COUNT(*) FROM CONTROLLIQUALITAMAPPATI WHERE Commessa = @job;", P("@job", job.Code)) > 0;
        }

        /// <summary>
        /// Removes the job being replaced; its quality data stays for the new job unless asked.
        /// </summary>
        internal override void DeleteJob(IDLKitDataSourceSession session, IJobProduction job, bool deleteQuality)
        {
            // Quality rows are removed first, in the same session as the job deletion; without
            // deleteQuality they are left as they are.
            if (deleteQuality)
                DeleteJobQuality((MSADBDataManagerSession)session, job);
            // Uses Full when quality is deleted too and Replace otherwise. The boolean returned by
            // this overload is ignored here, while DeleteJobWith uses it to choose between commit
            // and cancel. The last two arguments are 0 and 1 here, against 0 and 0.9 there, where
            // the final step to 1 is reported separately.
            DeleteJob((MSADBDataManagerSession)session, job, deleteQuality ? JobDeletionType.Full : JobDeletionType.Replace, false, 0d, 1d);
        }

        /// <summary>
        /// The job's quality data, which the COMMESSE row does not take with it.
        /// </summary>
        private static void DeleteJobQuality(MSADBDataManagerSession session, IJob job)
        {
            // One DELETE for each of the three tables, all filtered on the job code; the session
            // is the caller's, so no transaction is opened or closed here.
            foreach (string table in new[] { "CONTROLLIQUALITA", "CONTROLLIQUALITAMAPPATI", "INSIEMICONTROLLIQUALITAESEGUITI" })
                Execute(session, "DELETE FROM " + table + " WHERE Commessa = @job;", P("@job", job.Code));
        }

        internal override void SaveJob(IDLKitDataSourceSession session, IJobProduction job)
        {
            MSADBDataManagerSession mSession = (MSADBDataManagerSession)session;
            // The code is checked before the INSERT and registered only after it, so a failing
            // INSERT leaves nothing registered in CODICI.
            CheckCode(mSession, JobType.Job, job.Code);
            using (OleDbCommand command = mSession.CreateCommand("INSERT INTO COMMESSE (Codice, Nome, CodiceEsteso, Descrizione, Cliente, Cantiere, DataInizioProduzione, DataFineProduzione, Stato) VALUES (@code, @name, @fullCode, @description, @customer, @site, @start, @end, @status);"))
            {
                command.Parameters.Add(new OleDbParameter("@code", job.Code));
                command.Parameters.Add(new OleDbParameter("@name", job.Name));
                command.Parameters.Add(new OleDbParameter("@fullCode", job.FullCode));
                command.Parameters.Add(new OleDbParameter("@description", job.Description));
                command.Parameters.Add(new OleDbParameter("@customer", job.Customer));
                command.Parameters.Add(new OleDbParameter("@site", job.Site));
                command.Parameters.Add(new OleDbParameter("@start", job.StartProductionDate));
                command.Parameters.Add(new OleDbParameter("@end", job.EndProductionDate));
                // Stored as the enum's integer value, the same form that ExistsJobWithName
                // compares against.
                command.Parameters.Add(new OleDbParameter("@status", (int)job.Status));
                command.ExecuteNonQuery();
            }
            // A job registers its own code as both the code and the job, with an empty item code;
            // the pieces, glasses and panels below pass the job code and their item's code
            // instead.
            InsertCode(mSession, job.Code, JobType.Job, job.Code, String.Empty);
        }

        /// <summary>
        /// Documents of the job, as paths relative to the document folder.
        /// </summary>
        internal override void SaveAttachments(IDLKitDataSourceSession session, IJobProduction job, string[] docs)
        {
            // ID is the index in docs, so a three-element array writes the IDs 0, 1 and 2, and an
            // empty array writes nothing. A new command is created for each row.
            for (int i = 0; i < docs.Length; i++)
            {
                using (OleDbCommand command = ((MSADBDataManagerSession)session).CreateCommand("INSERT INTO ALLEGATI (Proprietario, ID, Documento) VALUES (@owner, @id, @document);"))
                {
                    command.Parameters.Add(new OleDbParameter("@owner", job.Code));
                    command.Parameters.Add(new OleDbParameter("@id", i));
                    command.Parameters.Add(new OleDbParameter("@document", docs[i]));
                    command.ExecuteNonQuery();
                }
            }
        }

        internal override void SaveJobItemInfo(IDLKitDataSourceSession session, JobProductionItemInfoCollection jobItemsInfo)
        {
            MSADBDataManagerSession mSession = (MSADBDataManagerSession)session;
            foreach (IJobProductionItemInfo item in jobItemsInfo)
            {
                // Items use JobType.Item both for this check and for the registration after the
                // row is written.
                CheckCode(mSession, JobType.Item, item.Code);
                using (OleDbCommand command = mSession.CreateCommand("INSERT INTO STRUTTURE (Codice, Commessa, ID, Tipo, Etichetta, Descrizione, CodiceEsteso, Quantita, Altezza, Larghezza, Area, Immagine, Nota, TempoTaglio, TempoMacchina, TempoAssemblaggio, TempoInstallazione, TrattamentoInterno, TrattamentoEsterno, TrattamentoAccessori, TrattamentoVetri, TrattamentoPannelli) VALUES (@code, @job, @id, @type, @label, @description, @fullCode, @quantity, @height, @length, @area, @image, @note, @cuttingTime, @machiningTime, @mountingTime, @placingTime, @internalTreatment, @externalTreatment, @fittingTreatment, @glassTreatment, @panelTreatment);"))
                {
                    command.Parameters.Add(new OleDbParameter("@code", item.Code));
                    // The job code is read through Parent, so each item must already have its
                    // parent job set.
                    command.Parameters.Add(new OleDbParameter("@job", item.Parent.Code));
                    command.Parameters.Add(new OleDbParameter("@id", item.ID));
                    command.Parameters.Add(new OleDbParameter("@type", (int)item.Type));
                    command.Parameters.Add(new OleDbParameter("@label", item.Label));
                    command.Parameters.Add(new OleDbParameter("@description", item.Description));
                    command.Parameters.Add(new OleDbParameter("@fullCode", item.FullCode));
                    command.Parameters.Add(new OleDbParameter("@quantity", item.Quantity));
                    command.Parameters.Add(new OleDbParameter("@height", item.Height));
                    command.Parameters.Add(new OleDbParameter("@length", item.Length));
                    command.Parameters.Add(new OleDbParameter("@area", item.Area));
                    command.Parameters.Add(new OleDbParameter("@image", item.Image));
                    command.Parameters.Add(new OleDbParameter("@note", item.Note));
                    command.Parameters.Add(new OleDbParameter("@cuttingTime", item.CuttingTime));
                    command.Parameters.Add(new OleDbParameter("@machiningTime", item.MachiningTime));
                    command.Parameters.Add(new OleDbParameter("@mountingTime", item.MountingTime));
                    command.Parameters.Add(new OleDbParameter("@placingTime", item.PlacingTime));
                    command.Parameters.Add(new OleDbParameter("@internalTreatment", item.InternalTreatment));
                    command.Parameters.Add(new OleDbParameter("@externalTreatment", item.ExternalTreatment));
                    command.Parameters.Add(new OleDbParameter("@fittingTreatment", item.FittingTreatment));
                    command.Parameters.Add(new OleDbParameter("@glassTreatment", item.GlassTreatment));
                    command.Parameters.Add(new OleDbParameter("@panelTreatment", item.PanelTreatment));
                    command.ExecuteNonQuery();
                }
                // Registered with the parent job's code and the item's own code as the item code.
                InsertCode(mSession, item.Code, JobType.Item, item.Parent.Code, item.Code);
            }
        }

        internal override void SaveJobItemProfile(IDLKitDataSourceSession session, JobProductionItemProfileCollection jobItemsProfiles)
        {
            MSADBDataManagerSession mSession = (MSADBDataManagerSession)session;
            foreach (IJobProductionItemProfile item in jobItemsProfiles)
            {
                // Profiles are checked and registered as JobType.Piece.
                CheckCode(mSession, JobType.Piece, item.Code);
                using (OleDbCommand command = mSession.CreateCommand("INSERT INTO PROFILI (Struttura, Codice, CodiceEsteso, Serie, Tipologia, Classe, Descrizione, DXF, Quantita, Lunghezza, Altezza, Larghezza, Orientazione, Forma, Utilizzo, Lineare, TrattamentoEsterno, ColoreEsterno, DescrizioneTrattamentoEsterno, TrattamentoInterno, ColoreInterno, DescrizioneTrattamentoInterno) VALUES (@jobItem, @code, @fullCode, @series, @type, @class, @description, @dxf, @quantity, @length, @height, @width, @orientation, @shape, @usage, @linear, @externalTreatment, @externalColor, @externalDescription, @internalTreatment, @internalColor, @internalDescription);"))
                {
                    command.Parameters.Add(new OleDbParameter("@jobItem", item.Parent.Code));
                    command.Parameters.Add(new OleDbParameter("@code", item.Code));
                    command.Parameters.Add(new OleDbParameter("@fullCode", item.FullCode));
                    command.Parameters.Add(new OleDbParameter("@series", item.Series));
                    command.Parameters.Add(new OleDbParameter("@type", item.Type));
                    command.Parameters.Add(new OleDbParameter("@class", item.Class));
                    command.Parameters.Add(new OleDbParameter("@description", item.Description));
                    command.Parameters.Add(new OleDbParameter("@dxf", item.DXF));
                    command.Parameters.Add(new OleDbParameter("@quantity", item.Quantity));
                    command.Parameters.Add(new OleDbParameter("@length", item.Length));
                    command.Parameters.Add(new OleDbParameter("@height", item.Height));
                    command.Parameters.Add(new OleDbParameter("@width", item.Width));
                    // Orientation is written as a byte, the same form SavePane uses for glasses
                    // and panels.
                    command.Parameters.Add(new OleDbParameter("@orientation", (byte)item.Orientation));
                    command.Parameters.Add(new OleDbParameter("@shape", item.Shape));
                    command.Parameters.Add(new OleDbParameter("@usage", item.Usage));
                    command.Parameters.Add(new OleDbParameter("@linear", item.IsLinear));
                    // Each treatment is flattened into three columns: name, colour and
                    // description, first the external one and then the internal one.
                    command.Parameters.Add(new OleDbParameter("@externalTreatment", item.ExternalTreatment.Name));
                    command.Parameters.Add(new OleDbParameter("@externalColor", item.ExternalTreatment.Color));
                    command.Parameters.Add(new OleDbParameter("@externalDescription", item.ExternalTreatment.Description));
                    command.Parameters.Add(new OleDbParameter("@internalTreatment", item.InternalTreatment.Name));
                    command.Parameters.Add(new OleDbParameter("@internalColor", item.InternalTreatment.Color));
                    command.Parameters.Add(new OleDbParameter("@internalDescription", item.InternalTreatment.Description));
                    command.ExecuteNonQuery();
                }
                // A profile's Parent is its item and the item's Parent is the job, so the code is
                // registered under both.
                InsertCode(mSession, item.Code, JobType.Piece, item.Parent.Parent.Code, item.Parent.Code);
            }
        }

        internal override void SaveJobItemGlass(IDLKitDataSourceSession session, JobProductionItemGlassCollection jobItemsGlasses)
        {
            // Glasses and panels share SavePane; the two calls differ only in table name and
            // JobType, and the session is cast again on each item.
            foreach (IJobProductionItemGlass item in jobItemsGlasses)
                SavePane((MSADBDataManagerSession)session, "VETRI", JobType.Glass, item, item.Parent, item.Code, item.FullCode, item.DXF, item.Orientation);
        }

        internal override void SaveJobItemPanel(IDLKitDataSourceSession session, JobProductionItemPanelCollection jobItemsPanels)
        {
            foreach (IJobProductionItemPanel item in jobItemsPanels)
                SavePane((MSADBDataManagerSession)session, "PANNELLI", JobType.Panel, item, item.Parent, item.Code, item.FullCode, item.DXF, item.Orientation);
        }

        /// <summary>
        /// A glass or a panel: VETRI and PANNELLI have the same columns.
        /// </summary>
        private void SavePane(MSADBDataManagerSession session, string table, JobType type, IJobPane item, IJobProductionItemInfo parent, string code, string fullCode, string dxf, JobOrientationType orientation)
        {
            // Same order as SaveJob: check the code, insert the row, then register it, with type
            // deciding whether the code counts as glass or panel.
            CheckCode(session, type, code);
            // Code, full code, DXF and orientation arrive as separate arguments taken from the
            // caller's glass or panel, while the remaining fields are read through IJobPane.
            using (OleDbCommand command = session.CreateCommand("INSERT INTO " + table + " (Struttura, Codice, CodiceEsteso, Serie, Tipologia, Classe, Descrizione, DXF, Quantita, Altezza, Larghezza, Area, Perimetro, Vertici, FuoriSquadro, Orientazione, Trattamento, Colore, DescrizioneTrattamento) VALUES (@jobItem, @code, @fullCode, @series, @type, @class, @description, @dxf, @quantity, @height, @width, @area, @perimeter, @vertix, @outOfSquare, @orientation, @treatment, @color, @treatmentDescription);"))
            {
                command.Parameters.Add(new OleDbParameter("@jobItem", parent.Code));
                command.Parameters.Add(new OleDbParameter("@code", code));
                command.Parameters.Add(new OleDbParameter("@fullCode", fullCode));
                command.Parameters.Add(new OleDbParameter("@series", item.Series));
                command.Parameters.Add(new OleDbParameter("@type", item.Type));
                command.Parameters.Add(new OleDbParameter("@class", item.Class));
                command.Parameters.Add(new OleDbParameter("@description", item.Description));
                command.Parameters.Add(new OleDbParameter("@dxf", dxf));
                command.Parameters.Add(new OleDbParameter("@quantity", item.Quantity));
                command.Parameters.Add(new OleDbParameter("@height", item.Height));
                command.Parameters.Add(new OleDbParameter("@width", item.Width));
                command.Parameters.Add(new OleDbParameter("@area", item.Area));
                command.Parameters.Add(new OleDbParameter("@perimeter", item.Perimeter));
                command.Parameters.Add(new OleDbParameter("@vertix", item.Vertix));
                command.Parameters.Add(new OleDbParameter("@outOfSquare", item.IsOutOfSquare));
                command.Parameters.Add(new OleDbParameter("@orientation", (byte)orientation));
                command.Parameters.Add(new OleDbParameter("@treatment", item.Treatment.Name));
                command.Parameters.Add(new OleDbParameter("@color", item.Treatment.Color));
                command.Parameters.Add(new OleDbParameter("@treatmentDescription", item.Treatment.Description));
                command.ExecuteNonQuery();
            }
            // parent.Parent is the job and parent is the item, as for profiles.
            InsertCode(session, code, type, parent.Parent.Code, parent.Code);
        }

        internal override void SaveJobItemFitting(IDLKitDataSourceSession session, JobProductionItemFittingCollection jobItemsFittings)
        {
            // Fittings have no Codice column, so unlike the other collections nothing is checked
            // or registered in CODICI; each row is tied to its item only through Struttura.
            foreach (IJobProductionItemFitting item in jobItemsFittings)
            {
                using (OleDbCommand command = ((MSADBDataManagerSession)session).CreateCommand("INSERT INTO ACCESSORI (Struttura, Marca, Serie, Tipologia, Classe, Categoria, Descrizione, Quantita, Altezza, Lunghezza, FuoriSquadro, Linea, Trattamento, Colore, DescrizioneTrattamento) VALUES (@jobItem, @brand, @series, @type, @class, @category, @description, @quantity, @height, @length, @outOfSquare, @line, @treatment, @color, @treatmentDescription);"))
                {
                    command.Parameters.Add(new OleDbParameter("@jobItem", item.Parent.Code));
                    command.Parameters.Add(new OleDbParameter("@brand", item.Brand));
                    command.Parameters.Add(new OleDbParameter("@series", item.Series));
                    command.Parameters.Add(new OleDbParameter("@type", item.Type));
                    command.Parameters.Add(new OleDbParameter("@class", item.Class));
                    command.Parameters.Add(new OleDbParameter("@category", item.Category));
                    command.Parameters.Add(new OleDbParameter("@description", item.Description));
                    command.Parameters.Add(new OleDbParameter("@quantity", item.Quantity));
                    command.Parameters.Add(new OleDbParameter("@height", item.Height));
                    command.Parameters.Add(new OleDbParameter("@length", item.Length));
                    command.Parameters.Add(new OleDbParameter("@outOfSquare", item.IsOutOfSquare));
                    command.Parameters.Add(new OleDbParameter("@line", item.Line));
                    command.Parameters.Add(new OleDbParameter("@treatment", item.Treatment.Name));
                    command.Parameters.Add(new OleDbParameter("@color", item.Treatment.Color));
                    command.Parameters.Add(new OleDbParameter("@treatmentDescription", item.Treatment.Description));
                    command.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region Delete

        /// <summary>
        /// A job in production goes to history (full: is erased); JobNotFound when there is none.
        /// </summary>
        public override void DeleteJobWithName(string name, bool full)
        {
            // The lookup runs inside the try block of DeleteJobWith, so JobNotFound still goes
            // through the rollback events and is then rethrown to the caller.
            DeleteJobWith(session =>
            {
                IJobProduction job;
                if (!ExistsJobWithName(session, name, out job))
                    throw new JobException(JobError.JobNotFound, Translator.TranslateJobExceptionOnJobNotFound(name));
                return job;
            }, full);
        }

        /// <summary>
        /// As DeleteJobWithName; a job no longer in production is always erased.
        /// </summary>
        public override void DeleteJobWithCode(string code, bool full)
        {
            // JobStatus.All lets the code match a job in any status, while the name lookup only
            // sees production jobs.
            DeleteJobWith(session => SelectJobWithCode(session, code, JobStatus.All), full);
        }

        /// <summary>
        /// One transaction; cancelling the export of a production job rolls it back.
        /// </summary>
        private void DeleteJobWith(Func<MSADBDataManagerSession, IJobProduction> find, bool full)
        {
            // Begin is raised before the session opens, and OpenSession sits outside the try, so
            // an exception from it raises no rollback or completion event.
            EventManager.OnProcessBegin(this, JobEventProcessType.DeleteJob);
            MSADBDataManagerSession session = OpenSession(true);
            try
            {
                IJobProduction job = find(session);
                // Quality rows are deleted in the same session before the job, so they are
                // committed or rolled back together with it.
                if (full)
                    DeleteJobQuality(session, job);
                // Gets 0 and 0.9 here, with the final progress of 1 raised on the next line; the
                // result is true when the job was deleted and false when the deletion was
                // cancelled.
                bool deleted = DeleteJob(session, job, full ? JobDeletionType.Full : JobDeletionType.Default, true, 0d, 0.9d);
                // Progress 1 is raised with Commit or Cancelled before the session closes.
                // Completion is then raised with !deleted, so a cancelled run completes with true
                // and a committed one with false.
                EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, 1d, deleted ? JobEventType.DeleteJobCommit : JobEventType.DeleteJobCancelled);
                // Passes deleted, so a cancelled run closes with false just like a failure.
                session.Close(deleted);
                EventManager.OnProcessComplete(this, JobEventProcessType.DeleteJob, !deleted);
            }
            catch (Exception ex)
            {
                // On failure the sequence is RollBack progress, Close(false), completion with the
                // exception, and then the original exception is rethrown with its stack intact.
                EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, 1d, JobEventType.DeleteJobRollBack);
                session.Close(false);
                EventManager.OnProcessComplete(this, JobEventProcessType.DeleteJob, false, ex);
                throw;
            }
        }

        #endregion
    }
}
