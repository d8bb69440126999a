/*
 * Unknown is -1, so a default-initialised value is Default (0).
 */
namespace DorraLor.DLKData
{
    public enum JobDataManagerType { Unknown = -1, Default = 0, FPPRO = 1, MSADB = 2 , XML = 3}
}
