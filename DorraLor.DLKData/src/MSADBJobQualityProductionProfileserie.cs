/*
 * Maps the series column of an OleDb row onto the Name of the base profile series type, and keeps
 * the MSADBDataManager it was created with. All three short constructors chain to the two-argument
 * one. The copy constructor carries over the data source and name from another instance.
 */
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    internal class MSADBJobQualityProductionProfileserie : JobQualityProfileserie, JobQualityProductionProfileserie
    {
        #region Member variables

        /// <summary>
        /// Null when built by the parameterless or reader-only constructor; DataSource returns it
        /// without any check.
        /// </summary>
        MSADBDataManager _dataSource;

        #endregion

        #region Properties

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
        #endregion

        #region Constructor

        public MSADBJobQualityProductionProfileserie() : this(null, null)
        {
        }

        internal MSADBJobQualityProductionProfileserie(OleDbDataReader reader) : this(null, reader)
        {
        }

        internal MSADBJobQualityProductionProfileserie(MSADBDataManager dataSource) : this(dataSource, null)
        {
        }

        internal MSADBJobQualityProductionProfileserie(MSADBDataManager dataSource, OleDbDataReader reader)
        {
            // assign data source
            _dataSource = dataSource;

            if (reader != null)
            {
                // Only the series column is read; a DBNull there makes the string cast throw.
                Name = (string)reader["Serie"];
            }
        }

        /// <summary>
        /// Costruttore di copia
        /// </summary>
        /// <param name="profile">Campionatura da copiare</param>
        internal MSADBJobQualityProductionProfileserie(MSADBJobQualityProductionProfileserie profile)
        {
            // A null source leaves the new instance with no data source and the default name;
            // otherwise the same data source is reused rather than a new one being created.
            if (profile != null)
            {
                _dataSource = profile.DataSource;
                Name = profile.Name;
            }
        }
        #endregion


        #region Persistence

        public void Save()
        {
        }

        public void Delete()
        {
        }
        #endregion
    }
}
