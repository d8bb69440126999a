/*
 * Holds thirteen string fields for one ProvaItt row. Flags such as Obbligatorio, DichiaraCe, Porta
 * and Finestra are kept as text, not bool, so tests on them compare strings.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class ProvaIttObj
    {
        public string PkId;
        public string IdDescr;
        public string Descr;
        public string Immagine; 
        public string TipoEstend; 
        public string ValEstend; 
        public string UwCalcolato; 
        public string Codice; 
        public string Obbligatorio; 
        public string DichiaraCe; 
        public string NPD; 
        public string Porta; 
        public string Finestra;

        /// <summary>
        /// Every field starts as an empty string, so no reader meets null on a freshly built
        /// instance.
        /// </summary>
        public ProvaIttObj()
        {
            PkId = string.Empty;
            IdDescr = string.Empty;
            Descr = string.Empty;
            Immagine = string.Empty;
            TipoEstend = string.Empty;
            ValEstend = string.Empty;
            UwCalcolato = string.Empty;
            Codice = string.Empty;
            Obbligatorio = string.Empty;
            DichiaraCe = string.Empty;
            NPD = string.Empty;
            Porta = string.Empty;
            Finestra = string.Empty;
        }
    }
}
