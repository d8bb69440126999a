/*
 * Four event-argument classes, each derived from BaseEventArgs, carry one quality-production
 * object: a check, utensil, plan or nonconformity. The object is set once in the constructor and
 * exposed through a read-only property. The reference is stored as passed, so handlers see the
 * same instance the raiser supplied, or null if null was passed.
 */
using System;
using FPQ = DorraLor.FPQuality;
using DorraLor.DLKData;

namespace DorraLor.FPQuality.Events
{
	public class JobQualityCheckEventArgs : BaseEventArgs
	{
		public IJobQualityProductionCheck Check
		{
			get { return this._check; }
		}

		private readonly IJobQualityProductionCheck _check = null;

		public JobQualityCheckEventArgs(IJobQualityProductionCheck check)
		{
			this._check = check;
		}

		/// <summary>
		/// Delegates to the stored check's Equals, so the result follows that type's equality
		/// rules. The constructor must have received a non-null check, because Equals is called on
		/// it.
		/// </summary>
		public bool IsEqual(IJobQualityProductionCheck check)
		{
			return this._check.Equals(check);
		}
	}

	public class JobQualityUtensilEventArgs : BaseEventArgs
	{
		public IJobQualityProductionUtensil Utensil
		{
			get { return this._utensil; }
		}

		private readonly IJobQualityProductionUtensil _utensil = null;

		public JobQualityUtensilEventArgs(IJobQualityProductionUtensil utensil)
		{
			this._utensil = utensil;
		}
	}

	public class JobQualityPlanEventArgs : BaseEventArgs
	{
		public IJobQualityProductionPlan Plan
		{
			get { return this._plan; }
		}

		private readonly IJobQualityProductionPlan _plan = null;

		public JobQualityPlanEventArgs(IJobQualityProductionPlan plan)
		{
			this._plan = plan;
		}
	}

	public class JobQualityNonconformityEventArgs : BaseEventArgs
	{
		public IJobQualityProductionNonconformity Nonconformity
		{
			get { return this._nonconformity; }
		}

		private readonly IJobQualityProductionNonconformity _nonconformity = null;

		public JobQualityNonconformityEventArgs(IJobQualityProductionNonconformity nonconformity)
		{
			this._nonconformity = nonconformity;
		}
	}
}
