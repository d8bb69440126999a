using System;

namespace DorraLor.DLKData
{
	/// <summary>
	/// Quality check type
	/// </summary>
	///<remarks>
	/// 
	/// <para>
	/// A quality check type related with the quality of one job. A job may, or may not, have an associated collection of quality
	/// type. The quality check type are related to the lines so if a job does not have a line then it may not have any quality check type
	/// associated ion it. Many jobs may have the same quality check types associated to them. The code below retrieves the quality of the
	/// first job in the list of last relesed jobs
	/// </para>
	/// <para><code>
	/// using System;
	/// 
	/// class Program
	/// {
	/// 	static void Main(string[] args)
	/// 	{
	/// 		JobProductionFilter filter = new JobProductionFilter();
	/// 		// get the job list
	/// 		JobProductionCollection jobList = dataSource.GetProductions(filter);
	/// 		// print out total counter
	/// 		Console.WriteLine(jobList.PageSize);
	/// 		foreach (JobProduction job in jobList)
	/// 		{
	/// 			// get the list of quality check type related with this job
	///       JobQualityProductionCheckMappedCollection jobQualityList = job.GetQualityCheckMapped();
	/// 			// print out all the quality checks related with the actual job
    /// 			foreach (JobQualityProductionCheckMapped quality in jobQualityList)
	/// 			{
	/// 				Console.WriteLine(quality.Description);
	/// 			}
	/// 		}
	/// 	}
	/// }
	/// </code></para>
	/// 
	///</remarks>
	/// <example>
	/// <code>
	/// using System;
	/// 
	/// class Program
	/// {
	/// 	static void Main(string[] args)
	/// 	{
	/// 		JobProductionFilter filter = new JobProductionFilter();
	/// 		// get the job list
	/// 		JobProductionCollection jobList = dataSource.GetProductions(filter);
	/// 		// print out total counter
	/// 		Console.WriteLine(jobList.PageSize);
	/// 		foreach (JobProduction job in jobList)
	/// 		{
	/// 			// get the list of quality check type related with this job
	///       JobQualityProductionCheckMappedCollection jobQualityList = job.GetQualityCheckMapped();
	/// 			// print out all the quality checks related with the actual job
    /// 			foreach (JobQualityProductionCheckMapped quality in jobQualityList)
	/// 			{
	/// 				Console.WriteLine(quality.Description);
	/// 			}
	/// 		}
	/// 	}
	/// }
	/// </code>
	/// </example> 
	internal class MSADBJobQualityCheck : JobQualityCheck
	{
		public string JobItemTypeDescription
		{
			get
			{
				// The getter returns string.Empty whenever the field holds null, so callers never
				// receive null.
				if (_jobItemTypeDescription == null)
					return string.Empty;
				return _jobItemTypeDescription;
			}
			set
			{
				// A null assignment is stored as string.Empty, so the field keeps its empty-string
				// default and the getter's null check acts as a second safeguard.
				if (value == null)
					_jobItemTypeDescription = string.Empty;
				else
					_jobItemTypeDescription = value;
			}
		}
		private string    _jobItemTypeDescription = string.Empty;
	}
}
