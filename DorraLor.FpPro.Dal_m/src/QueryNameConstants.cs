/*
 * Gathers string keys as compile-time constants in one static class, so callers can name a key by
 * identifier instead of retyping its text. Each value, checked one by one, is the exact text of
 * its own identifier. Because identifiers within a class must differ, no two keys share a value.
 * Being const, every value is copied into each calling assembly when that assembly is compiled, so
 * an edited string reaches other assemblies only after they are rebuilt. The class holds no state
 * and needs no call order: any constant can be read at any time.
 */
namespace DorraLor.FpPro.Dal_m
{
    /// <summary>
    /// Declared static, so it can't be instantiated or derived from, and its members are reached
    /// only as QueryNameConstants.NAME. Because they are const strings, they may also appear in
    /// switch case labels and attribute arguments, where ordinary static fields are not allowed.
    /// </summary>
    public static class QueryNameConstants
    {
        /// <summary>
        /// Like every key below, the value matches the identifier, so nameof(GET_VAR) produces the
        /// same text as the constant itself.
        /// </summary>
        public const string GET_VAR = "GET_VAR";
        /// <summary>
        /// The extra spaces before the equals sign, here and on many later lines, are layout only.
        /// The value is still the bare identifier text with no padding inside the quotes.
        /// </summary>
        public const string GET_PRINTABLE_OR_NOT_CLASSES  = "GET_PRINTABLE_OR_NOT_CLASSES";
        public const string GET_ALL_PRINTABLE_CLASSES  = "GET_ALL_PRINTABLE_CLASSES";
        /// <summary>
        /// Keys starting with UPDATE_, UPD_, INS_, INSERT_, DEL_, SET_ and ADD_ sit beside the GET_
        /// keys in the same class. The class gives none of them behaviour: it supplies only the
        /// text, and whatever consumes the key decides what happens.
        /// </summary>
        public const string UPDATE_ALL_PRINTABLE_CLASSES = "UPDATE_ALL_PRINTABLE_CLASSES";
        public const string GET_ACC_SILICONE  = "GET_ACC_SILICONE";
        public const string GET_JOB_USER  = "GET_JOB_USER";
        public const string GET_JOB_YEAR  = "GET_JOB_YEAR";
        public const string GET_JOB_STATE  = "GET_JOB_STATE";
        public const string GET_REPLACE_PROFILE  = "GET_REPLACE_PROFILE";
        public const string GET_SERIE_TYPE_GLASS  = "GET_SERIE_TYPE_GLASS";
        public const string GET_SERIE_TYPE_PAN  = "GET_SERIE_TYPE_PAN";
        public const string GET_SERIE_TYPE_PROF  = "GET_SERIE_TYPE_PROF";
        public const string GET_PROFILE_COMPONENTS  = "GET_PROFILE_COMPONENTS";
        public const string GET_PANEL_COMPONENTS  = "GET_PANEL_COMPONENTS";
        public const string GET_GLASS_COMPONENTS  = "GET_GLASS_COMPONENTS";
        /// <summary>
        /// GET_ALL_COMPONENTS_FLAG, GET_ALL_COMPONENTS_CACHE and GET_ALL_COMPONENTS are three
        /// distinct strings. GET_ALL_COMPONENTS is a prefix of the other two but equal to neither,
        /// so a match on the exact text picks only one of them.
        /// </summary>
        public const string GET_ALL_COMPONENTS_FLAG = "GET_ALL_COMPONENTS_FLAG";
        public const string GET_ALL_COMPONENTS_CACHE = "GET_ALL_COMPONENTS_CACHE";
        public const string GET_PROFILE_COMPONENTS_CACHE = "GET_PROFILE_COMPONENTS_CACHE";
        public const string GET_ALL_COMPONENTS = "GET_ALL_COMPONENTS";
        public const string GET_COLOR_ID_BY_CODE = "GET_COLOR_ID_BY_CODE";
        public const string GET_SERIE_CODE_DESCR_FROM_GLASS = "GET_SERIE_CODE_DESCR_FROM_GLASS";
        public const string GET_SERIE_CODE_DESCR_FROM_PANEL = "GET_SERIE_CODE_DESCR_FROM_PANEL";
        public const string GET_SERIE_CODE_DESCR_FROM_PROFILI = "GET_SERIE_CODE_DESCR_FROM_PROFILI";
        /// <summary>
        /// The three GET_STOCK_CODE_PROF keys differ only in their last character, 0, 1 or 2. Each
        /// is a separate key, and none equals the shared stem GET_STOCK_CODE_PROF.
        /// </summary>
        public const string GET_STOCK_CODE_PROF0  = "GET_STOCK_CODE_PROF0";
        public const string GET_STOCK_CODE_PROF1  = "GET_STOCK_CODE_PROF1";
        public const string GET_STOCK_CODE_PROF2  = "GET_STOCK_CODE_PROF2";
        public const string GET_TRATT_SUP_ID_BY_CODE  = "GET_TRATT_SUP_ID_BY_CODE";
        public const string GET_PROFILE_DESCR  =  "GET_PROFILE_DESCR";
        /// <summary>
        /// GET_FIRMINFO_PIVA_AI2 and GET_FIRMINFO, declared further down, are different values,
        /// even though this one begins with the other.
        /// </summary>
        public const string GET_FIRMINFO_PIVA_AI2  ="GET_FIRMINFO_PIVA_AI2";
        
        
        /// <summary>
        /// Blank lines between groups carry no meaning to the compiler. Moving a constant to
        /// another group, or reordering the class, changes no value.
        /// </summary>
        public const string GET_JOB_LIST = "GET_JOB_LIST";
        public const string GET_SINGLE_JOB = "GET_SINGLE_JOB";
        /// <summary>
        /// GET_JOB_USERS differs from GET_JOB_USER, declared earlier, by one trailing S. Both exist
        /// as separate keys, so which one is used depends solely on the identifier the caller
        /// writes.
        /// </summary>
        public const string GET_JOB_USERS = "GET_JOB_USERS";
        public const string GET_JOB_ANNOARCHIVIAZIONE = "GET_JOB_ANNOARCHIVIAZIONE";
        public const string GET_SITES_RAGSOC = "GET_SITES_RAGSOC";
        public const string GET_CLIENTS_RAGSOC = "GET_CLIENTS_RAGSOC";
        public const string GET_JOB_UNIQUE_ID = "GET_JOB_UNIQUE_ID";
        public const string GET_JOB_SIGHT_INT = "GET_JOB_SIGHT_INT";
        /// <summary>
        /// GET_JOB_DATACONSEGNA and GET_JOB_DATACONSEGNA_PREV are separate keys, as are the two
        /// GET_JOB_DELIVERY_DATE_FROM_ keys a few lines below. A suffix always yields a different
        /// value.
        /// </summary>
        public const string GET_JOB_DATACONSEGNA = "GET_JOB_DATACONSEGNA";
        public const string GET_JOB_DATACONSEGNA_PREV = "GET_JOB_DATACONSEGNA_PREV";
        public const string GET_JOB_INFO_CUSTOMERSITE_CIO  = "GET_JOB_INFO_CUSTOMERSITE_CIO";
        public const string GET_JOB_DELIVERY_DATE_FROM_ORDINE  = "GET_JOB_DELIVERY_DATE_FROM_ORDINE";
        public const string GET_JOB_DELIVERY_DATE_FROM_PREVENTIVO  = "GET_JOB_DELIVERY_DATE_FROM_PREVENTIVO";


