/*
 * Holds one profile entry as a value type whose ten public fields are set together by a single
 * constructor, with the angles, ID, item number and barcode optional.
 */
namespace DorraLor.FpReport.Reports
{
    /// <summary>
    /// Assigning or passing this struct copies every field, and creating it without arguments
    /// leaves all strings null and all numbers zero.
    /// </summary>
    public struct ProfileManLstview
    {
        #region Fields
        public string Descr;
        public string Code;
        public double Measure;
        public int Quantity;
        public string ClassType;
        public double angleSx;
        public double angleDx;
        public string ID;
        public int Item;
        public string Barcode;
        #endregion

        #region Constructors 

        /// <summary>
        /// Costruttore Profilo singolo Item
        /// </summary>
        /// <param name="descr"></param>
        /// <param name="code"></param>
        /// <param name="measure"></param>
        /// <param name="quantity"></param>
        public ProfileManLstview(string descr, string code, double measure, int quantity, string classType, double anglesx = 0, double angledx= 0, string id = "", int item = 0, string barcode = "" )
        {
            this.Descr = descr;
            this.Code = code;
            this.Measure = measure;
            this.Quantity = quantity;
            this.ClassType = classType;
            // Both angles are 0 when the caller omits them.
            this.angleSx = anglesx;
            this.angleDx = angledx;
            // ID and Barcode are empty rather than null when omitted, and Item is 0.
            this.ID = id;
            this.Item = item;
            this.Barcode = barcode; 
        }
        #endregion
    }
}
