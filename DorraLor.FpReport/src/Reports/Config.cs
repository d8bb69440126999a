/*
 * Declares the report enumerations that select image, table and split layouts. The Config
 * namespace adds plain settings structs and classes of string constants, which report pages use
 * for layout values, column titles, section names and check names. The structs hold only public
 * fields and no behaviour; as value types they are copied on assignment, and a default instance
 * has zero numbers, false flags and null strings. The constants are lookup keys, so the string
 * value, which sometimes differs from the member name, is what has to match.
 */
using DorraLor.FpDAL.LocalDB;

namespace DorraLor.FpReport.Reports
{
    #region ENUMERATORI

    /// <summary>
    /// Members take the implicit values 0 to 4, so an unset ImageType is BITMAP and NESSUNA is 4.
    /// Inserting a member earlier shifts any number stored for the later ones.
    /// </summary>
    public enum ImageType
    {
        BITMAP, QUOTES, SECTIONS, MODULE, NESSUNA
    }

    public enum TableType
    {
        COMPACT, EXTENDED_MAC_NO, EXTENDED_MAC_V, EXTENDED_MAC_H,
        /// <summary>
        /// STANDARD is an alias with the same value 0 as COMPACT. The two cannot both appear as
        /// case labels in one switch, and ToString of that value may print either name.
        /// </summary>
        STANDARD = COMPACT
    }

    public enum SplitType
    {
        NONE, FACADE, MODULE, MULTILAYER, MULTILAYER_OP,
        /// <summary>
        /// BY_ORDER shares value 0 with NONE, the enum's default, so any test for NONE also matches
        /// BY_ORDER.
        /// </summary>
        BY_ORDER = NONE
    }

    /// <summary>
    /// TOTAL is 0 and so the default; SINGLE is 1.
    /// </summary>
    public enum SplitFacadeType
    {
        TOTAL, SINGLE
    }

    /// <summary>
    /// Values 0 to 3 in the order listed, with DeltaR as the default.
    /// </summary>
    public enum TTUMType
    {
        DeltaR, Uw, Ucw, Uwm
    }

    #endregion ENUMERATORI
}

namespace DorraLor.FpReport.Config
{
    /// <summary>
    /// Four logo strings plus integer sizes for the header row, the logo and three text rows.
    /// </summary>
    public struct DocCeHeaderLogoCfg
    {
        public string Logo1Int, Logo2Int, Logo1Ext, Logo2Ext;
        public int HeaderRowH, LogoH, LogoW, FontSizeRow1, FontSizeRow2, FontSizeRow3;
    }

    /// <summary>
    /// Each field matches one key of RenderDocCE_LablesCfg by spelling. The fourteen integers pair
    /// with the CE_ size and count keys, and the two strings with IMAGE_NAMESPACE and CE_IMAGE, so
    /// a field added on one side needs its partner on the other.
    /// </summary>
    public struct DocumentCePageCfg
    {
        public int CeLabelRow, CeLabelCol, CeLabelWidth, CeLabelImageH, CeLabelCidentH, CeLabelHeaderH,
                    CeLabelTestsH, CeLabelMidCol, CeFontSize, CeRowHeight, CeTestsRows,
                    CeLabelCompactWidth, CeLabelCompactHeight, CeMatricoleMax;

        public string ImageNamespace, CeImage;
    }

    /// <summary>
    /// The values, not the names, are the keys: COMMESSA is "COMMESSA_3", MATRICOLA is
    /// "MATRICOLA_CE", DESCRIZIONE is "DESCRIZIONE_6" and SERIE is "SERIE_3". Renaming a member
    /// leaves the key unchanged, while editing a value changes what is matched.
    /// </summary>
    public static class DocCeCompactBabyCfg
    {
        public const string LOGOCE = "LOGOCE";
        public const string LOGOPERS = "LOGOPERS";
        public const string INFOLABELCE = "INFOLABELCE";
        public const string NORMA = "NORMA";
        public const string COMMESSA = "COMMESSA_3";
        public const string MATRICOLA = "MATRICOLA_CE";
        public const string DESCRIZIONE = "DESCRIZIONE_6";
        public const string DESCRIZIONEFULL = "DESCRIZIONEFULL";
        public const string SERIE = "SERIE_3";
        public const string ANNO = "ANNO";
        public const string QRCODE = "QRCODE";
    }