        public const string GET_TT_VALUE = "GET_TT_VALUE";
        public const string GET_ALL_MAT = "GET_ALL_MAT";
        /// <summary>
        /// GET_MAT and GET_ALL_MAT are distinct values. The whitespace after the semicolon, here
        /// and on several other lines, lies outside the quotes and adds nothing to the value.
        /// </summary>
        public const string GET_MAT = "GET_MAT"; 
        public const string GET_FS_VALUE = "GET_FS_VALUE";
        public const string GET_RS_VALUE = "GET_RS_VALUE"; 
        
        
        public const string GET_VALCE_VALUE = "GET_VALCE_VALUE";  
        public const string GET_ID_STRUCT = "GET_ID_STRUCT";

        public const string GET_JOB_STRUCT_LABELS = "GET_JOB_STRUCT_LABELS";

        public const string GET_JOB_CE_INFO = "GET_JOB_CE_INFO";
         

        public const string GET_STRUCT_INFO = "GET_STRUCT_INFO";


        public const string GET_FIRMINFO = "GET_FIRMINFO";


        /// <summary>
        /// GET_SERIE_PROF, GET_ALL_SERIE_PROF and GET_SERIE_PROF_BY_ID_SERIE are three different
        /// values sharing the SERIE_PROF text.
        /// </summary>
        public const string GET_SERIE_PROF = "GET_SERIE_PROF";
        public const string GET_CONTACT_GP_ALL = "GET_CONTACT_GP_ALL";
        public const string GET_ALL_SERIE_PROF = "GET_ALL_SERIE_PROF";
        public const string GET_SERIE_PROF_BY_ID_SERIE = "GET_SERIE_PROF_BY_ID_SERIE";
        public const string GET_PROFILI_BY_IDSERIE_AND_TIPO = "GET_PROFILI_BY_IDSERIE_AND_TIPO";
        public const string GET_CORREZIONE_PROFILI = "GET_CORREZIONE_PROFILI";
        public const string GET_LINEAESTETICA_BY_ID_PROFILO = "GET_LINEAESTETICA_BY_ID_PROFILO";
        public const string GET_ALL_LINEA_ESTETICA_PROFILO = "GET_ALL_LINEA_ESTETICA_PROFILO";
        public const string SET_CORR_SERIE_PROFILO = "SET_CORR_SERIE_PROFILO";
        /// <summary>
        /// INSERT_CORRECTION and UPDATE_CORRECTION each have a twin ending in _WITH_LINEA_ESTETICA.
        /// Each twin is a separate constant, so editing one leaves the other unchanged.
        /// </summary>
        public const string INSERT_CORRECTION = "INSERT_CORRECTION";
        public const string INSERT_CORRECTION_WITH_LINEA_ESTETICA = "INSERT_CORRECTION_WITH_LINEA_ESTETICA";
        public const string UPDATE_CORRECTION = "UPDATE_CORRECTION";
        public const string UPDATE_CORRECTION_WITH_LINEA_ESTETICA = "UPDATE_CORRECTION_WITH_LINEA_ESTETICA";
        public const string DELETE_CORRECTION = "DELETE_CORRECTION";


