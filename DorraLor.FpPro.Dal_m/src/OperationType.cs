/*
 * Implicit values make NOTHING 0, ADDED 1 and MODIFIED 2, while DELETED is set to 4.
 */
namespace DorraLor.FpPro.Dal_m
{
    public enum OperationType
    {
        NOTHING,
        ADDED,
        MODIFIED,
        DELETED = 4
    }
}
