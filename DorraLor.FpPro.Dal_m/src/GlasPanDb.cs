/*
 * Describes a glass or panel item with its thermal values and an embedded TEsterno for the
 * external treatment.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class GlasPanDb
    {
        public int pkId;
        public string descrizione;
        public double trasmittanzaTermica;
        public double trasmittanzaLineare;
        public TEsterno trattamentoEsterno;

        public GlasPanDb()
        {
            pkId = 0;
            descrizione = string.Empty;
            trasmittanzaTermica = 0;
            trasmittanzaLineare = 0;
            // A new TEsterno is created here, so trattamentoEsterno is never null after default
            // construction, and its id starts at -1.
            trattamentoEsterno = new TEsterno();
        }

    }
}
