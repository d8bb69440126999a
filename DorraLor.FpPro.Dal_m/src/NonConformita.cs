/*
 * Describes one NonConformita entry: an id, a name, a description and the id of the control it
 * belongs to.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class NonConformita
    {
        public NonConformita()
        {
            IdNC = 0;
            Nome = string.Empty;
            Descrizione = string.Empty;
            IdControllo = 0;
        }

        public NonConformita(int idNC, string nome, string descrizione, int idControllo)
        {
            IdNC = idNC;
            Nome = nome;
            Descrizione = descrizione;
            IdControllo = idControllo;
        }

        /// <summary>
        /// IdNC and IdControllo are not set here, so they keep the int default of 0, the same value
        /// the parameterless constructor gives.
        /// </summary>
        public NonConformita(string nome, string descrizione)
        {
            Nome = nome;
            Descrizione = descrizione;
        }

        public int IdNC;
        public string Nome;
        public string Descrizione;
        public int IdControllo;
    }
}
