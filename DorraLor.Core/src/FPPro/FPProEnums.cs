namespace DorraLor.Core.FPPro
{
    /// <summary>
    /// Which list or reader a job element comes from (FppFileManager readers and report lists).
    /// </summary>
    public enum FPReaderType
    {
        OPT_READER, OPA_READER, LST_READER, LSA_READER,
        READER_FP3_PANNELLO, READER_FP3_VETRO,
        LST, LSA, GLS, PAN, CDINN, C01, C02, cte_lx,
        rFit_Machine, rDog_Machine,
        // Other names of the same readers, used by the file manager and the reports.
        READ_OPTA = OPT_READER, READ_LOP = OPA_READER, READER_FP3 = LST_READER, FPPRO200 = LST_READER,
        READER_FP3_ARC = LSA_READER, FPPROR = LSA_READER,
        FPS_LIST = LST_READER, rPrf_Machine = LST_READER, FPS_OPT_LIST = OPT_READER, rPrf_Machine_Opt = OPT_READER,
        FPS_OPT_LIST_ARC = OPA_READER, rArc_Machine_Opt = OPA_READER, rArc_Machine = LSA_READER,
        rPnl_Machine = READER_FP3_PANNELLO, rGls_Machine = READER_FP3_VETRO,
        FPREAD_TYPE_GPLIST_GLS = READER_FP3_VETRO, GLAS = READER_FP3_VETRO,
        FPREAD_TYPE_GPLIST_PAN = READER_FP3_PANNELLO, PANN = READER_FP3_PANNELLO, FPREAD_TYPE_GPLIST_DOGHE = rDog_Machine
    }

    public enum ItemDataOrderType
    {
        ORDER_NONE, ORDER_ITEM, ORDER_CLASS, ORDER_CODE, ORDER_UTIL, ORDER_LEN_CRE, ORDER_LEN_DEC,
        GROUP_LABEL = ORDER_CLASS, PROFILE_NAME = ORDER_ITEM, BAR_ID = ORDER_NONE, PROFILE_USAGE = ORDER_CODE,
        PROFILE_USE_OPTA = ORDER_UTIL, LENGTH_INCREASING = ORDER_LEN_CRE, LENGTH_DECREASING = ORDER_LEN_DEC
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
