/*
 * Section for the XML data manager that holds only a Path.
 */
namespace DorraLor.DLKData
{
    public interface IDLKitIniXMLDataManagerSection
    {
        string Path { get; set; }
    }
}
