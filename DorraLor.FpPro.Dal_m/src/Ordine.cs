/*
 * Holds one supplier order: header fields, the supplier and delivery supplier, the currency,
 * destination address fields, and eleven detail lists of Dettaglioordini grouped by element
 * category. The constructor sets every field to a neutral value and creates all lists empty.
 * DBOrdineFornitore can therefore replace the lists or leave them empty without null checks.
 * totaleOrdineScontato is computed outside this class, and GetIndirizzo joins address parts into
 * printable text.
 */
using System;
using System.Collections.Generic;
using DorraLor.FpPro.Dal_m.DataBaseModel;

namespace DorraLor.FpPro.Dal_m
{
    public class Ordine
    {
        public int pkidOrdineFornitore;
        public int idordine;
        public int fornitoreid;
        public decimal costo;
        public string descr;
        /// <summary>
        /// Used as a fraction of costo: 0.1 takes 10% off when DBOrdineFornitore computes
        /// totaleOrdineScontato.
        /// </summary>
        public double sconto;
        public System.DateTime dataconsegna;
        public System.DateTime datacompilazione;
        public string pagamento;
        public string note;
        public bool flagaperto;
        public bool flagconsegnato;
        public bool flagnomag;
        public string tipoord;
        public int idtipoord;
        public bool flagverniciatura;
        public bool flagignoramagaz;
        public bool flagnascondiprezzo;
        public string fornitoreconsegna;
        public string valuta;
        public DorraLor.FpPro.Dal_m.DataBaseModel.Fornitore FornitoreOrdine;
        public DorraLor.FpPro.Dal_m.DataBaseModel.Fornitore FornitoreConsegna;
        public Valuta ValutaOrdineFornitore = new Valuta();
        /// <summary>
        /// Filled by DBOrdineFornitore as costo × (1 - sconto); it stays 0 for an order that loop
        /// does not touch.
        /// </summary>
        public decimal totaleOrdineScontato = 0;
        public string RagSoc_Dest;
        public string Riferimento_Dest;
        public string Indirizzo_Dest;
        public string CAP_Dest;
        public string Citta_Dest;
        public string Prov_Dest;
        public string Stato_Dest;
        public string Tel_Dest;
        public string Fax_Dest;
        public string PartIva_Dest;
        public string E_Mail_Dest;
        public string CodDaFornitore;
        public string CodPrincDaFornitore;
        public string Notes_Dest;
        public string nomeCommessa;
        public System.Collections.Generic.List<Dettaglioordini> ListaDettaglioAccessoriPezzo;
        public System.Collections.Generic.List<Dettaglioordini> ListaDettaglioAccessoriMetroLineare;
        public System.Collections.Generic.List<Dettaglioordini> ListaDettaglioAccessoriMetroQuadro;
        public System.Collections.Generic.List<Dettaglioordini> ListaDettaglioAccessoriGuarnizioni;
        public System.Collections.Generic.List<Dettaglioordini> ListaDettaglioPannelli;
        public System.Collections.Generic.List<Dettaglioordini> ListaDettaglioProfili;
        public System.Collections.Generic.List<Dettaglioordini> ListaDettaglioVetri;
        public System.Collections.Generic.List<Dettaglioordini> ListaDettaglioTipLiberaPezzo;
        public System.Collections.Generic.List<Dettaglioordini> ListaDettaglioTipLiberaMetroLineare;
        public System.Collections.Generic.List<Dettaglioordini> ListaDettaglioTipLiberaMetroQuadro;
        public System.Collections.Generic.List<Dettaglioordini> ListaDettaglioTipLiberaGuarnizioni;
        #region metodi
        /// <summary>
        /// idordine -1 is the value DBOrdineFornitore checks to skip an order, so a fresh Ordine
        /// counts as not found there. Dates start at DateTime.MinValue and nomeCommessa at "-".
        /// </summary>
        public Ordine()
        {
            pkidOrdineFornitore = -1;
            idordine = -1;
            fornitoreid = -1;
            costo = 0;
            descr = string.Empty;
            sconto = 0;
            dataconsegna = System.DateTime.MinValue;
            datacompilazione = System.DateTime.MinValue;
            pagamento = string.Empty;
            note = string.Empty;
            flagaperto = false;
            flagconsegnato = false;
            flagnomag = false;
            tipoord = string.Empty;
            idtipoord = -1;
            flagverniciatura = false;
            flagignoramagaz = false;
            flagnascondiprezzo = false;
            fornitoreconsegna = string.Empty;
            valuta = string.Empty;
            RagSoc_Dest = string.Empty;
            Riferimento_Dest = string.Empty;
            Indirizzo_Dest = string.Empty;
            CAP_Dest = string.Empty;
            Citta_Dest = string.Empty;
            Prov_Dest = string.Empty;
            Stato_Dest = string.Empty;
            Tel_Dest = string.Empty;
            Fax_Dest = string.Empty;
            PartIva_Dest = string.Empty;
            E_Mail_Dest = string.Empty;
            CodDaFornitore = string.Empty;
            CodPrincDaFornitore = string.Empty;
            Notes_Dest = string.Empty;
            nomeCommessa = "-";
            // The supplier objects are created so that ToString can read FornitoreOrdine.nome;
            // setting FornitoreOrdine to null would make ToString throw.
            FornitoreOrdine = new DorraLor.FpPro.Dal_m.DataBaseModel.Fornitore();
            FornitoreConsegna = new DorraLor.FpPro.Dal_m.DataBaseModel.Fornitore();
            ValutaOrdineFornitore = new Valuta();
            // Each detail list starts empty, so callers can iterate all eleven even when no detail
            // query ran.
            ListaDettaglioAccessoriPezzo = new List<Dettaglioordini>();
            ListaDettaglioAccessoriMetroLineare = new List<Dettaglioordini>();
            ListaDettaglioAccessoriMetroQuadro = new List<Dettaglioordini>();
            ListaDettaglioAccessoriGuarnizioni = new List<Dettaglioordini>();
            ListaDettaglioPannelli = new List<Dettaglioordini>();
            ListaDettaglioProfili = new List<Dettaglioordini>();
            ListaDettaglioVetri = new List<Dettaglioordini>();
            ListaDettaglioTipLiberaPezzo = new List<Dettaglioordini>();
            ListaDettaglioTipLiberaMetroLineare = new List<Dettaglioordini>();
            ListaDettaglioTipLiberaMetroQuadro = new List<Dettaglioordini>();
            ListaDettaglioTipLiberaGuarnizioni = new List<Dettaglioordini>();

            totaleOrdineScontato = 0;
        }

