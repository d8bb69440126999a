/*
 * Holds quality production plans in a private list that code outside the assembly can count, index
 * and enumerate but not change. Code in this assembly fills it through Items, which returns the
 * list itself and not a copy, so an addition shows at once in Count, the indexer and enumeration.
 */
using System.Collections.Generic;

namespace DorraLor.DLKData
{
  /// <summary>
  /// Read-only collection of plans, filled only inside this assembly through Items.
  /// </summary>
  public class JobQualityProductionPlanCollection : IEnumerable<IJobQualityProductionPlan>
  {
    readonly List<IJobQualityProductionPlan> _items = new List<IJobQualityProductionPlan>();

    public JobQualityProductionPlanCollection()
    {
    }

    internal List<IJobQualityProductionPlan> Items
    {
      get { return _items; }
    }

    public int Count
    {
      get { return _items.Count; }
    }


    public IJobQualityProductionPlan this[int index]
    {
      get { return _items[index]; }
    }

    public IEnumerator<IJobQualityProductionPlan> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _items.GetEnumerator();
    }
  }
}
