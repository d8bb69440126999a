/*
 * Pairs a Serie name with two integers, Ordine and Voce.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class OrderedBySerie
    {
        /// <summary>
        /// The default puts -1 in both integers, so an unset entry is distinguishable from a real
        /// position 0.
        /// </summary>
        public OrderedBySerie()
        {
            Serie = string.Empty;
            Ordine = -1;
            Voce = -1;
        }

        public OrderedBySerie(string serie, int ordine, int voce)
        {
            Serie = serie;
            Ordine = ordine;
            Voce = voce;
        }

        public string Serie;
        public int Ordine;
        public int Voce;
    }
}
