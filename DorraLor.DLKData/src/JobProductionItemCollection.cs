/*
 * Wraps a list of production items so callers can count, index and enumerate them, while only code
 * in the same assembly can change the contents through Items. The constructors copy from an array,
 * a typed list, or an untyped list from which only IJobProductionItem entries are kept.
 */
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobProductionItemCollection : IEnumerable<IJobProductionItem>
    {
        #region Public_Fields ========================================================

        /// <summary>
        /// Returns the live internal list rather than a copy.
        /// </summary>
        internal List<IJobProductionItem> Items => _items;

        public int Count => _items.Count;

        /// <summary>
        /// An index outside 0..Count-1 throws the List's ArgumentOutOfRangeException.
        /// </summary>
        public IJobProductionItem this[int index] => _items[index];

        #endregion

        #region Private_Fields =======================================================

        private readonly List<IJobProductionItem> _items = new List<IJobProductionItem>();

        #endregion

        #region Constructors =========================================================

        public JobProductionItemCollection()
        {
        }

        internal JobProductionItemCollection(params IJobProductionItem[] list)
        {
            _items.AddRange(list);
        }

        /// <summary>
        /// Entries that are null or are not IJobProductionItem are dropped without error.
        /// </summary>
        internal JobProductionItemCollection(System.Collections.IList list)
        {
            foreach (var obj in list)
            {
                if (obj is IJobProductionItem)
                    _items.Add((IJobProductionItem)obj);
            }
        }

        internal JobProductionItemCollection(IList<IJobProductionItem> list)
        {
            _items.AddRange(list);
        }

        #endregion

        #region IEnumerable_Implementation ==============================================

        public IEnumerator<IJobProductionItem> GetEnumerator()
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
