/*
 * Defines log levels as integer constants, rising from exception at 1 to debug at 4.
 */
using System.Runtime.CompilerServices;


//==============================================================================
namespace DorraLor.FpReport.Utilities
//==============================================================================
{
    //==========================================================================
    public static class LogLevel
    //==========================================================================
    {
        /// <summary>
        /// As const fields, these values are compiled into each calling assembly, so changing one
        /// needs those callers rebuilt.
        /// </summary>
        public const int EXCEPTION = 1;
        public const int WARNING = 2;
        public const int INFO = 3;
        public const int DEBUG = 4;
    }

}
