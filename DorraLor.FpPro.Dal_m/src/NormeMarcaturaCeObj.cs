/*
 * Holds five string fields, including ModelloDichiarazione and ModelloDichiarazioneDop side by
 * side, all started as empty strings by the constructor.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class NormeMarcaturaCeObj
    {
       public string PkId;
       public string ModelloDichiarazione;
       public string Aoc;
       public string ModelloDichiarazioneDop;
       public string Norma;

        public NormeMarcaturaCeObj()
        {
            PkId = string.Empty;
            ModelloDichiarazione = string.Empty;
            Aoc = string.Empty;
            ModelloDichiarazioneDop = string.Empty;
            Norma = string.Empty;
        }
    }
}
