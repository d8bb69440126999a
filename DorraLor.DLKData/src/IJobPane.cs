/*
 * Read-only pane view, extended by glass and panel items: series, type, class, quantity, Vertix,
 * integer size, double area and perimeter, and treatment.
 */
using System;

namespace DorraLor.DLKData
{
    public interface IJobPane
    {
        string Series { get; }
        string Type { get; }
        string Class { get; }

        string Description { get; }
        int Quantity { get; }
        int Vertix { get; }
        int Height { get; }
        int Width { get; }
        double Area { get; }
        double Perimeter { get; }

        bool IsOutOfSquare { get; }

        JobTreatment Treatment { get; }
    }
}
