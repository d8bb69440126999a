/*
 * Wraps one StockProfileData created with the object and exposes its fields as properties. Setting
 * a property here changes the object that Data returns directly, so there is no separate copy step
 * before it is used.
 */
namespace DorraLor.DLKitServer.Data
{
    /// <summary>
    /// A stock profile entry; the members write through to the serializable Data sent to the server.
    /// </summary>
    public class StockProfile
    {
        /// <summary>
        /// Readonly, so every call to Data returns this same instance.
        /// </summary>
        private readonly StockProfileData _data = new StockProfileData();

        /// <summary>
        /// Writes made through the returned object show up in these properties too.
        /// </summary>
        public StockProfileData Data { get { return _data; } }

        public string Series { get { return _data.Series; } set { _data.Series = value; } }
        public string Code { get { return _data.Code; } set { _data.Code = value; } }
        public string InternalTreatment { get { return _data.InternalTreatment; } set { _data.InternalTreatment = value; } }
        public string InternalColor { get { return _data.InternalColor; } set { _data.InternalColor = value; } }
        public string ExternalTreatment { get { return _data.ExternalTreatment; } set { _data.ExternalTreatment = value; } }
        public string ExternalColor { get { return _data.ExternalColor; } set { _data.ExternalColor = value; } }
        public int Length { get { return _data.Length; } set { _data.Length = value; } }
        public int Quantity { get { return _data.Quantity; } set { _data.Quantity = value; } }
    }
}
