/*
 * Builds a stock fitting for a production job from an OleDb row, and decides when two fittings are
 * the same entry. Every constructor chains to the three-argument one, which stores the data source
 * and parent job and then reads the columns when a reader is given. Match compares the parent job
 * code and the row ID, with no database access.
 */
using System;
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    internal class MSADBJobStockProductionFitting : JobStockProductionFitting
    {
        #region Member variables

        /// <summary>
        /// Stays null unless supplied; Manager throws UndefinedProvider when it is null.
        /// </summary>
        MSADBDataManager _dataSource;
        int _id;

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

        /// <summary>
        /// Row key with no range check, compared directly by Match; zero is accepted like any other
        /// value.
        /// </summary>
        internal int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        #endregion

        #region Constructor

        public MSADBJobStockProductionFitting() : this(null, null, null)
        {
        }

        internal MSADBJobStockProductionFitting(MSADBDataManager dataSource) : this(dataSource, null, null)
        {
        }

        internal MSADBJobStockProductionFitting(MSADBDataManager dataSource, IJobProduction job) : this(dataSource, job, null)
        {
        }

        internal MSADBJobStockProductionFitting(MSADBDataManager dataSource, IJobProduction job, OleDbDataReader reader)
        {
            // assign data source
            _dataSource = dataSource;

            // assign parent
            Parent = job;

            // Without a reader only the data source and parent are set, and the other properties
            // keep their base defaults.
            if (reader != null)
            {
                ID = (int)reader["ID"];
                Brand = (string)reader["Marca"];
                Category = (string)reader["Categoria"];
                // TipoCategoria is the only column checked for DBNull: a null there leaves None,
                // while a null in any other column makes its cast throw.
                CategoryType = JobFittingCategoryType.None;
                object oCategoryType = reader["TipoCategoria"];
                if (!Convert.IsDBNull(oCategoryType))
                {
                    CategoryType = (JobFittingCategoryType)oCategoryType;
                }
                Class = (string)reader["Classe"];
                Description = (string)reader["Descrizione"];
                Height = (int)reader["Altezza"];
                IsOutOfSquare = (bool)reader["FuoriSquadro"];
                Length = (int)reader["Lunghezza"];
                Quantity = (double)reader["Quantita"];
                QuantityUnloaded = (double)reader["QuantitaScaricata"];
                Series = (string)reader["Serie"];
                // Treatment is built from three columns, passed in this order to the JobTreatment
                // constructor.
                Treatment = new JobTreatment((string)reader["Trattamento"], (string)reader["Colore"], (string)reader["DescrizioneTrattamento"]);
                Type = (string)reader["Tipologia"];
            }
        }
        #endregion

        #region IJobStockProductionFitting Members

        public override bool Match(IJobStockProductionFitting element)
        {
            // A fitting of another concrete type yields null here and never matches.
            MSADBJobStockProductionFitting fitting = element as MSADBJobStockProductionFitting;

            // Both parents must be set and share a Code, and the IDs must be equal; ID 7 under job
            // codes A and B does not match, while ID 7 under A on both sides does.
            return fitting != null && Parent != null && fitting.Parent != null && Parent.Code == fitting.Parent.Code &&
                ID == fitting.ID;
        }
        #endregion
    }
}
