namespace DorraLor.Core.Win32
{
    using System;

    /// <summary>
    /// Bits combine with bitwise OR; SMTO_NORMAL is zero, so it adds no bit, and
    /// HasFlag(SMTO_NORMAL) is true for any value.
    /// </summary>
    [Flags]
    public enum SendMessageTimeoutFlags : uint
    {
        SMTO_NORMAL = 0,
        SMTO_BLOCK = 1,
        SMTO_ABORTIFHUNG = 2,
        SMTO_NOTIMEOUTIFNOTHUNG = 8,
    }

    /// <summary>
    /// Each member except SV_TYPE_ALL sets a single bit, so types can be ORed together; for example
    /// SV_TYPE_WORKSTATION | SV_TYPE_SERVER gives 1 | 2 = 3.
    /// </summary>
    [Flags]
    public enum SV_INFO_TYPES : uint
    {
        SV_TYPE_AFP = 0x40,
        /// <summary>
        /// Every bit is set, so this value contains every other member of the enum.
        /// </summary>
        SV_TYPE_ALL = uint.MaxValue,
        SV_TYPE_ALTERNATE_XPORT = 0x20000000,
        SV_TYPE_BACKUP_BROWSER = 0x20000,
        SV_TYPE_CLUSTER_NT = 0x1000000,
        SV_TYPE_CLUSTER_VS_NT = 0x4000000,
        SV_TYPE_DCE = 0x10000000,
        SV_TYPE_DFS = 0x800000,
        SV_TYPE_DIALIN_SERVER = 0x400,
        SV_TYPE_DOMAIN_BAKCTRL = 0x10,
        SV_TYPE_DOMAIN_CTRL = 8,
        SV_TYPE_DOMAIN_ENUM = 0x80000000,
        SV_TYPE_DOMAIN_MASTER = 0x80000,
        SV_TYPE_DOMAIN_MEMBER = 0x100,
        SV_TYPE_LOCAL_LIST_ONLY = 0x40000000,
        SV_TYPE_MASTER_BROWSER = 0x40000,
        SV_TYPE_NOVELL = 0x80,
        SV_TYPE_NT = 0x1000,
        SV_TYPE_POTENTIAL_BROWSER = 0x10000,
        SV_TYPE_PRINTQ_SERVER = 0x200,
        SV_TYPE_SERVER = 2,
        SV_TYPE_SERVER_MFPN = 0x4000,
        SV_TYPE_SERVER_NT = 0x8000,
        SV_TYPE_SERVER_OSF = 0x100000,
        /// <summary>
        /// Shares 0x800 with SV_TYPE_XENIX_SERVER, so the two names compare equal and formatting
        /// that value may show either name.
        /// </summary>
        SV_TYPE_SERVER_UNIX = 0x800,
        SV_TYPE_SERVER_VMS = 0x200000,
        SV_TYPE_SQLSERVER = 4,
        SV_TYPE_TERMINALSERVER = 0x2000000,
        SV_TYPE_TIME_SOURCE = 0x20,
        SV_TYPE_WFW = 0x2000,
        SV_TYPE_WINDOWS = 0x400000,
        SV_TYPE_WORKSTATION = 1,
        SV_TYPE_XENIX_SERVER = 0x800
    }

    public enum WindowsContolsParts
    {
        WP_CLOSEBUTTON = 0x12
    }

    /// <summary>
    /// Without [Flags], each of these is one whole value, not a bit to combine.
    /// </summary>
    public enum WindowsContolsStates
    {
        CBS_HOT = 2,
        CBS_NORMAL = 1,
        CBS_PUSHED = 3
    }
}
