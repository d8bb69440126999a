/*
 * Holds one job's state as public fields, printed by ToString in two labelled groups,
 * CommesseInOrdine and StatoCommesse. Values are set either field by field after the parameterless
 * constructor or all at once through the forty-four-parameter constructor, which copies each
 * argument into the field of the same name. Nothing checks or converts the values, so ids, dates
 * and flags are stored exactly as passed.
 */
using System;
using DorraLor.Core.Exceptions;

namespace DorraLor.FpPro.Dal_m
{
    public class StatoCommessa
    {
        /// <summary>
        /// The fields from here through IDUnivoco900 form the CommesseInOrdine line of ToString, as
        /// placeholders {0} to {18}.
        /// </summary>
        public int pkidStatoCommesse;
        public int idstatocommesse;
        public int idcliente;
        public int idcantiere;
        public DateTime dataconsegna;
        public DateTime dataordine;
        public string idunivoco;
        public int idintro;
        public int idconcl;
        public int pkidversionecommessa;
        public string IDUnivoco100;
        public string IDUnivoco200;
        public string IDUnivoco300;
        public string IDUnivoco400;
        public string IDUnivoco500;
        public string IDUnivoco600;
        public string IDUnivoco700;
        public string IDUnivoco800;
        public string IDUnivoco900;
        /// <summary>
        /// The fields from here through SightInt form the StatoCommesse line of ToString, as
        /// placeholders {19} to {43}.
        /// </summary>
        public string nomecommessa;
        public bool stampaetic;
        public string nomecommordine;
        public int ordine;
        public int impegnato;
        public int scaricato;
        public int inprod;
        public int inlotto;
        public int prev;


        public int attributoid;
        public string descrizione;
        public string utente;
        public DateTime datacreazione;
        public string fpc;
        public string uso;
        public int collaboratore;
        public int posatore;
        public DateTime DataModifica;
        public int AnnoArchiviazione;
        public string NumDop;
        public string JobGUID;
        public string EtichettaAnfit;
        public int SeparaProfili;
        public string IfcFile;
        public bool SightInt;

        /// <summary>
        /// Leaves every field at its language default: 0 for ints, false for bools, null for
        /// strings and DateTime.MinValue for dates.
        /// </summary>
        public StatoCommessa()
        {
            
        }

        public StatoCommessa(string gcommessa)
        {
            
        }

        /// <summary>
        /// Arguments are positional, and many neighbours share a type (runs of ints and of
        /// strings), so swapping two of them still compiles and silently stores values in the wrong
        /// fields. Parameters spelled exactly like their fields hide them, which is why those
        /// assignments need this.; the IDUnivoco and later ones differ in case and do not.
        /// </summary>
        public StatoCommessa(int pkidStatoCommesse, int idstatocommesse, int idcliente, int idcantiere,
            DateTime dataconsegna, DateTime dataordine, string idunivoco, int idintro, int idconcl,
            int pkidversionecommessa, string iDUnivoco100, string iDUnivoco200, string iDUnivoco300,
            string iDUnivoco400, string iDUnivoco500, string iDUnivoco600, string iDUnivoco700,
            string iDUnivoco800, string iDUnivoco900, string nomecommessa, bool stampaetic, string nomecommordine,
            int ordine, int impegnato, int scaricato, int inprod, int inlotto, int prev, int attributoid,
            string descrizione, string utente, DateTime datacreazione, string fpc, string uso, int collaboratore,
            int posatore, DateTime dataModifica, int annoArchiviazione, string numDop, string jobGUID, string etichettaAnfit,int separaProfili,string ifcFile,bool sightInt)
        {
            this.pkidStatoCommesse = pkidStatoCommesse;
            this.idstatocommesse = idstatocommesse;
            this.idcliente = idcliente;
            this.idcantiere = idcantiere;
            this.dataconsegna = dataconsegna;
            this.dataordine = dataordine;
            this.idunivoco = idunivoco;
            this.idintro = idintro;
            this.idconcl = idconcl;
            this.pkidversionecommessa = pkidversionecommessa;
            IDUnivoco100 = iDUnivoco100;
            IDUnivoco200 = iDUnivoco200;
            IDUnivoco300 = iDUnivoco300;
            IDUnivoco400 = iDUnivoco400;
            IDUnivoco500 = iDUnivoco500;
            IDUnivoco600 = iDUnivoco600;
            IDUnivoco700 = iDUnivoco700;
            IDUnivoco800 = iDUnivoco800;
            IDUnivoco900 = iDUnivoco900;
            this.nomecommessa = nomecommessa;
            this.stampaetic = stampaetic;
            this.nomecommordine = nomecommordine;
            this.ordine = ordine;
            this.impegnato = impegnato;
            this.scaricato = scaricato;
            this.inprod = inprod;
            this.inlotto = inlotto;
            this.prev = prev;
            this.attributoid = attributoid;
            this.descrizione = descrizione;
            this.utente = utente;
            this.datacreazione = datacreazione;
            this.fpc = fpc;
            this.uso = uso;
            this.collaboratore = collaboratore;
            this.posatore = posatore;
            DataModifica = dataModifica;
            AnnoArchiviazione = annoArchiviazione;
            NumDop = numDop;
            JobGUID = jobGUID;
            EtichettaAnfit = etichettaAnfit;
            SeparaProfili = separaProfili;
            IfcFile = ifcFile;
            SightInt = sightInt;
        }

        /// <summary>
        /// Argument order must follow the placeholder numbers: the 44 arguments fill {0} to {43},
        /// and a placeholder above the last index throws FormatException at runtime. Null strings
        /// print as empty, and dates and doubles use the current culture's format, so output can
        /// differ between machines. A new field needs both a placeholder and an argument in the
        /// matching position.
        /// </summary>
        public override string ToString()
        {
            return String.Format("StatoCommessa(CommesseInOrdine): {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} " +
                            "{11} {12} {13} {14} {15} " + 
                            " {16} {17} {18}\n" +
                            "StatoCommessa(StatoCommesse): {19} {20} {21} {22} {23} {24} {25} {26} {27} {28} {29} " +
                            "{30} {31} {32} {33} {34} " +
                            " {35} {36} {37} {38} {39} {40} {41} " +
                            " {42} {43}",
                            pkidStatoCommesse,
                            idstatocommesse,
                            idcliente,
                            idcantiere,
                            dataconsegna,
                            dataordine,
                            idunivoco,
                            idintro,
                            idconcl,
                            pkidversionecommessa,
                            IDUnivoco100, IDUnivoco200, IDUnivoco300, IDUnivoco400, IDUnivoco500, IDUnivoco600, IDUnivoco700,
                            IDUnivoco800, IDUnivoco900,
                            nomecommessa, stampaetic, nomecommordine, ordine, impegnato, scaricato, inprod, inlotto, prev,
                            attributoid, descrizione, utente, datacreazione, fpc, uso, collaboratore, posatore,
                            DataModifica, AnnoArchiviazione, NumDop, JobGUID, EtichettaAnfit, SeparaProfili,IfcFile,SightInt);
        }
    }
}
