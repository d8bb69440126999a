/*
 * Represents a corrective action read from an OleDb row, and passes itself to the data manager as
 * a one-element batch for Save and Delete. A PK of zero or less means unsaved, and Equals and
 * GetHashCode use _id, the last positive PK, in the same way as the nonconformity.
 */
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Corrective action (AZIONICORRETTIVE row) in the local database.
    /// </summary>
    internal class MSADBJobQualityProductionNonconformitySolution : JobQualityNonconformitySolution, IJobQualityProductionNonconformitySolution
    {
        private MSADBDataManager _dataSource;
        private int _id;
        private int _pk;

        private MSADBDataManager Manager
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

        public int PK
        {
            get { return _pk; }
            set
            {
                // Keeps _id at the last positive value, so the PK reset in Delete does not change
                // equality.
                if (IsValid(value))
                {
                    _id = value;
                }
                _pk = value;
            }
        }

        public bool IsNew
        {
            get { return _pk <= 0; }
        }

        internal MSADBJobQualityProductionNonconformitySolution(MSADBDataManager dataSource) : this(dataSource, null)
        {
        }

        internal MSADBJobQualityProductionNonconformitySolution(MSADBDataManager dataSource, OleDbDataReader reader)
        {
            _dataSource = dataSource;
            if (reader != null)
            {
                // Direct casts: a DBNull in PK, Nome or Descrizione throws InvalidCastException.
                PK = (int)reader["PK"];
                Name = (string)reader["Nome"];
                Description = (string)reader["Descrizione"];
            }
        }

        public static bool IsValid(int id)
        {
            return id > 0;
        }

        public override bool Equals(object obj)
        {
            var solution = obj as MSADBJobQualityProductionNonconformitySolution;
            // Only equal positive _id values match, so an unsaved solution equals nothing, not
            // even itself.
            return solution != null && IsValid(_id) && IsValid(solution._id) && _id == solution._id;
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public void Save()
        {
            Manager.SaveJobQualityNonconformitySolution(new IJobQualityProductionNonconformitySolution[] { this });
        }

        public void Delete()
        {
            if (IsNew) return;
            Manager.DeleteJobQualityNonconformitySolution(new IJobQualityProductionNonconformitySolution[] { this });
            // Back to PK 0, IsNew turns true, so AddSolution on a nonconformity refuses this
            // solution afterwards through ToSaved.
            PK = 0;
        }
    }
}
