/*
 * Wraps a list of stock production fittings for counted, indexed and enumerable access. Public
 * constructors accept a single fitting or any sequence. The internal ones accept a typed list or
 * an untyped list filtered by type. Items gives code in the same assembly the live list.
 */
using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobStockProductionFittingCollection : IEnumerable<IJobStockProductionFitting>
    {
        #region Public_Fields ========================================================

        /// <summary>
        /// Returns the internal list itself, not a copy.
        /// </summary>
        internal List<IJobStockProductionFitting> Items => _items;

        public int Count => _items.Count;

        public IJobStockProductionFitting this[int index] => _items[index];

        #endregion

        #region Private_Fields =======================================================

        private readonly List<IJobStockProductionFitting> _items = new List<IJobStockProductionFitting>();

        #endregion

        #region Constructors =========================================================

        public JobStockProductionFittingCollection()
        {
        }

        /// <summary>
        /// The item is added as given, even when it is null.
        /// </summary>
        public JobStockProductionFittingCollection(IJobStockProductionFitting item)
        {
            _items.Add(item);
        }
        /// <summary>
        /// Copies the current contents of the sequence once. Later changes to the source are not
        /// seen.
        /// </summary>
        public JobStockProductionFittingCollection(IEnumerable<IJobStockProductionFitting> list)
        {
            _items.AddRange(list);
        }

        /// <summary>
        /// Entries that are null or not IJobStockProductionFitting are skipped without error.
        /// </summary>
        internal JobStockProductionFittingCollection(System.Collections.IList list)
        {
            foreach (var obj in list)
            {
                if (obj is IJobStockProductionFitting)
                    _items.Add((IJobStockProductionFitting)obj);
            }
        }

        internal JobStockProductionFittingCollection(IList<IJobStockProductionFitting> list)
        {
            _items.AddRange(list);
        }

        #endregion

        #region IEnumerable_Implementation ==============================================

        public IEnumerator<IJobStockProductionFitting> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion
    }
}
