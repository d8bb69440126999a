/*
 * Describes an external surface treatment by id, description and thermal transmittance.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class TEsterno
    {
        public int IdTrattamentiSuperficiali;
        public string DescrTrattamentiSuperficiali;
        public double trasmittanzaTermicaTrattamento;

        public TEsterno()
        {
            // The default id is -1, so an instance that has no treatment assigned differs from any
            // id of 0 or above.
            IdTrattamentiSuperficiali = -1;
            DescrTrattamentiSuperficiali = string.Empty;
            trasmittanzaTermicaTrattamento = 0;
        }

    }
}
