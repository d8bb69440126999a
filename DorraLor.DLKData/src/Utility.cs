/*
 * Static helpers for this assembly: finding the assembly's directory, turning a code string into
 * an encoded barcode character string (EAN-13 with a computed check digit, or Code 39 with start
 * and stop characters), rendering a job's DXF drawing to an image, and reversing a rolling XOR
 * applied to Base64 text. The members keep no shared state and can be called in any order.
 */
namespace DorraLor.DLKData
{
    using System;
    using DorraLor.Core.FPPro.Interop;

    internal static class Utility
    {
        /// <summary>
        /// Returns the directory of the executing assembly; if reading that location throws, it
        /// returns the WinForms startup directory instead.
        /// </summary>
        public static string AssemblyLocation
        {
            get
            {
                try
                {
                    return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                }
                catch
                {
                    return System.Windows.Forms.Application.StartupPath;
                }
            }
        }

        #region BARCODE
        /// <summary>
        /// Normalises the input to 12 digits and computes the EAN-13 check digit. It then remaps
        /// each position into a character range chosen by its role, so the 14-character result
        /// carries the digits and their parity. A null code throws on code.Length.
        /// </summary>
        private static string GetBarCodeEAN13(string code)
        {
            System.Text.StringBuilder vBarCode = new System.Text.StringBuilder(14);

            // Longer input keeps only its first 12 characters, so a supplied 13th check digit is
            // dropped and recomputed. Shorter input is left-padded with zeros, e.g. "12345"
            // becomes "000000012345".
            if (code.Length > 12)
            {
                vBarCode.Append(code.Substring(0, 12));
            }
            else
            {
                vBarCode.Append(code.PadLeft(12, '0'));
            }

            vBarCode.Append("00"); // placeholder characters, overwritten below

            int vOddSum = 0;
            int vEvenSum = 0;
            // This is EAN-13 weighting despite the names: even indices have weight 1, odd indices
            // weight 3. Example "400638133393": even-index sum 20, odd-index sum 23×3=69, total
            // 89, check (10-9)%10 = 1. The outer %10 makes a total ending in 0 give check 0 rather
            // than 10.
            for (int i = 0; i < 12; i++)
            {
                if (i % 2 != 0)
                {
                    vOddSum = vOddSum + vBarCode[i] - 48;
                }
                else
                {
                    vEvenSum = vEvenSum + vBarCode[i] - 48;
                }
            }
            vOddSum = vOddSum * 3;
            char vCheckDigit = (char)(48 + ((10 - ((vEvenSum + vOddSum) % 10)) % 10));

            // The first digit selects, following the EAN-13 parity table, which of positions 2-6
            // get offset 64 (e.g. '3' becomes 'C') and which keep offset 48 (digit unchanged);
            // position 1 is mapped separately below. A non-digit first character matches no case
            // and leaves these positions as they are.
            switch (vBarCode[0])
            {
                case '0':
                    vBarCode[2] = (char)(48 + vBarCode[2] - 48);
                    vBarCode[3] = (char)(48 + vBarCode[3] - 48);
                    vBarCode[4] = (char)(48 + vBarCode[4] - 48);
                    vBarCode[5] = (char)(48 + vBarCode[5] - 48);
                    vBarCode[6] = (char)(48 + vBarCode[6] - 48);
                    break;
                case '1':
                    vBarCode[2] = (char)(48 + vBarCode[2] - 48);
                    vBarCode[3] = (char)(64 + vBarCode[3] - 48);
                    vBarCode[4] = (char)(48 + vBarCode[4] - 48);
                    vBarCode[5] = (char)(64 + vBarCode[5] - 48);
                    vBarCode[6] = (char)(64 + vBarCode[6] - 48);
                    break;
                case '2':
                    vBarCode[2] = (char)(48 + vBarCode[2] - 48);
                    vBarCode[3] = (char)(64 + vBarCode[3] - 48);
                    vBarCode[4] = (char)(64 + vBarCode[4] - 48);
                    vBarCode[5] = (char)(48 + vBarCode[5] - 48);
                    vBarCode[6] = (char)(64 + vBarCode[6] - 48);
                    break;
                case '3':
                    vBarCode[2] = (char)(48 + vBarCode[2] - 48);
                    vBarCode[3] = (char)(64 + vBarCode[3] - 48);
                    vBarCode[4] = (char)(64 + vBarCode[4] - 48);
                    vBarCode[5] = (char)(64 + vBarCode[5] - 48);
                    vBarCode[6] = (char)(48 + vBarCode[6] - 48);
                    break;
                case '4':
                    vBarCode[2] = (char)(64 + vBarCode[2] - 48);
                    vBarCode[3] = (char)(48 + vBarCode[3] - 48);
                    vBarCode[4] = (char)(48 + vBarCode[4] - 48);
                    vBarCode[5] = (char)(64 + vBarCode[5] - 48);
                    vBarCode[6] = (char)(64 + vBarCode[6] - 48);
                    break;
                case '5':
                    vBarCode[2] = (char)(64 + vBarCode[2] - 48);
                    vBarCode[3] = (char)(64 + vBarCode[3] - 48);
                    vBarCode[4] = (char)(48 + vBarCode[4] - 48);
                    vBarCode[5] = (char)(48 + vBarCode[5] - 48);
                    vBarCode[6] = (char)(64 + vBarCode[6] - 48);
                    break;
                case '6':
                    vBarCode[2] = (char)(64 + vBarCode[2] - 48);
                    vBarCode[3] = (char)(64 + vBarCode[3] - 48);
                    vBarCode[4] = (char)(64 + vBarCode[4] - 48);
                    vBarCode[5] = (char)(48 + vBarCode[5] - 48);
                    vBarCode[6] = (char)(48 + vBarCode[6] - 48);
                    break;
                case '7':
                    vBarCode[2] = (char)(64 + vBarCode[2] - 48);
                    vBarCode[3] = (char)(48 + vBarCode[3] - 48);
                    vBarCode[4] = (char)(64 + vBarCode[4] - 48);
                    vBarCode[5] = (char)(48 + vBarCode[5] - 48);
                    vBarCode[6] = (char)(64 + vBarCode[6] - 48);
                    break;
                case '8':
                    vBarCode[2] = (char)(64 + vBarCode[2] - 48);
                    vBarCode[3] = (char)(48 + vBarCode[3] - 48);
                    vBarCode[4] = (char)(64 + vBarCode[4] - 48);
                    vBarCode[5] = (char)(64 + vBarCode[5] - 48);
                    vBarCode[6] = (char)(48 + vBarCode[6] - 48);
                    break;
                case '9':
                    vBarCode[2] = (char)(64 + vBarCode[2] - 48);
                    vBarCode[3] = (char)(64 + vBarCode[3] - 48);
                    vBarCode[4] = (char)(48 + vBarCode[4] - 48);
                    vBarCode[5] = (char)(64 + vBarCode[5] - 48);
                    vBarCode[6] = (char)(48 + vBarCode[6] - 48);
                    break;
            }


            // Digits at indices 7-11 move one place right into 8-12 with offset 80. Working from
            // the highest index down reads each source before it is overwritten. Index 7 is then
            // free for the '|' separator.
            vBarCode[12] = (char)(80 + vBarCode[11] - 48);
            vBarCode[11] = (char)(80 + vBarCode[10] - 48);
            vBarCode[10] = (char)(80 + vBarCode[9] - 48);
            vBarCode[9] = (char)(80 + vBarCode[8] - 48);
            vBarCode[8] = (char)(80 + vBarCode[7] - 48);

            // The leading digit maps into the range starting at '!' (33), index 1 into the range
            // starting at '`' (96), and the check digit at index 13 into the range starting at 'p'
            // (112).
            vBarCode[0] = (char)(33 + vBarCode[0] - 48);
            vBarCode[1] = (char)(96 + vBarCode[1] - 48);
            vBarCode[7] = '|';
            vBarCode[13] = (char)(112 + vCheckDigit - 48);

            return vBarCode.ToString();
        }

