/*
 * Wraps a list of IJobQualityExpPFC items that outside code can count and enumerate. Code in the
 * assembly fills it through the internal constructors or changes it through Items. Constructors
 * copy the references from their source, and the IList overload keeps only entries of the right
 * type.
 */
using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobQualityExpPFCCollection : IEnumerable<IJobQualityExpPFC>
    {
        private readonly List<IJobQualityExpPFC> _items = new List<IJobQualityExpPFC>();
        internal List<IJobQualityExpPFC> Items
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

        public JobQualityExpPFCCollection()
        {
        }

        internal JobQualityExpPFCCollection(params IJobQualityExpPFC[] list)
        {
            _items.AddRange(list);
        }

        internal JobQualityExpPFCCollection(IList list)
        {
            foreach (object item in list)
                if (item is IJobQualityExpPFC)
                    _items.Add((IJobQualityExpPFC)item);
        }

        internal JobQualityExpPFCCollection(IList<IJobQualityExpPFC> list)
        {
            _items.AddRange(list);
        }

        public IEnumerator<IJobQualityExpPFC> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Goes through Items, which returns the same list, so both enumerators agree.
            return Items.GetEnumerator();
        }
    }
}
