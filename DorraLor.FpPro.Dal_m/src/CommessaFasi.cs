/*
 * Holds four string fields, declared after the constructor that sets each of them to an empty
 * string.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class CommessaFasi
    {
        public CommessaFasi()
        {
            IdCommessa = string.Empty;
            Nome = string.Empty;
            Descrizione = string.Empty;
            Cliente = string.Empty;
        }

        public string IdCommessa;
        public string Nome;
        public string Descrizione;
        public string Cliente;

    }
}
