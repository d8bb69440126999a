/*
 * Describes a utensil with a name, description, expiration date and validity flag. Name and
 * description read back as empty rather than null. The expiration keeps only the calendar date.
 * The validity flag is stored on its own, and nothing here derives it from the expiration.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobQualityUtensil : IJobQualityUtensil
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
        /// The time part is dropped on set and again on get. Setting 14:30 on a given day stores
        /// midnight of that day.
        /// </summary>
        public virtual DateTime Expiration
        {
            get => _expiration.Date;
            set => _expiration = value.Date;
        }
        /// <summary>
        /// A plain stored flag. Its default is false, and it is not compared with Expiration or
        /// with the current date.
        /// </summary>
        public virtual Boolean IsExpirationValid
        {
            get => _isExpirationValid;
            set => _isExpirationValid = value;
        }

        #endregion

        #region Private_Fields =======================================================

        private String _name;
        private String _description;
        private DateTime _expiration;
        private Boolean _isExpirationValid;

        #endregion

        #region Overrides_Methods ====================================================

        /// <summary>
        /// Prints the name only, so two utensils with the same name print alike.
        /// </summary>
        public override String ToString()
        {
            return Name;
        }

        #endregion

        #region Constructors =========================================================

        /// <summary>
        /// Expiration starts at the date part of DateTime.MaxValue, the latest day DateTime can
        /// hold, until a real date is set.
        /// </summary>
        public JobQualityUtensil()
        {
            _name = string.Empty;
            _description = string.Empty;
            _expiration = DateTime.MaxValue.Date;
        }

        #endregion
    }
}
