/*
 * Wraps a single List of checks that lives as long as the collection, so whatever this assembly
 * adds through Items shows at once in Count, the indexer and enumeration. A bad index throws
 * ArgumentOutOfRangeException, and editing Items during enumeration makes the enumerator throw.
 */
using System.Collections.Generic;

namespace DorraLor.DLKData
{
  /// <summary>
  /// Read-only collection of checks, filled only inside this assembly through Items.
  /// </summary>
  public class JobQualityProductionCheckCollection : IEnumerable<IJobQualityProductionCheck>
  {
    readonly List<IJobQualityProductionCheck> _items = new List<IJobQualityProductionCheck>();

    public JobQualityProductionCheckCollection()
    {
    }

    internal List<IJobQualityProductionCheck> Items
    {
      get { return _items; }
    }

    public int Count
    {
      get { return _items.Count; }
    }


    public IJobQualityProductionCheck this[int index]
    {
      get { return _items[index]; }
    }

    public IEnumerator<IJobQualityProductionCheck> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _items.GetEnumerator();
    }
  }
}
