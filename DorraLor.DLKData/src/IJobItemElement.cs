/*
 * Job element that also reports a JobOrientationType.
 */
namespace DorraLor.DLKData
{
    public interface IJobItemElement : IJobElement
    {
        JobOrientationType Orientation { get; }
    }
}