        public const string GET_CONTACT_GP = "GET_CONTACT_GP";
        public const string UPD_CONTACT_GP = "UPD_CONTACT_GP";
        public const string INS_CONTACT_GP = "INS_CONTACT_GP";
        public const string DEL_CONTACT_GP_FORTYPE = "DEL_CONTACT_GP_FORTYPE";

        /// <summary>
        /// From here on, many keys come in STR and BLK pairs with matching suffixes, such as
        /// GET_STR_PKID and GET_BLK_PKID. The pairs are independent constants, so a change to one
        /// member does not carry over to its partner.
        /// </summary>
        public const string GET_STR_NAME = "GET_STR_NAME";
        public const string GET_STR_PKID = "GET_STR_PKID";
        public const string GET_BLK_PKID = "GET_BLK_PKID";
        public const string GET_STRPATH_FILENAMEDIR = "GET_STRPATH_FILENAMEDIR";
        public const string UPD_STRPATH_NAMES = "UPD_STRPATH_NAMES";
        public const string UPD_BLKPATH_NAMES = "UPD_BLKPATH_NAMES";


        public const string GET_JOB_NUMDOP = "GET_JOB_NUMDOP";

        public const string GET_SERIEPROFILI_ITEM = "GET_SERIEPROFILI_ITEM";

        public const string GET_CLIENTI_INFO = "GET_CLIENTI_INFO";

        public const string GET_JOB_DESCR = "GET_JOB_DESCR";
        public const string GET_GUIDJOB = "GET_GUIDJOB";

