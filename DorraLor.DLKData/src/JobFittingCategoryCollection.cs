/*
 * Keeps an ordered, named list of fitting categories, filled through the internal Add and read
 * through the indexer, Count and enumeration. Add accepts duplicates, so Exists is the way to test
 * for a name before adding.
 */
using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobFittingCategoryCollection : IEnumerable<JobFittingCategory>
    {
        public const string DefaultName = "FITTINGCATEGORY";

        private readonly string _name;
        public string Name
        {
            get
            {
                return _name;
            }
        }

        private readonly List<JobFittingCategory> _items = new List<JobFittingCategory>();

        public JobFittingCategory this[int index]
        {
            get
            {
                return _items[index];
            }
        }

        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        internal JobFittingCategoryCollection(string name)
        {
            // A null or empty name falls back to DefaultName, which is also what the parameterless
            // constructor ends up with.
            _name = string.IsNullOrEmpty(name) ? DefaultName : name;
        }

        internal JobFittingCategoryCollection() : this(string.Empty) { }

        internal void Add(JobFittingCategory jobFittingCategory)
        {
            _items.Add(jobFittingCategory);
        }

        public bool Exists(JobFittingCategory jobFittingCategory)
        {
            // Matches on Name alone, using ordinal, case-sensitive string equality, and ignores
            // the type; the argument must not be null when the list has items.
            foreach (JobFittingCategory item in _items)
                if (item.Name == jobFittingCategory.Name)
                    return true;
            return false;
        }

        public IEnumerator<JobFittingCategory> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
