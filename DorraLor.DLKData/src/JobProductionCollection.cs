using System;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Collezione di precompilati
    /// </summary>
    public class JobProductionCollection : IEnumerable<IJobProduction>
    {
        #region Fields

        /// <summary>
        /// Callers only read, while internal code changes this same list through Items.
        /// </summary>
        private readonly List<IJobProduction> _items = new List<IJobProduction>();

        /// <summary>
        /// Elementi contenuti
        /// </summary>
        internal List<IJobProduction> Items { get { return _items; } }
        #endregion

        #region Constructor methods

        /// <summary>
        /// Inizializza una nuova istanza vuota
        /// </summary>
        public JobProductionCollection()
        {
            
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionCollection(params IJobProduction[] list)
        {
            // A null array throws ArgumentNullException. Null elements are stored unchanged.
            _items.AddRange(list);
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionCollection(System.Collections.IList list)
        {
            // A null list throws NullReferenceException. Entries that are not IJobProduction,
            // nulls included, are dropped without notice, so Count can be below list.Count.
            foreach (Object item in list)
            {
                if (item is IJobProduction)
                    _items.Add((IJobProduction)item);
            }
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionCollection(IList<IJobProduction> list)
        {
            // The references are copied, so the source list can change later without affecting
            // this collection.
            _items.AddRange(list);
        }

        #endregion

        #region IEnumerable implementation

        /// <summary>
        /// Ritorna l'iteratore degli elementi
        /// </summary>
        /// <returns>Iteratore</returns>
        public System.Collections.Generic.IEnumerator<IJobProduction> GetEnumerator()
        {
            // Changing Items while enumerating makes the enumerator throw
            // InvalidOperationException.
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
        public IJobProduction this[int index]
        {
            get
            {
                // Throws ArgumentOutOfRangeException unless 0 <= index < Count.
                return _items[index];
            }
        }

        #endregion

    }
}
