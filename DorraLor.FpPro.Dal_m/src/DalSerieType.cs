/*
 * Enumerates three serie kinds, 1 to 3, plus FPPDAL_EMPTY at -1.
 */
namespace DorraLor.FpPro.Dal_m
{
    public enum DalSerieType
    {
        FPPDAL_EMPTY = -1,
        FPPDAL_PROFILE = 1,
        FPPDAL_PANEL = 2,
        FPPDAL_GLASS = 3
    }
}
