/*
 * Holds one price row for a free-form typology in a job quote, keyed by job name, version and
 * voce, with article data, sizes, prices and quantity. DBOffertaCliente loads the rows of a
 * version and sums costonetto into the free-form taxable total. The full constructor copies its
 * arguments into the fields in declaration order, and ToString dumps the same thirty fields.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class PreventivoPrezziTipLibera
    {
        #region Var Pubbliche
        public int pkidPreventivoPrezziTipLibera;
        public int accessorioid;
        public string nomecommessa;
        public int idversionecommessa;
        /// <summary>
        /// Item number the row belongs to. DBOffertaCliente sums every row of the version without
        /// filtering by it.
        /// </summary>
        public int voce;
        public string marca;
        public string serie;
        public string codice;
        public string classe;
        public string descr;
        public string trattsup;
        public string colore;
        public double l;
        public double h;
        public decimal prezzo;
        /// <summary>
        /// Summed over every row of the version by DBOffertaCliente to give
        /// ImponibileTipLibereTotal.
        /// </summary>
        public decimal costonetto;
        public double multiplol;
        public double multiploh;
        public decimal min_fatt;
        public int un_vend;
        public int un_mis;
        public double surplus;
        public decimal surpluscosto;
        public double varlistino;
        public double area;
        public double magg_fsq;
        public string codicemag;
        public double qta;
        public string posizione;
        public string codicetrattato;
        #endregion Var Pubbliche
        //gestione stampa immagine tipologia libera
        public string fileNameImg;
        #region Costruttori
        /// <summary>
        /// Leaves all fields at their type defaults: null strings and zero numbers.
        /// </summary>
        public PreventivoPrezziTipLibera() 
        {
        }

        public PreventivoPrezziTipLibera(string gcommessa, int gIdVersioneCommessa)
        {
        }

        /// <summary>
        /// Parameters follow field order one for one, so a call must pass the thirty values in that
        /// order. Swapped arguments of the same numeric type still compile, so a wrong order shows
        /// no error.
        /// </summary>
        public PreventivoPrezziTipLibera(int pkidPreventivoPrezziTipLibera, int accessorioid, string nomecommessa, int idversionecommessa, int voce, string marca, string serie, string codice, string classe,
                             string descr, string trattsup, string colore, double l, double h, decimal prezzo, decimal costonetto,
                                double multiplol, double multiploh, decimal min_fatt,
                             int un_vend, int un_mis, double surplus, decimal surpluscosto, double varlistino, double area, double magg_fsq, string codicemag,
                             double qta, string posizione, string codicetrattato)
        {
            this.pkidPreventivoPrezziTipLibera = pkidPreventivoPrezziTipLibera;
            this.accessorioid = accessorioid;
            this.nomecommessa = nomecommessa;
            this.idversionecommessa = idversionecommessa;
            this.voce = voce;
            this.marca = marca;
            this.serie = serie;
            this.codice = codice;
            this.classe = classe;
            this.descr = descr;
            this.trattsup = trattsup;
            this.colore = colore;
            this.l = l;
            this.h = h;
            this.prezzo = prezzo;
            this.costonetto = costonetto;
            this.multiplol = multiplol;
            this.multiploh = multiploh;
            this.min_fatt = min_fatt;
            this.un_vend = un_vend;
            this.un_mis = un_mis;
            this.surplus = surplus;
            this.surpluscosto = surpluscosto;
            this.varlistino = varlistino;
            this.area = area;
            this.magg_fsq = magg_fsq;
            this.codicemag = codicemag;
            this.qta = qta;
            this.posizione = posizione;
            this.codicetrattato = codicetrattato;
        }

        #endregion Costruttori

        /// <summary>
        /// Prints the thirty fields set by the full constructor, in order; fileNameImg is not
        /// included.
        /// </summary>
        public override string ToString()
        {
            return string.Format("PreventivoPrezziTipLibera: {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15} {16} {17} {18} {19} {20} {21} {22} {23} {24} {25} {26} {27} {28} {29}",
                pkidPreventivoPrezziTipLibera,
                accessorioid,
                            nomecommessa,
                            idversionecommessa,
                            voce,
                            marca,
                            serie,
                            codice,
                            classe,
                            descr,
                            trattsup,
                            colore,
                            l,
                            h,
                            prezzo,
                            costonetto,
                            multiplol,
                            multiploh,
                            min_fatt,
                            un_vend,
                            un_mis,
                            surplus,
                            surpluscosto,
                            varlistino,
                            area,
                            magg_fsq,
                            codicemag,
                            qta,
                            posizione,
                            codicetrattato
                            );
        }
    }
    
}
