/*
 * Barcode symbologies that IJobBarCode.GetBarCode accepts: EAN13 and CODE39.
 */
namespace DorraLor.DLKData
{
    public enum JobBarCodeType { EAN13, CODE39 }
}
