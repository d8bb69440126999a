/*
 * Holds a single string constant, FS, whose value is its name.
 */
using DorraLor.FpPro.Dal_m;

namespace DorraLor.FpPro.Dal_m
{
    public static class TabValCEValues
    {

        public const string FS= "FS";    
    }

}
