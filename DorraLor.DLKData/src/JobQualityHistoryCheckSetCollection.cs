using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Besides enumeration, this collection exposes a positional indexer and in-place removal of
    /// sets that were never run.
    /// </summary>
    public class JobQualityHistoryCheckSetCollection : IEnumerable<IJobQualityHistoryCheckSet>
    {

        private readonly List<IJobQualityHistoryCheckSet> _items = new List<IJobQualityHistoryCheckSet>();
        internal List<IJobQualityHistoryCheckSet> Items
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

        public IJobQualityHistoryCheckSet this[int index]
        {
            get
            {
                return _items[index];
            }
        }

        public JobQualityHistoryCheckSetCollection()
        {
        }

        internal JobQualityHistoryCheckSetCollection(params IJobQualityHistoryCheckSet[] list)
        {
            _items.AddRange(list);
        }

        /// <summary>
        /// Null entries and objects of other types are dropped.
        /// </summary>
        internal JobQualityHistoryCheckSetCollection(IList list)
        {
            foreach (object item in list)
                if (item is IJobQualityHistoryCheckSet)
                    _items.Add((IJobQualityHistoryCheckSet)item);
        }

        internal JobQualityHistoryCheckSetCollection(IList<IJobQualityHistoryCheckSet> list)
        {
            _items.AddRange(list);
        }

        /// <summary>
        /// A set counts as not executed when it has no checks or when every check is still
        /// Unknown. Checks is enumerated only when ChecksCount is positive. Example: statuses
        /// Unknown, Unknown, Unknown mean removal; adding one check with any other status
        /// keeps the set.
        /// </summary>
        private bool IsNotExecuted(IJobQualityHistoryCheckSet set)
        {
            if (set.ChecksCount > 0)
                foreach (IJobQualityHistoryCheckExec check in set.Checks)
                    if (check.Status != JobQualityCheckStatus.Unknown)
                        return false;
            return true;
        }

        /// <summary>
        /// Removal happens in place on the backing list, so indexes read through this[int] before
        /// the call no longer point to the same sets.
        /// </summary>
        public void RemoveNotExecuted()
        {
            _items.RemoveAll(IsNotExecuted);
        }

        public IEnumerator<IJobQualityHistoryCheckSet> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
