/*
 * Exposes three required attributes of a configuration section as typed enum properties: a measure
 * reference, a length sort order and a piece grouping. Each getter unboxes the value held in the
 * section's property bag under its attribute name, and each setter writes it back there. A freshly
 * created section returns the DefaultValue of each attribute.
 */
using System.Configuration;
using DorraLor.Core.FPPro;

namespace DorraLor.FpReport.Config
{
    public class ArcsListSettings : ConfigurationSection
    {
        [ConfigurationProperty("Measure_Reference", DefaultValue = CuttingListMeasureReference.Icon, IsRequired = true)]
        public CuttingListMeasureReference MeasureReference
        {
            get { return (CuttingListMeasureReference)this["Measure_Reference"]; }
            set { this["Measure_Reference"] = value; }
        }
        [ConfigurationProperty("Order", DefaultValue = CuttingListSortLength.Ascending, IsRequired = true)]
        public CuttingListSortLength Order
        {
            get { return (CuttingListSortLength)this["Order"]; }
            set { this["Order"] = value; }
        }
        [ConfigurationProperty("GroupedBy", DefaultValue = CuttingListPiecesSorting.L, IsRequired = true)]
        public CuttingListPiecesSorting GroupedBy
        {
            get { return (CuttingListPiecesSorting)this["GroupedBy"]; }
            set { this["GroupedBy"] = value; }
        }
    }
}
