/*
 * Wraps a list of item elements for indexed, ordered and code-based access, and splits it into
 * typed glass, panel and profile collections. Elements with a null or empty Code stay in the list,
 * but First, Last, Find, Next and Previous never pick them as a match. Items hands the live list
 * to code in the same assembly, which fills it in place. Next, Previous and the Find* methods
 * follow the list's current order, so calling Sort beforehand changes which neighbour Next and
 * Previous return.
 */
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    public class JobItemElementCollection : IEnumerable<IJobItemElement>
    {
        #region Public_Fields ========================================================

        /// <summary>
        /// Returns the internal list itself, so additions made through it show up at once in Count,
        /// the indexer and enumeration.
        /// </summary>
        internal List<IJobItemElement> Items => _items;

        public int Count => _items.Count;

        public IJobItemElement this[int index] => _items[index];

        /// <summary>
        /// Scans from the front and returns the first element with a non-empty Code, or null when
        /// the list is empty or has no coded element.
        /// </summary>
        public IJobItemElement First
        {
            get
            {
                for (int i = 0; i < _items.Count; ++i)
                {
                    if (!string.IsNullOrEmpty(_items[i].Code))
                        return _items[i];
                }
                return null;
            }
        }

        /// <summary>
        /// Mirror of First: scans from the back, so with codes "", "A", "B", "" it returns the "B"
        /// element.
        /// </summary>
        public IJobItemElement Last
        {
            get
            {
                for (int i = _items.Count - 1; i >= 0; --i)
                {
                    if (!string.IsNullOrEmpty(_items[i].Code))
                        return _items[i];
                }
                return null;
            }
        }

        #endregion

        #region Private_Fields =======================================================

        private readonly List<IJobItemElement> _items = new List<IJobItemElement>();

        #endregion

        #region Constructors =========================================================

        public JobItemElementCollection()
        {
        }

        internal JobItemElementCollection(params IJobItemElement[] list)
        {
            _items.AddRange(list);
        }

        /// <summary>
        /// An entry that does not implement IJobItemElement, including null, is skipped without
        /// error.
        /// </summary>
        internal JobItemElementCollection(System.Collections.IList list)
        {
            foreach (var obj in list)
            {
                if (obj is IJobItemElement)
                    _items.Add((IJobItemElement)obj);
            }
        }

        internal JobItemElementCollection(IList<IJobItemElement> list)
        {
            _items.AddRange(list);
        }
        
        #endregion

        #region IEnumerable_Implementation ==============================================

        public IEnumerator<IJobItemElement> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion

        #region Sort =================================================================

        /// <summary>
        /// string.Compare is culture-sensitive, and a null Code sorts before any non-null code.
        /// </summary>
        private int CompareByCode(IJobItemElement x, IJobItemElement y)
        {
            return string.Compare(x.Code, y.Code);
        }

        /// <summary>
        /// List.Sort is not stable, so elements with equal codes may swap places.
        /// </summary>
        public void Sort()
        {
            _items.Sort(CompareByCode);
        }

        #endregion

        #region Find_Item_By_Element =================================================

        /// <summary>
        /// An element is taken only when its Element is Glass and it also implements
        /// IJobProductionItemGlass. One marked Glass without that interface is silently left out.
        /// Each call builds a new collection in list order.
        /// </summary>
        public JobProductionItemGlassCollection FindGlasses()
        {
            var collection = new JobProductionItemGlassCollection();
            for (int i = 0; i < _items.Count; ++i)
            {
                var item = _items[i];
                if (item.Element == JobType.Glass)
                {
                    var glass = item as IJobProductionItemGlass;
                    if (glass != null)
                        collection.Items.Add(glass);
                }
            }
            return collection;
        }

        public JobProductionItemPanelCollection FindPanels()
        {
            var collection = new JobProductionItemPanelCollection();
            for (int i = 0; i < _items.Count; ++i)
            {
                var item = _items[i];
                if (item.Element == JobType.Panel)
                {
                    var panel = item as IJobProductionItemPanel;
                    if (panel != null)
                        collection.Items.Add(panel);
                }
            }
            return collection;
        }

        /// <summary>
        /// Profiles are chosen by JobType.Piece, and they must also implement
        /// IJobProductionItemProfile.
        /// </summary>
        public JobProductionItemProfileCollection FindProfiles()
        {
            var collection = new JobProductionItemProfileCollection();
            for (int i = 0; i < _items.Count; ++i)
            {
                var item = _items[i];
                if (item.Element == JobType.Piece)
                {
                    var profile = item as IJobProductionItemProfile;
                    if (profile != null)
                        collection.Items.Add(profile);
                }
            }
            return collection;
        }

        #endregion

        #region Seek_Methods =========================================================

        /// <summary>
        /// A null or empty code returns null without scanning. With duplicate codes the earliest
        /// element wins.
        /// </summary>
        public IJobItemElement Find(string code)
        {
            if (!string.IsNullOrEmpty(code))
            {
                foreach (IJobItemElement item in _items)
                {
                    if (item.Code == code)
                        return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the element right after the first one carrying the code, whatever that
        /// neighbour's own Code is. The loop stops before the last index, so a match on the last
        /// element gives null. Example: with codes A, B, C, Next("B") is C and Next("C") is null.
        /// </summary>
        public IJobItemElement Next(string code)
        {
            if (!string.IsNullOrEmpty(code))
            {
                for (int i = 0; i < _items.Count - 1; ++i)
                {
                    if (_items[i].Code == code)
                        return _items[i + 1];
                }
            }
            return null;
        }

        /// <summary>
        /// Starts at index 1, so a match on the first element gives null. With codes A, B, C,
        /// Previous("B") is A.
        /// </summary>
        public IJobItemElement Previous(string code)
        {
            if (!string.IsNullOrEmpty(code))
            {
                for (int i = 1; i < _items.Count; ++i)
                {
                    if (_items[i].Code == code)
                        return _items[i - 1];
                }
            }
            return null;
        }

        #endregion
    }
}
