/*
 * Item kinds as single bits, so a value can hold several kinds together.
 */
using System;

namespace DorraLor.DLKData
{
    [Flags]
    public enum JobItemType
    {
        None = 0,
        Facade = 1,
        CasementOpening = 2,
        SlidingOpening = 4,
        Louvres = 8,
        FoldingOpening = 16,
        Frame = 32,
        MullionAndRail = 64,
        /// <summary>
        /// All is 127, the sum of the seven single bits.
        /// </summary>
        All = Facade | CasementOpening | SlidingOpening | Louvres | FoldingOpening | Frame | MullionAndRail
    }
}
