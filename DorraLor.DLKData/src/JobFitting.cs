/*
 * Holds one fitting's descriptive data (brand, series, type, class, category, category type,
 * description, quantity, size, out-of-square flag and treatment), which anyone can read but only
 * code in the same assembly can set. Match decides whether two fittings count as the same article.
 * It first compares the identifying strings, the category type and the treatment name and color,
 * and then compares sizes only as far as the category type asks. ToString prints brand, series and
 * type.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobFitting : IJobFitting
    {
        #region Public_Fields ========================================================

        public String Brand
        {
            get => _brand;
            internal set => _brand = value;
        }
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
        public String Category
        {
            get => _category;
            internal set => _category = value;
        }
        public JobFittingCategoryType CategoryType
        {
            get => _categoryType;
            internal set => _categoryType = value;
        }
        public String Description
        {
            get => _description;
            internal set => _description = value;
        }
        public Double Quantity
        {
            get => _quantity;
            internal set => _quantity = value;
        }
        public Int32 Height
        {
            get => _height;
            internal set => _height = value;
        }
        public Int32 Length
        {
            get => _length;
            internal set => _length = value;
        }
        public Boolean IsOutOfSquare
        {
            get => _isOutOfSquare;
            internal set => _isOutOfSquare = value;
        }
        public JobTreatment Treatment
        {
            get => _treatment;
            internal set => _treatment = value;
        }

        #endregion

        #region Private_Fields =======================================================

        /// <summary>
        /// String fields start as empty strings rather than null, so ToString and string
        /// comparisons on a new fitting see "" until the assembly sets real values.
        /// </summary>
        private String _brand = "";
        private String _series = "";
        private String _type = "";
        private String _class = "";
        private String _category = "";
        private JobFittingCategoryType _categoryType;
        private String _description = "";
        private Double _quantity;
        private Int32 _height;
        private Int32 _length;
        private Boolean _isOutOfSquare;
        /// <summary>
        /// Treatment starts as a JobTreatment of three empty strings, so Match can read
        /// Treatment.Name and Treatment.Color on a fitting whose treatment was never assigned.
        /// </summary>
        private JobTreatment _treatment = new JobTreatment("", "", "");

        #endregion

        #region Overrides_Methods ====================================================

        /// <summary>
        /// Example: brand "A", series "S" and type "T" give "A/S/T". Class, category and size are
        /// left out, so two fittings can print the same text and still fail Match.
        /// </summary>
        public override String ToString()
        {
            return String.Format("{0}/{1}/{2}", _brand, _series, _type);
        }

        #endregion

        #region Public_Static_Methods ================================================

        /// <summary>
        /// Both arguments and their Treatment must be non-null, or the comparisons throw. String
        /// equality here is ordinal and case-sensitive. Class, Description, Quantity and
        /// IsOutOfSquare are never compared.
        /// </summary>
        public static Boolean Match(IJobFitting fitting1, IJobFitting fitting2)
        {
            if (fitting1.Brand == fitting2.Brand &&
                fitting1.Series == fitting2.Series &&
                fitting1.Type == fitting2.Type &&
                fitting1.Category == fitting2.Category &&
                fitting1.CategoryType == fitting2.CategoryType &&
                fitting1.Treatment.Name == fitting2.Treatment.Name &&
                fitting1.Treatment.Color == fitting2.Treatment.Color)
            {
                // A linear fitting compares length only. Lengths 1200 and 1200 match even with
                // heights 50 and 80.
                if (fitting1.CategoryType == JobFittingCategoryType.Linear)
                    return fitting1.Length == fitting2.Length;
                // A square fitting needs both length and height equal. Any other category type
                // matches on the identifying fields alone, with size ignored.
                return fitting1.CategoryType != JobFittingCategoryType.Square || (fitting1.Length == fitting2.Length && fitting1.Height == fitting2.Height);
            }
            return false;
        }

        #endregion
    }
}
