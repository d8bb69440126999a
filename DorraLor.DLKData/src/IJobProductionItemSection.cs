namespace DorraLor.DLKData
{
    /// <summary>
    /// Represents an interface of a job production section
    /// </summary>
    public interface IJobProductionItemSection : IJobDxf
    {
        /// <summary>
        /// Section drawing of an item, one per orientation.
        /// </summary>
        IJobProductionItemInfo Parent { get; }
        JobOrientationType Orientation { get; }
    }
}
