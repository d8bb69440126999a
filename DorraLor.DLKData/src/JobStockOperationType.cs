/*
 * Stock operation kinds: Load (0) and Unload (1).
 */
namespace DorraLor.DLKData
{
    public enum JobStockOperationType { Load, Unload }
}