        /// <summary>
        /// '*' is the Code 39 start and stop character; the text is passed through with no check of
        /// its characters.
        /// </summary>
        private static string GetBarCodeCODE39(string code)
        {
            return "*" + code + "*";
        }

        public static string GetBarCode(JobBarCodeType type, string code)
        {
            switch (type)
            {
                case JobBarCodeType.EAN13:
                    return GetBarCodeEAN13(code);

                case JobBarCodeType.CODE39:
                    return GetBarCodeCODE39(code);

                // Any other type returns the code unaltered.
                default:
                    return code;
            }
        }

        #endregion

        #region DXFIMAGE

        /// <summary>
        /// Renders the file named by jobDxf.FullDXF at the requested width and height; a null
        /// jobDxf throws before rendering.
        /// </summary>
        public static System.Drawing.Image GetDXF(int width, int height, IJobDxf jobDxf)
        {
            return DorraLor.Core.FPPro.FPProDXFFile.CreateImageFromFile(jobDxf.FullDXF, width, height, false, false, false, 0d);
        }

        #endregion

        /// <summary>
        /// Base64-decodes the input and takes byte 0 as the starting key. Each later byte is XORed
        /// with the key, which then rises by one modulo 255, so 254 wraps to 0. The output is one
        /// byte shorter than the decoded data. Invalid Base64 throws FormatException.
        /// </summary>
        public static string Decrypt(string encrypted)
        {
            if (string.IsNullOrEmpty(encrypted))
            {
                return string.Empty;
            }

            byte[] vEncryptedBytes = Convert.FromBase64String(encrypted);
            byte[] vDecryptedBytes = new byte[vEncryptedBytes.Length - 1];
            byte vKey = vEncryptedBytes[0];

            for (int i = 1; i < vEncryptedBytes.Length; i++)
            {
                vDecryptedBytes[i - 1] = (byte)(vEncryptedBytes[i] ^ vKey);
                vKey = (byte)((vKey + 1) % 255);
            }

            // Under ASCII decoding, bytes above 127 become '?'.
            return System.Text.Encoding.ASCII.GetString(vDecryptedBytes);
        }
    }

}
