/*
 * Fixed font names and sizes offered as choices; AllowedFonts hands out one shared array, while
 * AllowedSizes builds a new array on each call.
 */
namespace DorraLor.FpReport
{
    static public  class FontUtils
    {

        static string[] _fnts = new string[] { "Calibri", "Arial", "Consolas", "Times New Roman", "MS Sans Serif"};

        static public string[] AllowedFonts
        {
            get { return _fnts; }
        }

        static public int[] AllowedSizes
        {
            get { int[] fnts = new int [] { 7, 8, 9, 10, 11 }; return fnts; }
        }

    }
}
