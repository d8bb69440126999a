/*
 * Section that picks the data manager by JobDataManagerType and holds image, section, dxf,
 * document and quality strings.
 */
namespace DorraLor.DLKData
{
    public interface IDLKitIniDataSourceSection
    {
        JobDataManagerType DataManager { get; set; }
        string Image { get; set; }
        string Section { get; set; }
        string Dxf { get; set; }
        string Document { get; set; }
        string Quality { get; set; }
    }
}