        public const string GET_GLASS_AREA = "GET_GLASS_AREA";
        public const string GET_VOCE_ITEM = "GET_VOCE_ITEM";
        public const string GET_WH_ITEM = "GET_WH_ITEM";
        public const string GET_QTY_ITEM = "GET_QTY_ITEM"; 
        public const string GET_ETIC_ANFIT = "GET_ETIC_ANFIT";
        public const string UPDATE_ETIC_ANFIT = "UPDATE_ETIC_ANFIT";

        public const string UPDATE_PROVAITT_FINESTRA_CE = "UPDATE_PROVAITT_FINESTRA_CE";
        public const string UPDATE_PROVAITT_PORTA_CE = "UPDATE_PROVAITT_PORTA_CE";

        public const string UPDATE_JOBGUID = "UPDATE_JOBGUID";


        public const string GET_COLLAB_POSAT = "GET_COLLAB_POSAT";

        public const string GET_CLIENTI = "GET_CLIENTI";

        public const string GET_JOB_INFO_CLIENTE = "GET_JOB_INFO_CLIENTE";

        public const string GET_COLLABORATORI = "GET_COLLABORATORI";
        public const string GET_COLLAB_JOB = "GET_COLLAB_JOB";
        public const string GET_POSAT_JOB = "GET_POSAT_JOB"; 
        public const string GET_CHARACTER_SET = "GET_CHARACTER_SET";
        public const string UPDATE_JOB_NUMDOP = "UPDATE_JOB_NUMDOP";
        public const string GET_COLLABORATORI_INFO = "GET_COLLABORATORI_INFO";
        

        public const string GET_SEPARA_PROFILI_COMMESSA = "GET_SEPARA_PROFILI_COMMESSA";
        public const string UPDATE_VOCE_INFO_STRUTTURA = "UPDATE_VOCE_INFO_STRUTTURA";

        public const string UPDATE_JOB_COLLABORATORE = "UPDATE_JOB_COLLABORATORE";
        public const string UPDATE_JOB_POSATORE = "UPDATE_JOB_POSATORE";
        public const string UPDATE_JOB_CLIENTE = "UPDATE_JOB_CLIENTE";

        public const string GET_FLUSSO_PRODUTTIVO="GET_FLUSSO_PRODUTTIVO";

        public const string GET_STR_FLUSSO_PRODUTTIVO="GET_STR_FLUSSO_PRODUTTIVO";


        /// <summary>
        /// Another STR/BLK family follows, spread over several groups: the PATH_LK, NAME,
        /// USESNUMBER, MOSTCOMMON, PATH_PKID and PATH_NAMES keys each appear once for BLK and once
        /// for STR.
        /// </summary>
        public const string GET_BLKPATH_LK = "GET_BLKPATH_LK";
        public const string GET_STRPATH_LK = "GET_STRPATH_LK";
        public const string GET_BLK_NAME = "GET_BLK_NAME";

        public const string GET_BLK_USESNUMBER = "GET_BLK_USESNUMBER";
        public const string GET_STR_USESNUMBER = "GET_STR_USESNUMBER";

        public const string UPD_BLK_USESNUMBER = "UPD_BLK_USESNUMBER";
        public const string UPD_STR_USESNUMBER = "UPD_STR_USESNUMBER";

        public const string GET_STR_MOSTCOMMON = "GET_STR_MOSTCOMMON";
        public const string GET_BLK_MOSTCOMMON = "GET_BLK_MOSTCOMMON";

        /// <summary>
        /// DEL_STRPATH and DEL_STR_NAMES are paired with DEL_BLKPATH and DEL_BLK_NAMES, which are
        /// declared further down rather than next to them.
        /// </summary>
        public const string DEL_STRPATH = "DEL_STRPATH";
        public const string DEL_STR_NAMES = "DEL_STR_NAMES";

        public const string GET_STRPATH_NUMBER = "GET_STRPATH_NUMBER";
        public const string GET_STRPATH_REFID = "GET_STRPATH_REFID";

        public const string GET_STRPATH_PKID = "GET_STRPATH_PKID";
        public const string GET_BLKPATH_PKID = "GET_BLKPATH_PKID"; 
        
