/*
 * Exposes DXF and FullDXF strings and renders them as a width-by-height Image.
 */
using System;

using System.Drawing;

namespace DorraLor.DLKData
{
    public interface IJobDxf
    {
        String DXF { get; }
        String FullDXF { get; }
        Image GetDXF(int width, int height);
    }
}
