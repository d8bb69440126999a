/*
 * Import levels; Assembly (0) is the default value.
 */
namespace DorraLor.DLKData
{
    public enum JobImportType { Assembly, Quality, Full }
}
