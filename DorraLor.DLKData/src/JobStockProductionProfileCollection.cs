/*
 * Wraps a list of stock production profiles for counted, indexed and enumerable access. Public
 * constructors accept a single profile or any sequence. The internal ones accept a typed list or
 * an untyped list filtered by type. Items gives code in the same assembly the live list.
 */
using System.Collections;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobStockProductionProfileCollection : IEnumerable<IJobStockProductionProfile>
    {
        #region Public_Fields ========================================================

        /// <summary>
        /// Returns the internal list itself, not a copy.
        /// </summary>
        internal List<IJobStockProductionProfile> Items => _items;

        public int Count => _items.Count;

        public IJobStockProductionProfile this[int index] => _items[index];

        #endregion

        #region Private_Fields =======================================================

        private readonly List<IJobStockProductionProfile> _items = new List<IJobStockProductionProfile>();

        #endregion

        #region Constructors =========================================================

        public JobStockProductionProfileCollection()
        {
        }

        /// <summary>
        /// The item is added as given, even when it is null.
        /// </summary>
        public JobStockProductionProfileCollection(IJobStockProductionProfile item)
        {
            _items.Add(item);
        }

        /// <summary>
        /// Copies the current contents of the sequence once. Later changes to the source are not
        /// seen.
        /// </summary>
        public JobStockProductionProfileCollection(IEnumerable<IJobStockProductionProfile> list)
        {
            _items.AddRange(list);
        }

        /// <summary>
        /// Entries that are null or not IJobStockProductionProfile are skipped without error.
        /// </summary>
        internal JobStockProductionProfileCollection(System.Collections.IList list)
        {
            foreach (var obj in list)
            {
                if (obj is IJobStockProductionProfile)
                    _items.Add((IJobStockProductionProfile)obj);
            }
        }

        internal JobStockProductionProfileCollection(IList<IJobStockProductionProfile> list)
        {
            _items.AddRange(list);
        }

        #endregion

        #region IEnumerable_Implementation ==============================================

        public IEnumerator<IJobStockProductionProfile> GetEnumerator()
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
