/*
 * Formats lengths given in millimetres, masses in kilograms and areas in square millimetres for a
 * unit system fixed once in the static constructor. Each Format method branches on that system,
 * converts with the Convert* factors and rounds to a default or given number of digits. It can
 * also append a unit label translated through FppTranslatorMsg, and the Current* members and
 * AreaUnitString return the same labels on their own. Inch values can also be written as fractions
 * or as feet and fractional inches.
 */
using DorraLor.Core.FPPro;
using System;
using Translator = FppTranslator.FppTranslatorMsg;

namespace FppUtilities
{
    static public class MeasurementUnits
    {
        private static DistanceUnitType _distanceUnit;
        private static MassUnitType _massUnit;
        private static MeasurementSytem _measurementSys;


        static MeasurementUnits()
        {
            _distanceUnit = DistanceUnitType.Meter;
            _massUnit = MassUnitType.Kg;
            _measurementSys = MeasurementSytem.SI;

            // Read only once: just the exact text "MM" keeps SI, so "mm", null or any other value
            // selects imperial, and later changes to the setting are not seen.
            if (FPProIni.General.MeasurementUnit != "MM")
            {
                _measurementSys = MeasurementSytem.Imperial;
                _distanceUnit = DistanceUnitType.Foot;
                _massUnit = MassUnitType.Pound;
            }
            
        }

        public static DistanceUnitType DistanceUnit
        {
            get { return _distanceUnit; }
        }

        public static MassUnitType MassUnit
        {
            get { return _massUnit; }
        }


        /// <summary>
        /// useInchOrMm picks inches or millimetres over feet or metres. A digits value of -1 means
        /// the default: 3 for inches and feet, 1 for mm and 2 for metres. Any other value must be 0
        /// to 15, or Math.Round throws.
        /// </summary>
        public static string FormatDistance(double value, bool useInchOrMm = false, bool addUnit = false , int sIdigits = -1, int iMdigits = -1, bool useSiCeiling = false, bool useImCeiling = false)
        {

            if (_measurementSys == MeasurementSytem.Imperial) 
            {
                if (useInchOrMm)
                {
                    double inchmm = 0;
                    if (iMdigits == -1)
                    {
                        // 1000 mm gives 39.37007874, which rounds to 39.37.
                        inchmm = Math.Round(ConvertToInches(value), 3);
                    }
                    else
                    {
                        inchmm = Math.Round(ConvertToInches(value), iMdigits);
                    }


                    // Ceiling runs after rounding, so 12.3004 first becomes 12.3 and then 13.
                    if (useImCeiling)
                        inchmm = Math.Ceiling(inchmm);

                    if (addUnit)
                        return string.Format("{0} {1}", inchmm, Translator.GetValue("inch", ""));

                    // ToString and string.Format use the current culture, so the decimal separator
                    // follows the machine settings.
                    return inchmm.ToString();
                }
                else //feet
                {
                    double inchmm = 0;
                    if (iMdigits == -1)
                    {
                        // 1000 mm gives 3.2808399, shown as 3.281.
                        inchmm = Math.Round(ConvertToInFeet(value), 3);
                    }
                    else
                    {
                        inchmm = Math.Round(ConvertToInFeet(value), iMdigits);
                    }
                    
                    if (useImCeiling)
                        inchmm = Math.Ceiling(inchmm);

                    if (addUnit)
                        return string.Format("{0} {1}", inchmm, Translator.GetValue("IDL_FT", ""));

                    return inchmm.ToString();
                }

            }
            else //-- SI
            {
                if (useInchOrMm)
                {
                    double siVal = 0;

                    if (sIdigits == -1)
                    {
                        // The input is already in millimetres, so it is only rounded, with halves
                        // going to even: 2.25 with 1 digit gives 2.2.
                        siVal = Math.Round(value, 1);
                    }
                    else
                    {
                        siVal = Math.Round(value, sIdigits);
                    }

                    if (useSiCeiling)
                        siVal = Math.Ceiling(siVal);

                    if (addUnit)
                        return string.Format("{0} {1}", siVal, Translator.GetValue("mm", ""));

                    return siVal.ToString();
                }
                else //-- m
                {
                    double siVal = 0;

                    if (sIdigits == -1)
                    {
                        // 1234 mm gives 1.234 m, shown as 1.23.
                        siVal = Math.Round(ConvertToMeters(value), 2);
                    }
                    else
                    {
                        siVal = Math.Round(ConvertToMeters(value), sIdigits);
                    }

                    if (useSiCeiling)
                        siVal = Math.Ceiling(siVal);

                    if (addUnit)
                        return string.Format("{0} {1}", siVal, Translator.GetValue("IDL_M", ""));

                    return siVal.ToString();
                }
            }

        }

        /// <summary>
        /// The mass is in kilograms, and both systems default to 2 digits: 10 kg gives 22.05 lb in
        /// imperial.
        /// </summary>
        public static string FormatMass(double value, bool addUnit = false, int sIdigits = -1, int iMdigits = -1 )
        {
            if (_measurementSys == MeasurementSytem.Imperial)
            {
                double lb = 0;
                if (iMdigits != -1)
                    lb = Math.Round(ConvertToPounds(value), iMdigits);
                else
                    lb = Math.Round(ConvertToPounds(value), 2);                    

                if (addUnit)
                    return string.Format("{0} {1}", lb, Translator.GetValue("IDL_AV", ""));

                return lb.ToString();
            }
            else //-- SI
            {
                double kg = 0;
                if (sIdigits != -1)
                    kg = Math.Round(value, sIdigits);
                else
                    kg = Math.Round(value, 2);

                if (addUnit)
                    return string.Format("{0} {1}", kg, Translator.GetValue("IDL_KG", ""));

                return kg.ToString();
            }

        }

