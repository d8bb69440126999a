namespace DorraLor.Core.FPPro
{
    /// <summary>
    /// Which list or reader a job element comes from (FppFileManager readers and report lists).
    /// </summary>
    public enum FPReaderType
    {
        OPT_READER, OPA_READER, LST_READER, LSA_READER, READ_OPTA, READ_LOP,
        READER_FP3, READER_FP3_ARC, READER_FP3_PANNELLO, READER_FP3_VETRO, FPPRO200, FPPROR,
        FPS_LIST, FPS_OPT_LIST, FPS_OPT_LIST_ARC,
        FPREAD_TYPE_GPLIST_GLS, FPREAD_TYPE_GPLIST_PAN, FPREAD_TYPE_GPLIST_DOGHE,
        LST, LSA, GLS, PAN, GLAS, PANN, CDINN, C01, C02, cte_lx,
        rPrf_Machine, rPrf_Machine_Opt, rArc_Machine, rArc_Machine_Opt, rGls_Machine, rPnl_Machine, rFit_Machine, rDog_Machine
    }

    public enum ItemDataOrderType
    {
        ORDER_NONE, ORDER_ITEM, ORDER_CLASS, ORDER_CODE, ORDER_UTIL, ORDER_LEN_CRE, ORDER_LEN_DEC,
        BAR_ID, GROUP_LABEL, LENGTH_DECREASING, LENGTH_INCREASING, PROFILE_NAME, PROFILE_USAGE, PROFILE_USE_OPTA
    }

    public enum FPItemType
    {
        ITEMTYPE_BAR, ITEMTYPE_PROFILE, ITEMTYPE_CLASS
    }

    /// <summary>
    /// Direction code of a glass or panel record; T7 records list their vertices in groups of three
    /// values.
    /// </summary>
    public enum DirectionTypes
    {
        T7 = 7
    }

    /// <summary>
    /// Cutting list options; the numbers are those of the matching MacList* enums, which fall back
    /// to these values (FPProIni).
    /// </summary>
    public enum CuttingListMode : short
    {
        PuntaAlta = 1,
        PuntaBassa = 2,
        Fresatrice = 3
    }

    public enum CuttingListMeasureReference : short
    {
        Icon = 0,
        CameraEsterna = 1,
        AlettaEsterna = 2,
        CameraInterna = 3,
        AlettaInterna = 4,
        IngombroMassimo = 5
    }

    public enum CuttingListSortLength : short
    {
        Descending = 1,
        Ascending = 2
    }

    public enum CuttingListPiecesSorting : short
    {
        ByUse = 1,
        ByCode = 2,
        L = 3
    }

    public enum MeasurementSytem { SI, Imperial }

    public enum DistanceUnitType { Meter, Foot }

    public enum MassUnitType { Kg, Pound }

    /// <summary>
    /// Values of FP_PRO.INI [SYSTEM] CONN_STR_FP_PRO (FPProIni.System.DbType).
    /// </summary>
    public enum EnumDbType { MYSQL = 1 }

    public enum TheDataBaseIs { MySql = 1 }
}
