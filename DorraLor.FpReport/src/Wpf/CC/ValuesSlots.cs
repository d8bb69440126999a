using DorraLor.Core.FPPro;

namespace DorraLor.FpReport.Wpf.CC
{
    /// <summary>
    /// Slots of FPProItemData.Values, behind MainMenuExp's GetValuesIdx methods. A straight piece
    /// holds, for each measure reference (CameraEsterna 1, AlettaEsterna 2, CameraInterna 3,
    /// AlettaInterna 4, IngombroMassimo 5) its length and its left and right cut angles at
    /// 3 * (reference - 1), +1 and +2 - so the overall length is at 12, the length FppFileManager
    /// reads (INDEX_VALUES_LENGTH), and the default reference's at 3 to 5, the values the cutting
    /// list compares when it merges pieces - and then the cut-off saw position (15); an arc piece
    /// holds its length at 4 (INDEX_VALUES_LENGTH_ARC, as the LSA reader reads it), its height and
    /// width at 5 and 6, its angles at 7 and 8 and its cut-off position at 9. A piece turned end
    /// for end (low drilling, or milling of a mirrored piece) has its angles swapped, as its
    /// machinings are then measured from Quote2.
    /// </summary>
    public static class ValuesSlots
    {
        public const int LENGTH = 12;
        public const int LENGTH_ARC = 4;
        private const int WIDTH_ARC = 6;
        public const int QUOTA_TRONCATRICE = 15;

        /// <summary>Length slot; a reference outside 1-5 (the cutting list's Icon) reads the overall length.</summary>
        public static int Length(bool arc, int reference)
        {
            if (arc)
                return LENGTH_ARC;
            return reference >= 1 && reference <= 5 ? 3 * (reference - 1) : LENGTH;
        }

        public static int QuotaTroncatrice(bool arc)
        {
            return arc ? WIDTH_ARC + 3 : QUOTA_TRONCATRICE;
        }

        public static int Angle(bool arc, int reference, bool left, bool turned)
        {
            return (arc ? WIDTH_ARC : Length(arc, reference)) + (left != turned ? 1 : 2);
        }

        /// <summary>True when the piece lies turned end for end in the given mode (CuttingListMode / MacListMode number).</summary>
        public static bool Turned(int mode, int mirroring)
        {
            return mode == (int)CuttingListMode.PuntaBassa || (mode == (int)CuttingListMode.Fresatrice && mirroring == 1);
        }
    }
}