    /// <summary>
    /// Four integer sizes and six independent boolean switches; all switches are false in a default
    /// instance.
    /// </summary>
    public struct DocumentDLKITPageCfg
    {
        public int PageFontSize, LineDrawWidth, DLKITFontSize, DLKITRowHeight;
        public bool FasiCommessa, FasiStruttura, DividiStrutture, VisualizzaNC, FPC, RipetiPerQtaVoce;
    }

    public struct DocCePerfAttCfg
    {
        public int CeImageH, TabPageHeaderRowH, TabPageRowH, TabPageFontSize, MaxItemForPage;
        public bool VerticalTable;
    }

    public struct DocCeItemNumbersCfg
    {
        public int BitmapH, BitmapW, HeadDataFontSize, HeadDataColW, HeadBmpColW, HeadImgColW, MatrTabCol1W, MatrTabColsW, MatrTabRowH;
    }

    /// <summary>
    /// Its four field names are exactly the string values of RenderMaterialItems_Checks, so each
    /// check name and its flag are spelled alike.
    /// </summary>
    public struct CheckItemsPage
    {
        public bool CheckStyleSec, CheckSections, CheckAssembly, CheckGeorgBar;
    }

    /// <summary>
    /// A default instance has zero sizes, columnsNumber 0 and every flag off.
    /// </summary>
    public struct DrawPageOptions
    {
        public int pageFontSize, pageLineDrawWidth, columnsNumber;
        public bool ignoreItemLabel, horizontalMode, showBitmap, TextMode, inchFraction;
    }

    /// <summary>
    /// Places one report cell by row and column, with spanCol as a column span and isSpanRow as a
    /// separate flag. alignHorz uses the C1Preview AlignHorzEnum, which ties this struct to that
    /// library.
    /// </summary>
    public struct CellDetailRP
    {
        public string title;
        public bool isVisible;
        public bool isBackColoGrey;
        public bool hideLabel;
        public bool isSpanRow;
        public int row, col, spanCol, colWidth;
        public C1.C1Preview.AlignHorzEnum alignHorz;
    }

    /// <summary>
    /// Size, grid, label and font settings for a drawn table; tabShowBorder and tabIsOrizontal are
    /// its only flags.
    /// </summary>
    public struct TableDrawRP
    {
        public int cellDrawDxfHeight, cellDrawDxfWidth, tabRowCount, tabColCount, tabFstColWidth,
                    tabRowHeight, tabFontSize, tabSpanRow, tabLabelVerticalNumber, tabLabelHorizontalNumber, tabLabelBorderExt;

        public bool tabShowBorder, tabIsOrizontal;
    }

    public struct TableDrawStSe
    {
        public int tabColCount, tabRowCount, tabRowHeight, tabMaxNoteRows, tabFirstColwidth, tabBarcodeRowW, tabNoteLabelW;
        public bool tabShowNote, tabShowBorder;
    }

    public struct TableDrawHeadBase
    {
        public int tabRowCount, tabColCount, tabFstColWidth, tabRowHeight;
        public bool tabShowBorder;
    }

    public struct TableDrawManufList
    {
        public int tabRowCount, tabColCount, tabFstColWidth, tabRowHeight, tabFontSize;
        public bool tabShowBorder;
    }

    public struct TableDrawImgStSe
    {
        public int tabColCount, tabRowCount, tabHSectionsNum, tabVSectionsNum;
    }

    public struct TableDrawOffSqGP
    {
        public int tabColCount, tabRowCount, tabRowHeight;
        public bool tabShowGrid, tabAlternateColor;
    }

    public struct TableDrawBase
    {
        public int tabColCount, tabRowHeight;
    }

    public struct TableDrawCUTL
    {
        public int tabColCount, tabRowHeight;
        public bool tabColIdCompact, tabShowGrid, tabAlternateColor;
    }

    public struct ColumnDetailCompItems
    {
        public string title;
        public bool isVisible;
    }

    /// <summary>
    /// Part of a progression of column descriptors: ColumnDetailBase_Compact has only the title and
    /// flags, this struct adds col and spanCol, and ColumnDetailExtended also adds colWidth.
    /// </summary>
    public struct ColumnDetailBase
    {
        public string title;
        public bool isVisible, isBold;
        public int col, spanCol;
    }

    public struct ColumnDetailBase_Compact
    {
        public string title;
        public bool isVisible, isBold;
    }

    public struct ColumnDetailExtended
    {
        public string title;
        public bool isVisible, isBold;
        public int col, spanCol, colWidth;
    }

