/*
 * Keeps production profile series in a list. It offers index and name lookup, an in-place sort by
 * material then name, and a copy of the items typed as IJobQualityProfileserie. Items gives code
 * in the same assembly the live list. The name indexer and enumeration follow the current order,
 * so after SortByMaterial a name lookup with duplicates returns the first one in sorted order.
 */
using System;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobQualityProductionProfileserieCollection : IEnumerable<JobQualityProductionProfileserie>
    {
        #region Public_Fields ========================================================

        internal List<JobQualityProductionProfileserie> Items => _items;

        public int Count => _items.Count;

        public JobQualityProductionProfileserie this[int index] => _items[index];

        #endregion

        #region Private_Fields =======================================================

        private readonly List<JobQualityProductionProfileserie> _items = new List<JobQualityProductionProfileserie>();

        #endregion

        #region Constructors =========================================================

        public JobQualityProductionProfileserieCollection()
        {
        }

        internal JobQualityProductionProfileserieCollection(params JobQualityProductionProfileserie[] list)
        {
            _items.AddRange(list);
        }

        internal JobQualityProductionProfileserieCollection(System.Collections.IList list)
        {
            foreach (var obj in list)
            {
                // The type pattern skips nulls and entries of any other type.
                if (obj is JobQualityProductionProfileserie profile)
                    _items.Add(profile);
            }
        }

        internal JobQualityProductionProfileserieCollection(IList<JobQualityProductionProfileserie> list)
        {
            _items.AddRange(list);
        }

        #endregion

        #region Public_Methods =======================================================

        /// <summary>
        /// Linear search with ordinal, case-sensitive equality. The earliest match wins among
        /// duplicates, and null is returned when no name matches.
        /// </summary>
        public JobQualityProductionProfileserie this[string name]
        {
            get
            {
                foreach (var obj in _items)
                {
                    if (obj.Name == name)
                        return obj;
                }
                return null;
            }
        }

        #endregion

        #region Sort =================================================================

        /// <summary>
        /// Materials are tested for exact equality first and only then compared
        /// culture-sensitively. Example: (Steel, B), (Alu, Z), (Steel, A) sorts to (Alu, Z),
        /// (Steel, A), (Steel, B).
        /// </summary>
        private int CompareByMaterial(JobQualityProductionProfileserie x, JobQualityProductionProfileserie y)
        {
            if (x.Materiale == y.Materiale)
                return String.Compare(x.Name, y.Name);
            return String.Compare(x.Materiale, y.Materiale);
        }

        public void SortByMaterial()
        {
            _items.Sort(CompareByMaterial);
        }

        #endregion

        #region Interface Emulation ==================================================

        /// <summary>
        /// Returns the same object, only seen through the interface type.
        /// </summary>
        private IJobQualityProfileserie ConvertToJobQualityProfileserieEnumeration(JobQualityProductionProfileserie profile)
        {
            return profile;
        }

        /// <summary>
        /// ConvertAll builds a new list, so items added or sorted later are not reflected in it,
        /// though its elements are the same objects.
        /// </summary>
        public IEnumerable<IJobQualityProfileserie> ToJobQualityProfileserieEnumeration()
        {
            return _items.ConvertAll(ConvertToJobQualityProfileserieEnumeration);
        }

        #endregion

        #region IEnumerable_Implementation ==============================================

        public IEnumerator<JobQualityProductionProfileserie> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion
    }
}
