namespace DorraLor.FpPro.Dal_m.BL
{
    /// <summary>
    /// One print group row: key, name, item count, code and printable flag.
    /// </summary>
    public class GruppiStampaInfo
    {
        #region Constructor
        /// <summary>
        /// initialize
        /// </summary>
        /// <param name="pkid">id</param>
        /// <param name="className">class name</param>
        /// <param name="count">item counts</param>
        /// <param name="guidCode">code</param>
        /// <param name="isPrintable">printable flag</param>
        public GruppiStampaInfo(int pkid, string className, int count, string guidCode, bool isPrintable)
        {
            PkId = pkid;
            ClassName = className;
            Count = count;
            GuidCode = guidCode;
            IsPrintable = isPrintable;
        }


        public GruppiStampaInfo()
        {
            
        }
        #endregion

        #region Public Properties
        /// <summary>
        ///     Primary Key
        /// </summary>
        public int PkId { get; set; }

        /// <summary>
        ///     Classs Name
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        ///     Number of items
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Code
        /// </summary>
        public string GuidCode { get; set; }

        /// <summary>
        /// Set true by the readers, then cleared when the stored flag is 0 or empty.
        /// </summary>
        public bool IsPrintable { get; set; }
        #endregion
    }
}
