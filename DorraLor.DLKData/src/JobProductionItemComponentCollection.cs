using System;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Collezione componenti
    /// </summary>
    public class JobProductionItemComponentCollection : IEnumerable<IJobProductionItemComponent>
    {
        #region Fields

        /// <summary>
        /// The collection is read-only from outside, while internal code mutates this list through
        /// Items.
        /// </summary>
        private readonly List<IJobProductionItemComponent> _items = new List<IJobProductionItemComponent>();

        /// <summary>
        /// Elementi contenuti
        /// </summary>
        internal List<IJobProductionItemComponent> Items { get { return _items; } }
        #endregion

        #region Constructor methods

        /// <summary>
        /// Inizializza una nuova istanza vuota
        /// </summary>
        public JobProductionItemComponentCollection()
        {
            
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionItemComponentCollection(params IJobProductionItemComponent[] list)
        {
            // A null array throws ArgumentNullException. Null elements are kept.
            _items.AddRange(list);
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionItemComponentCollection(System.Collections.IList list)
        {
            // A null list throws NullReferenceException. Entries that are not
            // IJobProductionItemComponent, nulls included, are skipped silently, so Count may be
            // less than list.Count.
            foreach (Object item in list)
            {
                if (item is IJobProductionItemComponent)
                    _items.Add((IJobProductionItemComponent)item);
            }
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionItemComponentCollection(IList<IJobProductionItemComponent> list)
        {
            // Only references are copied, and later edits to the source list do not reach this
            // collection.
            _items.AddRange(list);
        }

        #endregion

        #region IEnumerable implementation

        /// <summary>
        /// Ritorna l'iteratore degli elementi
        /// </summary>
        /// <returns>Iteratore</returns>
        public System.Collections.Generic.IEnumerator<IJobProductionItemComponent> GetEnumerator()
        {
            // The enumerator throws InvalidOperationException if Items changes while enumeration
            // is in progress.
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
        public IJobProductionItemComponent this[int index]
        {
            get
            {
                // Valid indexes are 0..Count-1. Any other index throws
                // ArgumentOutOfRangeException.
                return _items[index];
            }
        }

        #endregion

    }
}
