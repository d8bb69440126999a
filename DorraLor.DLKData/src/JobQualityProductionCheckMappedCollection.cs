/*
 * Exposes a copied or filtered list of mapped checks that outside code can only read, while the
 * internal Items property gives this assembly direct access to add or remove entries.
 */
using System.Collections;
using System.Collections.Generic;
using DorraLor.DLKit;
using DorraLor.DLKit.Data;

namespace DorraLor.DLKData
{
  public class JobQualityProductionCheckMappedCollection : IEnumerable<IJobQualityProductionCheckMapped>
  {
    readonly List<IJobQualityProductionCheckMapped> _items = new List<IJobQualityProductionCheckMapped>();

    public JobQualityProductionCheckMappedCollection()
      : base()
    {
    }
    internal JobQualityProductionCheckMappedCollection(params IJobQualityProductionCheckMapped[] list)
    {
      // A null array passed directly throws ArgumentNullException from AddRange, and duplicates
      // are kept as given.
      _items.AddRange(list);
    }
    internal JobQualityProductionCheckMappedCollection(System.Collections.IList list)
    {
      // Objects that are not mapped checks, and nulls, are dropped silently, so Count can be lower
      // than the source list's count.
      foreach (object o in list)
      {
        if (o is IJobQualityProductionCheckMapped)
          _items.Add((IJobQualityProductionCheckMapped)o);
      }
    }
    internal JobQualityProductionCheckMappedCollection(IList<IJobQualityProductionCheckMapped> list)
    {
      _items.AddRange(list);
    }

    internal List<IJobQualityProductionCheckMapped> Items
    {
      get { return _items; }
    }

    public int Count
    {
      get { return _items.Count; }
    }

    public IJobQualityProductionCheckMapped this[int index]
    {
      // An out-of-range index throws ArgumentOutOfRangeException from the underlying list.
      get { return _items[index]; }
    }

    #region IEnumerable<IJobQualityProductionCheckMapped> Members

    public IEnumerator<IJobQualityProductionCheckMapped> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    #endregion
  }
}
