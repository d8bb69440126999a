using System;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace DorraLor.DLKData
{
	/// <summary>
	/// MSADBJobProductionItem implementa un IJobProductionItem per un database Access.
	/// </summary>
	internal class MSADBJobProductionItem : JobProductionItem
	{
		// dichiarazioni
		private MSADBDataManager _dataSource;

        /// <summary>
        /// Metodo privato Get della Proprietà Manager
        /// </summary>
        private MSADBDataManager Manager
        {
            get
            {
                if (this._dataSource == null)
                    throw new JobException(JobError.UndefinedProvider);
                else
                    return this._dataSource;
            }
        }
        /// <summary>
        /// Accesso al dataSource
        /// </summary>
        internal MSADBDataManager DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                _dataSource = value;
            }
        }

        #region Constructors Destructors Dispose
        /// <summary>
        /// New
        /// </summary>
        public MSADBJobProductionItem() : this(null, null, null) { }
        /// <summary>
        /// New
        /// </summary>
        internal MSADBJobProductionItem(MSADBDataManager dataSource) : this(dataSource, null, null) { }
        /// <summary>
        /// New
        /// </summary>
        internal MSADBJobProductionItem(MSADBDataManager dataSource, IJobProduction job)  : this(dataSource, job, null) { }
        /// <summary>
        /// New
        /// </summary>
        internal MSADBJobProductionItem(MSADBDataManager dataSource, IJobProduction job, OleDbDataReader reader)
        {
            this._dataSource = dataSource;
            // The parent is set even without a reader; the series lookup below reads job.Name,
            // so it runs only when a job is given.
            base.Parent = job;
            if (reader != null)
            {
                base.Code = (string)reader["Codice"];
                base.ID = (int)reader["ID"];
                base.Area = (double)reader["Area"];
                base.CuttingTime = (double)reader["TempoTaglio"];
                base.Description = (string)reader["Descrizione"];
                base.FullCode = (string)reader["CodiceEsteso"];
                base.ExternalTreatment = (string)reader["TrattamentoEsterno"];
                base.FittingTreatment = (string)reader["TrattamentoAccessori"];
                base.GlassTreatment = (string)reader["TrattamentoVetri"];
                base.Height = (int)reader["Altezza"];
                base.Image = (string)reader["Immagine"];
                base.InternalTreatment = (string)reader["TrattamentoInterno"];
                base.Label = (string)reader["Etichetta"];
                // Length is read from the "Larghezza" column.
                base.Length = (int)reader["Larghezza"];
                base.MachiningTime = (double)reader["TempoMacchina"];
                base.MountingTime = (double)reader["TempoAssemblaggio"];
                base.Note = (string)reader["Nota"];
                base.PanelTreatment = (string)reader["TrattamentoPannelli"];
                base.PlacingTime = (double)reader["TempoInstallazione"];
                base.Quantity = (int)reader["Quantita"];
                // Direct casts: a DBNull in any column throws InvalidCastException.
                base.Type = (JobItemType)reader["Tipo"];
            }
            // fprodata
            FPProDataManager fprodataManager = new FPProDataManager();
            if (job != null)
                base.Serie = fprodataManager.GetFPProSerieStruttura(job.Name, base.Label);
        }
        #endregion

        #region Utilities methods
        /// <summary>
        /// Legge i documenti dell'articolo.
        /// </summary>
        public override string[] Docs
        {
            get
            {
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    // Looks up documents keyed by the item code and by the job code; ItemDocs uses
                    // only the item code.
                    return Manager.SelectDoc(session, new string[] { Code, Parent.Code });
                }
            }
        }
        /// <summary>
        /// Conta i documenti dell'articolo.
        /// </summary>
        public override int DocsCount
        {
            get
            {
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.CountDoc(session, new string[] { Code, Parent.Code });
                }
            }
        }
        /// <summary>
        /// Legge i documenti dell'articolo.
        /// </summary>
        public override string[] ItemDocs
        {
            get 
            {
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectDoc(session, new string[] { Code });
                }
            }
        }
        /// <summary>
        /// Conta i documenti dell'articolo.
        /// </summary>
        public override int ItemDocsCount
        {
            get 
            {
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.CountDoc(session, new string[] { Code }); 
                }
            }
        }
        /// <summary>
        /// Ottiene i riferimenti dell'info articolo
        /// </summary>
        public override string[] Registers
        {
            get 
            {
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobItemInfoRegister(session, this);
                }
            }
        }

        /// <summary>
        /// Ottiene l'articolo.
        /// </summary>
        /// <returns>IJobProductionItem</returns>
        public override IJobProductionItem GetItem()
        {
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                return Manager.SelectJobItem(session, this);
            }
        }
        /// <summary>
        /// Ottiene l'articolo precedente.
        /// </summary>
        /// <returns>IJobProductionItem</returns>
        public override IJobProductionItem GetPrevItem()
        {
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                return Manager.SelectPrevJobItemByID(session, this);
            }
        }
        /// <summary>
        /// Ottiene l'articolo successivo.
        /// </summary>
        /// <returns>IJobProductionItem</returns>
        public override IJobProductionItem GetNextItem()
        {
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                return Manager.SelectNextJobItemByID(session, this);
            }
        }
        /// <summary>
        /// Ottiene le sezioni dell'articolo.
        /// </summary>
        /// <returns>IJobProductionItemSection</returns>
        public override JobProductionItemSectionCollection GetSections(JobOrientationType orientation)
        {
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                JobProductionItemSectionCollection sections = Manager.SelectJobItemSection(session, this);
                // Both or Unknown means no filter, so the full list is returned.
                if (orientation == JobOrientationType.Both || (orientation == JobOrientationType.Unknown))
                    return sections;
                JobProductionItemSectionCollection coll = new JobProductionItemSectionCollection();
                // The foreach casts each element to MSADBJobProductionItemSection, so any other
                // section type throws.
                foreach (MSADBJobProductionItemSection obj in sections)
                {
                    // Sections with no orientation (Unknown) or with Both pass any filter, along with
                    // those whose orientation matches exactly.
                    if (obj.Orientation == orientation || (obj.Orientation == JobOrientationType.Unknown) || obj.Orientation == JobOrientationType.Both)
                        coll.Items.Add(obj);
                }
                return coll;
            }
        }

        /// <summary>
        /// Inserisce un riferimento nell'articolo.
        /// </summary>
        /// <param name="register">registro</param>
        public override void AddRegister(string register)
        {
            // The session is opened with true and closed with Close(true); if the insert throws,
            // Close is skipped and only disposal of the session runs.
            using (MSADBDataManagerSession session = Manager.OpenSession(true))
            {
                Manager.InsertJobItemInfoRegister(session, this, register);
                session.Close(true);
            }
        }

        /// <summary>
        /// Get Set controlli di qualità dell'articolo contenendo i risultati delle verifiche di qualità
        /// </summary>
        /// <returns>JobQualityProductionCheckSetCollection</returns>
        public override JobQualityProductionCheckSetCollection GetQualitySet(IJobQualityPhase phase)
        {
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                return Manager.SelectJobQualityCheckSetProduction(session, this, phase);
            }
        }
        #endregion
    }
}
