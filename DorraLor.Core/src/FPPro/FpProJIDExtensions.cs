using System;
using System.Collections.Generic;

namespace DorraLor.Core.FPPro
{
    #region JobProductionItemComponentPointCollection

    /// <summary>
    /// Defines a Component of a Production Item (Groupment Of Composition of Body)
    /// </summary>
    public class JobProductionItemComponentPointCollection : IEnumerable<IJobProductionItemComponentPoint>
    {
        /// <summary>
        /// Points of the Component
        /// </summary>
        internal List<IJobProductionItemComponentPoint> Items
        {
            // Returns the live backing list, not a copy. Internal code that adds to or clears it
            // changes this collection directly, and SetPoints relies on that.
            get { return _items; }
        }

        /// <summary>
        /// Returns a count of points
        /// </summary>
        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Return a point by index
        /// </summary>
        public IJobProductionItemComponentPoint this[int index]
        {
            get
            {
                return _items[index];
            }
        }

        /// <summary>
        /// Never reassigned, so the reference handed out by Items stays valid for the life of the
        /// collection.
        /// </summary>
        private readonly List<IJobProductionItemComponentPoint> _items = new List<IJobProductionItemComponentPoint>();

        /// <summary>Constructor</summary>
        public JobProductionItemComponentPointCollection()
        { }

        /// <summary>Constructor</summary>
        internal JobProductionItemComponentPointCollection(params IJobProductionItemComponentPoint[] list)
        {
            // Calling with no arguments gives an empty collection. An explicit null array makes
            // AddRange throw ArgumentNullException.
            _items.AddRange(list);
        }

        /// <summary>Constructor to work with dynamic typed list (a list using it as a dynamic ...)</summary>
        /// <param name="list"></param>
        internal JobProductionItemComponentPointCollection(IList list)
        {
            // Inside this class IList binds to the nested interface below, not to
            // System.Collections.IList. Elements that are not points, and nulls, are skipped
            // without error, so Count can be smaller than the source count.
            foreach (var item in list)
            {
                if (item is IJobProductionItemComponentPoint)
                {
                    _items.Add((IJobProductionItemComponentPoint)item);
                }
            }

        }

        /// <summary>Constructor</summary>
        internal JobProductionItemComponentPointCollection(IList<IJobProductionItemComponentPoint> list)
        {
            _items.AddRange(list);
        }
        /// <summary>Return Enumeretor</summary>
        public IEnumerator<IJobProductionItemComponentPoint> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        System.Collections.IEnumerator
            System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>Represent a .NET IList</summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public interface IList : System.Collections.ICollection, System.Collections.IEnumerable
        {
            /// <summary>returns TRUE if this dynamic list is fixed Size</summary>
            bool IsFixedSize
            {
                get;
            }
            /// <summary>returns TRUE if this dynamic list is ReadOnly</summary>
            bool IsReadOnly
            {
                get;
            }
            /// <summary>Retrieves or Set the Item value at position "index"</summary>
            object this[int index]
            {
                get;
                set;
            }
            /// <summary>Add an item "value" to this dynamic list.</summary>
            /// <param name="value">Item to add to this dynamic list</param>
            int Add(object value);
            /// <summary>Clear all this dynamic list.</summary>
            void Clear();
            /// <summary>Check if the item "value" to this dynamic list.</summary>
            /// <param name="value">Item to check to this dynamic list</param>
            bool Contains(object value);
            /// <summary>Return the index position of the item "value" of this dynamic list.</summary>
            /// <param name="value">Item to check to this dynamic list</param>
            int IndexOf(object value);
            /// <summary>Insert an item "value" to this dynamic list at "index" position.</summary>
            /// <param name="value">Item to to insert to this dynamic list</param>
            /// <param name="index">Position after that the item must be inserted into this dynamic list</param>
            void Insert(int index, object value);
            /// <summary>Remove an item "value" to this dynamic list.</summary>
            /// <param name="value">Item to remove to this dynamic list</param>
            void Remove(object value);
            /// <summary>Remove an item at index position to this dynamic list.</summary>
            /// <param name="index">Position to remove to this dynamic list</param>
            void RemoveAt(int index);
        }
    }
    #endregion

    #region JobProductionItemComponentCollection

    /// <summary>
    /// Defines a Component of a Production Item (Groupment Of Composition of Body)
    /// </summary>
    public class JobProductionItemComponentCollection : IEnumerable<IJobProductionItemComponent>
    {
        /// <summary>
        /// Points of the Component
        /// </summary>
        internal List<IJobProductionItemComponent> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Returns a count of points
        /// </summary>
        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Return a point by index
        /// </summary>
        public IJobProductionItemComponent this[int index]
        {
            get
            {
                return _items[index];
            }
        }

        private readonly List<IJobProductionItemComponent> _items = new List<IJobProductionItemComponent>();

        /// <summary>Constructor</summary>
        public JobProductionItemComponentCollection()
        { }

        /// <summary>Constructor</summary>
        internal JobProductionItemComponentCollection(params IJobProductionItemComponent[] list)
        {
            _items.AddRange(list);
        }

        /// <summary>Constructor to work with dynamic typed list (a list using it as a dynamic ...)</summary>
        /// <param name="list"></param>
        internal JobProductionItemComponentCollection(System.Collections.IList list)
        {
            // Elements that are not components, and nulls, are dropped without error. The kept
            // ones stay in source order.
            foreach (var item in list)
            {
                if (item is IJobProductionItemComponent)
                {
                    _items.Add((IJobProductionItemComponent)item);
                }
            }

        }

