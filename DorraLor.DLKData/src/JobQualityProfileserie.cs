/*
 * Holds a profile series name and material. Both properties are null-proof: the setters store an
 * empty string for null, and the getters also map a null field to empty. Both are virtual, so a
 * subclass can replace this handling.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobQualityProfileserie : IJobQualityProfileserie
    {
        #region Public_Fields ========================================================

        public virtual string Name
        {
            get => _name == null
                ? string.Empty
                : _name;

            set
            {
                if (value == null)
                    _name = string.Empty;
                else
                    _name = value;
            }
        }
        public virtual string Materiale
        {
            get => _materiale == null
                ? string.Empty
                : _materiale;

            set
            {
                if (value == null)
                    _materiale = string.Empty;
                else
                    _materiale = value;
            }
        }

        #endregion

        #region Private_Fields =======================================================

        private string _name = string.Empty;
        private string _materiale = string.Empty;

        #endregion

        #region Overrides_Methods ====================================================

        /// <summary>
        /// Example: "P1" and "Alu" give "P1 Alu". An empty material still leaves a trailing space,
        /// as in "P1 ".
        /// </summary>
        public override String ToString()
        {
            return Name + " " + Materiale;
        }

        #endregion
    }
}
