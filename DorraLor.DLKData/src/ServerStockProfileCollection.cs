using System.Collections.Generic;
using DorraLor.DLKitServer.Data;

namespace DorraLor.DLKData
{
    internal class ServerStockProfileCollection : StockProfileCollection
    {
        public ServerStockProfileCollection(IJobProduction job, IEnumerable<IJobStockProductionProfile> profiles)
        {
            foreach (var profile in profiles)
            {
                // Same rule as the fittings: only this job's profiles with a positive quantity to move.
                if ((profile.Parent.Name == job.Name) && (profile.QuantityToMove > 0))
                {
                    Add(new ServerStockProfile(profile));
                }
            }
        }
    }
}
