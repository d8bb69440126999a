/*
 * Holds the points of one production component behind a read-only enumerable view, with an
 * internal list for filling it; SetDataSource enumerates these points to build path coordinates.
 * The constructors copy from an array, a typed list, or an untyped list that keeps only point
 * items.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DorraLor.Core.FPPro
{
	public class JobProductionItemComponentPointCollection : IEnumerable<IJobProductionItemComponentPoint>, IEnumerable
	{
		public int Count
		{
			get
			{
				return this._items.Count;
			}
		}

		internal List<IJobProductionItemComponentPoint> Items
		{
			get
			{
				return this._items;
			}
		}

		public IJobProductionItemComponentPoint this[int index]
		{
			get
			{
				return this._items[index];
			}
		}

		public JobProductionItemComponentPointCollection()
		{
		}

		internal JobProductionItemComponentPointCollection(params IJobProductionItemComponentPoint[] list)
		{
			this._items.AddRange(list);
		}

		/// <summary>
		/// Takes the nested IList declared below, not System.Collections.IList, so an ArrayList
		/// does not bind to this overload; non-point items are skipped.
		/// </summary>
		internal JobProductionItemComponentPointCollection(JobProductionItemComponentPointCollection.IList list)
		{
			foreach (object item in list)
			{
				if (item is IJobProductionItemComponentPoint)
				{
					this._items.Add((IJobProductionItemComponentPoint)item);
				}
			}
		}

		internal JobProductionItemComponentPointCollection(IList<IJobProductionItemComponentPoint> list)
		{
			this._items.AddRange(list);
		}

		public IEnumerator<IJobProductionItemComponentPoint> GetEnumerator()
		{
			return this._items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this._items.GetEnumerator();
		}

		private readonly List<IJobProductionItemComponentPoint> _items = new List<IJobProductionItemComponentPoint>();

		/// <summary>
		/// Mirrors the members of System.Collections.IList but is a distinct type, visible to COM.
		/// </summary>
		[ComVisible(true)]
		public interface IList : ICollection, IEnumerable
		{
			object this[int index]
			{
				get;
				set;
			}

			bool IsFixedSize { get; }

			bool IsReadOnly { get; }

			int Add(object value);

			void Clear();

			bool Contains(object value);

			int IndexOf(object value);

			void Insert(int index, object value);

			void Remove(object value);

			void RemoveAt(int index);
		}
	}
}
