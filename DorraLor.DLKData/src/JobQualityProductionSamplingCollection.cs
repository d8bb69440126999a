/*
 * Wraps a list of production samplings for counted, indexed and enumerable access. Items gives
 * code in the same assembly the live list to fill. Construction copies from an array, a typed
 * list, or an untyped list filtered to IJobQualityProductionSampling entries.
 */
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobQualityProductionSamplingCollection : IEnumerable<IJobQualityProductionSampling>
    {
        #region Public_Fields ========================================================

        /// <summary>
        /// Returns the internal list itself, not a copy.
        /// </summary>
        internal List<IJobQualityProductionSampling> Items => _items;

        public int Count => _items.Count;

        /// <summary>
        /// An index outside 0..Count-1 throws.
        /// </summary>
        public IJobQualityProductionSampling this[int index] => _items[index];

        #endregion

        #region Private_Fields =======================================================

        private readonly List<IJobQualityProductionSampling> _items = new List<IJobQualityProductionSampling>();

        #endregion

        #region Constructors =========================================================

        public JobQualityProductionSamplingCollection()
        {
        }

        internal JobQualityProductionSamplingCollection(params IJobQualityProductionSampling[] list)
        {
            _items.AddRange(list);
        }

        /// <summary>
        /// Null entries and entries of other types are skipped without error.
        /// </summary>
        internal JobQualityProductionSamplingCollection(System.Collections.IList list)
        {
            foreach (var obj in list)
            {
                if (obj is IJobQualityProductionSampling)
                    _items.Add((IJobQualityProductionSampling)obj);
            }
        }

        internal JobQualityProductionSamplingCollection(IList<IJobQualityProductionSampling> list)
        {
            _items.AddRange(list);
        }

        #endregion

        #region IEnumerable_Implementation ==============================================

        public IEnumerator<IJobQualityProductionSampling> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion
    }
}
