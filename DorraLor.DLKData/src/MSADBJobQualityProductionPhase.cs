/*
 * Maps a quality phase row read through OleDb onto the base phase type, and routes its saves,
 * deletes and check lookups through an MSADBDataManager. The reader constructor fills the
 * properties. The PK setter keeps both the raw key and the positive identity key that equality
 * uses. IsNew, driven by PK, decides whether Checks, ChecksCount and Delete touch the database at
 * all. Every database call goes through the Manager property, which throws when no data source is
 * set, so a saved instance needs a data source before those calls.
 */
using System;
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    internal class MSADBJobQualityProductionPhase : JobQualityPhase, IJobQualityProductionPhase
    {
        #region Member variables

        /// <summary>
        /// Key value meaning not yet stored; Delete writes it back to PK so the instance reads as
        /// new again.
        /// </summary>
        internal const int New = 0;

        /// <summary>
        /// Null when built by the parameterless or reader-only constructor; assign it through
        /// DataSource before any call that goes through Manager.
        /// </summary>
        MSADBDataManager _dataSource;
        /// <summary>
        /// _id holds the last positive key and is what Equals and GetHashCode compare, while _pk
        /// holds whatever was last assigned, including zero.
        /// </summary>
        int _id;
        int _pk;

        #endregion

        #region Properties

        /// <summary>
        /// Checked accessor used for every database call: it throws JobException with
        /// UndefinedProvider rather than hand back a null manager.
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
                // Only positive keys reach _id, so setting PK to 12 and then to 0 leaves _pk at 0
                // and _id at 12.
                if (IsValid(value))
                {
                    _id = value;
                }

                _pk = value; 
            }
        }

        public bool IsNew
        {
            // Zero and negative keys both count as unsaved.
            get { return _pk <= 0; }
        }
        #endregion

        #region Constructor

        public MSADBJobQualityProductionPhase() : this(null, null)
        {
        }

        internal MSADBJobQualityProductionPhase(OleDbDataReader reader) : this(null, reader)
        {
        }

        internal MSADBJobQualityProductionPhase(MSADBDataManager dataSource) : this(dataSource, null)
        {
        }

        internal MSADBJobQualityProductionPhase(MSADBDataManager dataSource, OleDbDataReader reader)
        {
            // assign data source
            _dataSource = dataSource;

            if (reader != null)
            {
                // Goes through the PK setter so _id is filled too; each cast throws if its column
                // holds DBNull or a value of another type.
                PK = (int)reader["PK"];
                Name = (string)reader["Nome"];
                Description = (string) reader["Descrizione"];
                Type = (JobQualityPhaseType) reader["Tipo"];
                Position = (int) reader["Posizione"];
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
            // Only instances of this class whose stored keys are both positive and equal compare
            // equal, so an instance whose key was never positive is not equal even to itself.
            MSADBJobQualityProductionPhase phase = obj as MSADBJobQualityProductionPhase;

            if (phase == null)
            {
                return false;
            }

            // Valid IDs?
            if (IsValid(_id) && IsValid(phase._id) &&
                    _id == phase._id)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the same _id that Equals compares, so equal instances share a hash; for an
            // int this is the key value itself.
            return _id.GetHashCode();
        }
        #endregion

        #region Checks

        public JobQualityProductionCheckCollection Checks
        {
            get
            {
                // An unsaved phase has no stored checks, so an empty collection is returned
                // without needing a data source.
                if (IsNew)
                {
                    return new JobQualityProductionCheckCollection();
                }
                else
                {
                    // The session is disposed when the using block exits, after the select has
                    // returned its collection.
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
            // Wraps this instance in a one-element array for the manager's batch save.
            Manager.SaveJobQualityPhase(new IJobQualityProductionPhase[] { this });
        }

        public void Delete()
        {
            if (!IsNew)
            {
                // A phase that still has checks is refused with OperationForbidden; this count
                // opens its own session.
                if (this.ChecksCount > 0)
                {
                    throw new JobException(JobError.OperationForbidden);
                }

                Manager.DeleteJobQualityPhase(new IJobQualityProductionPhase[] { this});

                // Resetting the key makes IsNew true, so a second Delete does nothing and Checks
                // returns an empty collection.
                PK = MSADBJobQualityProductionPhase.New;
            }
        }
        #endregion
    }
}
