/*
 * Holds one miscellaneous expense row of a job version, linked to an item by voce. It carries
 * price fields, a percentage, display and total flags, a code, PosizCalc and ApplIva.
 * DBOffertaCliente filters the version's rows by voce: voce 0 rows go to the job summary and the
 * others to the matching item. SetPrezzoSpeseVarie is then called on that summary or item.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class SpeseVarie
    {
        #region Var Pubbliche
        public int pkidSpeseVarie;
        public string nomecommessa;
        /// <summary>
        /// Must equal an item's voce for the row to be attached to that item; 0 is job level.
        /// </summary>
        public int voce;
        public string descrspesa;
        public decimal prezzo;
        public decimal prezzofisso;
        public decimal prezzomq;
        public decimal percvoce;
        public bool isshowoffer;
        public bool isforjob;
        public bool isaddtot;
        public int idversionecommessa;
        public string codice;
        public int PosizCalc;
        public int ApplIva;
        #endregion Var Pubbliche

        #region Costruttori
        /// <summary>
        /// Leaves all fields at their defaults: null strings, zeros and false.
        /// </summary>
        public SpeseVarie() 
        {
        }
        public SpeseVarie(string gcommessa, int gIdVersioneCommessa)
        {
        }

        /// <summary>
        /// Copies every argument into its field; posizCalc and applIva go to PosizCalc and ApplIva.
        /// </summary>
        public SpeseVarie(
                          int pkidSpeseVarie,
                          string nomecommessa,
                          int voce,
                          string descrspesa,
                          decimal prezzo,
                          decimal prezzofisso,
                          decimal prezzomq,
                          decimal percvoce,
                          bool isshowoffer,
                          bool isforjob,
                          bool isaddtot,
                          int idversionecommessa,
                          string codice,
                          int posizCalc,
                          int applIva
                         )
        {
            this.pkidSpeseVarie = pkidSpeseVarie;
            this.nomecommessa = nomecommessa;
            this.voce = voce;
            this.descrspesa = descrspesa;
            this.prezzo = prezzo;
            this.prezzofisso = prezzofisso;
            this.prezzomq = prezzomq;
            this.percvoce = percvoce;
            this.isshowoffer = isshowoffer;
            this.isforjob = isforjob;
            this.isaddtot = isaddtot;
            this.idversionecommessa = idversionecommessa;
            this.codice = codice;
            this.PosizCalc = posizCalc;
            this.ApplIva = applIva;
        }
        #endregion Costruttori

        /// <summary>
        /// Prints all fifteen fields in declaration order.
        /// </summary>
        public override string ToString()
        {
            return string.Format("SpeseVarie: {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14}",
                                 pkidSpeseVarie,
                                 nomecommessa,
                                 voce,
                                 descrspesa,
                                 prezzo,
                                 prezzofisso,
                                 prezzomq,
                                 percvoce,
                                 isshowoffer,
                                 isforjob,
                                 isaddtot,
                                 idversionecommessa,
                                 codice,
                                 PosizCalc,
                                 ApplIva);
        }
    }
}
