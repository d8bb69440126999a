/*
 * Represents a quality feature row in the OleDb database, holding only a key and a description,
 * and lets the feature be saved, deleted and asked which checks refer to it. It follows the same
 * key rules as the document class: a PK of zero or below means new, database access needs a data
 * source, and deletion is refused while any check refers to the feature.
 */
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    internal class MSADBJobQualityProductionFeature : JobQualityFeature, IJobQualityProductionFeature
	{
        #region Constants

        internal const int New = 0;

        #endregion

		#region Private fields informations

		private MSADBDataManager _dataSource;
		/// <summary>
		/// Mirrors only positive PK values and backs Equals and GetHashCode, so two features are
		/// equal only when both keys are positive and identical.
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

        public MSADBJobQualityProductionFeature() : this(null, null)
        {
        }

        internal MSADBJobQualityProductionFeature(OleDbDataReader reader) : this(null, reader)
        {
        }

        internal MSADBJobQualityProductionFeature(MSADBDataManager dataSource) : this(dataSource, null)
        {
        }

        internal MSADBJobQualityProductionFeature(MSADBDataManager dataSource, OleDbDataReader reader)
		{
			_dataSource = dataSource;
			
			// Only the PK and Descrizione columns are read, and both must be non-null and of
			// exactly the cast types.
			if(reader!=null)
			{
			    PK = (int)reader["PK"];
                Description = (string) reader["Descrizione"];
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
            var feature = obj as MSADBJobQualityProductionFeature;
            if (feature == null) return false;
            
            if (IsValid(_id) && IsValid(feature._id) && _id == feature._id) return true;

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
                // A new feature has no checks, so an empty collection is returned without a data
                // source.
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
            // The feature is passed to the manager as a one-element array, with no validation of
            // its fields.
            Manager.SaveJobQualityFeature(new IJobQualityProductionFeature[] { this });
        }

        public void Delete()
        {
            if (IsNew) return;

            // Deletion is refused with OperationForbidden while ChecksCount, run in its own
            // session, finds any check using this feature.
            if (ChecksCount > 0)
            {
                throw new JobException(JobError.OperationForbidden);
            }

            Manager.DeleteJobQualityFeature(new IJobQualityProductionFeature[] { this });
            // PK returns to 0 so the object counts as new, while _id keeps the deleted key for
            // Equals.
            PK = New;
        } 

        #endregion
    }
}
