/*
 * Byte-backed element kinds; Unknown (0) is the default value.
 */
namespace DorraLor.DLKData
{
    public enum JobType : byte { Unknown, Job, Item, Fitting, Piece, Glass, Panel, FittingDash, FittingLine }
}
