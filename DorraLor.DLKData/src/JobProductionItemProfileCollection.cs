/*
 * Holds IJobProductionItemProfile objects for enumeration, counting and index access, and lists
 * the distinct series they belong to. It is filled from an array, a typed list, or an untyped
 * IList filtered by type, and Items exposes the backing list inside the assembly.
 */
using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobProductionItemProfileCollection : IEnumerable<IJobProductionItemProfile>
    {
        public JobProductionItemProfileCollection()
        { }

        internal JobProductionItemProfileCollection(params IJobProductionItemProfile[] list)
        {
            _items.AddRange(list);
        }

        /// <summary>
        /// Items that are not IJobProductionItemProfile, nulls included, are skipped.
        /// </summary>
        internal JobProductionItemProfileCollection(IList list)
        {
            foreach (var c in list)
            {
                if (c is IJobProductionItemProfile)
                {
                    _items.Add((IJobProductionItemProfile)c);
                }
            }
        }

        internal JobProductionItemProfileCollection(IList<IJobProductionItemProfile> list)
        {
            _items.AddRange(list);
        }

        private readonly List<IJobProductionItemProfile> _items = new List<IJobProductionItemProfile>();
        /// <summary>
        /// Returns the backing list itself rather than a copy.
        /// </summary>
        internal List<IJobProductionItemProfile> Items
        {
            get { return _items; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public IJobProductionItemProfile this[int index]
        {
            get { return _items[index]; }
        }

        #region IEnumerable<IJobProductionItemProfile> Members

        public IEnumerator<IJobProductionItemProfile> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion

        #endregion

        /// <summary>
        /// Get series
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetSeries()
        {
            // Collects each distinct Series once, in order of first appearance. List.Contains
            // compares strings ordinally and case-sensitively, so "A" and "a" both appear, and a
            // null Series is kept as one entry. For example, series A, B, A yields A, B.
            var list = new List<string>();
            foreach (var item in _items)
            {
                if (!list.Contains(item.Series))
                {
                    list.Add(item.Series);
                }
            }
            return list;
        }
    }
}
