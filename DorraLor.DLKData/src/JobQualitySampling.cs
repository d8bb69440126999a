/*
 * Holds a sampling description that never reads back as null, and a frequency stored without
 * checks.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobQualitySampling : IJobQualitySampling
    {
        #region Public_Fields ========================================================

        /// <summary>
        /// A null value is stored as "", so ToString and comparisons get a string.
        /// </summary>
        public virtual string Description
        {
            get => _description == null
                ? string.Empty
                : _description;

            set
            {
                if (value == null)
                    _description = string.Empty;
                else
                    _description = value;
            }
        }
        /// <summary>
        /// Plain stored value with no range check, so zero or negative values are kept as given.
        /// </summary>
        public virtual Double Frequency { get; set; }

        #endregion

        #region Private_Fields =======================================================

        private string _description = string.Empty;

        #endregion

        #region Overrides_Methods ====================================================

        public override String ToString()
        {
            return Description;
        }

        #endregion
    }
}
