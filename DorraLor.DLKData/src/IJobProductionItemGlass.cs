namespace DorraLor.DLKData
{
    /// <summary>
    /// Represents an interface of a job production item glass
    /// </summary>
    public interface IJobProductionItemGlass : IJobPane, IJobDxf, IJobItemElement, IJobElement, IJobBarCode
    {
        /// <summary>
        /// Parent item of this glass; FullCode is its code qualified by that item.
        /// </summary>
        IJobProductionItemInfo Parent { get; }
        string FullCode { get; }
    }
}
