/*
 * Exposes a list of IJobQualityExpPhaseByPFC items for counting and enumeration only, with no
 * indexer and no public way to add. Code in the assembly fills it through the internal
 * constructors or the Items list. Each constructor copies element references, so the source list
 * can change later without affecting this one.
 */
using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobQualityExpPhaseByPFCCollection : IEnumerable<IJobQualityExpPhaseByPFC>
    {

        private readonly List<IJobQualityExpPhaseByPFC> _items = new List<IJobQualityExpPhaseByPFC>();
        internal List<IJobQualityExpPhaseByPFC> Items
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

        public JobQualityExpPhaseByPFCCollection()
        {
        }

        internal JobQualityExpPhaseByPFCCollection(params IJobQualityExpPhaseByPFC[] list)
        {
            _items.AddRange(list);
        }

        internal JobQualityExpPhaseByPFCCollection(IList list)
        {
            // Entries that are null or of another type are dropped without error.
            foreach (object item in list)
                if (item is IJobQualityExpPhaseByPFC)
                    _items.Add((IJobQualityExpPhaseByPFC)item);
        }

        internal JobQualityExpPhaseByPFCCollection(IList<IJobQualityExpPhaseByPFC> list)
        {
            _items.AddRange(list);
        }

        public IEnumerator<IJobQualityExpPhaseByPFC> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }
}
