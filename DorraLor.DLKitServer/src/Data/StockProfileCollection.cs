/*
 * A list of StockProfile objects whose ToArrayData copies each item's Data into a same-length
 * array for the server's profile methods.
 */
using System.Collections.Generic;

namespace DorraLor.DLKitServer.Data
{
    public class StockProfileCollection : List<StockProfile>
    {
        public StockProfileData[] ToArrayData()
        {
            StockProfileData[] p = new StockProfileData[Count];

            for (int i = 0; i < Count; i++)
            {
                p[i] = this[i].Data;
            }

            return p;
        }
    }
}