        /// <summary>
        /// Prints 22 values, including the supplier name; no destination fields or detail lists are
        /// included.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Ordine Fornitore:  {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15} {16} {17} {18} {19} {20} {21}",
                pkidOrdineFornitore,
                idordine,
                fornitoreid,
                costo,
                descr,
                FornitoreOrdine.nome,
                sconto,
                dataconsegna,
                datacompilazione,
                pagamento,
                note,
                flagaperto,
                flagconsegnato,
                flagnomag,
                tipoord,
                idtipoord,
                flagverniciatura,
                flagignoramagaz,
                flagnascondiprezzo,
                fornitoreconsegna,
                valuta,
                nomeCommessa
                );
        }
        /// <summary>
        /// Uses only its arguments, not the order's own fields. Null or empty parts are dropped.
        /// The street is followed by a newline, and cap, citta and prov each by a space. For ("A",
        /// "B", "C", "", null) the result is "A\nB C ", trailing space included; all parts empty
        /// give an empty string.
        /// </summary>
        public string GetIndirizzo(string indirizzo, string cap, string citta, string prov, string stato)
        {
            string partialAddr = "";
            partialAddr = ((indirizzo == null || indirizzo.Equals(String.Empty)) ? String.Empty : indirizzo + "\n");
            partialAddr += (cap == null || cap.Equals(String.Empty)) ? String.Empty : cap + " ";
            partialAddr += (citta == null || citta.Equals(String.Empty)) ? String.Empty : citta + " ";
            partialAddr += (prov == null || prov.Equals(String.Empty)) ? String.Empty : prov + " ";
            partialAddr += (stato == null || stato.Equals(String.Empty)) ? String.Empty : stato;

            return partialAddr;

        }
        #endregion metodi
    }
   
}
