/*
 * Maps profile codes to translation keys, filled once in the constructor and read by
 * FppTranslatorMsg.ProfileUseLabels. Codes mapped to "" yield an empty label, "8150" and "8160"
 * share one key, and adding a repeated code would throw ArgumentException.
 */
using System.Collections.Generic;

namespace FppTranslator
{
    public class ProfileUseLabels:Dictionary<string, string>
    {
        public ProfileUseLabels()
        {
            this.Add("8050", "TELAIO");
            this.Add("8060", "MONTANTE_2");
            this.Add("8070", "TRAVERSO_2");
            this.Add("8080", "CAMBIO_BATTUTA_2");
            this.Add("8090", "APRIBILE");
            this.Add("8100", "");
            this.Add("8110", "FASCIA");
            this.Add("8120", "ZOCCOLO");
            this.Add("8130", "SOGLIA_2");
            this.Add("8180", "FERMAVETRO");
            this.Add("8150", "RIPORTO_CENTRALE");
            this.Add("8160", "RIPORTO_CENTRALE");
            this.Add("8210", "");
            this.Add("8280", "GUIDA");
            this.Add("8240", "");
            this.Add("8290", "");
            this.Add("8370", "");
            this.Add("8380", "");
        }
       

    }
}
