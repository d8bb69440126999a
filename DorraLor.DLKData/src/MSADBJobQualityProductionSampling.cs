/*
 * Maps a sampling row holding a key, a description and a frequency onto the base sampling type,
 * and sends saves, deletes and check queries to an MSADBDataManager. PK feeds both the raw key and
 * the positive identity key that equality uses. IsNew gates every database access, and the Manager
 * property throws when no data source is attached. Delete needs zero related checks before it
 * removes the row and marks the instance new.
 */
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    internal class MSADBJobQualityProductionSampling : JobQualitySampling, IJobQualityProductionSampling
    {
        #region Member variables

        /// <summary>
        /// Unsaved key value, written back to PK by Delete.
        /// </summary>
        internal const int New = 0;

        /// <summary>
        /// Stays null unless a constructor or DataSource supplies it, and then every database call
        /// fails through Manager.
        /// </summary>
        MSADBDataManager _dataSource;
        /// <summary>
        /// _id keeps the last positive key for equality and hashing, and _pk keeps the raw last
        /// assignment.
        /// </summary>
        int _id;
        int _pk;

        #endregion

        #region Properties

        /// <summary>
        /// Throws JobException with UndefinedProvider when no data source is set, so callers never
        /// receive null.
        /// </summary>
        MSADBDataManager Manager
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

        internal MSADBDataManager DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        public int PK
        {
            get { return _pk; }
            set 
            {
                // A zero or negative key leaves _id untouched; after PK 8 and then PK 0, _id is
                // still 8.
                if (IsValid(value))
                {
                    _id = value;
                }

                _pk = value; 
            }
        }

        public bool IsNew
        {
            // Any key of zero or below marks the sampling as not yet stored.
            get { return _pk <= 0; }
        }
        #endregion

        #region Constructor

        public MSADBJobQualityProductionSampling() : this(null, null)
        {
        }

        internal MSADBJobQualityProductionSampling(OleDbDataReader reader) : this(null, reader)
        {
        }

        internal MSADBJobQualityProductionSampling(MSADBDataManager dataSource) : this(dataSource, null)
        {
        }

        internal MSADBJobQualityProductionSampling(MSADBDataManager dataSource, OleDbDataReader reader)
        {
            // assign data source
            _dataSource = dataSource;

            if (reader != null)
            {
                // Assigned through PK so the identity key is set as well; the double cast needs
                // the frequency column to hold a double, not null or another numeric type.
                PK = (int)reader["PK"];
                Description = (string) reader["Descrizione"];
                Frequency = (double)reader["Frequenza"];
            }
        }

        #endregion

        #region IsValid

        public static bool IsValid(int id)
        {
            return id > 0;
        }
        #endregion

        #region Equality

        public override bool Equals(object obj)
        {
            // Equal only to another sampling of this class when both keys are positive and the
            // same, so two unsaved samplings never compare equal.
            MSADBJobQualityProductionSampling sampling = obj as MSADBJobQualityProductionSampling;

            if (sampling == null)
            {
                return false;
            }

            // Valid IDs?
            if (IsValid(_id) && IsValid(sampling._id) &&
                    _id == sampling._id)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Uses the same _id as Equals, keeping hash and equality consistent.
            return _id.GetHashCode();
        }
        #endregion

        #region Checks

        public JobQualityProductionCheckCollection Checks
        {
            get
            {
                // Nothing can reference an unsaved sampling, so an empty collection is returned
                // and no data source is needed.
                if (IsNew)
                {
                    return new JobQualityProductionCheckCollection();
                }
                else
                {
                    // The session is closed by the using block once the select has produced its
                    // result.
                    using (MSADBDataManagerSession session = Manager.OpenSession())
                    {
                        return Manager.SelectJobQualityCheck(session, this);
                    }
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
                else
                {
                    using (MSADBDataManagerSession session = Manager.OpenSession())
                    {
                        return Manager.CountJobQualityCheck(session, this);
                    }
                }
            }
        }
        #endregion

        #region Persistence

        public void Save()
        {
            // The manager takes an array, so this instance is passed as a one-element batch.
            Manager.SaveJobQualitySampling(new IJobQualityProductionSampling[] { this });
        }

        public void Delete()
        {
            if (!IsNew)
            {
                // Deletion is refused with OperationForbidden while any check still refers to this
                // sampling; counting opens a separate session.
                if (this.ChecksCount > 0)
                {
                    throw new JobException(JobError.OperationForbidden);
                }

                Manager.DeleteJobQualitySampling(new IJobQualityProductionSampling[] { this});

                // Resetting the key makes IsNew true, so later Delete calls do nothing.
                PK = MSADBJobQualityProductionSampling.New;
            }
        }
        #endregion
    }
}
