/*
 * Defines the serializable fitting record, and its byte-sized category, that LoadStockFittings and
 * UnloadStockFittings receive as arrays.
 */
using System;

namespace DorraLor.DLKitServer.Data
{
    [Serializable]
    public enum FittingCategory : byte
    {
        None,
        Piece,
        Linear,
        Square,
        Gasket
    }

    [Serializable]
    public class StockFittingData
    {
        /// <summary>
        /// When left unset this defaults to None, the zero member.
        /// </summary>
        public FittingCategory Category;
        public string Brand = string.Empty;
        public string Series = string.Empty;
        public string Code = string.Empty;
        public string Treatment = string.Empty;
        public string Color = string.Empty;
        public int Quantity;
    }
}
