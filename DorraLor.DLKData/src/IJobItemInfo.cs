/*
 * Read-only description of a job item: identity (code, numeric ID, label, JobItemType), integer
 * size with a double Area, five treatment strings, four Double timing figures, note, registers and
 * its image. IJobProductionItemInfo and IJobProductionItem build on it and add navigation,
 * barcodes and parts.
 */
using System;

using System.Drawing;

namespace DorraLor.DLKData
{
    public interface IJobItemInfo
    {
        string Code { get; }
        int ID { get; }
        string FullCode { get; }
        string Description { get; }
        string FullDescription { get; }
        string Label { get; }
        JobItemType Type { get; }
        string TypeDescription { get; }
        int Quantity { get; }
        int Height { get; }
        int Length { get; }
        double Area { get; }
        string InternalTreatment { get; }
        string ExternalTreatment { get; }
        string FittingTreatment { get; }
        string GlassTreatment { get; }
        string PanelTreatment { get; }
        Double CuttingTime { get; }
        Double MachiningTime { get; }
        Double MountingTime { get; }
        Double PlacingTime { get; }
        string Note { get; }
        string[] Registers { get; }
        Boolean IsImageValid { get; }
        string Image { get; }
        string FullImage { get; }
        Image GetImage();
        Image GetImage(int width, int height);

        /// <summary>
        /// GetImage returns a System.Drawing.Image and GetImageStream returns encoded bytes, each
        /// optionally with a chosen ImageFormat and size.
        /// </summary>
        byte[] GetImageStream();
        byte[] GetImageStream(System.Drawing.Imaging.ImageFormat format);
        byte[] GetImageStream(int width, int height);
        byte[] GetImageStream(System.Drawing.Imaging.ImageFormat format, int width, int height);

        string Serie { get; }
    }
}
