using System;
using System.Collections.Generic;

namespace DorraLor.DLKData
{
    /// <summary>
    /// Item types offered for plans and checks.
    /// </summary>
    public static class JobProductionItemInfo
    {
        /// <summary>
        /// One descriptor per declared JobItemType value except None, in ascending value order.
        /// </summary>
        public static JobItemTypeDescriptor[] GetTypesDescription()
        {
            List<JobItemTypeDescriptor> result = new List<JobItemTypeDescriptor>();

            foreach (JobItemType t in Enum.GetValues(typeof(JobItemType)))
                if (t != JobItemType.None)
                    result.Add(new JobItemTypeDescriptor(t));

            return result.ToArray();
        }
    }
}