    /// <summary>
    /// Unlike the other column descriptors, this one positions its entry by row instead of by
    /// column.
    /// </summary>
    public struct ColDetailOffSqGP
    {
        public string title;
        public bool isVisible, isBold;
        public int row;
    }

    /// <summary>
    /// Carries both row and column spans, placing an entry in a two-dimensional grid.
    /// </summary>
    public struct ColumnDetailBarGraph
    {
        public string title;
        public bool isVisible;
        public int row, col, spanCol, spanRow;
    }

    public struct ColDetHeaderManufactProf
    {
        public string title;
        public bool isVisible;
        public int colWidth;
    }

    #region pageNames
    /// <summary>
    /// Every value equals its member name except INFORMAZIONI_STRUTTURA, whose value is
    /// "INFORMAZIONI_STRUTTURA_2".
    /// </summary>
    public static class PrintSection
    {
        public const string RENDERPROFILE = "RENDERPROFILE";
        public const string CUTLISTTABLE = "CUTLISTTABLE";
        public const string CUTLISTTABLEHEADER = "CUTLISTTABLEHEADER";
        public const string PIECEWEIGHTINFO = "PIECEWEIGHTINFO";
        public const string SQUARETABLE = "SQUARETABLE";
        public const string OFFSQUARETABLE = "OFFSQUARETABLE";
        public const string FITLISTTABLE = "FITLISTTABLE";
        public const string MACLISTTABLE = "MACLISTTABLE";
        public const string MACPROFLISTTABLE = "MACPROFLISTTABLE";
        public const string OPTBARIMAGE = "OPTBARIMAGE";
        public const string HEADERTABLE = "HEADERTABLE";
        public const string STYLESECTIONSPICTURE = "STYLESECTIONSPICTURE";
        public const string ITEMLISTTABLE = "ITEMLISTTABLE";
        public const string PAGEOPTIONS = "PAGEOPTIONS";
        public const string RENDERPROFILE_EXTENDED = "RENDERPROFILE_EXTENDED";
        public const string RENDERPROFILE_COMPRESSED = "RENDERPROFILE_COMPRESSED";
        public const string CUTLISTTABLE_HORIZ = "CUTLISTTABLE_HORIZ";
        public const string PAGECHECKS = "PAGECHECKS";
        public const string LABELSCONFIG = "LABELSCONFIG";
        public const string PERFATTESTATION = "PERFATTESTATION";
        public const string HEADERLOGO = "HEADERLOGO";
        public const string ITEMNUMBERS = "ITEMNUMBERS";
        public const string TEXTLISTTABLE = "TEXTLISTTABLE";
        public const string INFORMAZIONI_STRUTTURA = "INFORMAZIONI_STRUTTURA_2";
        public const string RENDERCUSTOM = "RENDERCUSTOM";
    }
    #endregion pageNames

    #region CutList
    /// <summary>
    /// Shares its first eight keys with MacListFieldTitle; only PESO and ID_CODICE_MAGAZZINO are
    /// its own.
    /// </summary>
    public static class CutListFieldTitle
    {
        public const string PEZZO = "PEZZO";
        public const string NUMERO_3 = "NUMERO_3";
        public const string MISURA = "MISURA";
        public const string QT = "QT";
        public const string ANGOLO_SX = "ANGOLO_SX";
        public const string ANGOLO_DX = "ANGOLO_DX";
        public const string ANGOLO = "ANGOLO";
        public const string VOCE_2 = "VOCE_2";
        public const string PESO = "PESO";
        public const string ID_CODICE_MAGAZZINO = "ID_CODICE_MAGAZZINO";
    }

    /// <summary>
    /// Two of these values, NUMERO_BARRE_2 and LUNGH_BARRA, equal keys in ProfFieldTitle.
    /// </summary>
    public static class OptCutListHeadTitle
    {
        public const string NUMERO_BARRE_2 = "NUMERO_BARRE_2";
        public const string LUNGH_BARRA = "LUNGH_BARRA";
        public const string RESIDUO_DLG_QUOTEMNTTRV = "RESIDUO_DLG_QUOTEMNTTRV";
    }
    #endregion CutList
    #region OffSquareGPhead
    /// <summary>
    /// Matches SquareGPFieldTitle in its first seven keys, then has PESO_UNITARIO_TOT and
    /// RIFILATURA_DOGHE in place of the separate unit and total weight keys.
    /// </summary>
    public static class OffSquareGPFieldTitle
    {
        public const string ID = "ID";
        public const string QUANTITA = "QUANTITA";
        public const string MISURE_LXH = "MISURE_LXH";
        public const string PERIMETRO_2 = "PERIMETRO_2";
        public const string IDL_MQ = "IDL_MQ";
        public const string TIPO_2 = "TIPO_2";
        public const string VOCE_2 = "VOCE_2";
        public const string PESO_UNITARIO_TOT = "PESO_UNITARIO_TOT";
        public const string RIFILATURA_DOGHE = "RIFILATURA_DOGHE";
    }
    #endregion OffSquareGPhead
    #region MacList

