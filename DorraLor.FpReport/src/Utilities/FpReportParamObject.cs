/*
 * Bundles the options passed to a report run: the report mode and load mode, the TT type and its
 * file paths, the order version id, the client document type, the supplier order selection,
 * alternative label descriptions and the CE document data. The parameterless constructor gives
 * every field a non-null default. The three-argument constructor sets only what it is given.
 */
using FppFileManager;
using System.Collections.Generic;

namespace DorraLor.FpReport.Utilities
{
    public class FpReportParamObject
    {
        /// <summary>
        /// Created empty by the parameterless constructor and left null by the three-argument one.
        /// </summary>
        public Dictionary<string, string> DictJobItemsLabelAltDescr;
        public string DocCEReference;
        public string DocCEAgent;
        public string DocCELang;
        public FpReportMode fpReportMode;
        public FppFileManagerClass.FFMLoadMode ffmLoadMode;
        public TTType TrasmittanzaType;
        public FpReportTTFileParam filesTT;
        public int IdVersioneCommessa;
        public DocClientType DocumentoClientType;
        public OrdFornType OrdineFornitoreType;
        public List<int> IdOrdiniFornitore;

        public FpReportParamObject()
        {
            DictJobItemsLabelAltDescr = new Dictionary<string, string>();
            DocCEReference = string.Empty;
            DocCEAgent = string.Empty;
            DocCELang = string.Empty;
            fpReportMode = FpReportMode.STANDARD;
            ffmLoadMode = FppFileManagerClass.FFMLoadMode.FFMLOADMODE_NET;
            TrasmittanzaType = TTType.STANDARD;
            OrdineFornitoreType = OrdFornType.All;
            filesTT = new FpReportTTFileParam();
            // Starts at -1 until a caller sets a real id.
            IdVersioneCommessa = -1;
            DocumentoClientType = DocClientType.ConfermaOrdine;
            IdOrdiniFornitore = new List<int>();
        }

        /// <summary>
        /// Only these three fields are set here. The dictionary, the strings, filesTT and
        /// IdOrdiniFornitore stay null. TrasmittanzaType and OrdineFornitoreType take their zero
        /// values, STANDARD and All.
        /// </summary>
        public FpReportParamObject(FpReportMode FpReportMode, int IdVersioneCommessa, DocClientType DocumentoClientType) 
        {
            this.fpReportMode = FpReportMode;
            this.IdVersioneCommessa = IdVersioneCommessa;
            this.DocumentoClientType = DocumentoClientType;
        }


        /// <summary>
        /// Preventivo shares the value 0 with Offerta, so comparisons cannot tell the two names
        /// apart.
        /// </summary>
        public enum DocClientType
        {
            Offerta = 0,
            ConfermaOrdine = 1,
            Preventivo = Offerta
        }
        
        public enum FpReportMode
        {
            STANDARD = 0,
            DOC_CE = 1,
            MATRICOLA_CE = 2,
            EXPORT_GEST = 3,
            FP_WORKSHOP = 4,
            FP_EXPORT_DLKIT = 5,
            TT = 6,
            JX = 7,
            DBCLIENTE = 8,
            DBFORNITORE = 9,
        }

        public enum OrdFornType
        {
            All = 0,
            ListaOrdini = 1,
            Commessa = 2

        }
        public enum TTType
        {
            STANDARD = 0,
            RESOCONTO = 1
        }
    }

    public class FpReportTTFileParam
    {
            public string XMLPath;
            public string FilenameUw;
            public string FilenameUwm;
            public string FilenameUcw;

            /// <summary>
            /// A call with no arguments resolves to the parameterless constructor below, because C#
            /// prefers the overload that fills in no optional parameters. These empty-string
            /// defaults therefore apply only when at least one argument is passed.
            /// </summary>
            public FpReportTTFileParam ( string XMLPath = "", string FilenameUw = "", string FilenameUwm = "", string FilenameUcw = "")
            {
                this.XMLPath = XMLPath;
                this.FilenameUw = FilenameUw;
                this.FilenameUwm = FilenameUwm;
                this.FilenameUcw = FilenameUcw;
            }
            /// <summary>
            /// Fixed absolute paths under C:\FP_PRO, used by FpReportParamObject's parameterless
            /// constructor through filesTT.
            /// </summary>
            public FpReportTTFileParam()
            {
                this.XMLPath = "C:\\FP_PRO\\TEMP\\TMPPRINT.XML";
                this.FilenameUw = "C:\\FP_PRO\\Termotrasmittanza.rtf";
                this.FilenameUwm = "C:\\FP_PRO\\TermotrasmittanzaSchermi.rtf";
                this.FilenameUcw = "C:\\FP_PRO\\TERMOTRASMITTANZAFACCIATE.RTF";
            }
    }
}
