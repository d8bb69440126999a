namespace DorraLor.DLKData
{
    /// <summary>
    /// Represents an interface of a job production item fitting
    /// </summary>
    public interface IJobProductionItemFitting : IJobFitting
    {
        /// <summary>
        /// Item this fitting was read from.
        /// </summary>
        IJobProductionItemInfo Parent { get; }
        /// <summary>
        /// Line is the value that GetFittings(line) filters on.
        /// </summary>
        string Line { get; }
    }
}
