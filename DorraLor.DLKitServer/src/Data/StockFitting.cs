/*
 * Wraps one StockFittingData created with the object and exposes its fields as properties. Setting
 * a property here changes the object that Data returns, with no separate copy step.
 */
namespace DorraLor.DLKitServer.Data
{
    /// <summary>
    /// A stock fitting entry; the members write through to the serializable Data sent to the server.
    /// </summary>
    public class StockFitting
    {
        /// <summary>
        /// Readonly, so Data returns the same instance for the life of this object.
        /// </summary>
        private readonly StockFittingData _data = new StockFittingData();

        /// <summary>
        /// Changes made directly to the returned object also show up through these properties.
        /// </summary>
        public StockFittingData Data { get { return _data; } }

        public FittingCategory Category { get { return _data.Category; } set { _data.Category = value; } }
        public string Brand { get { return _data.Brand; } set { _data.Brand = value; } }
        public string Series { get { return _data.Series; } set { _data.Series = value; } }
        public string Code { get { return _data.Code; } set { _data.Code = value; } }
        public string Treatment { get { return _data.Treatment; } set { _data.Treatment = value; } }
        public string Color { get { return _data.Color; } set { _data.Color = value; } }
        public int Quantity { get { return _data.Quantity; } set { _data.Quantity = value; } }
    }
}
