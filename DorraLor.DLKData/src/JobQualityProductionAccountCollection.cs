/*
 * Wraps a single List of accounts that lives as long as the collection, so fills made through
 * Items show at once in Count, the indexer and enumeration. A bad index throws
 * ArgumentOutOfRangeException, and editing Items during enumeration makes the enumerator throw.
 */
using System.Collections.Generic;

namespace DorraLor.DLKData
{
  /// <summary>
  /// Read-only collection of accounts, filled only inside this assembly through Items.
  /// </summary>
  public class JobQualityProductionAccountCollection : IEnumerable<IJobQualityProductionAccount>
  {
    readonly List<IJobQualityProductionAccount> _items = new List<IJobQualityProductionAccount>();

    public JobQualityProductionAccountCollection()
    {
    }

    internal List<IJobQualityProductionAccount> Items
    {
      get { return _items; }
    }

    public int Count
    {
      get { return _items.Count; }
    }


    public IJobQualityProductionAccount this[int index]
    {
      get { return _items[index]; }
    }

    public IEnumerator<IJobQualityProductionAccount> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _items.GetEnumerator();
    }
  }
}