        public const string INS_STRPATH = "INS_STRPATH";
        public const string INS_BLKPATH = "INS_BLKPATH";

        public const string INS_STRPATH_NAMES = "INS_STRPATH_NAMES";
        public const string INS_BLKPATH_NAMES = "INS_BLKPATH_NAMES";

        public const string DEL_BLK_NAMES = "DEL_BLK_NAMES";


        public const string GET_BLKPATH_REFID = "GET_BLKPATH_REFID";
        public const string GET_BLKPATH_NUMBER = "GET_BLKPATH_NUMBER";

        public const string GET_BLKPATH_FILENAMEDIR = "GET_BLKPATH_FILENAMEDIR";

        public const string DEL_BLKPATH = "DEL_BLKPATH";


        /// <summary>
        /// The favourite keys use both FAVORITES and FAVORITE in their names. In each case the
        /// letters are part of the value, so a hand-typed key must copy the exact spelling.
        /// </summary>
        public const string GET_FAVORITES_STR_FROM_PATH = "GET_FAVORITES_STR_FROM_PATH";
        public const string GET_FAVORITES_BLK_FROM_PATH = "GET_FAVORITES_BLK_FROM_PATH";


        public const string GET_FAVORITE_STR_FROM_FILENAME = "GET_FAVORITE_STR_FROM_FILENAME";
        public const string GET_FAVORITE_BLK_FROM_FILENAME = "GET_FAVORITE_BLK_FROM_FILENAME";



        public const string UPD_FAVORITE_STR_FILENAME = "UPD_FAVORITE_STR_FILENAME";
        public const string UPD_FAVORITE_BLK_FILENAME = "UPD_FAVORITE_BLK_FILENAME";




        public const string GET_STR_FAVORITE = "GET_STR_FAVORITE";
        public const string GET_BLK_FAVORITE = "GET_BLK_FAVORITE";

        public const string GET_JOB_ALL_STRUCT_INFO = "GET_JOB_ALL_STRUCT_INFO";

        public const string GET_JOB_IFC_FILE = "GET_JOB_IFC_FILE";
        public const string GET_JOBNAME_EXP_IFC = "GET_JOBNAME_EXP_IFC";
        /// <summary>
        /// The doubled underscore before NAME is part of the value as well as the identifier. A
        /// string written with a single underscore there would not equal this constant.
        /// </summary>
        public const string GET_JOB_FROM_IFC__NAME = "GET_JOB_FROM_IFC__NAME";
        public const string GET_JOB_STRUCT_IFCIDS = "GET_JOB_STRUCT_IFCIDS";


        public const string GET_FASI_CONTROLLI_COMMESSA = "GET_FASI_CONTROLLI_COMMESSA";
        public const string GET_FASI_CONTROLLI_STRUTTURA = "GET_FASI_CONTROLLI_STRUTTURA";
        public const string GET_COMMESSA_FASI = "GET_COMMESSA_FASI";
        public const string GET_NC_CONTROLLO = "GET_NC_CONTROLLO";


        public const string UPDATE_JOB_ORDERDATACONS = "UPDATE_JOB_ORDERDATACONS";
        public const string UPDATE_JOB_PREVDATACONS = "UPDATE_JOB_PREVDATACONS";

        public const string GET_ALL_DESCR_CODE_PROFILI = "GET_ALL_DESCR_CODE_PROFILI";

        /// <summary>
        /// No spaces surround the equals sign on these lines. That changes nothing: the value is
        /// again exactly the identifier text.
        /// </summary>
        public const string GET_GLS="GET_GLS";
        public const string GET_GLS_TRASMITTANZA_TRATTAMENTO="GET_GLS_TRASMITTANZA_TRATTAMENTO";
        public const string GET_PNL="GET_PNL";
        public const string GET_PNL_TRASMITTANZA_TRATTAMENTO="GET_PNL_TRASMITTANZA_TRATTAMENTO";


        public const string GET_TESTATA_COMMESSA = "GET_TESTATA_COMMESSA";

