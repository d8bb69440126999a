/*
 * Fills a glass item of a job's production list from the current row of an OLE DB reader and
 * remembers the data manager that produced it. All constructors chain to the three-argument one
 * with nulls for absent arguments, so a default-built item has no parent, no source and no row
 * values. DataSource lets the manager be set after construction, and Manager throws JobException
 * with UndefinedProvider while it is still null.
 */
namespace DorraLor.DLKData
{
    using System;
    using System.Data.OleDb;
    using DorraLor.DLKBTL;

    internal class MSADBJobProductionItemGlass : JobProductionItemGlass
    {
        private MSADBDataManager _dataSource;

        public MSADBJobProductionItemGlass() : this(null, null, null)
        {
        }

        internal MSADBJobProductionItemGlass( MSADBDataManager dataSource ) : this(dataSource, null, null)
        {
        }

        internal MSADBJobProductionItemGlass( MSADBDataManager dataSource, IJobProductionItemInfo jobItemInfo ) : this(dataSource, jobItemInfo, null)
        {
        }

        internal MSADBJobProductionItemGlass( MSADBDataManager dataSource, IJobProductionItemInfo jobItemInfo, OleDbDataReader reader )
        {
            this._dataSource = dataSource;
            this.Parent = jobItemInfo;
            // No column is tested for DBNull. Every column listed must hold a value of exactly the
            // cast type, such as a 32-bit integer for Quantita, or construction throws
            // InvalidCastException.
            if( reader != null )
            {
                this.Code = (string) reader["Codice"];
                this.Area = (double) reader["Area"];
                this.Class = (string) reader["Classe"];
                this.Description = (string) reader["Descrizione"];
                this.DXF = (string) reader["DXF"];
                this.FullCode = (string) reader["CodiceEsteso"];
                this.Height = (int) reader["Altezza"];
                this.IsOutOfSquare = (bool) reader["FuoriSquadro"];
                // Unboxing to the enum needs the stored value to be boxed as the enum's underlying
                // type.
                this.Orientation = (JobOrientationType) reader["Orientazione"];
                this.Perimeter = (double) reader["Perimetro"];
                this.Quantity = (int) reader["Quantita"];
                this.Series = (string) reader["Serie"];
                this.Treatment = new JobTreatment( (string) reader["Trattamento"], (string) reader["Colore"], (string) reader["DescrizioneTrattamento"] );
                this.Type = (string) reader["Tipologia"];
                this.Vertix = (int) reader["Vertici"];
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
