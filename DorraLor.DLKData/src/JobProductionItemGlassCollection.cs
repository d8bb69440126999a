using System;
using System.Collections.Generic;
using System.Linq;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Collezione glass
    /// </summary>
    public class JobProductionItemGlassCollection : IEnumerable<IJobProductionItemGlass>
    {
        #region Fields

        /// <summary>
        /// The public surface is read-only, while internal code edits this list through Items.
        /// </summary>
        private readonly List<IJobProductionItemGlass> _items = new List<IJobProductionItemGlass>();

        /// <summary>
        /// Elementi contenuti
        /// </summary>
        internal List<IJobProductionItemGlass> Items { get { return _items; } }
        #endregion

        #region Constructor methods

        /// <summary>
        /// Inizializza una nuova istanza vuota
        /// </summary>
        public JobProductionItemGlassCollection()
        {
            
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionItemGlassCollection(params IJobProductionItemGlass[] list)
        {
            // A null array throws ArgumentNullException. Null elements are stored.
            _items.AddRange(list);
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionItemGlassCollection(System.Collections.IList list)
        {
            // A null list throws NullReferenceException. Entries that are not
            // IJobProductionItemGlass, nulls included, are skipped silently, so Count may be below
            // list.Count.
            foreach (Object item in list)
            {
                if (item is IJobProductionItemGlass)
                    _items.Add((IJobProductionItemGlass)item);
            }
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionItemGlassCollection(IList<IJobProductionItemGlass> list)
        {
            // Only references are copied, so later edits to the source list do not reach this
            // collection.
            _items.AddRange(list);
        }

        #endregion

        #region IEnumerable implementation

        /// <summary>
        /// Ritorna l'iteratore degli elementi
        /// </summary>
        /// <returns>Iteratore</returns>
        public System.Collections.Generic.IEnumerator<IJobProductionItemGlass> GetEnumerator()
        {
            // The enumerator throws InvalidOperationException if Items is changed while
            // enumerating.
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
        public IJobProductionItemGlass this[int index]
        {
            get
            {
                // Throws ArgumentOutOfRangeException unless 0 <= index < Count.
                return _items[index];
            }
        }

        /// <summary>
        /// Ritorna i tipi di vetro
        /// </summary>
        /// <returns>Collezione di stringhe</returns>
        public IEnumerable<String> GetTypes()
        {
            List<String> ret = new List<String>();

            // All glasses are scanned with no filter. A null Type is collected once, like any
            // other value.
            foreach (var item in _items)
            {
                // Contains is a linear scan, so the loop is quadratic in the number of distinct
                // types. Example: types a, b, a give a, b.
                if (!ret.Contains(item.Type))
                    ret.Add(item.Type);
            }

            // The result is in first-seen order and is a new list on every call, so changing it
            // does not affect the collection.
            return ret;
        }

        #endregion

    }
}
