/*
 * Byte-backed orientations; Both is its own member, 3, beside Horizontal 1 and Vertical 2.
 */
namespace DorraLor.DLKData
{
    public enum JobOrientationType : byte { Unknown, Horizontal, Vertical, Both }
}
