/*
 * Wraps a list of acceptance entries so outside code can only read it, while the internal Items
 * property lets code in this assembly fill or change it. The constructors copy a passed array or
 * list, or filter an untyped list.
 */
using System.Collections;
using System.Collections.Generic;
using DorraLor.DLKit;
using DorraLor.DLKit.Data;

namespace DorraLor.DLKData
{
  public class JobQualityProductionAcceptanceCollection : IEnumerable<IJobQualityProductionAcceptance>
  {
    readonly List<IJobQualityProductionAcceptance> _items = new List<IJobQualityProductionAcceptance>();

    public JobQualityProductionAcceptanceCollection()
      : base()
    {
    }
    internal JobQualityProductionAcceptanceCollection(params IJobQualityProductionAcceptance[] list)
    {
      _items.AddRange(list);
    }
    internal JobQualityProductionAcceptanceCollection(System.Collections.IList list)
    {
      // Entries that are not acceptances are skipped without error, and so is null, because the is
      // test is false for null.
      foreach (object o in list)
      {
        if (o is IJobQualityProductionAcceptance)
          _items.Add((IJobQualityProductionAcceptance)o);
      }
    }
    internal JobQualityProductionAcceptanceCollection(IList<IJobQualityProductionAcceptance> list)
    {
      _items.AddRange(list);
    }

    internal List<IJobQualityProductionAcceptance> Items
    {
      get { return _items; }
    }

    public int Count
    {
      get { return _items.Count; }
    }

    public IJobQualityProductionAcceptance this[int index]
    {
      // An index outside 0 to Count minus one makes the list throw ArgumentOutOfRangeException.
      get { return _items[index]; }
    }

    #region IEnumerable<IJobQualityProductionAcceptance> Members

    public IEnumerator<IJobQualityProductionAcceptance> GetEnumerator()
    {
      // Changing Items while an enumeration is running makes the list enumerator throw
      // InvalidOperationException.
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
