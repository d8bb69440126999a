/*
 * Keeps executed production checks in insertion order and lets outside code only read them,
 * through Count, the indexer and enumeration. The assembly fills the collection through the
 * internal constructors or changes it through Items, which is the backing list itself.
 * Constructors copy references, so later changes to a source list do not reach this collection.
 */
using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobQualityProductionCheckExecCollection : IEnumerable<IJobQualityProductionCheckExec>
    {

        private readonly List<IJobQualityProductionCheckExec> _items = new List<IJobQualityProductionCheckExec>();
        internal List<IJobQualityProductionCheckExec> Items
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

        public IJobQualityProductionCheckExec this[int index]
        {
            get
            {
                // A negative index, or one at or above Count, throws ArgumentOutOfRangeException.
                return _items[index];
            }
        }

        public JobQualityProductionCheckExecCollection()
        {
        }

        internal JobQualityProductionCheckExecCollection(params IJobQualityProductionCheckExec[] list)
        {
            _items.AddRange(list);
        }

        internal JobQualityProductionCheckExecCollection(IList list)
        {
            // Nulls and items of other types are skipped, so Count can be lower than the source
            // list's.
            foreach (object item in list)
                if (item is IJobQualityProductionCheckExec)
                    _items.Add((IJobQualityProductionCheckExec)item);
        }

        internal JobQualityProductionCheckExecCollection(IList<IJobQualityProductionCheckExec> list)
        {
            _items.AddRange(list);
        }

        public IEnumerator<IJobQualityProductionCheckExec> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

    }
}
