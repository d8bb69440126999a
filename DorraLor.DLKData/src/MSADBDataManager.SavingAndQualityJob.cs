/*
 * Persists job production data to an OLE DB database and to XML files, and reads and writes
 * quality-control accounts, plans and phases. The job methods take a session from the caller and
 * run parameterized INSERT and UPDATE commands on it. Component geometry goes instead to one XML
 * file per item, inside a folder per parent job. BackupJobStock keeps stock snapshots on the
 * session, so the Restore methods, called later on that same session, can copy unloaded quantities
 * back onto rebuilt collections. The quality methods open their own sessions: readers call
 * OpenSession() and build one MSADB object per row, while writers call OpenSession(true) and reach
 * Close(true) only after every item is written.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using DorraLor.Core;
using DorraLor.Core.Exceptions;
using DorraLor.Core.Notification;


namespace DorraLor.DLKData
{
    internal partial class MSADBDataManager : DLKitDataSource
    {
        #region Loader addetto alla eliminazione/salvataggio

        /// Richiede il salvataggio degli elementi di una struttura
        internal override void SaveJobItemComponent(IDLKitDataSourceSession session, IJobProductionItemInfo jobItemInfo, JobProductionItemComponentCollection jobItemComponents)
        {
            // The cast ties this method to MSADBDataManagerSession; a session of another runtime
            // type throws InvalidCastException before any folder or file is touched.
            MSADBDataManagerSession mSession = (MSADBDataManagerSession)session;

            // Verifica la esistenza della cartella
            var folderPath = Path.Combine(_configuration.Path, jobItemInfo.Parent.Name);

            // The folder is the parent job's Name under _configuration.Path, so every item of one
            // job shares a folder. When the folder already exists, creation is skipped and it is
            // reused.
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            // Aggiunge cartella utilizzata come cartella dove sono presenti le strutture della commessa
            mSession.AddFolderPath(folderPath);

            // Definisce il percorso
            var path = Path.Combine(folderPath, $"{jobItemInfo.ID:D8}.dlkxml");

            // Genera il file xml
            var settings = new XmlWriterSettings {Indent = true, IndentChars = "\t"};
            // The file name is the item ID padded to eight digits, so ID 42 becomes
            // 00000042.dlkxml. XmlWriter.Create replaces any file of that name, so saving an item
            // again overwrites its earlier component list instead of appending to it.
            var xmlTextWriter = XmlWriter.Create(path, settings);
            try
            {
                // The root JobItem element and every child are written in the XmlUrn namespace
                // with the XmlUrnPrefix prefix. Readers of these files must match on that
                // namespace, not on bare element names.
                xmlTextWriter.WriteStartElement(XmlUrnPrefix, "JobItem", XmlUrn);
                // Declaring the prefix on the root lets each nested element reuse it, so no
                // element repeats its own namespace declaration.
                xmlTextWriter.WriteAttributeString("xmlns", XmlUrnPrefix, null, XmlUrn);

                // The item code goes in an attribute of the root. Per-component codes are written
                // further down as child elements.
                xmlTextWriter.WriteAttributeString("code", jobItemInfo.Code);

                // This Components wrapper stays open for the whole loop and is closed by the first
                // of the last two WriteEndElement calls.
                xmlTextWriter.WriteStartElement(XmlUrnPrefix, "Components", XmlUrn);

                foreach (IJobProductionItemComponent component in jobItemComponents)
                {
                    // Only Piece, Glass, Panel, FittingDash and FittingLine components are
                    // written. Any other type is skipped with no element at all, so the file can
                    // hold fewer components than the collection. A collection with none of these
                    // types still produces a file with an empty Components element.
                    if (component.Type != JobType.Piece && component.Type != JobType.Glass && component.Type != JobType.Panel && component.Type != JobType.FittingDash && component.Type != JobType.FittingLine)
                        continue;

                    // Scrive componenti di tipologia valida
                    xmlTextWriter.WriteStartElement(XmlUrnPrefix, "Component", XmlUrn);

                    // Scrive la lista dei codici
                    for (int i = 0; i < component.CodesCount; i++)
                    {
                        // One Code element is written for each index from 0 to CodesCount-1, read
                        // through the component's indexer. A component with CodesCount 0 gets no
                        // Code elements.
                        xmlTextWriter.WriteStartElement(XmlUrnPrefix, "Code", XmlUrn);

                        xmlTextWriter.WriteString(component[i]);

                        xmlTextWriter.WriteEndElement();
                    }

                    // Scrive la tipologia
                    xmlTextWriter.WriteStartElement(XmlUrnPrefix, "Type", XmlUrn);

                    // The type is stored as its enum member name (for example Glass), not as its
                    // numeric value.
                    xmlTextWriter.WriteString(component.Type.ToString());

                    xmlTextWriter.WriteEndElement();


                    // Scrive la lista dei punti
                    xmlTextWriter.WriteStartElement(XmlUrnPrefix, "Points", XmlUrn);

                    // Every point becomes a Point element holding ID, X and Y in that order. With
                    // no points, an empty Points element is still written.
                    foreach (IJobProductionItemComponentPoint point in component.Points)
                    {
                        xmlTextWriter.WriteStartElement(XmlUrnPrefix, "Point", XmlUrn);

                        // Scrive id
                        xmlTextWriter.WriteStartElement(XmlUrnPrefix, "ID", XmlUrn);

                        // WriteValue converts typed values to XML's culture-invariant text, so
                        // coordinates are written with a dot decimal separator whatever the
                        // machine culture is.
                        xmlTextWriter.WriteValue(point.ID);

                        xmlTextWriter.WriteEndElement();

                        xmlTextWriter.WriteStartElement(XmlUrnPrefix, "X", XmlUrn);

                        xmlTextWriter.WriteValue(point.X);

                        xmlTextWriter.WriteEndElement();

                        xmlTextWriter.WriteStartElement(XmlUrnPrefix, "Y", XmlUrn);

                        xmlTextWriter.WriteValue(point.Y);

                        xmlTextWriter.WriteEndElement();

                        // Closes the Point element opened for this point.
                        xmlTextWriter.WriteEndElement();
                    }

                    // Closes Points; the next call closes Component. These end calls must stay in
                    // step with the start calls above, or the nesting of the document shifts.
                    xmlTextWriter.WriteEndElement();

                    xmlTextWriter.WriteEndElement();
                }

                // Closes Components after the last component.
                xmlTextWriter.WriteEndElement();


                // Closes the root JobItem element, which completes the document.
                xmlTextWriter.WriteEndElement();

                // Flush pushes buffered output to the file before Close runs in the finally block.
                xmlTextWriter.Flush();
            }
            finally
            {
                // Closing in finally releases the file handle even when a write throws, so the
                // exception propagates without leaving the file locked.
                xmlTextWriter.Close();
            }

            // Conferma salvataggio per esito negativo
            if (File.Exists(path) == false)
            {
                // The file is checked only after the writer has closed. If it is missing, a
                // FENLERENException is thrown, with a translated message built from the path, the
                // item label and codes, and the parent's name and full code.
                throw new FENLERENException(Translator.TranslateExceptionOnWriteJobItemComponentFailure(path, jobItemInfo.Label, jobItemInfo.FullCode, jobItemInfo.Parent.Name, jobItemInfo.Parent.FullCode));
            }
        }

        /// Richiede il salvataggio degli elementi di una struttura
        internal override void SaveJobItemSection(IDLKitDataSourceSession session, JobProductionItemSectionCollection jobItemsSections)
        {
            // Sections are inserted on the caller's session, so whether they are committed depends
            // on how the caller closes that session.
            MSADBDataManagerSession mSession = (MSADBDataManagerSession)session;

            // Carica le sezioni
            for (int i = 0; i < jobItemsSections.Count; i++)
            {
                // Each section gets its own INSERT command, created and disposed inside the loop.
                IJobProductionItemSection item = jobItemsSections[i];

                // The INSERT has no column list, so the four values fill SEZIONI's columns in
                // table order. The parameters must follow that column order.
                using (var cmd = mSession.CreateCommand("INSERT INTO SEZIONI VALUES(@jobItem, @id, @dxf, @orientation);"))
                {
                    // OleDbCommand binds parameters by position, not by name, so the order of the
                    // Add calls is what matters. The id is the section's index in the collection:
                    // the third section gets id 2.
                    cmd.Parameters.Add(new OleDbParameter("@jobItem", item.Parent.Code));
                    cmd.Parameters.Add(new OleDbParameter("@id", i));
                    cmd.Parameters.Add(new OleDbParameter("@dxf", item.DXF));
                    cmd.Parameters.Add(new OleDbParameter("@orientation", item.Orientation));

                    // Esegue comando
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// Richiede il salvataggio del magazzino offline del profilato
        internal override void SaveJobStockProfile(IDLKitDataSourceSession session, IJobProduction job, JobStockProductionProfileCollection jobStockProfiles)
        {
            MSADBDataManagerSession mSession = (MSADBDataManagerSession)session;

            // These counters are filled only for rows actually inserted for this job. They are
            // added to the COMMESSE totals after the loop.
            int count = 0;
            int countPartial = 0;
            int countTotal = 0;

            // Scrive i profili
            for (int i = 0; i < jobStockProfiles.Count; i++)
            {
                // Items of another job are skipped, but i still advances. Ids can therefore have
                // gaps: if items 0 and 2 belong to this job and item 1 does not, the rows get ids
                // 0 and 2.
                IJobStockProductionProfile item = jobStockProfiles[i];

                // Verifica codice commessa
                if (item.Parent.Code != job.Code)
                    continue;

                // The eighteen values fill PROFILICOMMESSE columns in table order, so the Add
                // calls below must keep the same sequence.
                using (var cmd = mSession.CreateCommand("INSERT INTO PROFILICOMMESSE VALUES(@job, @id, @series, @type, @class, @description, @dxf, @quantity, @quantityUnloaded, @length, @usage, @shape, @externalTreatment, @internalTreatment, @externalColor, @internalColor, @externalTreatmentDescription, @internalTreatmentDescription);"))
                {
                    // count equals the number of rows inserted by this call.
                    count++;

                    // Verifica quantità profilo attualmente presente a magazzino
                    if (item.Quantity == 0 || item.QuantityUnloaded > 0)
                    {
                        // A profile counts as partial when its Quantity is 0 or anything has been
                        // unloaded. With Quantity 0 and QuantityUnloaded 0 it counts; with 5 and 2
                        // it counts; with 5 and 0 it does not.
                        countPartial++;
                    }

                    // Verifica se il carico è stato effettuato totalmente
                    if (item.Quantity == item.QuantityUnloaded)
                    {
                        // A profile counts as total when everything has been unloaded. With 5 and
                        // 5 it counts, and with 0 and 0 it counts as well, so one item can raise
                        // both counters.
                        countTotal++;
                    }

                    // Binding is positional, so each Add must stay at the position of its
                    // placeholder. The text given as a parameter's name plays no part in binding.
                    cmd.Parameters.Add(new OleDbParameter("@job", job.Code));
                    cmd.Parameters.Add(new OleDbParameter("@id", i));
                    cmd.Parameters.Add(new OleDbParameter("@series", item.Series));
                    cmd.Parameters.Add(new OleDbParameter("@type", item.Type));
                    cmd.Parameters.Add(new OleDbParameter("@class", item.Class));
                    cmd.Parameters.Add(new OleDbParameter("@description", item.Description));
                    cmd.Parameters.Add(new OleDbParameter("@dxf", item.DXF));
                    cmd.Parameters.Add(new OleDbParameter("@quantity", item.Quantity));
                    cmd.Parameters.Add(new OleDbParameter("@@quantityUnloaded", item.QuantityUnloaded));
                    cmd.Parameters.Add(new OleDbParameter("@length", item.Length));
                    cmd.Parameters.Add(new OleDbParameter("@usage", item.Usage));
                    cmd.Parameters.Add(new OleDbParameter("@shape", item.Shape));
                    // Both ExternalTreatment and InternalTreatment are dereferenced for name,
                    // color and description, so a null treatment throws NullReferenceException.
                    // Rows already inserted for earlier items stay in the session.
                    cmd.Parameters.Add(new OleDbParameter("@externalTreatment", item.ExternalTreatment.Name));
                    cmd.Parameters.Add(new OleDbParameter("@internalTreatment", item.InternalTreatment.Name));
                    cmd.Parameters.Add(new OleDbParameter("@externalColor", item.ExternalTreatment.Color));
                    cmd.Parameters.Add(new OleDbParameter("@internalColor", item.InternalTreatment.Color));
                    cmd.Parameters.Add(new OleDbParameter("@externalTreatmentDescription", item.ExternalTreatment.Description));
                    cmd.Parameters.Add(new OleDbParameter("@internalTreatmentDescription", item.InternalTreatment.Description));

                    // Esegue comando
                    cmd.ExecuteNonQuery();
                }
            }

            // Aggiorna informazioni riferite a magazzino offline
            using (var cmd = mSession.CreateCommand("UPDATE COMMESSE SET Magazzino = Magazzino + @stock, MagazzinoParziale = MagazzinoParziale + @partial, MagazzinoTotale = MagazzinoTotale + @total WHERE Codice = @code;"))
            {
                // The counts are added to the stored values, not assigned. Each call raises
                // Magazzino by the rows it just inserted, and calling twice for the same job
                // counts those rows twice. If no COMMESSE row has this Codice, nothing is updated
                // and no error is raised.
                cmd.Parameters.Add(new OleDbParameter("@stock", count));
                cmd.Parameters.Add(new OleDbParameter("@partial", countPartial));
                cmd.Parameters.Add(new OleDbParameter("@total", countTotal));
                cmd.Parameters.Add(new OleDbParameter("@code", job.Code));

                // Esegue comando
                cmd.ExecuteNonQuery();
            }
        }

        /// Richiede il salvataggio del magazzino offline dell'accessorio
        internal override void SaveJobStockFitting(IDLKitDataSourceSession session, IJobProduction job, JobStockProductionFittingCollection jobStockFittings)
        {
            MSADBDataManagerSession mSession = (MSADBDataManagerSession)session;

            // These are the same three counters as in SaveJobStockProfile, and they feed the same
            // COMMESSE columns.
            int count = 0;
            int countPartial = 0;
            int countTotal = 0;

            // Scrive gli accessori
            for (int i = 0; i < jobStockFittings.Count; i++)
            {
                // As with profiles, items of other jobs are skipped while i keeps counting, so ids
                // follow collection positions.
                IJobStockProductionFitting item = jobStockFittings[i];

                // Verifica codice commessa
                if (item.Parent.Code != job.Code)
                    continue;

                // The sixteen values fill ACCESSORICOMMESSE columns in table order, so the Add
                // calls below must keep that sequence.
                using (var cmd = mSession.CreateCommand("INSERT INTO ACCESSORICOMMESSE VALUES(@job, @id, @brand, @series, @type, @class, @category, @description, @quantity, @quantityUnloaded, @height, @length, @outOfSquare, @treatment, @color, @treatmentDescription);"))
                {
                    count++;

                    // Verifica quantità accessorio attualmente presente a magazzino
                    if (item.Quantity == 0 || item.QuantityUnloaded > 0)
                    {
                        // The partial rule matches the profile one: Quantity 0 or any unloaded
                        // quantity counts.
                        countPartial++;
                    }

                    // Verifica se il carico è stato effettuato totalmente
                    if (item.Quantity == item.QuantityUnloaded)
                    {
                        // The total rule counts items whose whole quantity has been unloaded,
                        // including items with Quantity 0.
                        countTotal++;
                    }

                    // OleDb binds by position, so this first value fills the first placeholder
                    // whatever name it carries.
                    cmd.Parameters.Add(new OleDbParameter("@jobItem", job.Code));
                    cmd.Parameters.Add(new OleDbParameter("@id", i));
                    cmd.Parameters.Add(new OleDbParameter("@brand", item.Brand));
                    cmd.Parameters.Add(new OleDbParameter("@series", item.Series));
                    cmd.Parameters.Add(new OleDbParameter("@type", item.Type));
                    cmd.Parameters.Add(new OleDbParameter("@class", item.Class));
                    cmd.Parameters.Add(new OleDbParameter("@category", item.Category));
                    cmd.Parameters.Add(new OleDbParameter("@description", item.Description));
                    cmd.Parameters.Add(new OleDbParameter("@quantity", item.Quantity));
                    cmd.Parameters.Add(new OleDbParameter("@quantityUnloaded", item.QuantityUnloaded));
                    cmd.Parameters.Add(new OleDbParameter("@height", item.Height));
                    cmd.Parameters.Add(new OleDbParameter("@length", item.Length));
                    // The out-of-square flag is passed as a boolean value.
                    cmd.Parameters.Add(new OleDbParameter("@outOfSquare", item.IsOutOfSquare));
                    // Treatment is dereferenced three times, so a fitting with a null Treatment
                    // throws before its row is inserted.
                    cmd.Parameters.Add(new OleDbParameter("@treatment", item.Treatment.Name));
                    cmd.Parameters.Add(new OleDbParameter("@color", item.Treatment.Color));
                    cmd.Parameters.Add(new OleDbParameter("@treatmentDescription", item.Treatment.Description));

                    // Esegue comando
                    cmd.ExecuteNonQuery();
                }
            }

            // Aggiorna informazioni riferite a magazzino offline
            using (var cmd = mSession.CreateCommand("UPDATE COMMESSE SET Magazzino = Magazzino + @stock, MagazzinoParziale = MagazzinoParziale + @partial, MagazzinoTotale = MagazzinoTotale + @total WHERE Codice = @code;"))
            {
                // Fittings add to the same Magazzino, MagazzinoParziale and MagazzinoTotale
                // columns as profiles. Saving 3 profiles and 2 fittings for one job raises
                // Magazzino by 5.
                cmd.Parameters.Add(new OleDbParameter("@stock", count));
                cmd.Parameters.Add(new OleDbParameter("@partial", countPartial));
                cmd.Parameters.Add(new OleDbParameter("@total", countTotal));
                cmd.Parameters.Add(new OleDbParameter("@code", job.Code));

                // Esegue comando
                cmd.ExecuteNonQuery();
            }
        }

        /// Richiede il salvataggio delle categoria di accessori per programmazione
        internal override void SaveJobFittingCategory(IDLKitDataSourceSession session, JobFittingCategoryCollection collection)
        {
            MSADBDataManagerSession mSession = (MSADBDataManagerSession)session;

            // Carica categorie
            JobFittingCategoryCollection local = SelectJobFittingCategory(mSession);

            // The existing categories are read before the loop, and one INSERT command is reused
            // for every new category.
            using (var cmd = mSession.CreateCommand("INSERT INTO CATEGORIEACCESSORI VALUES(@name, @type);"))
            {
                foreach (JobFittingCategory item in collection)
                {
                    // Verifica se è già presente
                    if (local.Exists(item))
                    {
                        // Categories already in the table are skipped. local is read once and not
                        // extended inside the loop, so each item is compared only with rows that
                        // existed before this call.
                        continue;
                    }

                    // Resetta parametri
                    cmd.Parameters.Clear();

                    // Aggiunge parametri
                    cmd.Parameters.Add(new OleDbParameter("@name", item.Name));
                    // The parameters are cleared before each item, so the reused command carries
                    // only the current name and type, bound by position.
                    cmd.Parameters.Add(new OleDbParameter("@type", item.Type));

                    // Esegue comando
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// Richiede il backup dello stato di caricamento del magazzino
        internal override void BackupJobStock(IDLKitDataSourceSession session, IJobProduction job)
        {
            MSADBDataManagerSession mSession = (MSADBDataManagerSession)session;

            // Only an MSADBJobProduction is backed up. For any other job type, the session's
            // StockFittings and StockProfiles keep whatever they held before.
            var jobCasted = job as MSADBJobProduction;
            if (jobCasted != null)
            {
                // The snapshot lives on the session, not in the database. The Restore methods read
                // it from there, so they must run on the same session, after this call.
                mSession.StockFittings = SelectJobStockFitting(mSession, jobCasted);
                mSession.StockProfiles = SelectJobStockProfile(mSession, jobCasted);
            }
        }

        /// Richiede il resoring dello stato di caricamento degli accessori a magazzino
        internal override void RestoreJobStockFitting(IDLKitDataSourceSession session, JobStockProductionFittingCollection jobStockFittings)
        {
            MSADBDataManagerSession mSession = (MSADBDataManagerSession)session;

            // Verifica presenza di elementi salvati
            if (mSession.StockFittings != null && mSession.StockFittings.Count > 0)
            {
                // Riassegna stato di carico per ogni elemento
                foreach (MSADBJobStockProductionFitting stockFittingBackup in mSession.StockFittings)
                {
                    // For each backed-up fitting, the first item that JobFitting.Match accepts
                    // takes the saved unloaded quantity, and break stops the search there. A
                    // second item matching the same backup keeps its own value. Items that are not
                    // JobStockProductionFitting cannot be assigned and are passed over.
                    foreach (IJobStockProductionFitting item in jobStockFittings)
                    {
                        var jobStockProductionFitting = item as JobStockProductionFitting;
                        if (jobStockProductionFitting != null && JobFitting.Match(stockFittingBackup, jobStockProductionFitting))
                        {
                            // Only QuantityUnloaded is carried over. Quantity and every other
                            // field keep the values of the rebuilt collection.
                            jobStockProductionFitting.QuantityUnloaded = stockFittingBackup.QuantityUnloaded;
                            break;
                        }
                    }
                }
            }
        }

        /// Richiede il resoring dello stato di caricamento dei profili a magazzino
        internal override void RestoreJobStockProfile(IDLKitDataSourceSession session, JobStockProductionProfileCollection jobStockProfiles)
        {
            MSADBDataManagerSession mSession = (MSADBDataManagerSession)session;

            // Verifica presenza di elementi salvati
            if (mSession.StockProfiles != null && mSession.StockProfiles.Count > 0)
            {
                // Riassegna stato di carico per ogni elemento
                foreach (MSADBJobStockProductionProfile stockProfileBackup in mSession.StockProfiles)
                {
                    // Profiles follow the same rule as fittings: the first item that
                    // JobProfile.Match accepts gets the backed-up unloaded quantity, and the
                    // search stops there.
                    foreach (IJobStockProductionProfile item in jobStockProfiles)
                    {
                        var jobStockProductionProfile = item as JobStockProductionProfile;
                        if (jobStockProductionProfile != null && JobProfile.Match(stockProfileBackup, jobStockProductionProfile))
                        {
                            // Only the unloaded quantity is restored. Profile data that changed
                            // since the backup is left as the rebuilt collection has it.
                            jobStockProductionProfile.QuantityUnloaded = stockProfileBackup.QuantityUnloaded;
                            break;
                        }
                    }
                }
            }
        }

        #endregion

        #region Qualità - Job - Account

        /// Richiede la creazione di un nuovo account
        override public IJobQualityProductionAccount CreateJobQualityAccount()
        {
            // The account exists only in memory until SaveJobQualityAccount writes it.
            return new MSADBJobQualityProductionAccount(this);
        }

        /// Richiede la collezione degli account
        override public JobQualityProductionAccountCollection GetJobQualityAccount()
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession())
            {
                // Carica gli account presenti nel database
                using (OleDbCommand cmd = mSession.CreateCommand("SELECT * FROM UTENTI;"))
                {
                    // The reader is closed in finally and disposed again by using. The return
                    // inside try still runs finally before the collection reaches the caller.
                    using (OleDbDataReader dataReader = cmd.ExecuteReader())
                    {
                        try
                        {
                            // Carica account
                            var jobQualityAccountCollection = new JobQualityProductionAccountCollection();
                            while (dataReader.Read())
                            {
                                // Each UTENTI row becomes one account, built from the reader's
                                // current row.
                                jobQualityAccountCollection.Items.Add(new MSADBJobQualityProductionAccount(this, dataReader));
                            }

                            // Restituisce collezione
                            return jobQualityAccountCollection;
                        }
                        finally
                        {
                            dataReader.Close();
                        }
                    }
                }
            }
        }

        /// Richiede un account dato un iButton
        override public IJobQualityProductionAccount GetJobQualityAccountWithIButton(string iButton)
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession())
            {
                // Carica l'account secondo l'iButton
                using (OleDbCommand cmd = mSession.CreateCommand("SELECT UTENTI.* FROM IBUTTON INNER JOIN UTENTI ON IBUTTON.Utente = UTENTI.PK WHERE IBUTTON.IButton = @iButton;"))
                {
                    // Imposta parametri
                    cmd.Parameters.Add(new OleDbParameter("iButton", iButton));

                    // The iButton is matched in IBUTTON and joined to its UTENTI row through
                    // Utente = PK. When several rows match, only the first becomes the result.
                    // Binding is positional, so the parameter name without @ does not matter.
                    using (OleDbDataReader dataReader = cmd.ExecuteReader())
                    {
                        try
                        {
                            // Carica account
                            if (dataReader.Read())
                            {
                                return new MSADBJobQualityProductionAccount(this, dataReader);
                            }
                            // When no row matches, a DataNotFound JobException is thrown, and the
                            // searched iButton is stored in its Data under the key IButton.
                            throw new JobException(JobError.DataNotFound) { Data = { { "IButton", iButton } } };
                        }
                        finally
                        {
                            dataReader.Close();
                        }
                    }
                }
            }
        }

        /// Richiede un account definito dal nome
        override public IJobQualityProductionAccount GetJobQualityAccountWithName(string name)
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession())
            {
                // Carica le informazioni dell'account
                using (OleDbCommand cmd = mSession.CreateCommand("SELECT * FROM UTENTI WHERE Nome = @account;"))
                {
                    // The name is compared with Nome, and the first matching row is used.
                    cmd.Parameters.Add(new OleDbParameter("account", name));

                    using (OleDbDataReader dataReader = cmd.ExecuteReader())
                    {
                        try
                        {
                            // Carica account
                            if (dataReader.Read())
                            {
                                return new MSADBJobQualityProductionAccount(this, dataReader);
                            }
                            // A missing name produces DataNotFound, with the searched name stored
                            // in Data under Account.
                            throw new JobException(JobError.DataNotFound) { Data = { { "Account", name } } };
                        }
                        finally
                        {
                            dataReader.Close();
                        }
                    }
                }
            }
        }

        /// Richiede il salvataggio di un account
        override public void SaveJobQualityAccount(IEnumerable<IJobQualityProductionAccount> accountCollection)
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession(true))
            {
                // Accounts are written in order on one session opened with true. After the insert
                // or update, an account's iButtons are saved through SaveJobQualityAccountIButton
                // only when it holds at least one.
                foreach (IJobQualityProductionAccount jobAccount in accountCollection)
                {
                    // Casting al tipo corretto
                    MSADBJobQualityProductionAccount account = jobAccount as MSADBJobQualityProductionAccount;
                    // An account not created by this manager throws DataNotValid. The commands
                    // already run for earlier accounts stay on a session that never reaches
                    // Close(true).
                    if (account == null)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }

                    // IsNew chooses between insert and update. An account loaded from the database
                    // goes to the UPDATE branch.
                    if (account.IsNew)
                    {
                        // Only name, description and password are inserted. PK is left for the
                        // database to assign.
                        using (OleDbCommand cmd = mSession.CreateCommand("INSERT INTO UTENTI(Nome, Descrizione, ParolaChiave) VALUES(@name, @description, @password);"))
                        {
                            // Imposta parametri
                            cmd.Parameters.Add(new OleDbParameter("@name", account.Name));
                            cmd.Parameters.Add(new OleDbParameter("@description", account.Description));
                            // After the insert, SELECT @@IDENTITY on the same session returns the
                            // new autonumber, which is stored in account.PK so the iButton save
                            // can refer to it. The unboxing cast requires the scalar to be an
                            // Int32.
                            cmd.Parameters.Add(new OleDbParameter("@password", account.Password));

                            // Esegue comando per aggiornare i dati
                            cmd.ExecuteNonQuery();
                        }

                        // Result
                        using (OleDbCommand cmd = mSession.CreateCommand("SELECT @@IDENTITY FROM UTENTI;"))
                        {
                            // Restituise id inserito
                            account.PK = (int)cmd.ExecuteScalar();
                        }
                    }
                    else
                    {
                        // The update rewrites description and password for the row whose PK
                        // matches. The name is not changed here.
                        using (OleDbCommand cmd = mSession.CreateCommand("UPDATE UTENTI SET Descrizione = @description, ParolaChiave = @password WHERE PK = @id;"))
                        {
                            // Imposta parametri
                            cmd.Parameters.Add(new OleDbParameter("@description", account.Description));
                            cmd.Parameters.Add(new OleDbParameter("@password", account.Password));
                            cmd.Parameters.Add(new OleDbParameter("@id", account.PK));

                            // Esegue comando per aggiornare i dati
                            cmd.ExecuteNonQuery();
                        }
                    }

                    // Verifica se salvare la lista dei iButton
                    if (account.IButtonCollectionCount > 0)
                    {
                        // Salva la lista dei iButton
                        SaveJobQualityAccountIButton(mSession, account, account.IButtonCollection);
                    }
                }
                // Conferma le operazioni
                mSession.Close(true);
            }
        }

        /// Richiede la cancellazione degli account
        override public void DeleteJobQualityAccount(IEnumerable<IJobQualityProductionAccount> accountCollection)
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession(true))
            {
                // Accounts are deleted by PK, one command each. The Close(true) after the loop is
                // reached only if every account was accepted.
                foreach (IJobQualityProductionAccount jobAccount in accountCollection)
                {
                    // Casting al tipo corretto
                    MSADBJobQualityProductionAccount account = jobAccount as MSADBJobQualityProductionAccount;
                    // An account not created by this manager throws DataNotValid, and Close(true)
                    // is skipped for this call.
                    if (account == null)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }

                    using (OleDbCommand cmd = mSession.CreateCommand("DELETE FROM UTENTI WHERE PK = @id;"))
                    {
                        // Imposta parametri
                        cmd.Parameters.Add(new OleDbParameter("@id", account.PK));

                        // Esegue comando per aggiornare i dati
                        cmd.ExecuteNonQuery();
                    }
                }
                // Conferma le operazioni
                mSession.Close(true);
            }
        }

        /// Elimina tutte le utenze presenti nel database
        override public void DeleteJobQualityAccount()
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession(true))
            {
                // Deletes every UTENTI row. No WHERE clause limits it.
                using (OleDbCommand cmd = mSession.CreateCommand("DELETE FROM UTENTI;"))
                {
                    // Esegue comando per aggiornare i dati
                    cmd.ExecuteNonQuery();
                }

                // Conferma le operazioni
                mSession.Close(true);
            }
        }

        #endregion

        #region Qualità - Job - Piano di controllo

        /// Richiede la creazione di un nuovo piano di controllo
        override public IJobQualityProductionPlan CreateJobQualityPlan()
        {
            // The plan exists only in memory until SaveJobQualityPlan writes it.
            return new MSADBJobQualityProductionPlan(this);
        }

        /// Richiede la collezione dei piani di controllo
        override public JobQualityProductionPlanCollection GetJobQualityPlan()
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession())
            {
                // Carica i piani di controllo presenti nel database
                using (OleDbCommand cmd = mSession.CreateCommand("SELECT * FROM PFC;"))
                {
                    // Every PFC row becomes one plan, in the order the database returns the rows;
                    // the query sets no ORDER BY.
                    using (OleDbDataReader dataReader = cmd.ExecuteReader())
                    {
                        // The list is created outside try so it can be returned after the reader
                        // has been closed.
                        var list = new JobQualityProductionPlanCollection();
                        try
                        {
                            // Carica i piani di controllo
                            while (dataReader.Read())
                            {
                                list.Items.Add(new MSADBJobQualityProductionPlan(this, dataReader));
                            }
                        }
                        finally
                        {
                            dataReader.Close();
                        }

                        // Restituisce collezione
                        return list;
                    }
                }
            }
        }


        /// Richiede un piano di controllo tramite il nome
        override public IJobQualityProductionPlan GetJobQualityPlan(string name)
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession())
            {
                // The first PFC row with this Nome becomes the result.
                using (OleDbCommand cmd = mSession.CreateCommand("SELECT * FROM PFC WHERE Nome = @name;"))
                {
                    cmd.Parameters.Add(new OleDbParameter("@name", name));

                    // Richiede le informazioni del piano
                    using (OleDbDataReader dataReader = cmd.ExecuteReader())
                    {
                        try
                        {
                            // Carica piano di controlli
                            if (dataReader.Read())
                            {
                                return new MSADBJobQualityProductionPlan(this, dataReader);
                            }
                            // When no plan has this name, DataNotFound is thrown, with the name
                            // stored in Data under Plan.
                            throw new JobException(JobError.DataNotFound) { Data = { { "Plan", name } } };
                        }
                        finally
                        {
                            dataReader.Close();
                        }
                    }
                }
            }
        }

        /// Richiede la collezione dei pfc collegati a una serie
        override public JobQualityProductionPlanCollection SelectJobQualityPlanFromSerie(string serie)
        {
            // Apre sessione dati
            using (var mSession = OpenSession())
            {
                // Esegue query
                using (var cmd = mSession.CreateCommand("SELECT PFC.* FROM PFC INNER JOIN PFCHASERIE ON PFC.PK = PFCHASERIE.PFC WHERE PFCHASERIE.Serie = @serie"))
                {
                    // Only plans linked to this series in PFCHASERIE are returned. A series with
                    // no links gives an empty collection, not an exception.
                    cmd.Parameters.Add(new OleDbParameter("@serie", serie));

                    using (var dataReader = cmd.ExecuteReader())
                    {
                        var list = new JobQualityProductionPlanCollection();
                        try
                        {
                            // Carica piano di controlli
                            while (dataReader.Read())
                            {
                                list.Items.Add(new MSADBJobQualityProductionPlan(this, dataReader));
                            }
                        }
                        finally
                        {
                            dataReader.Close();
                        }

                        // Restituisce collezione
                        return list;
                    }
                }
            }
        }

        /// Richiede il salvataggio del pfc
        override public void SaveJobQualityPlan(IEnumerable<IJobQualityProductionPlan> planCollection)
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession(true))
            {
                // Each plan is inserted or updated, then its checks are saved only when
                // CheckCollectionCount is above zero. Series associations are saved on every pass,
                // taken from the interface's SeriesUpdate.
                foreach (IJobQualityProductionPlan jobPlan in planCollection)
                {
                    // Casting al tipo corretto
                    MSADBJobQualityProductionPlan plan = jobPlan as MSADBJobQualityProductionPlan;
                    // A plan not created by this manager throws DataNotValid, and the final
                    // Close(true) is skipped.
                    if (plan == null)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }

                    // Inserimento pfc
                    if (plan.IsNew)
                    {
                        // Four columns are inserted, and PK is assigned by the database.
                        using (OleDbCommand cmd = mSession.CreateCommand("INSERT INTO PFC(Nome, Descrizione, TipoStrutture, Opzioni) VALUES(@name, @description, @jobItemType, @option);"))
                        {
                            // Imposta parametri
                            cmd.Parameters.Add(new OleDbParameter("@name", plan.Name));
                            cmd.Parameters.Add(new OleDbParameter("@description", plan.Description));
                            cmd.Parameters.Add(new OleDbParameter("@jobItemType", plan.JobItemType));
                            // The identity query that follows reads the new autonumber into
                            // plan.PK, so the checks and series saved afterwards can refer to the
                            // plan. The cast requires an Int32 scalar.
                            cmd.Parameters.Add(new OleDbParameter("@option", plan.Option));

                            // Esegue comando per aggiornare i dati
                            cmd.ExecuteNonQuery();
                        }

                        // Result
                        using (OleDbCommand cmd = mSession.CreateCommand("SELECT @@IDENTITY FROM PFC;"))
                        {
                            // Restituise id inserito
                            plan.PK = (int)cmd.ExecuteScalar();
                        }
                    }
                    else
                    {
                        // Unlike the account update, this one also rewrites Nome, so a renamed
                        // plan keeps its PK.
                        using (OleDbCommand cmd = mSession.CreateCommand("UPDATE PFC SET Nome = @name, Descrizione = @description, TipoStrutture = @jobItemType, Opzioni = @option WHERE PK = @id;"))
                        {
                            // Imposta parametri
                            cmd.Parameters.Add(new OleDbParameter("@name", plan.Name));
                            cmd.Parameters.Add(new OleDbParameter("@description", plan.Description));
                            cmd.Parameters.Add(new OleDbParameter("@jobItemType", plan.JobItemType));
                            cmd.Parameters.Add(new OleDbParameter("@option", plan.Option));
                            // @id comes last because it is the last placeholder; binding is
                            // positional.
                            cmd.Parameters.Add(new OleDbParameter("@id", plan.PK));

                            // Esegue comando per aggiornare i dati
                            cmd.ExecuteNonQuery();
                        }
                    }

                    // Salva i controlli
                    if (plan.CheckCollectionCount > 0)
                    {
                        // Salva i controlli
                        SaveJobQualityPlanCheck(mSession, plan, plan.CheckCollection);
                    }

                    // Salva le associaioni con i profili
                    SaveJobQualityPlanProfileserie(mSession, plan, jobPlan.SeriesUpdate);
                }
                // Conferma le operazioni
                mSession.Close(true);
            }
        }

        /// Richiede la cancellazione del pfc
        override public void DeleteJobQualityPlan(IEnumerable<IJobQualityProductionPlan> planCollection)
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession(true))
            {
                // Plans are deleted by PK, one command each, and Close(true) is reached only after
                // all of them.
                foreach (IJobQualityProductionPlan jobPlan in planCollection)
                {
                    // Casting al tipo corretto
                    MSADBJobQualityProductionPlan plan = jobPlan as MSADBJobQualityProductionPlan;
                    // A plan not created by this manager throws DataNotValid, leaving earlier
                    // deletes on a session that is never closed with true.
                    if (plan == null)
                    {
                        throw new JobException(JobError.DataNotValid);
                    }

                    using (OleDbCommand cmd = mSession.CreateCommand("DELETE FROM PFC WHERE PK = @id;"))
                    {
                        // Imposta parametri
                        cmd.Parameters.Add(new OleDbParameter("@id", plan.PK));

                        // Esegue comando per aggiornare i dati
                        cmd.ExecuteNonQuery();
                    }
                }
                // Conferma le operazioni
                mSession.Close(true);
            }
        }

        /// Richiede la cancellazione di tutti i pfc
        override public void DeleteJobQualityPlan()
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession(true))
            {
                // Removes every PFC row.
                using (OleDbCommand cmd = mSession.CreateCommand("DELETE FROM PFC;"))
                {
                    // Esegue comando per aggiornare i dati
                    cmd.ExecuteNonQuery();
                }
                // Conferma le operazioni
                mSession.Close(true);
            }
        }

        #endregion

        #region Qualità - Job - Elenco fasi

        /// Richiede la creazione di una nuova fase di controllo
        override public IJobQualityProductionPhase CreateJobQualityPhase()
        {
            // The phase exists only in memory; nothing in the code shown here saves it.
            return new MSADBJobQualityProductionPhase(this);
        }

        /// Richiede la collezione delle fasi di controllo
        override public JobQualityProductionPhaseCollection GetJobQualityPhase()
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession())
            {
                // Carica le fasi di controllo presenti nel database
                using (OleDbCommand cmd = mSession.CreateCommand("SELECT * FROM FASI ORDER BY FASI.POSIZIONE;"))
                {
                    using (OleDbDataReader dataReader = cmd.ExecuteReader())
                    {
                        // The list is created before try so it can be returned once the reader is
                        // closed.
                        var list = new JobQualityProductionPhaseCollection();
                        try
                        {
                            // Carica le fasi di controllo
                            while (dataReader.Read())
                            {
                                list.Items.Add(new MSADBJobQualityProductionPhase(this, dataReader));
                            }
                        }
                        finally
                        {
                            dataReader.Close();
                        }

                        // Restituisce collezione
                        return list;
                    }
                }
            }
        }
        #endregion

        #region Qualità - Job - Esportazione

        /// Richiede la collezione dei piani di controllo dal db per la visualizzazione nell'esplora controlli
        override public JobQualityExpPFCCollection GetJobQualityPFC()
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession())
            {
                // Reads the same PFC rows as GetJobQualityPlan, but wraps each one as an
                // MSADBJobQualityExpPFC for the check explorer.
                using (OleDbCommand cmd = mSession.CreateCommand("SELECT * FROM PFC;"))
                {
                    using (OleDbDataReader dataReader = cmd.ExecuteReader())
                    {
                        var list = new JobQualityExpPFCCollection();
                        try
                        {
                            // Carica i piani di controllo
                            while (dataReader.Read())
                            {
                                list.Items.Add(new MSADBJobQualityExpPFC(this, dataReader));
                            }
                        }
                        finally
                        {
                            dataReader.Close();
                        }
                        // Restituisce collezione
                        return list;
                    }
                }
            }

        }

        /// Richiede la collezione delle fasi dei controlli dato il pfc relativo dal db per la visualizzazione nell'esplora controlli
        override public JobQualityExpPhaseByPFCCollection GetJobQualityPhaseByPFC(int idPFC)
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession())
            {
                // The three-table join links the plan to its checks through PFCHACONTROLLI, and
                // each check to its phase through CONTROLLI.Fase. DISTINCT leaves one row per
                // phase, even when many checks share it, and the rows are ordered by Posizione.
                using (OleDbCommand cmd = mSession.CreateCommand("select distinct FASI.PK, FASI.Nome, FASI.Posizione from PFCHACONTROLLI, CONTROLLI, FASI where PFCHACONTROLLI.PFC = @idPFC and CONTROLLI.PK = PFCHACONTROLLI.Controllo and FASI.PK = CONTROLLI.Fase order by FASI.Posizione;"))
                {
                    // A plan id with no linked checks yields an empty collection.
                    cmd.Parameters.Add(new OleDbParameter("@idPFC", idPFC));
                    using (OleDbDataReader dataReader = cmd.ExecuteReader())
                    {
                        var list = new JobQualityExpPhaseByPFCCollection();
                        try
                        {
                            // Carica le fasi di controllo
                            while (dataReader.Read())
                            {
                                list.Items.Add(new MSADBJobQualityExpPhaseByPFC(this, dataReader));
                            }
                        }
                        finally
                        {
                            dataReader.Close();
                        }
                        // Restituisce collezione
                        return list;
                    }
                }
            }
        }

        /// Richiede la collezione dei controlli di una fase dal db per la visualizzazione nell'esplora controlli
        override public JobQualityExpCheckByPhaseCollection GetJobQualityCheckByPhase(int idFase)
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession())
            {
                // Lists the checks whose Fase is this id, ordered by their position inside the
                // phase.
                using (OleDbCommand cmd = mSession.CreateCommand("select distinct CONTROLLI.PK, CONTROLLI.Descrizione, CONTROLLI.PosizioneInFase from CONTROLLI where CONTROLLI.Fase = @idFase order by CONTROLLI.PosizioneInFase; "))
                {
                    cmd.Parameters.Add(new OleDbParameter("@idFase", idFase));
                    using (OleDbDataReader dataReader = cmd.ExecuteReader())
                    {
                        var list = new JobQualityExpCheckByPhaseCollection();
                        try
                        {
                            // Carica i controlli
                            while (dataReader.Read())
                            {
                                list.Items.Add(new MSADBJobQualityExpCheckByPhase(this, dataReader));
                            }
                        }
                        finally
                        {
                            dataReader.Close();
                        }
                        // Restituisce collezione
                        return list;
                    }
                }
            }
        }

        /// Richiede la collezione delle nc di un controllo dal db per la visualizzazione nell'esplora controlli
        override public JobQualityExpNcByCheckCollection GetJobQualityExpNcByCheck(int idCheck)
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession())
            {
                // Lists the non-conformity descriptions linked to the check through
                // CONTROLLOHANONCONFORMITA. DISTINCT merges descriptions that repeat.
                using (OleDbCommand cmd = mSession.CreateCommand("select distinct NONCONFORMITA.Descrizione from NONCONFORMITA, CONTROLLOHANONCONFORMITA where CONTROLLOHANONCONFORMITA.Controllo = @idCheck and NONCONFORMITA.PK = CONTROLLOHANONCONFORMITA.NonConformita;"))
                {
                    cmd.Parameters.Add(new OleDbParameter("@idCheck", idCheck));

                    using (OleDbDataReader dataReader = cmd.ExecuteReader())
                    {
                        var list = new JobQualityExpNcByCheckCollection();
                        try
                        {
                            // Carica le nc
                            while (dataReader.Read())
                            {
                                list.Items.Add(new MSADBJobQualityExpNcByCheck(this, dataReader));
                            }
                        }
                        finally
                        {
                            dataReader.Close();
                        }
                        // Restituisce collezione
                        return list;
                    }
                }
            }
        }

        #endregion


        /// Richiede un fase di controllo identificata dal nome
        override public IJobQualityProductionPhase GetJobQualityPhase(string name)
        {
            // Definisce sessione
            using (MSADBDataManagerSession mSession = OpenSession())
            {
                // The first FASI row with this Nome becomes the result.
                using (OleDbCommand cmd = mSession.CreateCommand("SELECT * FROM FASI WHERE Nome = @name;"))
                {
                    cmd.Parameters.Add(new OleDbParameter("@name", name));

                    // Richiede le informazioni della fase
                    using (OleDbDataReader dataReader = cmd.ExecuteReader())
                    {
                        try
                        {
                            // Carica fase
                            if (dataReader.Read())
                            {
                                return new MSADBJobQualityProductionPhase(this, dataReader);
                            }
                            // A missing phase throws DataNotFound, with the name stored in Data
                            // under Phase.
                            throw new JobException(JobError.DataNotFound) { Data = { { "Phase", name } } };
                        }
                        finally
                        {
                            dataReader.Close();
                        }
                    }
                }
            }
        }
    }
}
