/*
 * Declares kernel32 imports for INI-style profile reads and writes and for CopyFileEx, plus
 * managed overloads. The overloads size a StringBuilder buffer, fill in defaults, and turn the
 * native return codes into bool, string or unsigned results. The write import is private, so
 * writes go through SetPrivateProfileString.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DorraLor.Core.Win32
{
    public static class Kernel32
    {
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern Int32 WritePrivateProfileString(String section, String key, String val, String filePath);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        public static extern Int32 GetPrivateProfileString(String section, String key, String def, StringBuilder retVal, Int32 size, String filePath);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileInt")]
        public static extern UInt32 GetPrivateProfileInt(String section, String key, Int32 def, String filePath);

        /// <summary>
        /// SetLastError lets callers read the failure code with Marshal.GetLastWin32Error after a
        /// false result.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CopyFileEx", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool CopyFileEx(string lpExistingFileName, string lpNewFileName, CopyProgressRoutine lpProgressRoutine, IntPtr lpData, ref bool pbCancel, CopyFileFlags dwCopyFlags);

        public static Boolean SetPrivateProfileString(String section, String key, String val, String filePath)
        {
            // The native call returns zero on failure, so any non-zero result maps to true.
            return WritePrivateProfileString(section, key, val, filePath) != 0;
        }

        public static String GetPrivateProfileString(String section, String key, String filePath)
        {
            // The buffer defaults to 512 characters, and the default value is an empty string.
            return GetPrivateProfileString(section, key, 512, String.Empty, filePath);
        }

        public static String GetPrivateProfileString(String section, String key, Int32 sizeValue, String filePath)
        {
            return GetPrivateProfileString(section, key, sizeValue, String.Empty, filePath);
        }

        public static String GetPrivateProfileString(String section, String key, String defaultValue, String filePath)
        {
            // The buffer is at least 512 characters and grows to the length of a longer default
            // value.
            return GetPrivateProfileString(section, key, Math.Max(512, defaultValue.Length), defaultValue, filePath);
        }

        public static String GetPrivateProfileString(String section, String key, Int32 sizeValue, String defaultValue, String filePath)
        {
            StringBuilder SB = new StringBuilder(sizeValue);
            // The native character count is ignored, and the result is whatever the call wrote
            // into the buffer, up to its capacity.
            GetPrivateProfileString(section, key, defaultValue, SB, SB.Capacity, filePath);
            return SB.ToString();
        }

        public static UInt32 GetPrivateProfileInt(String section, String key, String filePath)
        {
            // A missing key reads as 0.
            return GetPrivateProfileInt(section, key, 0, filePath);
        }
    }
}
