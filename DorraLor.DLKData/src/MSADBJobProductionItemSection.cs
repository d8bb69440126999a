/*
 * Reads a section of a job's production item, its DXF text and orientation, from an OLE DB row and
 * keeps the data manager that supplied it. The shorter constructors forward nulls to the full one.
 * Manager throws JobException until a manager has been set through the constructor or DataSource.
 */
namespace DorraLor.DLKData
{
    using System.Data.OleDb;
    using DorraLor.DLKBTL;

    internal class MSADBJobProductionItemSection : JobProductionItemSection
    {
        private MSADBDataManager _dataSource;

        public MSADBJobProductionItemSection() : this(null, null, null)
        {
        }

        internal MSADBJobProductionItemSection( MSADBDataManager dataSource ) : this(dataSource, null, null)
        {
        }

        internal MSADBJobProductionItemSection( MSADBDataManager dataSource, IJobProductionItemInfo jobItemInfo ) : this(dataSource, jobItemInfo, null)
        {
        }

        internal MSADBJobProductionItemSection( MSADBDataManager dataSource, IJobProductionItemInfo jobItemInfo, OleDbDataReader reader )
        {
            this._dataSource = dataSource;
            this.Parent = jobItemInfo;
            if( reader != null )
            {
                this.DXF = (string) reader["DXF"];
                // Here the orientation comes from a column named Orientamento, whereas the other
                // item readers use Orientazione. Neither this column nor DXF may be DBNull.
                this.Orientation = (JobOrientationType) reader["Orientamento"];
            }
        }

        private MSADBDataManager Manager
        {
            get
            {
                if( _dataSource == null )
                {
                    throw new JobException( JobError.UndefinedProvider );
                }
                return this._dataSource;
            }
        }

        internal MSADBDataManager DataSource
        {
            get
            {
                return this._dataSource;
            }
            set
            {
                this._dataSource = value;
            }
        }
    }
}
