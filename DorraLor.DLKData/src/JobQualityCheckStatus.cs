namespace DorraLor.DLKData
{
    /// <summary>
    /// Possible check status
    /// </summary>
    public enum JobQualityCheckStatus
    {
        /// <summary>
        /// The unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The not verified
        /// </summary>
        NotVerified = 1,

        /// <summary>
        /// The not compliant
        /// </summary>
        NotCompliant = 2,

        /// <summary>
        /// The compliant
        /// </summary>
        Compliant = 3,

        /// <summary>
        /// The not compliant solved
        /// </summary>
        NotCompliantSolved = 4,
    }
}
