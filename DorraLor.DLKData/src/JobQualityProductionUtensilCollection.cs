/*
 * Wraps a list of production utensils for counted, indexed and enumerable access, plus lookup by
 * name. Items gives code in the same assembly the live list to fill. Construction copies from an
 * array, a typed list, or an untyped list filtered to IJobQualityProductionUtensil entries.
 */
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobQualityProductionUtensilCollection : IEnumerable<IJobQualityProductionUtensil>
    {
        #region Public_Fields ========================================================

        /// <summary>
        /// Returns the internal list itself, so changes through it are seen by both indexers.
        /// </summary>
        internal List<IJobQualityProductionUtensil> Items => _items;

        public int Count => _items.Count;

        public IJobQualityProductionUtensil this[int index] => _items[index];

        #endregion

        #region Private_Fields =======================================================

        private readonly List<IJobQualityProductionUtensil> _items = new List<IJobQualityProductionUtensil>();

        #endregion

        #region Constructors =========================================================

        public JobQualityProductionUtensilCollection()
        {
        }

        internal JobQualityProductionUtensilCollection(params IJobQualityProductionUtensil[] list)
        {
            _items.AddRange(list);
        }

        /// <summary>
        /// Entries that are null or not IJobQualityProductionUtensil are dropped silently.
        /// </summary>
        internal JobQualityProductionUtensilCollection(System.Collections.IList list)
        {
            foreach (var obj in list)
            {
                if (obj is IJobQualityProductionUtensil)
                    _items.Add((IJobQualityProductionUtensil)obj);
            }
        }

        internal JobQualityProductionUtensilCollection(IList<IJobQualityProductionUtensil> list)
        {
            _items.AddRange(list);
        }

        #endregion

        #region Public_Methods =======================================================

        /// <summary>
        /// Linear search in list order with ordinal, case-sensitive equality. The first matching
        /// utensil is returned, or null when none matches. Each element must be non-null, since its
        /// Name is read.
        /// </summary>
        public IJobQualityProductionUtensil this[string name]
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

        #region IEnumerable_Implementation ==============================================

        public IEnumerator<IJobQualityProductionUtensil> GetEnumerator()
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
