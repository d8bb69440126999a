/*
 * Static helpers for report layout and codes. They convert millimetres to screen pixels and to or
 * from the resolution reported by a C1 Preview RenderGraphics, give fixed A4 and A3 sizes in
 * millimetres, reformat numeric ids, and decode angles stored as packed integers. They also encode
 * barcode values into the character sequences used for EAN-13 or starred codes. No state is kept
 * apart from constants, and the resolution methods create a new RenderGraphics on each call.
 */
using System;
using C1.C1Preview ;

namespace FppUtilities
{
     public static partial class FppUtility
    {


        private const double mmToPixels = 3.779527559;
        private const int A4Height = 297;
        private const int A4Width = 210;
        private const int A3Height = 420;
        private const int A3Width = 297;

        //--
        public static int ConvertMmToPixels(int value)
        {
            // Convert.ToInt32 rounds to the nearest integer, with halves going to even: 10 mm
            // gives 37.795, then 38.
            return Convert.ToInt32(value * mmToPixels);
        }

        //--
        public static float ConvertMmToPrinterResPoints(float value)
        {
            //Reporting print resolution is 600dpi not 96dpi
            RenderGraphics renderGraphics = new RenderGraphics();
            // The resolution is read on every call; differing horizontal and vertical values raise
            // an exception rather than using either one.
            float x = renderGraphics.Graphics.DpiX;
            float y = renderGraphics.Graphics.DpiY;

            if (x != y)
                throw new Exception("Error in reporting printer resolution");

            Unit unit = new Unit(value, C1.C1Preview.UnitTypeEnum.Mm);
            
            // Millimetres go to inches and are then multiplied by the dots per inch: at 600 dpi,
            // 25.4 mm gives 600.
            return (float)unit.ConvertUnit( C1.C1Preview.UnitTypeEnum.Inch) * x;
        }

        //-- converts the Printer Resoulut
        public static float ConvertPrinterResToMm(float value)
        {
            //Reporting print resolution is 600dpi not 96dpi
            RenderGraphics renderGraphics = new RenderGraphics();
            float x = renderGraphics.Graphics.DpiX;
            float y = renderGraphics.Graphics.DpiY;

            if (x != y)
                throw new Exception("Error in reporting printer resolution");
            
            Unit unit = new Unit(value , C1.C1Preview.UnitTypeEnum.Inch);

            // The value is treated as dots: converting it as inches to millimetres and dividing by
            // dpi equals value / dpi × 25.4, so 600 at 600 dpi gives 25.4 mm.
            return ((float)unit.ConvertUnit(C1.C1Preview.UnitTypeEnum.Mm) / x);
        }

        //-- 
        public static float ConvertPrinterResToMm(float value, float scaleFactor)
        {
           // Divides the result by scaleFactor; a factor of 0 gives an infinite or NaN float
           // instead of an exception.
           return ConvertPrinterResToMm(value) * ( 1 / scaleFactor);
        }


        public static int GetA3Height
        {
          get { return A3Height; }
        }

        public static int GetA3Width
        {
          get {return A3Width; }
        }

        public static int GetA4Height
        {
            get { return A4Height; }
        }

        public static int GetA4Width
        {
            get { return A4Width; }
        }

        public static int RepWidth
        {
            // The A4 width less 20 mm gives 190 mm; the A3 variant below gives 277 mm.
            get { return A4Width - 20; }
        }

        public static int RepWidthA3
        {
            get { return A3Width - 20 ; }
        }

        /// <summary>
        /// Keeps only the digits of an id, e.g. "12.3456.78" gives "12345678".
        /// </summary>
        public static string ConvertOnlyDigitsId(string sid)
        {
            // char.IsDigit also accepts non-ASCII decimal digits such as Arabic-Indic ones; a null
            // sid throws.
            return new string(Array.FindAll(sid.ToCharArray(), char.IsDigit));
        }




        /// <summary>
        /// Only IDs of exactly 19 characters are reformatted. Any other length is returned
        /// unchanged. Characters 17 and 18 are not used.
        /// </summary>
        public static string ConvertNewId(string sid)
        {
            string suniqid;
            // A null sid throws NullReferenceException here. "1234567890123456789" becomes
            // "12.3456.78.90123456.7", which is groups of 2, 4, 2, 8 and 1 characters.
            if (sid.Length != 19) suniqid = sid;
            else
            {
                System.Text.StringBuilder myForm = new System.Text.StringBuilder();

                myForm.Append(sid[0]);
                myForm.Append(sid[1]);
                myForm.Append(".");
                myForm.Append(sid[2]); myForm.Append(sid[3]);
                myForm.Append(sid[4]);
                myForm.Append(sid[5]);
                myForm.Append(".");
                myForm.Append(sid[6]);
                myForm.Append(sid[7]);
                myForm.Append(".");
                myForm.Append(sid[8]);
                myForm.Append(sid[9]);
                myForm.Append(sid[10]);
                myForm.Append(sid[11]);
                myForm.Append(sid[12]);
                myForm.Append(sid[13]);
                myForm.Append(sid[14]);
                myForm.Append(sid[15]);
                myForm.Append(".");
                myForm.Append(sid[16]);
                suniqid = myForm.ToString();
            }
            return suniqid;
        }


