namespace DorraLor.FPPro
{
    /// <summary>
    /// Kinds of the design program's database, the values of FP_PRO.INI [SYSTEM] CONN_STR_FP_PRO
    /// (FPProIni.System.DbType).
    /// </summary>
    public enum FppDBTypes
    {
        Access = 0,
        MySql = 1
    }
}