        /// <summary>
        /// The area is in square millimetres: 1,000,000 gives 1 m² in SI and 10.76 sq ft in
        /// imperial, with 2 digits by default.
        /// </summary>
        public static string FormatArea(double value, bool addUnit = false, int sIdigits = -1, int iMdigits = -1)
        {
            if (_measurementSys == MeasurementSytem.Imperial)
            {
                double sqft = 0;
                if (iMdigits != -1)
                    sqft = Math.Round(ConvertToSquareFeet(value), iMdigits);
                else
                    sqft = Math.Round(ConvertToSquareFeet(value), 2);
                

                if (addUnit)
                    return string.Format("{0} {1}", sqft, Translator.GetValue("SQFT", ""));

                return sqft.ToString();
            }
            else //-- SI
            {
                double mq = 0;
                if (sIdigits != -1)
                    mq = Math.Round(ConvertToSquareMeters(value), sIdigits);
                else
                    mq = Math.Round(ConvertToSquareMeters(value), 2);

                if (addUnit)
                    return string.Format("{0} {1}", mq, Translator.GetValue("IDL_MQ", ""));

                return mq.ToString();
            }
        }

        /// <summary>
        /// The unit label FormatArea adds.
        /// </summary>
        public static string AreaUnitString
        {
            get
            {
                if (_measurementSys == MeasurementSytem.Imperial)
                    return Translator.GetValue("SQFT", "");
                return Translator.GetValue("IDL_MQ", "");
            }
        }

        /// <summary>
        /// A length in inches as whole inches and a fraction rounded to step and reduced: 24.5 with
        /// step 0.0625 (1/16) gives "24 1/2"; addUnit appends the inch mark.
        /// </summary>
        public static string ConvertMMtoInchFract(decimal inches, bool addUnit, decimal step)
        {
            // A step of 0.0625 gives a denominator of 16, and a step of 0 throws
            // DivideByZeroException.
            int denominator = (int)Math.Round(1 / step);
            // 0.375 inch gives 6 sixteenths, so whole is 0 and the fraction 6/16 reduces to 3/8;
            // the whole part is written only when above zero, giving "3/8".
            int units = (int)Math.Round(inches * denominator);
            int whole = units / denominator, num = units % denominator, den = denominator;
            // Only factors of 2 are cancelled, which reduces the fraction fully when the
            // denominator is a power of two.
            while (num > 0 && num % 2 == 0 && den % 2 == 0) { num /= 2; den /= 2; }
            // When num is 0 only the whole number is shown, so 24.0 gives "24" and 0.01 gives "0".
            string text = num == 0 ? whole.ToString() : (whole > 0 ? whole + " " : "") + num + "/" + den;
            return addUnit ? text + "\"" : text;
        }

        /// <summary>
        /// A length in inches as feet and inches with a fraction: 39.375 gives 3' 3 3/8.
        /// </summary>
        public static string ConvertInchDotToFeetAndInchFract(decimal inches, bool addUnit, decimal step)
        {
            // Rounding to the step before splitting keeps a value just under a foot from printing
            // as 12 inches: 35.99 with step 1/16 becomes 36 and gives "3' 0", not "2' 12".
            decimal rounded = Math.Round(inches / step) * step;
            int feet = (int)(rounded / 12);
            // Feet are always written, so 5 inches gives "0' 5"; addUnit adds the inch mark after
            // the inch part only.
            return feet + "' " + ConvertMMtoInchFract(rounded - feet * 12, addUnit, step);
        }

        public static string CurrentMassUnit
        {
            get
            {
                if (_measurementSys == MeasurementSytem.Imperial)
                {
                    return Translator.GetValue("IDL_AV", "");
                }
                else //-- SI
                {
                    return Translator.GetValue("IDL_KG", "");
                }
            }
        }

        /// <summary>
        /// Returns the same labels FormatDistance appends for the same useInchOrMm.
        /// </summary>
        public static string CurrentDistanceUnit(bool useInchOrMm)
        {
            if (_measurementSys == MeasurementSytem.Imperial)
            {
                if (useInchOrMm)
                {
                    return Translator.GetValue("inch", "");
                }
                else //feet
                {
                    return Translator.GetValue("IDL_FT", "");
                }

            }
            else//-- SI
            {
                if (useInchOrMm)
                {
                    return Translator.GetValue("mm", "");
                }
                else //-- m
                {
                    return Translator.GetValue("IDL_M", "");
                }
            }
        }

        public static double ConvertToMeters(double value)
        {
            return value * 0.001;
        }

        /// <summary>
        /// The digits overloads round the converted value, here and for inches and feet below.
        /// </summary>
        public static double ConvertToMeters(double value, int digits)
        {
            return Math.Round(value * 0.001, digits);
        }

        public static double ConvertToInches(double value)
        {
            // Converts millimetres to inches: 25.4 mm gives about 1.
            return value * 0.03937007874;
        }

        public static double ConvertToInches(double value, int digits)
        {
            return Math.Round(value * 0.03937007874, digits);
        }

        public static double ConvertToInFeet(double value)
        {
            // Converts millimetres to feet: 304.8 mm gives about 1.
            return value * 0.0032808399;
        }

        public static double ConvertToInFeet(double value, int digits)
        {
            return Math.Round(value * 0.0032808399, digits);
        }

        public static double ConvertToPounds(double value)
        {
            // Converts kilograms to pounds.
            return value * 2.204624420183;
        }

        public static double ConvertToSquareMeters(double value)
        {
            return value * 0.000001;
        }

        public static double ConvertToSquareFeet(double value)
        {
            // Converts square millimetres to square feet; the SI counterpart above divides by one
            // million.
            return value * 0.000010763910449;
        }
    }
}
