/*
 * Element with a code, a JobType and a description that can render a sized Image.
 */
using System.Drawing;

namespace DorraLor.DLKData
{
    public interface IJobElement
    {
        string Code { get; }
        JobType Element { get; }
        string FullDescription { get; }

        Image GetImage(int width, int height);

    }
}
