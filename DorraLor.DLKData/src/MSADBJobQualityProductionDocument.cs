/*
 * Represents a quality document row in the OleDb database, with its name, description and document
 * text, and lets the document be saved, deleted and asked which checks refer to it. Key handling,
 * identity and the data-source rule follow the same pattern as the check class: a PK of zero or
 * below means new, only positive keys feed Equals and GetHashCode, and database access without a
 * data source throws UndefinedProvider.
 */
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    internal class MSADBJobQualityProductionDocument : JobQualityDocument, IJobQualityProductionDocument
	{
        #region Constants

        internal const int New = 0;

        #endregion

		#region Private fields informations
		
		private MSADBDataManager _dataSource;
		/// <summary>
		/// Keeps the last positive PK, so identity survives the reset to New in Delete.
		/// </summary>
		private int _id;
		private int _pk;

        #endregion

        #region Private property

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
				if (IsValid(value))
				{
					_id = value;
				}
				_pk = value;
			}
		}

        public bool IsNew
        {
            get { return _pk <= 0; }
        } 

        #endregion
		
        #region Constructor

        public MSADBJobQualityProductionDocument() : this(null, null)
        {
        }

        internal MSADBJobQualityProductionDocument(OleDbDataReader reader) : this(null, reader)
        {
        }

        internal MSADBJobQualityProductionDocument(MSADBDataManager dataSource) : this(dataSource, null)
        {
        }

        internal MSADBJobQualityProductionDocument(MSADBDataManager dataSource, OleDbDataReader reader)
		{
			_dataSource = dataSource;
			
			// The reader must supply non-null PK, Nome, Descrizione and Documento columns of
			// exactly the cast types, or the cast throws.
			if(reader!=null)
			{
                PK = (int)reader["PK"];
                Name = (string)reader["Nome"];
                Description = (string)reader["Descrizione"];
                Document = (string)reader["Documento"];
			}
		}

		#endregion
		
        #region Equals
        
        public static bool IsValid(int id)
        {
            return id > 0;
        }

        public override bool Equals(object obj)
        {
            var document = obj as MSADBJobQualityProductionDocument;
            if (document == null) return false;
            
            if (IsValid(_id) && IsValid(document._id) && _id == document._id) return true;

            return false;
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        } 
        
        #endregion

        #region Check

        public JobQualityProductionCheckCollection Checks
        {
            get
            {
                // A new document has no checks, so no data source is needed here.
                if (IsNew) return new JobQualityProductionCheckCollection();

                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobQualityCheck(session, this);
                }
            }
        }

        public int ChecksCount
        {
            get
            {
                if (IsNew)
                {
                    return 0;
                }

                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.CountJobQualityCheck(session, this);
                }
            }
        }

        #endregion

        #region Save - Delete

        public void Save()
        {
            // Unlike the check's Save, no fields are validated before the manager is called.
            Manager.SaveJobQualityDocument(new IJobQualityProductionDocument[] { this });
        }

        public void Delete()
        {
            if (IsNew) return;

            // ChecksCount opens its own session, and any check that refers to this document blocks
            // deletion with OperationForbidden before any row is removed.
            if (ChecksCount > 0)
            {
                throw new JobException(JobError.OperationForbidden);
            }

            Manager.DeleteJobQualityDocument(new IJobQualityProductionDocument[] { this });
            // PK goes back to 0, so IsNew is true again, while _id keeps the old key.
            PK = New;
        } 

        #endregion
    }
}
