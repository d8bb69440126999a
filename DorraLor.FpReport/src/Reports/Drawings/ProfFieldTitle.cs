/*
 * Holds column title keys as string constants; every value equals its member name, including the
 * suffixed PESO_TOTALE_2, NUMERO_BARRE_2 and PERIMETRO_2.
 */
using DorraLor.FpReport.Utilities;
using DorraLor.Core.FPPro;
using FppCoreLib.EntityClasses;
using DorraLor.FpReport.Config;
using FppUtilities;


namespace DorraLor.FpReport.Reports.Drawings
{
    /// <summary>
    /// Several values recur elsewhere: PESO_TOTALE_2 and NUMERO_PEZZI in PieceWeightInfo,
    /// NUMERO_BARRE_2 and LUNGH_BARRA in OptCutListHeadTitle.
    /// </summary>
    public static class ProfFieldTitle
    {
        public const string UTILIZZO = "UTILIZZO";
        public const string SERIE = "SERIE";
        public const string CODICE = "CODICE";
        public const string TRATTAMENTO = "TRATTAMENTO";
        public const string DESCRIZIONE = "DESCRIZIONE";
        public const string LUNGHEZZA_TOTALE = "LUNGHEZZA_TOTALE";
        public const string PESO_TOTALE_2 = "PESO_TOTALE_2";
        public const string NUMERO_PEZZI = "NUMERO_PEZZI";
        public const string SCARTO = "SCARTO";
        public const string ID_CODICE_MAGAZZINO = "ID_CODICE_MAGAZZINO";
        public const string ID_BARRE = "ID_BARRE";
        public const string AREA_TOTALE = "AREA_TOTALE";
        public const string NUMERO_BARRE_2 = "NUMERO_BARRE_2";
        public const string LUNGH_BARRA = "LUNGH_BARRA";
        public const string PERIMETRO_2 = "PERIMETRO_2";
        public const string TRASMIT_TERMICA = "TRASMIT_TERMICA";
    }
}
