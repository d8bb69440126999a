/*
 * Holds report header values as public fields. Every string starts empty and every count at zero,
 * so a fresh instance carries no null text.
 */
namespace DorraLor.FpReport.Reports
{
    public class FpHeaderTT
    {
        public string JobName;
        public string JobDescr;
        public string JobClientSite;
        public string LogoPers;
        public string Logo1;
        public string Logo2;
        public string Date;
        public string Time;
        public int ItemsNum;
        public int NumStruttureTotale;
        public int SightInt;
        public string RagSoc;
        public string Descr1;
        public string Descr2;
        public string AltreInfo;
        public string UwAverage;
        public string PrintFontName;
        public string PrintFontNameDefault;
        public int PrintFontSize;


        public FpHeaderTT()
        {
            JobName = string.Empty;
            JobDescr = string.Empty;
            JobClientSite = string.Empty;
            LogoPers = string.Empty;
            Logo1 = string.Empty;
            Logo2 = string.Empty;
            Date = string.Empty;
            Time = string.Empty;
            ItemsNum = 0;
            NumStruttureTotale = 0;
            SightInt = 0;
            RagSoc = string.Empty;
            Descr1 = string.Empty;
            Descr2 = string.Empty;
            AltreInfo = string.Empty;
            UwAverage = string.Empty;
            PrintFontName = string.Empty;
            PrintFontNameDefault = string.Empty;
            // The print font size is the only field with a non-zero starting value; a caller that
            // never sets it prints at size 8.
            PrintFontSize = 8;
        }



    }
}
