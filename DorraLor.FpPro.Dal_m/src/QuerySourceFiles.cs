/*
 * Holds upper-case XML file names ending in CS.XML as const strings, so their text is compiled
 * into every assembly that reads them.
 */
namespace DorraLor.FpPro.Dal_m
{
    public static class QuerySourceFiles
    {
        public const string ACCESSORI = "ACCESSORICS.XML";
        public const string PRINTER = "PRINTERCS.XML";
        public const string PROFILE = "PROFILICS.XML";
        public const string CONTATTI = "CONTATTICS.XML";
        public const string JOB = "JOBCS.XML";
        public const string STRBLK = "STRBLKCS.XML";
        public const string DOCCE = "DOCCECS.XML";
        public const string DLKIT = "DLKITCS.XML";
        public const string OFFERTA = "OFFERTACS.XML";
        public const string ORDINEFORNITORE = "ORDINEFORNITORECS.XML";

    }
}
