/*
 * Pairs a fitting category name with its type, both fixed at construction; a null or empty name is
 * stored as the empty string, so Name never returns null.
 */
namespace DorraLor.DLKData
{
    public class JobFittingCategory
    {
        private readonly string _name;
        public string Name
        {
            get
            {
                return _name;
            }
        }

        private readonly JobFittingCategoryType _type;
        public JobFittingCategoryType Type
        {
            get
            {
                return _type;
            }
        }

        internal JobFittingCategory(string name, JobFittingCategoryType type)
        {
            _name = string.IsNullOrEmpty(name) ? string.Empty : name;
            _type = type;
        }
    }
}
