/*
 * Byte-backed fitting categories; None (0) is the default value.
 */
namespace DorraLor.DLKData
{
    public enum JobFittingCategoryType : byte { None, Piece, Linear, Square, Gasket }
}
