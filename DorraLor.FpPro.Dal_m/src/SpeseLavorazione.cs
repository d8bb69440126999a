/*
 * Holds one labor expense row of a job version, tied to an item by voce, with prices, time, two
 * display and estimate flags, a code and ApplIva. DBOffertaCliente loads all rows of a version and
 * filters them by voce. Rows with voce 0 go to the job summary and the others to their items,
 * where they feed the labor totals.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class SpeseLavorazione
    {
        #region Var Pubbliche
        public int pkidSpeseLavorazione;
        public string nomecommessa;
        /// <summary>
        /// 0 marks a job-wide row; any other value must match an item's voce for the row to be
        /// attached to that item.
        /// </summary>
        public int voce;
        public int numerostrutture;
        public string descrspesa;
        public decimal prezzo;
        public double tempo;
        public decimal prezzoh;
        public decimal prezzomq;
        public bool isshowoffer;
        public bool isaddestimate;
        public int idversionecommessa;
        public string codice;
        public int ApplIva;
        #endregion Var Pubbliche

        #region Costruttori
        /// <summary>
        /// Leaves all fields at their defaults: null strings, zeros and false.
        /// </summary>
        public SpeseLavorazione() 
        { 
        }

        public SpeseLavorazione(string gcommessa, int gIdVersioneCommessa)
        {
        }

        /// <summary>
        /// Arguments are copied into the fields in order; applIva is stored in ApplIva.
        /// </summary>
        public SpeseLavorazione(
                                int pkidSpeseLavorazione,
                                string nomecommessa,
                                int voce,
                                int numerostrutture,
                                string descrspesa,
                                decimal prezzo,
                                double tempo,
                                decimal prezzoh,
                                decimal prezzomq,
                                bool isshowoffer,
                                bool isaddestimate,
                                int idversionecommessa,
                                string codice,
                                int applIva
                               )
        {
            this.pkidSpeseLavorazione = pkidSpeseLavorazione;
            this.nomecommessa = nomecommessa;
            this.voce = voce;
            this.numerostrutture = numerostrutture;
            this.descrspesa = descrspesa;
            this.prezzo = prezzo;
            this.tempo = tempo;
            this.prezzoh = prezzoh;
            this.prezzomq = prezzomq;
            this.isshowoffer = isshowoffer;
            this.isaddestimate = isaddestimate;
            this.idversionecommessa = idversionecommessa;
            this.codice = codice;
            this.ApplIva = applIva;
        }
        #endregion Costruttori

        /// <summary>
        /// Prints all fourteen fields in declaration order.
        /// </summary>
        public override string ToString()
        {
            return string.Format("SpeseLavorazione: {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13}",
                                pkidSpeseLavorazione,
                                nomecommessa,
                                voce,
                                numerostrutture,
                                descrspesa,
                                prezzo,
                                tempo,
                                prezzoh,
                                prezzomq,
                                isshowoffer,
                                isaddestimate,
                                idversionecommessa,
                                codice,
                                ApplIva);
        }
    }
}