        /// <summary>
        /// The two keys ending in _VOCE_0 differ from GET_INFO_VOCI_COMMESSA_ORDERED_BY_VOCE below
        /// only by that suffix. The family holds five separate values in all.
        /// </summary>
        public const string GET_INFO_VOCI_COMMESSA_ORDERED_BY_VOCE_0 = "GET_INFO_VOCI_COMMESSA_ORDERED_BY_VOCE_0";
        public const string GET_INFO_VOCI_COMMESSA_RIEPILOGO_VOCE_0 = "GET_INFO_VOCI_COMMESSA_RIEPILOGO_VOCE_0";
        public const string GET_INFO_VOCI_COMMESSA_ORDERED_BY_VOCE = "GET_INFO_VOCI_COMMESSA_ORDERED_BY_VOCE";
        public const string GET_INFO_VOCI_COMMESSA_ORDERED_BY_LABEL = "GET_INFO_VOCI_COMMESSA_ORDERED_BY_LABEL";
        public const string GET_INFO_VOCI_COMMESSA_ORDERED_BY_SERIE = "GET_INFO_VOCI_COMMESSA_ORDERED_BY_SERIE";
         

        public const string GET_VALUTA_BASE = "GET_VALUTA_BASE";
        public const string GET_VALUTA_ALL = "GET_VALUTA_ALL";
        public const string GET_VALUTA_BY_DESCR = "GET_VALUTA_BY_DESCR";


        public const string GET_STATO_COMMESSE_BY_NOME_COMMESSA = "GET_STATO_COMMESSE_BY_NOME_COMMESSA";


        public const string GET_SPESE_VARIE = "GET_SPESE_VARIE";



        public const string GET_SPESE_LAVORAZIONE = "GET_SPESE_LAVORAZIONE";
        public const string GET_PREVENTIVO_PREZZI_TIPOLOGIA_LIBERA = "GET_PREVENTIVO_PREZZI_TIPOLOGIA_LIBERA";
        public const string GET_CONFIG_PREV_BY_ID = "GET_CONFIG_PREV_BY_ID";
        

        public const string GET_COMMESSE_ELEMENTI_SCORPORATI="GET_COMMESSE_ELEMENTI_SCORPORATI";

        public const string GET_INTRODUZIONI_BY_TIPO = "GET_INTRODUZIONI_BY_TIPO";
        public const string GET_CONCLUSIONI_BY_TIPO = "GET_CONCLUSIONI_BY_TIPO";
        public const string GET_INTRO_STD_BY_TIPO = "GET_INTRO_STD_BY_TIPO";
        public const string GET_CONCL_STD_BY_TIPO = "GET_CONCL_STD_BY_TIPO";
        public const string GET_INTRO_FROM_NOME_COMMESSAORDINE = "GET_INTRO_FROM_NOME_COMMESSAORDINE";
        public const string GET_CONCL_FROM_NOME_COMMESSAORDINE = "GET_CONCL_FROM_NOME_COMMESSAORDINE";
        public const string GET_VOCI_COMMESSA_BY_VERSIONE = "GET_VOCI_COMMESSA_BY_VERSIONE";

        public const string GET_INTRO_FROM_COMMESSE = "GET_INTRO_FROM_COMMESSE";
        public const string GET_CONCL_FROM_COMMESSE = "GET_CONCL_FROM_COMMESSE";

        // ORDINE FORNITORE
        public const string GET_FORNITORE_BY_ID = "GET_FORNITORE_BY_ID";
        public const string GET_FORNITORE_BY_NOME = "GET_FORNITORE_BY_NOME";
        public const string GET_ORDINI_FORNITORE_ALL = "GET_ORDINI_FORNITORE_ALL";
        public const string GET_ORDINE_FORNITORE_BY_IDORDINE = "GET_ORDINE_FORNITORE_BY_IDORDINE";
        public const string GET_ORDINI_FORNITORE_BY_COMMESSA = "GET_ORDINI_FORNITORE_BY_COMMESSA";
        /// <summary>
        /// GET_DETTAGLIO_BY_ORDINE_TIPO is a prefix of GET_DETTAGLIO_BY_ORDINE_TIPO_TRATT but not
        /// equal to it, so the two remain separate keys.
        /// </summary>
        public const string GET_DETTAGLIO_BY_ORDINE_TIPO = "GET_DETTAGLIO_BY_ORDINE_TIPO"; 
        public const string GET_DETTAGLIO_BY_ORDINE_TIPO_TRATT = "GET_DETTAGLIO_BY_ORDINE_TIPO_TRATT"; 
        