    public static class MacListFieldTitle
    {
        public const string PEZZO = "PEZZO";
        public const string NUMERO_3 = "NUMERO_3";
        public const string MISURA = "MISURA";
        public const string QT = "QT";
        public const string ANGOLO_SX = "ANGOLO_SX";
        public const string ANGOLO_DX = "ANGOLO_DX";
        public const string ANGOLO = "ANGOLO";
        public const string VOCE_2 = "VOCE_2";
        public const string LABEL = "LABEL";
        public const string LAVORAZIONI = "LAVORAZIONI";
    }

    /// <summary>
    /// LAVORAZIONI has the same value here as in MacListFieldTitle.
    /// </summary>
    public static class MachiningsFieldTitle
    {
        public const string LAVORAZIONI = "LAVORAZIONI";
        public const string QUOTA = "QUOTA";
        public const string MACCHINA = "MACCHINA";
        public const string DESCR = "DESCR";
    }
    #endregion MacList

    #region SquareGP

    /// <summary>
    /// Beyond the keys shared with OffSquareGPFieldTitle it has separate PESO_UNITARIO and
    /// PESO_TOTALE_2 values plus LUNGHEZZA, CODICE and DESCRIZIONE.
    /// </summary>
    public static class SquareGPFieldTitle
    {
        public const string ID = "ID";
        public const string QUANTITA = "QUANTITA";
        public const string MISURE_LXH = "MISURE_LXH";
        public const string PERIMETRO_2 = "PERIMETRO_2";
        public const string IDL_MQ = "IDL_MQ";
        public const string TIPO_2 = "TIPO_2";
        public const string VOCE_2 = "VOCE_2";
        public const string PESO_UNITARIO = "PESO_UNITARIO";
        public const string PESO_TOTALE_2 = "PESO_TOTALE_2";

        public const string LUNGHEZZA = "LUNGHEZZA";
        public const string CODICE = "CODICE";
        public const string DESCRIZIONE = "DESCRIZIONE";
    }

    #endregion

    #region TextList

    /// <summary>
    /// VOCE_2 and TIPO_2 carry the same suffixed values used by other title classes.
    /// </summary>
    public static class FitListTitle
    {
        public const string ANTEPRIMA = "ANTEPRIMA";
        public const string MARCA = "MARCA";
        public const string CODICE_COLORE = "CODICE_COLORE";
        public const string QUANTITA = "QUANTITA";
        public const string DESCRIZIONE = "DESCRIZIONE";
        public const string LUNGHEZZA = "LUNGHEZZA";
        public const string MISURE = "MISURE";
        public const string VOCE_2 = "VOCE_2";
        public const string TIPO_2 = "TIPO_2";
    }

    #endregion TextList

    #region PieceWeightInfo
    /// <summary>
    /// Both values equal the same-named keys of ProfFieldTitle.
    /// </summary>
    public static class PieceWeightInfo
    {
        public const string PESO_TOTALE_2 = "PESO_TOTALE_2";
        public const string NUMERO_PEZZI = "NUMERO_PEZZI";
    }
    #endregion PieceWeightInfo

    #region DB_CHECKS

    /// <summary>
    /// C# string equality is ordinal and case-sensitive, so the mixed-case values such as
    /// "CheckDBOFFERTA" must be matched exactly, not by their upper-case member names.
    /// </summary>
    public static class RenderDB_Checks
    {
        public const string CHECK_DBCONFERMAORDINE = "CheckDBCONFERMAORDINE";
        public const string CHECK_DBOFFERTA = "CheckDBOFFERTA";
    }

