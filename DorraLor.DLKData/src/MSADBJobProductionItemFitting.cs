/*
 * Builds a fitting item of a job's production list from one row of an OLE DB query and keeps the
 * data manager that row came from. Every shorter constructor funnels into the three-argument one
 * and passes null for whatever it lacks, so an item can exist with no source, no parent and no row
 * data. The data manager can be attached later through DataSource, while Manager refuses to hand
 * out a missing one.
 */
namespace DorraLor.DLKData
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using DorraLor.DLKBTL;

    internal class MSADBJobProductionItemFitting : JobProductionItemFitting
    {
        private MSADBDataManager _dataSource;

        public MSADBJobProductionItemFitting() : this(null, null, null)
        {
        }

        internal MSADBJobProductionItemFitting( MSADBDataManager dataSource ) : this(dataSource, null, null)
        {
        }

        internal MSADBJobProductionItemFitting( MSADBDataManager dataSource, IJobProductionItemInfo jobItemInfo ) : this(dataSource, jobItemInfo, null)
        {
        }

        internal MSADBJobProductionItemFitting( MSADBDataManager dataSource, IJobProductionItemInfo jobItemInfo, OleDbDataReader reader )
        {
            this._dataSource = dataSource;
            this.Parent = jobItemInfo;
            // With no reader, the row-derived properties keep their base-class defaults. A
            // non-null reader must already be positioned on a row.
            if( reader != null )
            {
                this.Brand = (string) reader["Marca"];
                this.Category = (string) reader["Categoria"];
                // TipoCategoria is the only column here checked for DBNull, so a null becomes
                // None. Every other column must be non-null and hold exactly the cast type, or the
                // unboxing cast throws InvalidCastException.
                this.CategoryType = JobFittingCategoryType.None;
                object categoryType = reader["TipoCategoria"];
                if( !Convert.IsDBNull( categoryType ) )
                {
                    this.CategoryType = (JobFittingCategoryType) categoryType;
                }
                this.Class = (string) reader["Classe"];
                this.Description = (string) reader["Descrizione"];
                this.Height = (int) reader["Altezza"];
                this.Length = (int) reader["Lunghezza"];
                this.Line = (string) reader["Linea"];
                this.IsOutOfSquare = (bool) reader["FuoriSquadro"];
                this.Quantity = (double) reader["Quantita"];
                this.Series = (string) reader["Serie"];
                this.Treatment = new JobTreatment( (string) reader["Trattamento"], (string) reader["Colore"], (string) reader["DescrizioneTrattamento"] );
                this.Type = (string) reader["Tipologia"];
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