        public static bool IsBevelledAngle(double angle, ref double newangle)
        {
            bool bUgElemUncommon = false;
            // LessOrEqual allows 0.01 over, so angles below 360.01 come back unchanged with false;
            // larger values are read as packed.
            if (MathUtility.CheckTolerance(angle, 360, ToleranceCheckTypeEnum.LessOrEqual))
            {
                newangle = angle;
                return bUgElemUncommon;
            }
            else
            {
                bUgElemUncommon = true;
            }
            // The integer part is padded to ten digits, and its last five digits are read as three
            // whole and two decimal digits. So 4525 gives "0000004525", then "045.25", then 45.25,
            // and 9000 gives 90. Any digits before the last five and any fraction are dropped.
            string padded = ((int)angle).ToString("D10");

            string vtemp = padded.Substring(5, 3) + padded.Substring(8, 2);

            string vtempstr = vtemp.Substring(0, 3) + "." + vtemp.Substring(3, 2);

            System.Globalization.NumberFormatInfo pointFormat = new System.Globalization.NumberFormatInfo();
            pointFormat.NumberDecimalSeparator = ".";
            // The explicit "." separator makes parsing independent of the current culture.
            newangle = Convert.ToDouble(vtempstr, pointFormat);
            return bUgElemUncommon;
        }


