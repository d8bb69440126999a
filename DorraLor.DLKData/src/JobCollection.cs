/*
 * Holds a list of jobs that code outside the assembly can only count, index and enumerate. Code
 * inside the assembly fills it through the internal constructors or the internal Items list. Each
 * constructor copies the references from its source into the private list, so later changes to the
 * source list do not show here.
 */
using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobCollection : IEnumerable<IJob>
    {
        private readonly List<IJob> _items = new List<IJob>();
        internal List<IJob> Items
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

        public IJob this[int index]
        {
            get
            {
                return _items[index];
            }
        }

        public JobCollection()
        {
        }

        internal JobCollection(params IJob[] list)
        {
            _items.AddRange(list);
        }

        internal JobCollection(IList list)
        {
            // Entries that are null or not IJob are skipped without error.
            foreach (object item in list)
                if (item is IJob)
                    _items.Add((IJob)item);
        }

        internal JobCollection(IList<IJob> list)
        {
            _items.AddRange(list);
        }

        public IEnumerator<IJob> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
