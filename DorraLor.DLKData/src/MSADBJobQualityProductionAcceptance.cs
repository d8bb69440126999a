using System.Data.OleDb;
using System.ComponentModel;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Data-access acceptance criterion in the local database; checks refer to it by key and it cannot be
    /// deleted while any check uses it.
    /// </summary>
    internal class MSADBJobQualityProductionAcceptance : JobQualityAcceptance, IJobQualityProductionAcceptance
	{
		#region Private fields informations

		private MSADBDataManager _dataSource;
		private int _id;
		private int _pk;

        #endregion

        #region Private property

        /// <summary>
        /// Throws UndefinedProvider when no data manager was given, so loading checks, saving and
        /// deleting all need one.
        /// </summary>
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
        
		#region Public property

		// Binding shows the record's own fields as columns: key, new-flag and child lists stay hidden.
		/// <summary>
		/// _id keeps the last positive key, so Equals and GetHashCode still work after Delete
		/// resets PK to 0.
		/// </summary>
		[Browsable(false)]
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

        [Browsable(false)]
        public bool IsNew
        {
            get { return _pk <= 0; }
        } 

        #endregion

        #region Constructor

        internal MSADBJobQualityProductionAcceptance(MSADBDataManager dataSource) : this(dataSource, null)
        {
        }

        /// <summary>
        /// Only the key and the description are read from the row.
        /// </summary>
        internal MSADBJobQualityProductionAcceptance(MSADBDataManager dataSource, OleDbDataReader reader)
		{
			_dataSource = dataSource;
			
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

        /// <summary>
        /// Equal only when both have the same positive key; unsaved acceptances are never equal, not
        /// even to themselves.
        /// </summary>
        public override bool Equals(object obj)
        {
            var acceptance = obj as MSADBJobQualityProductionAcceptance;
            if (acceptance == null) return false;
            
            if (IsValid(_id) && IsValid(acceptance._id) && _id == acceptance._id) return true;

            return false;
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        #endregion

        #region Check

        [Browsable(false)]
        public JobQualityProductionCheckCollection Checks
        {
            get
            {
                // Checks accept only saved acceptance criteria, so an unsaved one has none; no query is
                // needed.
                if (IsNew) return new JobQualityProductionCheckCollection();

                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    return Manager.SelectJobQualityCheck(session, this);
                }
            }
        }

        [Browsable(false)]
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
            Manager.SaveJobQualityAcceptance(new IJobQualityProductionAcceptance[] { this });
        }

        public void Delete()
        {
            if (IsNew) return;

            // Refused while any check refers to this acceptance criterion; ChecksCount opens its own session
            // for the count.
            if (ChecksCount > 0)
            {
                throw new JobException(JobError.OperationForbidden);
            }

            Manager.DeleteJobQualityAcceptance(new IJobQualityProductionAcceptance[] { this });
            // The object becomes new again, so saving it later stores it as a fresh row.
            PK = 0;
        } 

        #endregion
    }
}
