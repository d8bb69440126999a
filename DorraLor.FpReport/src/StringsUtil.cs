using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DorraLor.FpReport 
{
   public static class StringsUtil
    {

       /// <summary>
       /// Each piece is converted with Convert.ChangeType, which uses the current culture. An empty
       /// piece, such as one from "1||2", throws for numeric types, and a null input throws on
       /// Split.
       /// </summary>
       public static TOut[] ConvertStringToIntArray<TOut>(string stringToConvert, char sep = '|')
       {
            string[] stringsArray = stringToConvert.Split(sep);

            TOut[] arrays = Array.ConvertAll(stringsArray, new Converter<string, TOut>((string input) => (TOut)Convert.ChangeType(input, typeof(TOut))));

            return arrays;
       }

        /// <summary>
        /// Elements are joined with sep, so {1,2,3} gives "1|2|3" with the default separator.
        /// </summary>
        public static string ConvertTInArrayToString<TIn>(TIn[] arrayToConvert, char sep = '|')
        {
            string str = string.Empty;
            for (int i = 0; i < arrayToConvert.Length; i++)
            {
                if (i == arrayToConvert.Length - 1)
                    str += arrayToConvert[i];
                else
                    str += arrayToConvert[i] + sep.ToString();
                    
            }

            return str;
        }

        /// <summary>
        /// Writes every decimal number of the text (inches, "." as separator) as whole inches and a
        /// fraction rounded to 1/16 and reduced, so "|24.5 x 36.0625" gives "|24 1/2 x 36 1/16";
        /// the rest of the text is kept as it is.
        /// </summary>
        public static string parseInchToInchFraction(string text)
        {
            return Regex.Replace(text, @"\d+\.\d+", m => MeasurementUnits.ConvertMMtoInchFract(decimal.Parse(m.Value, CultureInfo.InvariantCulture), false, 0.0625m));
        }
    }
}
