/*
 * Builds a stock fitting collection from server fittings, keeping only those that belong to the
 * given job and still have a positive quantity to move.
 */
using System.Collections.Generic;
using DorraLor.DLKitServer.Data;

namespace DorraLor.DLKData
{
    internal class ServerStockFittingCollection : StockFittingCollection
    {
        public ServerStockFittingCollection(IJobProduction job, IEnumerable<IJobStockProductionFitting> fittings)
        {
            foreach (var fitting in fittings)
            {
                // The parent job is matched only by Name, using ordinal case-sensitive comparison.
                // A zero or negative QuantityToMove excludes the fitting.
                if ((fitting.Parent.Name == job.Name) && (fitting.QuantityToMove > 0))
                {
                    Add(new ServerStockFitting(fitting));
                }
            }
        }
    }
}
