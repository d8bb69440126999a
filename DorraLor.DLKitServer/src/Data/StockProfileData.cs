/*
 * Serializable stock profile record with separate treatment and color for the inner and outer
 * faces. Strings start empty rather than null, and Length and Quantity start at zero.
 */
using System;

namespace DorraLor.DLKitServer.Data
{
    [Serializable]
    public class StockProfileData
    {
        public string Series = string.Empty;
        public string Code = string.Empty;
        public string InternalTreatment = string.Empty;
        public string InternalColor = string.Empty;
        public string ExternalTreatment = string.Empty;
        public string ExternalColor = string.Empty;
        public int Length;
        public int Quantity;
    }
}
