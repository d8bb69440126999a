/*
 * Holds three string fields, two of which (NumeroAnte and DoorWin) share names with
 * CertificatiCeObj. All three start as empty strings.
 */
namespace DorraLor.FpPro.Dal_m
{
    public class GetRulesCeObj
    {
        public string NumeroAnte;
        public string DoorWin;
        public string ModelloDichiarazione;

        public GetRulesCeObj()
        {
            NumeroAnte = string.Empty;
            DoorWin = string.Empty;
            ModelloDichiarazione = string.Empty;
        }
    }
}