        /// <summary>Constructor</summary>
        internal JobProductionItemComponentCollection(IList<IJobProductionItemComponent> list)
        {
            _items.AddRange(list);
        }

        /// <summary>Return Enumeretor</summary>
        public IEnumerator<IJobProductionItemComponent> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        System.Collections.IEnumerator
            System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
    #endregion

    #region JobProductionItemComponent

    /// <summary>
    /// Defines a Component of a Production Item (Groupment Of Composition of Body)
    /// </summary>
    public class JobProductionItemComponent : IJobProductionItemComponent
    {
        /// <summary>
        /// Both AddCode overloads keep this list sorted, with no null, empty or duplicate entries.
        /// </summary>
        private readonly List<string> _codes = new List<string>();
        private readonly JobProductionItemComponentPointCollection _points = new JobProductionItemComponentPointCollection();
        /// <summary>
        /// "*" stands for any layer until layerRef is set.
        /// </summary>
        private string _layerRef = "*"; // default the component is composed by anything

        /// <summary>
        /// The index follows the sorted order, so the code at a given index can change after any
        /// AddCode call.
        /// </summary>
        public string this[int index] { get { return _codes[index]; } }


        /// <summary>Codes of this Component</summary>
        public IList<string> Codes
        {
            get
            {
                // This is a read-only wrapper over the same list, not a snapshot. Codes added
                // later show through it, and callers cannot add or remove codes.
                return _codes.AsReadOnly();
            }
        }

        /// <summary>
        /// Count of Codes of this Component
        /// </summary>
        public int CodesCount
        {
            get { return _codes.Count; }
        }

        /// <summary>
        /// Type of this Component
        /// </summary>
        public JobType Type
        {
            get { return _type; }
            internal set { _type = value; }
        }

        private JobType _type;

        /// <summary>Points of this Component</summary>
        public JobProductionItemComponentPointCollection Points
        {
            get { return _points; }
        }
        /// <summary>
        /// Returns TRUE if the Component is require a specific code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public bool ContainsCode(string code)
        {
            // Null or empty returns false without searching. Otherwise the match is exact and
            // case-sensitive.
            return !string.IsNullOrEmpty(code) && _codes.Contains(code);
        }

        /// <summary>
        /// Replaces all points rather than appending. Every point must be comparable, as
        /// JobProductionItemComponentPoint is, or the sort throws InvalidOperationException.
        /// </summary>
        internal void SetPoints(IEnumerable<IJobProductionItemComponentPoint> points)
        {
            _points.Items.Clear();
            // A null points argument makes AddRange throw after the old points have already been
            // cleared.
            _points.Items.AddRange(points);

            // sort ... by ID
            _points.Items.Sort();
        }

        /// <summary>
        /// Null, empty and already present codes are ignored. The whole list is sorted again after
        /// each added code, using the current culture's string ordering.
        /// </summary>
        protected internal void AddCode(string code)
        {
            if (string.IsNullOrEmpty(code) || _codes.Contains(code))
                return;

            _codes.Add(code);
            _codes.Sort();
        }
        protected internal void AddCode(IEnumerable<string> codes)
        {
            if (codes == null)
                return;

            // Each code is checked against the list as it grows, so a code repeated inside the
            // batch is added only once. Sorting happens once, after the loop.
            foreach (var code in codes)
            {
                if (string.IsNullOrEmpty(code) || _codes.Contains(code))
                    continue;

                _codes.Add(code);
            }
            _codes.Sort();
        }

        /// <summary>
        /// Geometry layer selection ref of this ProductionItemComponent
        /// <para>default "*" mean anything as design</para>
        /// </summary>
        public string layerRef
        {
            get { return _layerRef; }
            internal set { _layerRef = value; }
        }
    }
    #endregion

    #region JobProductionItemComponentPoint

    /// <summary>
    /// A interface of Production Item Point
    /// </summary>
    public class JobProductionItemComponentPoint : IJobProductionItemComponentPoint, IComparable<IJobProductionItemComponentPoint>
    {
        /// <summary>Identifier of point</summary>
        public int ID
        {
            get { return _id; }
        }

        /// <summary>Get X point</summary>
        public double X
        {
            get { return _x; }
        }

        /// <summary>Get Y point</summary>
        public double Y
        {
            get { return _y; }
        }

        private readonly int _id;
        private readonly double _x;
        private readonly double _y;

        /// <summary>Check if Current point is lower, equal or Greater then other point.
        /// <para>-1 = current point is lower then other.</para>
        /// <para>0 = current point is equal to other.</para>
        /// <para>1 = current point is Grater to other.</para>
        /// </summary>
        /// <param name="other">Interface reference to a IJobProductionItemComponentPoint</param>
        public int CompareTo(IJobProductionItemComponentPoint other)
        {
            // Order and equality rest on ID alone. X and Y are ignored, so two points with the
            // same ID compare as equal, and their relative order after List.Sort, which is
            // unstable, is not fixed. A null other throws NullReferenceException.
            if (_id < other.ID)
                return -1;
            if (_id > other.ID)
                return 1;

            return 0;
        }

        protected internal JobProductionItemComponentPoint(int id, double x, double y)
        {
            _id = id;
            _x = x;
            _y = y;
        }
    }

    #endregion
}
