/*
 * Stock fitting of a production job, with double quantities (available, unloaded, settable
 * to-move) and a Match test.
 */
namespace DorraLor.DLKData
{
    public interface IJobStockProductionFitting : IJobFitting
    {
        IJobProduction Parent { get; }
        double QuantityAvailable { get; }
        double QuantityUnloaded { get; }
        double QuantityToMove { get; set; }

        bool Match(IJobStockProductionFitting element);
    }
}
