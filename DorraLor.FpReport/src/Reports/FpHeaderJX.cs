/*
 * Holds the header data of a JX report as public fields: job name and description, custom header
 * text, three logo references, print date and time, an item count, a SightInt value, company and
 * description lines, and string references to moment, vertical-load and wind figures and to DXF
 * drawings. The class has no behaviour beyond its constructor, which sets every string field to
 * empty and both integers to zero, so a new header can be read field by field without null checks.
 */
using FppFileManager;
using FppUtilities;
using System.Xml.Serialization;

namespace DorraLor.FpReport.Reports
{
    public class FpHeaderJX
    {
        public string JobName;
        public string JobDescr;
        public string JobClientSite;        //dati personalizzati intestazione
        public string LogoPers;             //Logo principale
        public string Logo1;                //Logo variabile 1
        public string Logo2;                //Logo variabile 2
        public string Date;
        public string Time;
        /// <summary>
        /// The class does not compute this count; it holds whatever value the code filling the
        /// header stores.
        /// </summary>
        public int ItemsNum;
        public int SightInt;
        public string RagSoc;               //rag soc x disegnatore calcoli
        public string Descr1;
        public string Descr2;
        public string AltreInfo;
        public string MomentoFig1;
        public string MomentoFig2;
        public string MomentoFig3;
        public string DxfJx;
        public string CaricoVerticaleFig1;
        public string CaricoVerticaleFig2;
        public string CaricoVerticaleFig3;
        public string CaricoVentoFig1;
        public string CaricoVentoFig2;
        public string CaricoVentoFig3;
        public string DxfTrv;
        public string AssiDXF;
        public string VentoFig1;

        public string titoloStampa;

        /// <summary>
        /// Strings start empty rather than null and counts start at zero, so a header that is never
        /// filled still yields blank report fields.
        /// </summary>
        public FpHeaderJX()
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
            SightInt = 0;
            RagSoc = string.Empty;
            Descr1 = string.Empty;
            Descr2 = string.Empty;
            AltreInfo = string.Empty;
            MomentoFig1 = string.Empty;
            MomentoFig2 = string.Empty;
            MomentoFig3 = string.Empty;
            DxfJx = string.Empty;
            CaricoVerticaleFig1 = string.Empty;
            CaricoVerticaleFig2 = string.Empty;
            CaricoVerticaleFig3 = string.Empty;
            CaricoVentoFig1 = string.Empty;
            CaricoVentoFig2 = string.Empty;
            CaricoVentoFig3 = string.Empty;
            DxfTrv = string.Empty;
            AssiDXF = string.Empty;
            VentoFig1 = string.Empty;
            titoloStampa = string.Empty;
        }

    }
}
