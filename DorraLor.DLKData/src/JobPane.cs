/*
 * Holds one pane's description (series, type, class, description), its quantity, vertex count,
 * height, width, area, perimeter, out-of-square flag and treatment. Anyone can read these values,
 * but only code in the same assembly can set them. Each value is stored as given. Area and
 * Perimeter are kept as separate fields and are not recomputed when Height or Width change.
 * ToString prints series and type.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobPane : IJobPane
    {
        #region Public_Fields ========================================================

        public String Series
        {
            get => _series;

            internal set => _series = value;
        }
        public String Type
        {
            get => _type;

            internal set => _type = value;
        }
        public String Class
        {
            get => _class;

            internal set => _class = value;
        }
        public String Description
        {
            get => _description;

            internal set => _description = value;
        }
        /// <summary>
        /// Unlike JobFitting.Quantity, this count is a whole number.
        /// </summary>
        public Int32 Quantity
        {
            get => _quantity;

            internal set => _quantity = value;
        }
        public Int32 Vertix
        {
            get => _vertix;

            internal set => _vertix = value;
        }
        public Int32 Height
        {
            get => _height;

            internal set => _height = value;
        }
        public Int32 Width
        {
            get => _width;

            internal set => _width = value;
        }
        public Double Area
        {
            get => _area;

            internal set => _area = value;
        }
        public Double Perimeter
        {
            get => _perimeter;

            internal set => _perimeter = value;
        }
        public Boolean IsOutOfSquare
        {
            get => _isOutOfSquare;

            internal set => _isOutOfSquare = value;
        }

        #endregion

        public JobTreatment Treatment
        {
            get => _treatment;

            internal set => _treatment = value;
        }

        #region Private_Fields =======================================================

        /// <summary>
        /// Strings start empty rather than null, and numeric fields start at zero.
        /// </summary>
        private String _series = "";
        private String _type = "";
        private String _class = "";
        private String _description = "";
        private Int32 _quantity;
        private Int32 _vertix;
        private Int32 _height;
        private Int32 _width;
        private Double _area;
        private Double _perimeter;
        private Boolean _isOutOfSquare;
        /// <summary>
        /// Starts as a JobTreatment of three empty strings, so Treatment is not null on a new pane.
        /// </summary>
        private JobTreatment _treatment = new JobTreatment("", "", "");

        #endregion

        #region Overrides_Methods ====================================================

        /// <summary>
        /// Example: series "S" and type "T" give "S/T". Class and sizes are not shown.
        /// </summary>
        public override String ToString()
        {
            return String.Format("{0}/{1}", _series, _type);
        }
        #endregion
    }
}
