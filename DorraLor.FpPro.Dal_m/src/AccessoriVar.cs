/*
 * Plain data holder of four public string fields and three int fields, with no constructor or
 * logic.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class AccessoriVar
    {
        public string nome;
        public string descrizione;
        public int nozero;
        public int noedit;
        public string valore;
        public int predefinito;
        public string variabile_standard_eq;
    }
}
