/*
 * Builds a job's stock bar from one reader row of the local database, and decides when two bars
 * are the same one: same job code and same ID.
 */
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    /// <summary>
    /// A stock bar of a job (PROFILICOMMESSE row), identified by job and ID.
    /// </summary>
    internal class MSADBJobStockProductionProfile : JobStockProductionProfile
    {
        int _id;

        internal int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Parent is set before the reader check, so a bar made without a row still belongs to the
        /// job. Each cast needs a non-null column; a DBNull value throws InvalidCastException.
        /// </summary>
        internal MSADBJobStockProductionProfile(MSADBDataManager dataSource, IJobProduction job, OleDbDataReader reader)
        {
            Parent = job;
            if (reader != null)
            {
                ID = (int)reader["ID"];
                Series = (string)reader["Serie"];
                Type = (string)reader["Tipologia"];
                Class = (string)reader["Classe"];
                Description = (string)reader["Descrizione"];
                DXF = (string)reader["DXF"];
                Quantity = (int)reader["Quantita"];
                QuantityUnloaded = (int)reader["QuantitaScaricata"];
                Length = (int)reader["Lunghezza"];
                Usage = (int)reader["Utilizzo"];
                Shape = (int)reader["Forma"];
                ExternalTreatment = new JobTreatment((string)reader["TrattamentoEsterno"], (string)reader["ColoreEsterno"], (string)reader["DescrizioneTrattamentoEsterno"]);
                InternalTreatment = new JobTreatment((string)reader["TrattamentoInterno"], (string)reader["ColoreInterno"], (string)reader["DescrizioneTrattamentoInterno"]);
            }
        }

        public override bool Match(IJobStockProductionProfile element)
        {
            MSADBJobStockProductionProfile profile = element as MSADBJobStockProductionProfile;
            // All four conditions must hold: the other bar is of this type, both have a parent,
            // the parent codes agree and the IDs agree. Bar 5 of job C1 matches bar 5 of job C1
            // but not bar 5 of C2, and a bar without a parent matches nothing, itself included.
            return profile != null && Parent != null && profile.Parent != null && Parent.Code == profile.Parent.Code &&
                ID == profile.ID;
        }
    }
}
