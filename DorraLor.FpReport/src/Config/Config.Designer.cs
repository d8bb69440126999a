namespace DorraLor.FpReport.Config
{

    /// <summary>
    /// Campi dell'array Page.FIELD_P_DATA
    /// </summary>
    public static class HeaderMatFieldTitle
    {
        /// <summary>
        /// ALIAS: VOCE
        /// TIPO: STRING
        /// </summary>
        public const string VOCE_2 = "VOCE_2";
        /// <summary>
        /// ALIAS: DESCR
        /// TIPO: STRING
        /// </summary>
        public const string TIPO = "TIPO";

        /// <summary>
        /// ALIAS: MISURE
        /// TIPO: STRING
        /// </summary>
        public const string MISURE = "MISURE";

        /// <summary>
        /// ALIAS: SUP
        /// TIPO: DOUBLE
        /// </summary>
        public const string AREA = "AREA";

        /// <summary>
        /// ALIAS: DESCR
        /// TIPO: STRING
        /// </summary>
        public const string DESCRIZIONE = "DESCRIZIONE";


        /// <summary>
        /// ALIAS: ABR
        /// TIPO: STRING
        /// </summary>
        public const string Quantita_ABR = "Quantita_ABR";

        /// <summary>
        /// ALIAS: CS
        /// TIPO: STRING
        /// </summary>
        public const string SERIE = "SERIE";

        /// <summary>
        /// ALIAS: TRT
        /// TIPO: STRING
        /// </summary>
        public const string TRATTAMENTO = "TRATTAMENTO";

        /// <summary>
        /// ALIAS: ACCESS
        /// TIPO: STRING
        /// </summary>
        public const string ACCESSORIO = "ACCESSORIO";

        /// <summary>
        /// ALIAS: VETRO
        /// TIPO: STRING
        /// </summary>
        public const string VETRO_2 = "VETRO_2";

        /// <summary>
        /// ALIAS: PANNELLO
        /// TIPO: STRING
        /// </summary>
        public const string PANNELLO_2 = "PANNELLO_2";

        /// <summary>
        /// ALIAS: VARIABILI
        /// TIPO: STRING
        /// </summary>
        public const string VARIABILI = "VARIABILI";

        /// <summary>
        /// ALIAS: NOTE
        /// TIPO: STRING
        /// </summary>
        public const string NOTE = "NOTE";

    }

    /// <summary>
    /// Campi dell'array Page.FIELD_P_DATA
    /// </summary>
    public static class HeaderRendManTitle
    {
        /// <summary>
        /// ALIAS: VOCE
        /// TIPO: STRING
        /// </summary>
        public const string VOCE = "VOCE_2";

        /// <summary>
        /// ALIAS: DESCR
        /// TIPO: STRING
        /// </summary>
        public const string TIPO = "TIPO";

        /// <summary>
        /// ALIAS: MISURE
        /// TIPO: STRING
        /// </summary>
        public const string MISURE = "MISURE";

        /// <summary>
        /// ALIAS: SUP
        /// TIPO: DOUBLE
        /// </summary>
        public const string AREA = "AREA";

        /// <summary>
        /// ALIAS: DESCR
        /// TIPO: STRING
        /// </summary>
        public const string DESCRIZIONE = "DESCRIZIONE";


        /// <summary>
        /// ALIAS: ABR
        /// TIPO: STRING
        /// </summary>
        public const string QUANTITA_ABR = "Quantita_ABR";

        /// <summary>
        /// ALIAS: CS
        /// TIPO: STRING
        /// </summary>
        public const string SERIE = "SERIE";

        /// <summary>
        /// ALIAS: TRT
        /// TIPO: STRING
        /// </summary>
        public const string TRATTAMENTO = "TRATTAMENTO";

        /// <summary>
        /// ALIAS: ACCESS
        /// TIPO: STRING
        /// </summary>
        public const string ACCESSORIO = "ACCESSORIO";

        /// <summary>
        /// ALIAS: VETRO
        /// TIPO: STRING
        /// </summary>
        public const string VETRO = "VETRO_2";

        /// <summary>
        /// ALIAS: PANNELLO
        /// TIPO: STRING
        /// </summary>
        public const string PANNELLO = "PANNELLO_2";

        /// <summary>
        /// ALIAS: QUOTE
        /// TIPO: STRING
        /// </summary>
        public const string QUOTE = "QUOTE";

        /// <summary>
        /// ALIAS: PESO_VETRI
        /// TIPO: STRING
        /// </summary>
        public const string PESO_VETRI = "PESO_VETRI";

        /// <summary>
        /// ALIAS: PESO_RENDIMENTO
        /// TIPO: STRING
        /// </summary>
        public const string PESO_STRUTTURA = "PESO_STRUTTURA";

        /// <summary>
        /// ALIAS: PESO_TOTALE
        /// TIPO: STRING
        /// </summary>
        public const string PESO_TOTALE = "PESO_TOTALE_2";

        /// <summary>
        /// ALIAS: NOTE
        /// TIPO: STRING
        /// </summary>
        public const string NOTE = "NOTE";

    }

    public static class HeaderRendManProfTitle
    {
        /// <summary>
        /// ALIAS: VOCE
        /// TIPO: STRING
        /// </summary>
        public const string CODICE = "CODICE_3";

        /// <summary>
        /// ALIAS: DESCR
        /// TIPO: STRING
        /// </summary>
        public const string DESCRIZIONE = "DESCRIZIONE_6";

        /// <summary>
        /// ALIAS: ABR
        /// TIPO: STRING
        /// </summary>
        public const string QUANTITA_ABR = "Quantita_ABR";

        /// <summary>
        /// ALIAS: LTOT
        /// TIPO: STRING
        /// </summary>
        public const string LUNGHEZZA_TOTALE_ABR = "LUNGHEZZA_TOTALE_ABR";

        /// <summary>
        /// ALIAS: ANGLE
        /// TIPO: STRING
        /// </summary>
        public const string ANGOLO = "ANGOLO";

        /// <summary>
        /// ALIAS: DIR
        /// TIPO: STRING
        /// </summary>
        public const string ID_DIR = "ID_DIR";

        /// <summary>
        /// ALIAS: ID
        /// TIPO: STRING
        /// </summary>
        public const string ID = "ID";
        /// <summary>
        /// ALIAS: NOTE
        /// TIPO: STRING
        /// </summary>
        public const string NOTE = "NOTE";
        public const string PAGEMACHININGLIST = "PAGEMACHININGLIST"; 
    }

    public static class CompItemsFieldTitle
    {
        public const string VISTA = "VISTA";
        public const string TIPO_2 = "TIPO_2";
        public const string SERIE_PROF = "SERIE_PROF";
        public const string FINIT_ESTER = "FINIT_ESTER";
        public const string FINIT_INTER = "FINIT_INTER";
        public const string COLORI_ACC = "COLORI_ACC";  //CA
        public const string VETRI = "VETRI"; //VE
        public const string PANNELLI_2 = "PANNELLI_2";
        public const string ID_UBICAZIONE = "ID_UBICAZIONE";
        public const string CODICE_3 = "CODICE_3";
    }

    public static class ConfigPropertiesName
    {
        public const string IMAGETYPE = "ImageType";
        public const string TABLETYPE = "TableType";
        public const string SPLITTYPE = "SplitType";
        public const string SPLITFACADETYPE = "SplitFacadeType";
        public const string IMAGETYPELV = "ImageTypeLV";
    }

    public static class CompItemsTextFieldTitle
    {
        public const string VOCE = "VOCE_LABEL";
        public const string ETICHETTA = "ETICHETTA";
        public const string NOME_MODELLO = "NOME_MODELLO";
        public const string LARGHEZZA = "LARGHEZZA";
        public const string ALTEZZA = "ALTEZZA";
        public const string PESO_VETRI = "PESO_VETRI";
        public const string PESO_STRUTTURA = "PESO_STRUTTURA";
        public const string QUANTITA = "QUANTITA";
    }
}
