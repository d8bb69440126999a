/*
 * Stock profile counterpart of the fitting contract, but its available, unloaded and to-move
 * quantities are int.
 */
namespace DorraLor.DLKData
{
    public interface IJobStockProductionProfile : IJobProfile, IJobDxf
    {
        IJobProduction Parent { get; }
        int QuantityAvailable { get; }
        int QuantityUnloaded { get; }
        int QuantityToMove { get; set; }

        bool Match(IJobStockProductionProfile element);
    }
}
