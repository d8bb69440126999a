using System;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
  /// <summary>
  /// Checks of a quality mapping; Code is the job item code for item checks, the job code for job checks.
  /// </summary>
  internal class JobQualityProductionMapperCheckCollection : IEnumerable<JobQualityProductionMapperCheck>
  {
    readonly List<JobQualityProductionMapperCheck> _items = new List<JobQualityProductionMapperCheck>();

    public int Count
    {
      get { return _items.Count; }
    }

    public void Add(JobQualityProductionMapperCheck check)
    {
      _items.Add(check);
    }

    public bool Remove(JobQualityProductionMapperCheck check)
    {
      return _items.Remove(check);
    }

    public bool Contains(IJob job)
    {
      return ContainsCode(job.Code);
    }

    public bool Contains(IJobItemInfo jobItemInfo)
    {
      return ContainsCode(jobItemInfo.Code);
    }

    private bool ContainsCode(string code)
    {
      return _items.Exists(c => c.Code == code);
    }

    public JobQualityProductionMapperCheckCollection FilterByCode(string code)
    {
      JobQualityProductionMapperCheckCollection result = new JobQualityProductionMapperCheckCollection();
      result._items.AddRange(_items.FindAll(c => c.Code == code));
      return result;
    }

    /// <summary>
    /// Marks every check as written to the data source.
    /// </summary>
    public void Produce()
    {
      foreach (JobQualityProductionMapperCheck check in _items)
        check.IsProduced = true;
    }

    /// <summary>
    /// Orders by phase position, then job/item code, then position of the check in its phase.
    /// </summary>
    public void SortDefault()
    {
      _items.Sort((x, y) =>
      {
        int r = x.PhasePosition.CompareTo(y.PhasePosition);
        if (r == 0) r = String.CompareOrdinal(x.Code, y.Code);
        if (r == 0) r = x.Position.CompareTo(y.Position);
        return r;
      });
    }

    public IEnumerator<JobQualityProductionMapperCheck> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _items.GetEnumerator();
    }
  }
}
