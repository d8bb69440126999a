/*
 * Wraps one List of panels that is created with the collection and never replaced, so every Items
 * reference sees the same contents. Indexing outside 0 to Count-1 throws
 * ArgumentOutOfRangeException, and changing Items while an enumeration is running makes the
 * enumerator throw.
 */
using System.Collections.Generic;

namespace DorraLor.DLKData
{
  /// <summary>
  /// Read-only collection of panels, filled only inside this assembly through Items.
  /// </summary>
  public class JobProductionItemPanelCollection : IEnumerable<IJobProductionItemPanel>
  {
    readonly List<IJobProductionItemPanel> _items = new List<IJobProductionItemPanel>();

    public JobProductionItemPanelCollection()
    {
    }

    internal List<IJobProductionItemPanel> Items
    {
      get { return _items; }
    }

    public int Count
    {
      get { return _items.Count; }
    }

    public IJobProductionItemPanel this[int index]
    {
      get { return _items[index]; }
    }


    public IEnumerator<IJobProductionItemPanel> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _items.GetEnumerator();
    }
  }
}
