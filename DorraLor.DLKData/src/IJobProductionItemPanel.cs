namespace DorraLor.DLKData
{
    /// <summary>
    /// Represents an interface of a job production item panel
    /// </summary>
    public interface IJobProductionItemPanel : IJobPane, IJobDxf, IJobBarCode, IJobItemElement, IJobElement
    {
        /// <summary>
        /// Parent item of this panel; FullCode is its code qualified by that item.
        /// </summary>
        IJobProductionItemInfo Parent { get; }
        string FullCode { get; }
    }
}
