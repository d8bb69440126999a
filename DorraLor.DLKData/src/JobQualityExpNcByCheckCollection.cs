/*
 * Holds a list of IJobQualityExpNcByCheck items with a public Count and enumeration but no
 * indexer; filling happens inside the assembly through the constructors or Items. Each constructor
 * copies references into the private list. The untyped IList form keeps only entries that are
 * IJobQualityExpNcByCheck, dropping nulls.
 */
using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobQualityExpNcByCheckCollection : IEnumerable<IJobQualityExpNcByCheck>
    {


        private readonly List<IJobQualityExpNcByCheck> _items = new List<IJobQualityExpNcByCheck>();
        internal List<IJobQualityExpNcByCheck> Items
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

        public JobQualityExpNcByCheckCollection()
        {
        }

        internal JobQualityExpNcByCheckCollection(params IJobQualityExpNcByCheck[] list)
        {
            // A null array throws ArgumentNullException from AddRange; null elements inside the
            // array are kept.
            _items.AddRange(list);
        }

        internal JobQualityExpNcByCheckCollection(IList list)
        {
            foreach (object item in list)
                if (item is IJobQualityExpNcByCheck)
                    _items.Add((IJobQualityExpNcByCheck)item);
        }

        internal JobQualityExpNcByCheckCollection(IList<IJobQualityExpNcByCheck> list)
        {
            _items.AddRange(list);
        }
        
        public IEnumerator<IJobQualityExpNcByCheck> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Items.GetEnumerator();
        }

    }
}
