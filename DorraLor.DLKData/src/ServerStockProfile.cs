/*
 * Copies a server production profile into a StockProfile, splitting each treatment into separate
 * treatment-name and colour fields.
 */
using DorraLor.DLKitServer.Data;

namespace DorraLor.DLKData
{
    internal class ServerStockProfile : StockProfile
    {
        public ServerStockProfile(IJobStockProductionProfile profile)
        {
            // The server profile's Type becomes the stock Code, and QuantityToMove becomes
            // Quantity. Both treatments must be non-null, because their fields are read directly.
            Code = profile.Type;
            ExternalTreatment = profile.ExternalTreatment.Name;
            ExternalColor = profile.ExternalTreatment.Color;
            InternalTreatment = profile.InternalTreatment.Name;
            InternalColor = profile.InternalTreatment.Color;
            Length = profile.Length;
            Quantity = profile.QuantityToMove;
            Series = profile.Series;
        }
    }
}
