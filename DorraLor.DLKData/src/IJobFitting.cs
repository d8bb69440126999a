/*
 * Read-only fitting view: catalogue attributes, a text category beside its JobFittingCategoryType,
 * a double Quantity, integer Height and Length, out-of-square flag and treatment.
 */
using System;

namespace DorraLor.DLKData
{
    public interface IJobFitting
    {
        string Brand { get; }
        string Series { get; }
        String Type { get; }
        string Class { get; }

        string Category { get; }
        JobFittingCategoryType CategoryType { get; }

        string Description { get; }
        double Quantity { get; }
        int Height { get; }
        int Length { get; }

        bool IsOutOfSquare { get; }

        JobTreatment Treatment { get; }
    }
}
