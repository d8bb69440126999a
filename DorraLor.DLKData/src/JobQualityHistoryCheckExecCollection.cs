/*
 * Holds executed history checks in insertion order and lets outside code read them only, through
 * Count, the indexer and enumeration. Filling and changes go through the internal constructors or
 * the Items list. Constructors copy references from their source, so the collection keeps its own
 * list.
 */
using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobQualityHistoryCheckExecCollection : IEnumerable<IJobQualityHistoryCheckExec>
    {

        private readonly List<IJobQualityHistoryCheckExec> _items = new List<IJobQualityHistoryCheckExec>();
        internal List<IJobQualityHistoryCheckExec> Items
        {
            get
            {
                return _items;
            }
        }

        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        /// <summary>
        /// The index must be from 0 to Count - 1; otherwise List throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IJobQualityHistoryCheckExec this[int index]
        {
            get
            {
                return _items[index];
            }
        }

        public JobQualityHistoryCheckExecCollection()
        {
        }

        internal JobQualityHistoryCheckExecCollection(params IJobQualityHistoryCheckExec[] list)
        {
            _items.AddRange(list);
        }

        internal JobQualityHistoryCheckExecCollection(IList list)
        {
            // Skips nulls and objects that are not IJobQualityHistoryCheckExec; given an empty
            // list, the collection stays empty.
            foreach (object item in list)
                if (item is IJobQualityHistoryCheckExec)
                    _items.Add((IJobQualityHistoryCheckExec)item);
        }

        internal JobQualityHistoryCheckExecCollection(IList<IJobQualityHistoryCheckExec> list)
        {
            _items.AddRange(list);
        }

        public IEnumerator<IJobQualityHistoryCheckExec> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

    }
}
