using DorraLor.Core.FPPro;
using DorraLor.FpReport.Reports;
using FppFileManager.Repository;
using System.CodeDom.Compiler;

namespace DorraLor.FpReport.Config
{
    /// <summary>
    /// Campi dell'array Page.FIELD_P_DATA
    /// </summary>
    public static class HeaderSectionsFieldTitle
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
        /// ALIAS: NOME_PEZZO
        /// TIPO: STRING
        /// </summary>
        public const string PEZZO = "PEZZO";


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
        /// ALIAS: COL_ACC
        /// TIPO: STRING
        /// </summary>
        public const string COLORE_ACC = "COLORE_ACC";
    }
}
