/*
 * Wraps a list of component points for counted, indexed and enumerable access, with Items giving
 * code in the same assembly the live list to change. Points keep the order they were added in.
 * Nothing in this collection orders them by their ID comparison.
 */
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobProductionItemComponentPointCollection : IEnumerable<IJobProductionItemComponentPoint>
    {
        #region Public_Fields ========================================================

        /// <summary>
        /// Returns the internal list itself, so changes made through it are seen directly by the
        /// indexer and enumeration.
        /// </summary>
        internal List<IJobProductionItemComponentPoint> Items => _items;

        public int Count => _items.Count;

        /// <summary>
        /// An index outside 0..Count-1 throws.
        /// </summary>
        public IJobProductionItemComponentPoint this[int index] => _items[index];

        #endregion

        #region Private_Fields =======================================================

        private readonly List<IJobProductionItemComponentPoint> _items = new List<IJobProductionItemComponentPoint>();

        #endregion

        #region Constructors =========================================================

        public JobProductionItemComponentPointCollection()
        {
        }

        internal JobProductionItemComponentPointCollection(params IJobProductionItemComponentPoint[] list)
        {
            _items.AddRange(list);
        }

        /// <summary>
        /// Keeps only entries that implement IJobProductionItemComponentPoint. Null and other
        /// entries are skipped.
        /// </summary>
        internal JobProductionItemComponentPointCollection(System.Collections.IList list)
        {
            foreach (var obj in list)
            {
                if (obj is IJobProductionItemComponentPoint)
                    _items.Add((IJobProductionItemComponentPoint)obj);
            }
        }

        internal JobProductionItemComponentPointCollection(IList<IJobProductionItemComponentPoint> list)
        {
            _items.AddRange(list);
        }

        #endregion

        #region IEnumerable_Implementation ==============================================

        public IEnumerator<IJobProductionItemComponentPoint> GetEnumerator()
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
