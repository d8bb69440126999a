/*
 * Turns template quality checks into per-target checks and saves the new ones. Map clones each
 * Job-phase template for every job and each fitting JobItem-phase template for every job item, and
 * adds the clones to _checksMapped while the templates stay in _checksToMap. Add merges another
 * mapper, Remove drops mapped checks by filters, and Save sends the checks not yet produced to the
 * data source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DorraLor.DLKit;
using DorraLor.DLKit.Data;

namespace DorraLor.DLKData
{
  /*
   * 
   * Rules for mapping jobs (from presentation layer) to a job plan quality
   *
   * */
  internal class JobQualityProductionMapperCheck
  {
    private readonly IJobQualityProductionPhase _phase;
    private readonly IJobQualityProductionCheck _check;
    private readonly IJobQualityProductionPlan _plan;
    private IJob _job;
    private IJobItemInfo _jobItemInfo;
    private bool _isProduced;

    public bool IsProduced
    {
      get { return _isProduced; }
      set { _isProduced = value; }
    }

    public IJobQualityProductionCheck Check { get { return _check; } }
    public IJobQualityPlan Plan { get { return _plan; } }
    public IJob Job { get { return _job; } set { _job = value; } }
    public IJobItemInfo JobItemInfo { get { return _jobItemInfo; } set { _jobItemInfo = value; } }
    public string JobCode { get { return _job != null ? _job.Code : String.Empty; } }
    public string JobItemInfoCode { get { return _jobItemInfo != null ? _jobItemInfo.Code : String.Empty; } }
    /// <summary>
    /// The job item's code takes precedence. A check with job "J1" and item "I3" reports "I3", one
    /// with only job "J1" reports "J1", and one with neither reports empty text.
    /// </summary>
    public string Code { get { return _jobItemInfo != null ? _jobItemInfo.Code : (_job != null ? _job.Code : String.Empty); } }

    public string Name { get { return _check.Name; } }
    public string Description { get { return _check.Description; } }
    public JobItemType JobItemType { get { return _check.JobItemType; } }
    public string JobItemTypeDescription { get { return _check.JobItemTypeDescription; } }
    public int Position { get { return _check.Position; } }

    public IJobQualityPhase Phase { get { return _phase; } }
    public string PhaseName { get { return _phase.Name; } }
    public string PhaseDescription { get { return _phase.Description; } }
    public JobQualityPhaseType PhaseType { get { return _phase.Type; } }
    public string PhaseTypeDescription { get { return _phase.TypeDescription; } }
    public int PhasePosition { get { return _phase.Position; } }

    /// <summary>
    /// Only phase and check are tested for null; plan may be null. These three stay fixed for the
    /// object's life, while job, job item and the produced flag may change.
    /// </summary>
    public JobQualityProductionMapperCheck(IJobQualityProductionPlan plan, IJobQualityProductionPhase phase, IJobQualityProductionCheck check)
    {
      if (phase == null || check == null)
        throw new JobException(JobError.DataNotValid);
      _plan = plan;
      _phase = phase;
      _check = check;
    }

    /// <summary>
    /// The copy shares the same plan, phase and check objects but has no job, no job item and a
    /// false produced flag, ready to be bound to a new target.
    /// </summary>
    public JobQualityProductionMapperCheck Clone()
    {
      return new JobQualityProductionMapperCheck(_plan, _phase, _check);
    }

    public override string ToString()
    {
      return _check.ToString();
    }

    public override bool Equals(object obj)
    {
      JobQualityProductionMapperCheck c = (obj as JobQualityProductionMapperCheck);
      if (c == null)
        return false;
      // Two checks are equal when their Code matches case-sensitively and their check objects are
      // equal. Phase, plan and the produced flag play no part.
      return (String.Compare(Code, c.Code, false) == 0 && _check.Equals(c._check));
    }
    
    public override int GetHashCode()
    {
      return (Code + _check.GetHashCode()).GetHashCode();
    }
  }

  internal class JobQualityProductionMapper
  {
    private readonly DLKitDataSource _dataSource;
    private readonly JobQualityProductionMapperCheckCollection _checksToMap;
    private readonly JobQualityProductionMapperCheckCollection _checksMapped = new JobQualityProductionMapperCheckCollection();

    public JobQualityProductionMapperCheckCollection Checks
    {
      get { return _checksMapped; }
    }

    /// <summary>
    /// Returns the mapped checks whose code matches, through FilterByCode. The job and job item
    /// indexers below pass that object's Code and throw NullReferenceException when given null.
    /// </summary>
    public JobQualityProductionMapperCheckCollection this[string code]
    {
      get { return _checksMapped.FilterByCode(code); }
    }

    public JobQualityProductionMapperCheckCollection this[IJob job]
    {
      get { return _checksMapped.FilterByCode(job.Code); }
    }

    public JobQualityProductionMapperCheckCollection this[IJobItemInfo jobItemInfo]
    {
      get { return _checksMapped.FilterByCode(jobItemInfo.Code); }
    }

    public JobQualityProductionMapper(DLKitDataSource dataSource)
      : this(dataSource, null)
    {
    }

    /// <summary>
    /// A null checks argument starts the mapper with no templates. Otherwise the caller's
    /// collection object is kept by reference, and SortDefault is run on that same object.
    /// </summary>
    public JobQualityProductionMapper(DLKitDataSource dataSource, JobQualityProductionMapperCheckCollection checks)
    {
      if (dataSource == null)
        throw new JobException(JobError.DataNotValid);
      _dataSource = dataSource;
      if (checks == null)
        _checksToMap = new JobQualityProductionMapperCheckCollection();
      else
        _checksToMap = checks;
      _checksToMap.SortDefault();
    }

    public void Map(IEnumerable<IJobProduction> jobs, IEnumerable<IJobProductionItemInfo> jobItemsInfo)
    {
      if (jobs != null)
      {
        foreach (IJobProduction job in jobs)
        {
          // A job that the mapped collection already reports as contained is skipped as a whole,
          // so none of the templates are cloned for it again.
          if (!_checksMapped.Contains(job))
          {
            foreach (JobQualityProductionMapperCheck checkToMap in _checksToMap)
            {
              if (checkToMap.PhaseType == JobQualityPhaseType.Job)
              {
                JobQualityProductionMapperCheck checkMapped = checkToMap.Clone();
                checkMapped.Job = job;
                _checksMapped.Add(checkMapped);
              }
            }
          }
        }
      }

      if (jobItemsInfo != null)
      {
        foreach (IJobProductionItemInfo jobItemInfo in jobItemsInfo)
        {
          if (!_checksMapped.Contains(jobItemInfo))
          {
            foreach (JobQualityProductionMapperCheck checkToMap in _checksToMap)
            {
              if (checkToMap.PhaseType == JobQualityPhaseType.JobItem)
              {
                // Type None matches everything. An item of type None gets every JobItem-phase
                // template, and a template of type None applies to items of any type; otherwise
                // the two types must be equal.
                if (jobItemInfo.Type == JobItemType.None || checkToMap.JobItemType == JobItemType.None || checkToMap.JobItemType == jobItemInfo.Type)
                {
                  JobQualityProductionMapperCheck checkMapped = checkToMap.Clone();
                  checkMapped.Job = jobItemInfo.Parent;
                  checkMapped.JobItemInfo = jobItemInfo;
                  _checksMapped.Add(checkMapped);
                }
              }
            }
          }
        }
      }
      _checksMapped.SortDefault();
    }

    /// <summary>
    /// Templates are taken from the other mapper only when no template here has the same Name.
    /// Mapped checks are taken only when none here has the same Name and Code. The other mapper's
    /// objects are added themselves, not cloned, so both mappers then share them.
    /// </summary>
    public void Add(JobQualityProductionMapper mapper)
    {
      // adding to _checksToMap checks for future mapping
      foreach (JobQualityProductionMapperCheck checkMapper in mapper._checksToMap)
      {
        bool add = true;
        foreach (JobQualityProductionMapperCheck checkToMap in _checksToMap)
        {
          if (checkToMap.Name == checkMapper.Name)
            add = false;
        }
        if (add)
          _checksToMap.Add(checkMapper);
      }
      _checksToMap.SortDefault();

      // adding to _checksMapped checks mapped
      foreach (JobQualityProductionMapperCheck checkMapper in mapper._checksMapped)
      {
        bool add = true;
        foreach (JobQualityProductionMapperCheck checkMapped in _checksMapped)
        {
          if (checkMapped.Name == checkMapper.Name && checkMapped.Code == checkMapper.Code)
            add = false;
        }
        if (add)
          _checksMapped.Add(checkMapper);
      }
      _checksMapped.SortDefault();
    }

    public void Remove(string phaseName, string checkName, string jobCode, string jobItemInfoCode)
    {
      JobQualityProductionMapperCheckCollection checksForRemoved = new JobQualityProductionMapperCheckCollection();
      foreach (JobQualityProductionMapperCheck check in _checksMapped)
      {
        bool match = false;
        // A null phaseName leaves match false, so nothing is removed; each later null argument
        // acts as a wildcard. For example, phaseName "P" and jobCode "J1" with the others null
        // removes every check in phase "P" bound to job "J1".
        if (phaseName != null)
          match = (check.PhaseName == phaseName);
        if (match && checkName != null)
          match &= check.Name == checkName;
        if (match && jobCode != null)
          match &= check.JobCode == jobCode;
        if (match && jobItemInfoCode != null)
          match &= check.JobItemInfoCode == jobItemInfoCode;
        if (match)
          checksForRemoved.Add(check);
      }

      foreach (JobQualityProductionMapperCheck check in checksForRemoved)
      {
        _checksMapped.Remove(check);
      }
    }

    public void Save()
    {
      // Only checks with IsProduced false go to the data source, and when there are none the data
      // source is not called at all.
      JobQualityProductionMapperCheckCollection checks = new JobQualityProductionMapperCheckCollection();
      foreach (JobQualityProductionMapperCheck check in _checksMapped)
      {
        if (!check.IsProduced)
          checks.Add(check);
      }

      if (checks.Count > 0)
      {
        _dataSource.SaveJobQualityProductionMapper(checks);
        // Produce runs on the subset only after the save call returns, so if saving throws, those
        // checks are not passed to Produce.
        checks.Produce();
      }
    }
  }
}
