/*
 * Keeps nonconformity solutions in a list with count, lookup by index or name, enumeration and a
 * sort by name. The internal Items property and the constructors let this assembly fill it from an
 * array, a typed list or a filtered untyped list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DorraLor.DLKit;
using DorraLor.DLKit.Data;

namespace DorraLor.DLKData
{
  public class JobQualityProductionNonconformitySolutionCollection : IEnumerable<IJobQualityProductionNonconformitySolution>
  {
    readonly List<IJobQualityProductionNonconformitySolution> _items = new List<IJobQualityProductionNonconformitySolution>();
    public JobQualityProductionNonconformitySolutionCollection()
      : base()
    {
    }
    internal JobQualityProductionNonconformitySolutionCollection(params IJobQualityProductionNonconformitySolution[] list)
    {
      _items.AddRange(list);
    }
    internal JobQualityProductionNonconformitySolutionCollection(System.Collections.IList list)
    {
      // Entries of any other type, and nulls, are left out without error, so Count may be lower
      // than the source's count.
      foreach (object o in list)
      {
        if (o is IJobQualityProductionNonconformitySolution)
          _items.Add((IJobQualityProductionNonconformitySolution)o);
      }
    }
    internal JobQualityProductionNonconformitySolutionCollection(IList<IJobQualityProductionNonconformitySolution> list)
    {
      _items.AddRange(list);
    }

    internal List<IJobQualityProductionNonconformitySolution> Items
    {
      get { return _items; }
    }

    public int Count
    {
      get { return _items.Count; }
    }

    public IJobQualityProductionNonconformitySolution this[string name]
    {
      get
      {
        foreach (IJobQualityProductionNonconformitySolution solution in _items)
        {
          // Uses string ==, so the match is exact and case-sensitive. Repeated names return the
          // earliest entry, and a missing name yields null.
          if (solution.Name == name)
            return solution;
        }
        return null;
      }
    }

    public IJobQualityProductionNonconformitySolution this[int index]
    {
      get { return _items[index]; }
    }

    #region Sort

    private int CompareByName(IJobQualityProductionNonconformitySolution x, IJobQualityProductionNonconformitySolution y)
    {
      // This is a culture-sensitive compare in which null names come before all others. For names
      // such as "Rework" and "rework", the order follows the current culture's rules for case.
      return String.Compare(x.Name, y.Name);
    }

    public void SortByName()
    {
      // The sort is in place and unstable, so it changes the index positions seen through the
      // indexer and Items, and entries with equal names may swap.
      _items.Sort(CompareByName);
    }
    #endregion

    #region IEnumerable<IJobQualityProductionNonconformitySolution> Members

    public IEnumerator<IJobQualityProductionNonconformitySolution> GetEnumerator()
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