    /// <summary>
    /// Ten keys, each value "Check" followed by a name. CHECK_ETICMINIMA's value is a prefix of
    /// CHECK_ETICMINIMACUSTOM's, so a prefix test for the first also matches the second.
    /// </summary>
    public static class RenderDocCE_Checks
    {
        public const string CHECK_MENUDOCUMENTCE = "CheckMenuDocumentCE";
        public const string CHECK_DOCACCOMPAGNAMENTO = "CheckDocAccompagnamento";
        public const string CHECK_DOCCEVOCE = "CheckDocCEVoce";
        public const string CHECK_DOCCESTRUTTURA = "CheckDocCEStruttura";
        public const string CHECK_ETICMINIMA = "CheckEticMinima";
        public const string CHECK_DICPRESTAZIONE = "CheckDicPrestazione";
        public const string CHECK_ISTRUSOMAN = "CheckIstrUsoMan";
        public const string CHECK_MATRICOLE = "CheckMatricole";
        public const string CHECK_DICASSSOSTPER = "CheckDicAssSostPer";
        public const string CHECK_ETICMINIMACUSTOM = "CheckEticMinimaCustom";
    }
    public static class RenderDLKIT_Checks
    {
        public const string CHECK_FPC = "CheckFPC";
    }
    #endregion DB_CHECK

    #region DB_FORNITORE

    /// <summary>
    /// Follows the same "Check" plus upper-case pattern as RenderDB_Checks.
    /// </summary>
    public static class RenderDBFornitore_Checks
    {
        public const string CHECK_DBORDINEFORNITORE = "CheckDBORDINEFORNITORE";
        public const string CHECK_DBDETTAGLIOORDINEFORNITORE = "CheckDBDETTAGLIOORDINEFORNITORE";
    }

    #endregion DB_FORNITORE

    #region MaterialItems

    public static class RenderMaterialItems_Checks
    {
        public const string CHECK_STYLESEC = "CheckStyleSec";
        public const string CHECK_SECTIONS = "CheckSections";
        public const string CHECK_ASSEMBLY = "CheckAssembly";
        public const string CHECK_GEORGBAR = "CheckGeorgBar";
    }

    /// <summary>
    /// Close to HeaderSectionsFieldTitle, with equal values for the keys they share. It adds
    /// ID_UBICAZIONE, FINIT_ESTER and FINIT_INTER and lacks TRATTAMENTO and ACCESSORIO.
    /// </summary>
    public static class HeaderStSeFieldTitle
    {
        public const string VOCE_2 = "VOCE_2";
        public const string TIPO = "TIPO";
        public const string PEZZO = "PEZZO";
        public const string MISURE = "MISURE";
        public const string AREA = "AREA";
        public const string DESCRIZIONE = "DESCRIZIONE";
        public const string ID_UBICAZIONE = "ID_UBICAZIONE";
        public const string SERIE = "SERIE";
        public const string FINIT_ESTER = "FINIT_ESTER";
        public const string FINIT_INTER = "FINIT_INTER";
        public const string COLORE_ACC = "COLORE_ACC"; //CA
        public const string VETRO_2 = "VETRO_2"; //VE
        public const string PANNELLO_2 = "PANNELLO_2";
        public const string VARIABILI = "VARIABILI";
    }
    #endregion
    #region RenderDocCe
    /// <summary>
    /// One key per field of DocumentCePageCfg, each value equal to its member name.
    /// </summary>
    public static class RenderDocCE_LablesCfg
    {
        public const string CE_LABEL_ROW = "CE_LABEL_ROW";
        public const string CE_LABEL_COL = "CE_LABEL_COL";
        public const string CE_LABEL_WIDTH = "CE_LABEL_WIDTH";
        public const string CE_LABEL_IMAGE_H = "CE_LABEL_IMAGE_H";
        public const string CE_LABEL_CIDENT_H = "CE_LABEL_CIDENT_H";
        public const string CE_LABEL_HEADER_H = "CE_LABEL_HEADER_H";
        public const string CE_LABEL_TESTS_H = "CE_LABEL_TESTS_H";
        public const string CE_LABEL_MID_COL = "CE_LABEL_MID_COL";
        public const string CE_FONT_SIZE = "CE_FONT_SIZE";
        public const string CE_ROW_HEIGHT = "CE_ROW_HEIGHT";
        public const string CE_TESTS_ROWS = "CE_TESTS_ROWS";
        public const string CE_LABEL_COMPACT_WIDTH = "CE_LABEL_COMPACT_WIDTH";
        public const string CE_LABEL_COMPACT_HEIGHT = "CE_LABEL_COMPACT_HEIGHT";
        public const string CE_MATRICOLE_MAX = "CE_MATRICOLE_MAX";
        public const string IMAGE_NAMESPACE = "IMAGE_NAMESPACE";
        public const string CE_IMAGE = "CE_IMAGE";

    }

    #endregion RenderDocCe

}
