namespace DorraLor.DLKData
{
    /// <summary>
    /// The configuration DLKitDataSource.Create works from: the data source settings and the
    /// settings of its data manager.
    /// </summary>
    public class DLKitDataConfiguration
    {
        private readonly IDLKitDataSourceConfiguration _dataSource;

        public DLKitDataConfiguration(IDLKitDataSourceConfiguration dataSource)
        {
            _dataSource = dataSource;
        }

        /// <summary>
        /// Reads DLKIT.INI; Unknown takes the manager named there.
        /// </summary>
        public static DLKitDataConfiguration Read(JobDataManagerType manager)
        {
            return new DLKitDataConfiguration(DLKitDataSourceIniConfiguration.Read(manager));
        }

        public IDLKitDataSourceConfiguration DataSource
        {
            get { return _dataSource; }
        }

        public IDLKitDataManagerConfiguration DataManager
        {
            get { return _dataSource.DataManager; }
        }
    }
}