        /// <summary>
        /// Type 0 builds EAN-13 text, Type 1 wraps the value in asterisks, and any other type
        /// returns BC unchanged.
        /// </summary>
        public static string CodificaBC(string BC, short Type)
        {
            string barcodecodified = BC;
            if (Type == 0)//EAN-13
            {
                string sbarcode;
                int iiBarDigit, iiAdd;

                string scod1 = "000000000000";
                char cbarparitydigit = (char)0;

                iiBarDigit = BC.Length;
                // Shorter codes are padded on the right with zeros to 12 digits; a code longer
                // than 12 characters makes Substring throw ArgumentOutOfRangeException.
                barcodecodified += scod1.Substring(0, 12 - iiBarDigit);

                sbarcode = barcodecodified;
                int iiDispari = 0;
                int iiPari = 0;
                // Computes the EAN-13 check digit, where digits at odd indexes weigh 3 and even
                // ones 1. For "400638133393" the even sum is 20 and the odd sum is 23 × 3 = 69;
                // the total is 89, and (10 − 9) % 10 gives check digit 1.
                for (iiAdd = 0; iiAdd < 12; iiAdd++)
                {
                    if (((iiAdd % 2) != 0))
                        iiDispari = iiDispari + ((byte)(sbarcode[iiAdd]) - 48);
                    else
                        iiPari = iiPari + ((byte)(sbarcode[iiAdd]) - 48);
                }
                iiDispari = iiDispari * 3;
                int istemp = (iiPari + iiDispari) % 10;
                int iitemp = (10 - istemp) % 10;
                int icomp = 48 + iitemp;
                cbarparitydigit = (char)icomp;



                char c2as = sbarcode[2];
                char c2bs = sbarcode[3];
                char c2cs = sbarcode[4];
                char c2ds = sbarcode[5];
                char c2es = sbarcode[6];

                // The first digit decides, for indexes 2 to 6, whether each digit d becomes 48 + d
                // ('0'–'9') or 64 + d ('@'–'I'), following the EAN-13 parity table. A first
                // character outside '0'–'9' leaves the plain copies taken above.
                switch (sbarcode[0])
                {
                    case '0':
                        c2as = (char)(48 + sbarcode[2] - 48);
                        c2bs = (char)(48 + sbarcode[3] - 48);
                        c2cs = (char)(48 + sbarcode[4] - 48);
                        c2ds = (char)(48 + sbarcode[5] - 48);
                        c2es = (char)(48 + sbarcode[6] - 48);
                        break;
                    case '1':
                        c2as = (char)(48 + sbarcode[2] - 48);
                        c2bs = (char)(64 + sbarcode[3] - 48);
                        c2cs = (char)(48 + sbarcode[4] - 48);
                        c2ds = (char)(64 + sbarcode[5] - 48);
                        c2es = (char)(64 + sbarcode[6] - 48);
                        break;
                    case '2':
                        c2as = (char)(48 + sbarcode[2] - 48);
                        c2bs = (char)(64 + sbarcode[3] - 48);
                        c2cs = (char)(64 + sbarcode[4] - 48);
                        c2ds = (char)(48 + sbarcode[5] - 48);
                        c2es = (char)(64 + sbarcode[6] - 48);
                        break;
                    case '3':
                        c2as = (char)(48 + sbarcode[2] - 48);
                        c2bs = (char)(64 + sbarcode[3] - 48);
                        c2cs = (char)(64 + sbarcode[4] - 48);
                        c2ds = (char)(64 + sbarcode[5] - 48);
                        c2es = (char)(48 + sbarcode[6] - 48);
                        break;
                    case '4':
                        c2as = (char)(64 + sbarcode[2] - 48);
                        c2bs = (char)(48 + sbarcode[3] - 48);
                        c2cs = (char)(48 + sbarcode[4] - 48);
                        c2ds = (char)(64 + sbarcode[5] - 48);
                        c2es = (char)(64 + sbarcode[6] - 48);
                        break;
                    case '5':
                        c2as = (char)(64 + sbarcode[2] - 48);
                        c2bs = (char)(64 + sbarcode[3] - 48);
                        c2cs = (char)(48 + sbarcode[4] - 48);
                        c2ds = (char)(48 + sbarcode[5] - 48);
                        c2es = (char)(64 + sbarcode[6] - 48);
                        break;
                    case '6':
                        c2as = (char)(64 + sbarcode[2] - 48);
                        c2bs = (char)(64 + sbarcode[3] - 48);
                        c2cs = (char)(64 + sbarcode[4] - 48);
                        c2ds = (char)(48 + sbarcode[5] - 48);
                        c2es = (char)(48 + sbarcode[6] - 48);
                        break;
                    case '7':
                        c2as = (char)(64 + sbarcode[2] - 48);
                        c2bs = (char)(48 + sbarcode[3] - 48);
                        c2cs = (char)(64 + sbarcode[4] - 48);
                        c2ds = (char)(48 + sbarcode[5] - 48);
                        c2es = (char)(64 + sbarcode[6] - 48);
                        break;
                    case '8':
                        c2as = (char)(64 + sbarcode[2] - 48);
                        c2bs = (char)(48 + sbarcode[3] - 48);
                        c2cs = (char)(64 + sbarcode[4] - 48);
                        c2ds = (char)(64 + sbarcode[5] - 48);
                        c2es = (char)(48 + sbarcode[6] - 48);
                        break;
                    case '9':
                        c2as = (char)(64 + sbarcode[2] - 48);
                        c2bs = (char)(64 + sbarcode[3] - 48);
                        c2cs = (char)(48 + sbarcode[4] - 48);
                        c2ds = (char)(64 + sbarcode[5] - 48);
                        c2es = (char)(48 + sbarcode[6] - 48);
                        break;

                }
                // The digits at indexes 7 to 11 always use 80 + d ('P'–'Y').
                char right11 = (char)(80 + sbarcode[11] - 48);
                char right10 = (char)(80 + sbarcode[10] - 48);
                char right9 = (char)(80 + sbarcode[9] - 48);
                char right8 = (char)(80 + sbarcode[8] - 48);
                char right7 = (char)(80 + sbarcode[7] - 48);
                // The first digit maps to 33 + d and the second to 96 + d, a '|' (124) separates
                // the halves, and the check digit becomes 112 + d. For "400638133393" the text
                // starts with '%' and '`' and ends with 'q'.
                char cz = (char)(33 + sbarcode[0] - 48);
                char cy = (char)(96 + sbarcode[1] - 48);
                char cs = (char)(124);
                char code = (char)(112 + cbarparitydigit - 48);
                // The result has 14 characters: seven on the left, the separator, five on the
                // right and the check character.
                barcodecodified = "";
                barcodecodified += cz;
                barcodecodified += cy;
                barcodecodified += c2as;
                barcodecodified += c2bs;
                barcodecodified += c2cs;
                barcodecodified += c2ds;
                barcodecodified += c2es;
                barcodecodified += cs;
                barcodecodified += right7;
                barcodecodified += right8;
                barcodecodified += right9;
                barcodecodified += right10;
                barcodecodified += right11;
                barcodecodified += code;

            }
            else if (Type == 1)//otm
            {
                // Only an asterisk is added at each end, so "123" becomes "*123*".
                barcodecodified = "*" + BC + "*";
            }
            return barcodecodified;
        }



    }
}
