/*
 * Creates a profile item of a job's production list from the current row of an OLE DB reader and
 * holds on to the data manager it came from. Constructors with fewer arguments pass nulls on to
 * the full constructor, so the parent, the source and the row are each optional. Unlike the other
 * item kinds, a profile carries separate external and internal treatments, each built from its own
 * trio of columns. DataSource can set the manager later, and Manager throws JobException with
 * UndefinedProvider when none is set.
 */
namespace DorraLor.DLKData
{
    using System;
    using System.Data.OleDb;
    using DorraLor.DLKBTL;

    internal class MSADBJobProductionItemProfile : JobProductionItemProfile
    {
        private MSADBDataManager _dataSource;

        public MSADBJobProductionItemProfile() : this(null, null, null)
        {
        }

        internal MSADBJobProductionItemProfile( MSADBDataManager dataSource ) : this(dataSource, null, null)
        {
        }

        internal MSADBJobProductionItemProfile( MSADBDataManager dataSource, IJobProductionItemInfo jobItemInfo ) : this(dataSource, jobItemInfo, null)
        {
        }

        internal MSADBJobProductionItemProfile( MSADBDataManager dataSource, IJobProductionItemInfo jobItemInfo, OleDbDataReader reader )
        {
            this._dataSource = dataSource;
            this.Parent = jobItemInfo;
            // None of the columns read here is checked for DBNull, so each must be non-null and
            // stored with exactly the cast type.
            if( reader != null )
            {
                this.Code = (string) reader["Codice"];
                this.Class = (string) reader["Classe"];
                this.Description = (string) reader["Descrizione"];
                this.DXF = (string) reader["DXF"];
                this.FullCode = (string) reader["CodiceEsteso"];
                this.ExternalTreatment = new JobTreatment( (string) reader["TrattamentoEsterno"], (string) reader["ColoreEsterno"], (string) reader["DescrizioneTrattamentoEsterno"] );
                this.Height = (int) reader["Altezza"];
                this.InternalTreatment = new JobTreatment( (string) reader["TrattamentoInterno"], (string) reader["ColoreInterno"], (string) reader["DescrizioneTrattamentoInterno"] );
                this.IsLinear = (bool) reader["Lineare"];
                this.Length = (int) reader["Lunghezza"];
                // The orientation is unboxed to JobOrientationType, so the column must hold the
                // enum's underlying integer type.
                this.Orientation = (JobOrientationType) reader["Orientazione"];
                this.Quantity = (int) reader["Quantita"];
                this.Series = (string) reader["Serie"];
                this.Shape = (int) reader["Forma"];
                this.Type = (string) reader["Tipologia"];
                this.Usage = (int) reader["Utilizzo"];
                this.Width = (int) reader["Larghezza"];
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
