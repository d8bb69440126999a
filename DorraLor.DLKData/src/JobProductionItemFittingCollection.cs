using System;
using System.Collections.Generic;
using System.Linq;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Collezione fittings
    /// </summary>
    public class JobProductionItemFittingCollection : IEnumerable<IJobProductionItemFitting>
    {
        #region Fields

        /// <summary>
        /// Outside code can only read, while internal code changes this same list through Items.
        /// </summary>
        private readonly List<IJobProductionItemFitting> _items = new List<IJobProductionItemFitting>();

        /// <summary>
        /// Elementi contenuti
        /// </summary>
        internal List<IJobProductionItemFitting> Items { get { return _items; } }
        #endregion

        #region Constructor methods

        /// <summary>
        /// Inizializza una nuova istanza vuota
        /// </summary>
        public JobProductionItemFittingCollection()
        {
            
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionItemFittingCollection(params IJobProductionItemFitting[] list)
        {
            // A null array throws ArgumentNullException. Null elements are kept.
            _items.AddRange(list);
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionItemFittingCollection(System.Collections.IList list)
        {
            // A null list throws NullReferenceException. Entries that are not
            // IJobProductionItemFitting, nulls included, are skipped, so Count can be lower than
            // list.Count.
            foreach (Object item in list)
            {
                if (item is IJobProductionItemFitting)
                    _items.Add((IJobProductionItemFitting)item);
            }
        }

        /// <summary>
        /// Inizializza una nuova istanza partendo da una lista di oggetti
        /// </summary>
        /// <param name="list">Lista di oggetti</param>
        internal JobProductionItemFittingCollection(IList<IJobProductionItemFitting> list)
        {
            // References are copied, so later changes to the source list do not show here.
            _items.AddRange(list);
        }

        #endregion

        #region IEnumerable implementation

        /// <summary>
        /// Ritorna l'iteratore degli elementi
        /// </summary>
        /// <returns>Iteratore</returns>
        public System.Collections.Generic.IEnumerator<IJobProductionItemFitting> GetEnumerator()
        {
            // The enumerator throws InvalidOperationException if Items is modified meanwhile.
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
        public IJobProductionItemFitting this[int index]
        {
            get
            {
                // Throws ArgumentOutOfRangeException outside 0..Count-1.
                return _items[index];
            }
        }

        /// <summary>
        /// Ritorna il tipo di ferramenta dato una cateogria
        /// </summary>
        /// <param name="category">Categoria</param>
        /// <returns>Collezione di stringhe non ordinata, vuota se category null, stringa vuota o non trovata</returns>
        public IEnumerable<String> GetTypeByCategory(String category)
        {
            List<String> ret = new List<String>();

            // A null or empty category returns an empty list without scanning the items.
            if (!String.IsNullOrEmpty(category))
            {
                foreach (var item in _items)
                {
                    // The match is exact and case-sensitive. Contains drops repeats, but its
                    // linear scan makes the loop quadratic in the number of types. Example:
                    // (A,x),(A,y),(A,x),(B,z) with category A give x, y.
                    if (item.Category == category && !ret.Contains(item.Type))
                        ret.Add(item.Type);
                }

            }

            // The result keeps first-seen order and is a new list on every call, so callers may
            // change it freely.
            return ret;
        }

        #endregion

    }
}
