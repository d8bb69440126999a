/*
 * Holds one record as sixteen public fields: an integer key, fourteen strings and a double, all
 * read and written directly. The empty constructor sets the key to -1, every string to empty and
 * the double to 0, while the other constructor copies its arguments as given, nulls included.
 * ToString prints all sixteen values on one line, and GetIndirizzoFornitore joins the address
 * parts into a two-line text, leaving out parts that are null or empty.
 */
namespace DorraLor.FpPro.Dal_m.DataBaseModel
{
    public class Fornitore
    {
        #region Fields (16) 

        public int pkidFornitore;
        public string nome;
        public string riferimento;
        public string indirizzo;
        public string cap;
        public string citta;
        public string prov;
        public string stato;
        public string tel;
        public string fax;
        public string partiva;
        public string pagamento;
        public string bancaappoggio;
        public string note;
        public string e_mail;
        public double sconto;

        #endregion Fields 

        #region Constructors (2) 

        public Fornitore()
        {
            // Strings start empty rather than null, so a freshly built instance has no null field.
            pkidFornitore = -1;
            nome = string.Empty;
            riferimento = string.Empty;
            indirizzo = string.Empty;
            cap = string.Empty;
            citta = string.Empty;
            prov = string.Empty;
            stato = string.Empty;
            tel = string.Empty;
            fax = string.Empty;
            partiva = string.Empty;
            pagamento = string.Empty;
            bancaappoggio = string.Empty;
            note = string.Empty;
            e_mail = string.Empty;
            sconto = 0.0;
        }

        /// <summary>
        /// Values are stored without checks; a null string passed here stays null, which
        /// GetIndirizzoFornitore treats like empty.
        /// </summary>
        public Fornitore(int pkidFornitore, 
                         string nome, 
                         string riferimento, 
                         string indirizzo, 
                         string cap, 
                         string citta, 
                         string prov, 
                         string stato, 
                         string tel, 
                         string fax, 
                         string partiva, 
                         string pagamento, 
                         string bancaappoggio, 
                         string note, 
                         string e_mail, 
                         double sconto)
        {
            this.pkidFornitore = pkidFornitore;
            this.nome = nome;
            this.riferimento = riferimento;
            this.indirizzo = indirizzo;
            this.cap = cap;
            this.citta = citta;
            this.prov = prov;
            this.stato = stato;
            this.tel = tel;
            this.fax = fax;
            this.partiva = partiva;
            this.pagamento = pagamento;
            this.bancaappoggio = bancaappoggio;
            this.note = note;
            this.e_mail = e_mail;
            this.sconto = sconto;
        } 

        #endregion Constructors 

        #region Methods (2) 

        // Public Methods (2) 

        public override string ToString()
        {
            // The argument order differs from the field order: sconto comes before note and e_mail
            // and is formatted with the current culture, so 12.5 may print as 12,5. A default
            // instance prints -1, thirteen spaces, 0 and two trailing spaces.
            return string.Format("Fornitore:  {0} {1} {2} {3} {4} {5} {6} {7} {8} {9} {10} {11} {12} {13} {14} {15}",
                                 pkidFornitore, nome, riferimento, indirizzo, cap, citta, prov, stato, tel, fax, partiva, pagamento,
                                 bancaappoggio, sconto, note, e_mail);
        }

        public string GetIndirizzoFornitore()
        {
            string s = "";

            // Each part gets its separator only when present. With indirizzo A, cap B, empty
            // citta, prov C and stato D the result is "A\nB C D", while a lone cap B gives "B "
            // with a trailing space.
            s = (indirizzo == null || indirizzo.Equals(string.Empty)) ? string.Empty : indirizzo + "\n";
            s += (cap == null || cap.Equals(string.Empty)) ? string.Empty : cap + " ";
            s += (citta == null || citta.Equals(string.Empty)) ? string.Empty : citta + " ";
            s += (prov == null || prov.Equals(string.Empty)) ? string.Empty : prov + " ";
            s += (stato == null || stato.Equals(string.Empty)) ? string.Empty : stato;

            return s;
        } 

        #endregion Methods 
    }


}
