namespace DorraLor.DLKData
{
    /// <summary>
    /// Represents an interface of a job production profile item 
    /// </summary>
    public interface IJobProductionItemProfile : IJobProfile, IJobDxf, IJobItemElement, IJobElement, IJobBarCode
    {
        /// <summary>
        /// Parent item of this profile; FullCode is its code qualified by that item.
        /// </summary>
        IJobProductionItemInfo Parent { get; }
        string FullCode { get; }
        /// <summary>
        /// IsLinear tells a straight bar from a shaped one; Height and Width give the profile's
        /// cross-section.
        /// </summary>
        bool IsLinear { get; }
        int Height { get; }
        int Width { get; }
    }
}
