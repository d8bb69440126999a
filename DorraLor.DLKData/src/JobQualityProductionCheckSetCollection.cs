/*
 * Holds production check sets and, unlike the read-only collections, lets outside code remove
 * items, clear the list and sort it by verification date. Constructors copy references from their
 * source, and the untyped IList form keeps only IJobQualityProductionCheckSet entries. Items is
 * the backing list, so internal edits and public removals act on the same data.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobQualityProductionCheckSetCollection : IEnumerable<IJobQualityProductionCheckSet>
    {

        private readonly List<IJobQualityProductionCheckSet> _items = new List<IJobQualityProductionCheckSet>();
        internal List<IJobQualityProductionCheckSet> Items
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

        public IJobQualityProductionCheckSet this[int index]
        {
            get
            {
                return _items[index];
            }
        }

        public JobQualityProductionCheckSetCollection()
        {
        }

        internal JobQualityProductionCheckSetCollection(params IJobQualityProductionCheckSet[] list)
        {
            _items.AddRange(list);
        }

        internal JobQualityProductionCheckSetCollection(IList list)
        {
            foreach (object item in list)
                if (item is IJobQualityProductionCheckSet)
                    _items.Add((IJobQualityProductionCheckSet)item);
        }

        internal JobQualityProductionCheckSetCollection(IList<IJobQualityProductionCheckSet> list)
        {
            _items.AddRange(list);
        }

        private int SortByDate(IJobQualityProductionCheckSet x, IJobQualityProductionCheckSet y)
        {
            // DateTime.Compare orders by ticks and ignores Kind, so a set verified earlier comes
            // before a set verified later.
            return DateTime.Compare(x.VerificationDate, y.VerificationDate);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public void Remove(int index)
        {
            _items.RemoveAt(index);
        }

        public void Remove(IJobQualityProductionCheckSet item)
        {
            // A null item is ignored; otherwise only the first item equal to the argument is
            // removed, and an item that is not in the list changes nothing.
            if (item != null)
                _items.Remove(item);
        }

        public void Sort()
        {
            // List.Sort is not stable, so sets with the same VerificationDate may swap places.
            _items.Sort(SortByDate);
        }

        public IEnumerator<IJobQualityProductionCheckSet> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
