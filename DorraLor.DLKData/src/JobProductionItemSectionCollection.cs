using System;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Collezione sezioni
    /// </summary>
    public class JobProductionItemSectionCollection : IEnumerable<IJobProductionItemSection>
    {
        #region Fields

        /// <summary>
        /// The public surface is read-only, while internal code edits this same list through Items.
        /// </summary>
        private readonly List<IJobProductionItemSection> _items = new List<IJobProductionItemSection>();

        /// <summary>
        /// Elementi contenuti
        /// </summary>
        internal List<IJobProductionItemSection> Items { get { return _items; } }
        #endregion

        #region Constructor methods

        /// <summary>
        /// Inizializza una nuova istanza vuota
        /// </summary>
        public JobProductionItemSectionCollection()
        {
            
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionItemSectionCollection(params IJobProductionItemSection[] list)
        {
            // A null array throws ArgumentNullException. Null elements inside the array are kept
            // as they are.
            _items.AddRange(list);
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionItemSectionCollection(System.Collections.IList list)
        {
            // A null list throws NullReferenceException. Entries not implementing
            // IJobProductionItemSection, including null entries, are skipped silently, so Count
            // can be lower than list.Count.
            foreach (Object item in list)
            {
                if (item is IJobProductionItemSection)
                    _items.Add((IJobProductionItemSection)item);
            }
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionItemSectionCollection(IList<IJobProductionItemSection> list)
        {
            // Only references are copied, so later changes to the source list do not show here.
            _items.AddRange(list);
        }

        #endregion

        #region IEnumerable implementation

        /// <summary>
        /// Ritorna l'iteratore degli elementi
        /// </summary>
        /// <returns>Iteratore</returns>
        public System.Collections.Generic.IEnumerator<IJobProductionItemSection> GetEnumerator()
        {
            // The enumerator throws InvalidOperationException if Items is changed during
            // enumeration.
            return _items.GetEnumerator();
        }

        /// <summary>
        /// Ritorna l'iteratore degli elementi
        /// </summary>
        /// <returns>Iteratore</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Conta gli elementi contenuti
        /// </summary>
        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        /// <summary>
        /// Elemento i-esimo
        /// </summary>
        /// <param name="index">Indice</param>
        /// <returns>Riferimento all'indice</returns>
        public IJobProductionItemSection this[int index]
        {
            get
            {
                // The index must be in 0..Count-1, otherwise ArgumentOutOfRangeException is
                // thrown.
                return _items[index];
            }
        }

        #endregion

    }
}
