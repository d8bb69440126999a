/*
 * A list of StockFitting objects whose ToArrayData copies each item's Data into a same-length
 * array, the form the server's fitting methods take.
 */
using System.Collections.Generic;

namespace DorraLor.DLKitServer.Data
{
    public class StockFittingCollection : List<StockFitting>
    {
        public StockFittingData[] ToArrayData()
        {
            StockFittingData[] f = new StockFittingData[Count];

            for (int i = 0; i < Count; i++)
            {
                f[i] = this[i].Data;
            }

            return f;
        }
    }
}
