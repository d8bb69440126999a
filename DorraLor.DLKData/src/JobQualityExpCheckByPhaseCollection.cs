/*
 * Holds a list of IJobQualityExpCheckByPhase items that outside code can count and enumerate but
 * not index. The assembly fills it through the internal constructors or the internal Items list.
 * Constructors copy element references from their source, so later changes to the source list
 * leave this one unchanged.
 */
using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobQualityExpCheckByPhaseCollection : IEnumerable<IJobQualityExpCheckByPhase>
    {

        private readonly List<IJobQualityExpCheckByPhase> _items = new List<IJobQualityExpCheckByPhase>();
        internal List<IJobQualityExpCheckByPhase> Items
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

        public JobQualityExpCheckByPhaseCollection()
        {
        }

        internal JobQualityExpCheckByPhaseCollection(params IJobQualityExpCheckByPhase[] list)
        {
            _items.AddRange(list);
        }

        internal JobQualityExpCheckByPhaseCollection(IList list)
        {
            // Null entries and objects of other types are skipped without error.
            foreach (object item in list)
                if (item is IJobQualityExpCheckByPhase)
                    _items.Add((IJobQualityExpCheckByPhase)item);
        }

        internal JobQualityExpCheckByPhaseCollection(IList<IJobQualityExpCheckByPhase> list)
        {
            _items.AddRange(list);
        }

        public IEnumerator<IJobQualityExpCheckByPhase> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Items returns the same list as _items, so both enumerators walk the same elements.
            return Items.GetEnumerator();
        }

    }
}