        public const string ADD_MINFATT_ACCMQ_BY_CODICE_MARCA_SERIE = "ADD_MINFATT_ACCMQ_BY_CODICE_MARCA_SERIE";
        public const string ADD_MINFATT_PAN_BY_CODICE_SERIE = "ADD_MINFATT_PAN_BY_CODICE_SERIE";
        public const string ADD_MINFATT_GLS_BY_CODICE_SERIE = "ADD_MINFATT_GLS_BY_CODICE_SERIE";
        /// <summary>
        /// The @ makes this a verbatim string. The text holds no backslashes or quotes, so the
        /// value is the same as with an ordinary literal, and the same holds for the next constant.
        /// </summary>
        public const string ADD_MINFATT_TIPLIBMQ_BY_CODICE_MARCA_SERIE = @"ADD_MINFATT_TIPLIBMQ_BY_CODICE_MARCA_SERIE";

        public const string ADD_CODICE_TRATT_PROF_BY_CODICE_SERIE_TRATT = @"ADD_CODICE_TRATT_PROF_BY_CODICE_SERIE_TRATT";

        /// <summary>
        /// The introduction and conclusion keys come in three forms, INTROCONCL, INTRO and CONCL,
        /// first for OFFERTA and then for PREVENTIVO. That gives six distinct values.
        /// </summary>
        public const string UPDATE_INTROCONCL_OFFERTA="UPDATE_INTROCONCL_OFFERTA";
        public const string UPDATE_INTRO_OFFERTA="UPDATE_INTRO_OFFERTA";
        public const string UPDATE_CONCL_OFFERTA="UPDATE_CONCL_OFFERTA";
        public const string UPDATE_INTROCONCL_PREVENTIVO="UPDATE_INTROCONCL_PREVENTIVO";
        public const string UPDATE_INTRO_PREVENTIVO="UPDATE_INTRO_PREVENTIVO";
        public const string UPDATE_CONCL_PREVENTIVO="UPDATE_CONCL_PREVENTIVO";

        public const string GET_ID_COMMESSAINORDINE_BY_NOMECOMMESSA = "GET_ID_COMMESSAINORDINE_BY_NOMECOMMESSA";
        public const string GET_ID_COMMESSE_BY_NOMECOMMESSE_IDVERSIONE = "GET_ID_COMMESSE_BY_NOMECOMMESSE_IDVERSIONE";

        public const string INSERT_INTROCONCL="INSERT_INTROCONCL";
        public const string UPDATE_INTROCONCL_TESTO_ISDEFAULT_BY_ID="UPDATE_INTROCONCL_TESTO_ISDEFAULT_BY_ID";
        public const string UPDATE_INTROCONCL_ISDEFAULT_BY_ID="UPDATE_INTROCONCL_ISDEFAULT_BY_ID";

        public const string GET_TIPO_BLOCCO_PROF = "GET_TIPO_BLOCCO_PROF";

        public const string GET_MODEL_DICH_CE = "GET_MODEL_DICH_CE";
        public const string GET_TESTS_INFO = "GET_TESTS_INFO";
        public const string GET_STRUCT_TESTS = "GET_STRUCT_TESTS";
        public const string GET_TESTS_FROM_CODE = "GET_TESTS_FROM_CODE";
        public const string GET_CERTIF_INFO = "GET_CERTIF_INFO";
        public const string GET_JOB_CERTIF_INFO = "GET_JOB_CERTIF_INFO";
        public const string GET_JOB_CE = "GET_JOB_CE";
        public const string GET_ITT_CERT_JOB_CE = "GET_ITT_CERT_JOB_CE";
        public const string GET_CERTIF_VALUE_CE = "GET_CERTIF_VALUE_CE";
        public const string GET_CERTIF_ITTVALUE_CE = "GET_CERTIF_ITTVALUE_CE";
        public const string GET_ITTVALUE_CE_BYDESCR = "GET_ITTVALUE_CE_BYDESCR";

