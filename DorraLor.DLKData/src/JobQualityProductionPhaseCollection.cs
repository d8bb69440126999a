/*
 * Wraps a single List of phases that this assembly fills through Items and that outside code reads
 * by position or by name. Both views read the same list, so added phases are visible at once.
 */
using System.Collections.Generic;

namespace DorraLor.DLKData
{
  /// <summary>
  /// Read-only collection of phases, filled only inside this assembly through Items.
  /// </summary>
  public class JobQualityProductionPhaseCollection : IEnumerable<IJobQualityProductionPhase>
  {
    readonly List<IJobQualityProductionPhase> _items = new List<IJobQualityProductionPhase>();

    public JobQualityProductionPhaseCollection()
    {
    }

    internal List<IJobQualityProductionPhase> Items
    {
      get { return _items; }
    }

    public int Count
    {
      get { return _items.Count; }
    }

    /// <summary>
    /// A linear search returns the first phase whose Name equals name exactly and case-sensitively.
    /// A second phase with the same name is never reached, and a missing name gives null rather
    /// than throwing, unlike the int indexer.
    /// </summary>
    public IJobQualityProductionPhase this[string name]
    {
      get
      {
        foreach (IJobQualityProductionPhase item in _items)
        {
          if (item.Name == name)
            return item;
        }
        return null;
      }
    }

    public IJobQualityProductionPhase this[int index]
    {
      get { return _items[index]; }
    }

    public IEnumerator<IJobQualityProductionPhase> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _items.GetEnumerator();
    }
  }
}
