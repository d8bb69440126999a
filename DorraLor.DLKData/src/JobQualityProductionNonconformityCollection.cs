/*
 * Holds nonconformities with lookup by position or name and an in-place sort by name. Outside code
 * can only read them, while internal Items lets this assembly change the list. The constructors
 * copy an array or list, or keep only the nonconformities from an untyped list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DorraLor.DLKit;
using DorraLor.DLKit.Data;

namespace DorraLor.DLKData
{
  public class JobQualityProductionNonconformityCollection : IEnumerable<IJobQualityProductionNonconformity>
  {
    private readonly List<IJobQualityProductionNonconformity> _items = new List<IJobQualityProductionNonconformity>();
    public JobQualityProductionNonconformityCollection()
      : base()
    {
    }
    internal JobQualityProductionNonconformityCollection(params IJobQualityProductionNonconformity[] list)
    {
      _items.AddRange(list);
    }
    internal JobQualityProductionNonconformityCollection(System.Collections.IList list)
    {
      foreach (object o in list)
      {
        if (o is IJobQualityProductionNonconformity)
          _items.Add((IJobQualityProductionNonconformity)o);
      }
    }
    internal JobQualityProductionNonconformityCollection(IList<IJobQualityProductionNonconformity> list)
    {
      _items.AddRange(list);
    }

    internal List<IJobQualityProductionNonconformity> Items
    {
      get { return _items; }
    }

    public int Count
    {
      get { return _items.Count; }
    }

    public IJobQualityProductionNonconformity this[string name]
    {
      get
      {
        // Returns the first entry whose name equals the argument exactly (ordinal and
        // case-sensitive), or null when none does, so callers must test the result.
        foreach (IJobQualityProductionNonconformity check in _items)
        {
          if (check.Name == name)
            return check;
        }
        return null;
      }
    }

    public IJobQualityProductionNonconformity this[int index]
    {
      get { return _items[index]; }
    }

    #region Sort

    private int CompareByName(IJobQualityProductionNonconformity x, IJobQualityProductionNonconformity y)
    {
      // String.Compare here is culture-sensitive and case-sensitive, and a null name sorts before
      // any text. For example, comparing "b" with "A" puts "A" first.
      return String.Compare(x.Name, y.Name);
    }

    public void SortByName()
    {
      // List.Sort is not stable, so entries with equal names may change their relative order.
      _items.Sort(CompareByName);
    }
    #endregion

    #region IEnumerable<IJobQualityProductionNonconformity> Members

    public IEnumerator<IJobQualityProductionNonconformity> GetEnumerator()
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