        /// <summary>
        /// The IIT in these names and the ITT in earlier names such as GET_ITT_CERT_JOB_CE are both
        /// literal parts of their values, so each must be written exactly as declared.
        /// </summary>
        public const string DEL_IIT_VALUE_JOB_CE = "DEL_IIT_VALUE_JOB_CE";
        public const string DEL_IIT_ALL_VALUES_ITEM_CE = "DEL_IIT_ALL_VALUES_ITEM_CE";

        public const string INSERT_IIT_VALUE_JOB_CE = "INSERT_IIT_VALUE_JOB_CE";
        public const string UPDATE_IIT_VALUE_JOB_CE = "UPDATE_IIT_VALUE_JOB_CE";

        public const string GET_IIT_INCLUDE_CE = "GET_IIT_INCLUDE_CE";
        public const string GET_IIT_CE_BYDICHIARACE = "GET_IIT_CE_BYDICHIARACE";
        public const string GET_VAL_CE_BYJOB = "GET_VAL_CE_BYJOB";

        public const string GET_APP_CE = "GET_APP_CE";
        public const string GET_RULES_CE = "GET_RULES_CE";

        public const string GET_OPTION_ITEM = "GET_OPTION_ITEM";

        public const string GET_DOP_CE = "GET_DOP_CE";
        public const string INSERT_VALUE_DOP_CE = "INSERT_VALUE_DOP_CE";

        public const string GET_MAT_MOB_CE = "GET_MAT_MOB_CE";
        public const string GET_ID_MAT_MOB_CE = "GET_ID_MAT_MOB_CE";
        /// <summary>
        /// GET_ID_MAT_MOB_CE and GET_ID_MAT_MOB_CE_ALL are distinct, and both differ from
        /// GET_MAT_MOB_CE just above.
        /// </summary>
        public const string GET_ID_MAT_MOB_CE_ALL = "GET_ID_MAT_MOB_CE_ALL";
        public const string GET_TESTS_FROM_ID_DESCR = "GET_TESTS_FROM_ID_DESCR";
        public const string GET_TEST_VALUE = "GET_TEST_VALUE";
        public const string GET_CERTIFCE_DATA_PERFATT  = "GET_CERTIFCE_DATA_PERFATT";
        public const string GET_NORME_MARCATURA_CE = "GET_NORME_MARCATURA_CE";

        public const string GET_STRUCT_VALCE = "GET_STRUCT_VALCE";

        public const string GET_FILE_MANUAL_CE = "GET_FILE_MANUAL_CE";
        public const string GET_FILE_DAMAGE_CE = "GET_FILE_DAMAGE_CE";

        public const string UPDATE_DOP_CE = "UPDATE_DOP_CE";

        public const string GET_USE_CE = "GET_USE_CE"; 
        public const string GET_DESCR_USE_CE = "GET_DESCR_USE_CE";
        public const string GET_TEST_CERT_CE = "GET_TEST_CERT_CE";

        /// <summary>
        /// The MATR_MOB_CE keys here and the MAT_MOB_CE keys above differ by the letter R. That
        /// letter is part of each value.
        /// </summary>
        public const string UPDATE_MATR_MOB_CE = "UPDATE_MATR_MOB_CE";

        public const string DEL_MATR_MOB_CE = "DEL_MATR_MOB_CE";
        public const string INSERT_MATR_MOB_CE = "INSERT_MATR_MOB_CE";




        /// <summary>
        /// These two keys close the class. A new key can be added as one more const here, and as
        /// long as its value matches its identifier, it cannot collide with any existing value.
        /// </summary>
        public const string GET_ALL_PROVAITT = "GET_ALL_PROVAITT";
        public const string GET_FILTERED_PROVAITT = "GET_FILTERED_PROVAITT";

    }


}
