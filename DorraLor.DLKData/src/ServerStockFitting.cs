/*
 * Copies a job's stock fitting into the server's stock form: CategoryType is cast to the category
 * enum, Type goes into Code, the treatment's name and color are split out, and QuantityToMove is
 * cast to int.
 */
using DorraLor.DLKitServer.Data;

namespace DorraLor.DLKData
{
    internal class ServerStockFitting : StockFitting
    {
        public ServerStockFitting(IJobStockProductionFitting fitting)
        {
            Category = (FittingCategory)fitting.CategoryType;
            Brand = fitting.Brand;
            Series = fitting.Series;
            Code = fitting.Type;
            Treatment = fitting.Treatment.Name;
            Color = fitting.Treatment.Color;
            Quantity = (int)fitting.QuantityToMove;
        }
    }
}
