/*
 * Base data manager configuration contract with only Clone and Save.
 */
namespace DorraLor.DLKData
{
    public interface IDLKitDataManagerConfiguration
    {
        IDLKitDataManagerConfiguration Clone();
        void Save();
    }
}
