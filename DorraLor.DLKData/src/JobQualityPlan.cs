/*
 * Holds a quality plan's name, description, job item type and option, with Name and Description
 * never null: setters store empty text for null and getters also fall back to empty.
 */
using System;
using DorraLor.DLKit;
using DorraLor.DLKit.Data;

namespace DorraLor.DLKData
{
	public class JobQualityPlan : IJobQualityPlan
	{
		public virtual string Name
		{
      get { return _name ?? String.Empty; }
      set { _name = value ?? String.Empty; }
		}

		public virtual string Description
		{
      get { return _description ?? String.Empty; }
      set { _description = value ?? String.Empty; }
		}

    private JobItemType _jobItemType;
		public virtual JobItemType JobItemType
		{
			get { return _jobItemType; }
      set { _jobItemType = value; }
		}

    public string JobItemTypeDescription
    {
      // The text comes from Translator for the stored type, so it follows each change to
      // JobItemType.
      get { return Translator.TranslateJobItemType(_jobItemType); }
    }

    private JobQualityPlanOption _option;
		public virtual JobQualityPlanOption Option
		{
      get { return _option; }
      set { _option = value; }
		}

    public override string ToString()
    {
      return Name;
    }

    private string _name = String.Empty;
    private string _description = String.Empty;
    public JobQualityPlan()
		{
		}
	}
}
