/*
 * Returns an object's barcode text in the requested JobBarCodeType symbology.
 */
namespace DorraLor.DLKData
{
    public interface IJobBarCode
    {
        string GetBarCode(JobBarCodeType type);
    }
}
