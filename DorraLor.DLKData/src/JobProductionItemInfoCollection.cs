/*
 * Wraps a list of IJobProductionItemInfo for enumeration, counting and lookup by position or by
 * Code. The internal constructors fill it from an array, a typed list or an untyped IList, and
 * Items gives the assembly the backing list for further changes.
 */
using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobProductionItemInfoCollection : IEnumerable<IJobProductionItemInfo>
    {
        public JobProductionItemInfoCollection()
        { }

        internal JobProductionItemInfoCollection(params IJobProductionItemInfo[] list)
        {
            _items.AddRange(list);
        }

        /// <summary>
        /// Elements that are not IJobProductionItemInfo, including nulls, are dropped without
        /// error.
        /// </summary>
        internal JobProductionItemInfoCollection(IList list)
        {
            foreach (var c in list)
            {
                if (c is IJobProductionItemInfo)
                {
                    _items.Add((IJobProductionItemInfo)c);
                }
            }
        }

        internal JobProductionItemInfoCollection(IList<IJobProductionItemInfo> list)
        {
            _items.AddRange(list);
        }

        private readonly List<IJobProductionItemInfo> _items = new List<IJobProductionItemInfo>();
        /// <summary>
        /// Returns the backing list itself, so internal callers can add or remove items after
        /// construction.
        /// </summary>
        internal List<IJobProductionItemInfo> Items
        {
            get { return _items; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public IJobProductionItemInfo this[int index]
        {
            get { return _items[index]; }
        }

        /// <summary>
        /// Runs a linear search with ordinal, case-sensitive matching on Code. The first match wins
        /// when codes repeat, and null is returned when none matches.
        /// </summary>
        public IJobProductionItemInfo this[string code]
        {
            get
            {
                foreach (var jobItemInfo in _items)
                {
                    if (jobItemInfo.Code == code)
                    {
                        return jobItemInfo;
                    }
                }
                return null;
            }
        }

        #region IEnumerable<IJobProductionItemInfo> Members

        public IEnumerator<IJobProductionItemInfo> GetEnumerator()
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
    }
}
