/*
 * Lists the calls clients make on the remote server object: a Test check, plus loading and
 * unloading of stock fittings and profiles for a named job, each returning a bool.
 */
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using DorraLor.DLKitServer.Data;

namespace DorraLor.DLKitServer
{
    public interface IDLKitServer
    {
        bool Test();

        bool LoadStockFittings(string jobName, StockFittingData[] fittings);
        bool LoadStockProfiles(string jobName, StockProfileData[] profiles);
        bool UnloadStockFittings(string jobName, StockFittingData[] fittings);
        bool UnloadStockProfiles(string jobName, StockProfileData[] profiles);
    }
}
