using System;
using System.Runtime.InteropServices;

namespace DorraLor.Core.Win32 {
    /// <summary>
    /// The number is the window part identifier passed to the visual styles theme API to draw the
    /// close button.
    /// </summary>
    public enum WindowsContolsParts : int {
        WP_CLOSEBUTTON = 18,
    }

    /// <summary>
    /// These close-button states start at 1, so 0 matches no state.
    /// </summary>
    public enum WindowsContolsStates : int {
        CBS_NORMAL = 1,
        CBS_HOT = 2,
        CBS_PUSHED = 3,
    }

    public struct ITEMIDLIST {
        public SHITEMID mkid;
    };

    /// <summary>
    /// cb is the total size in bytes of the item id, including cb itself; abID holds the id data
    /// that follows it.
    /// </summary>
    public struct SHITEMID {
        public ushort cb;
        [MarshalAs(UnmanagedType.LPArray)]
        public byte[] abID;
    };

    public struct SERVER_INFO_100 {
        public int sv100_platform_id;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string sv100_name;
    }

    /// <summary>
    /// This mirrors the shell folder-browse structure, so the field order must stay the same as the
    /// native one; lpfn is the optional callback pointer.
    /// </summary>
    public struct BROWSEINFO {
        public IntPtr hwndOwner;
        public IntPtr pidlRoot;
        public IntPtr pszDisplayName;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpszTitle;
        public uint ulFlags;
        public IntPtr lpfn;
        public int lParam;
        public IntPtr iImage;
    }

    /// <summary>
    /// Several members are 0 and so cannot be tested with HasFlag; DEFAULT, ICONLOCATION and
    /// LARGEICON all mean "no bit set".
    /// </summary>
    [FlagsAttribute]
    public enum SHGSI : int {
        SHGSI_DEFAULT = (0),
        SHGSI_ICONLOCATION = (0),
        SHGSI_LARGEICON = (0),
        SHGSI_SMALLICON = (0x000000001),
        SHGSI_SHELLICONSIZE = (0x000000004),
        SHGSI_ICON = (0x0000000100),
        SHGSI_SYSICONINDEX = (0x0000004000),
        SHGSI_LINKOVERLAY = (0x000008000),
        SHGSI_SELECTED = (0x000010000),
    }

    /// <summary>
    /// None is 0, so test for it by equality; HasFlag(None) is always true.
    /// </summary>
    [FlagsAttribute]
    public enum InternetConnectionState : uint {
        None = 0,
        Modem = 0x00000001,
        Lan = 0x00000002,
        Proxy = 0x00000004,
        ModemBusy = 0x00000008,
        Ras = 0x00000010,
        Offline = 0x00000020,
        Configured = 0x00000040,
    }

    /// <summary>
    /// SMTO_NORMAL is 0 and adds no bit; combine the other flags with bitwise OR.
    /// </summary>
    [FlagsAttribute]
    public enum SendMessageTimeoutFlags : uint {
        SMTO_NORMAL = 0x00000000,
        SMTO_BLOCK = 0x00000001,
        SMTO_ABORTIFHUNG = 0x00000002,
        SMTO_NOTIMEOUTIFNOTHUNG = 0x00000008
    }

    [FlagsAttribute]
    public enum SV_INFO_TYPES : uint {
        SV_TYPE_WORKSTATION = 0x00000001,
        SV_TYPE_SERVER = 0x00000002,
        SV_TYPE_SQLSERVER = 0x00000004,
        SV_TYPE_DOMAIN_CTRL = 0x00000008,
        SV_TYPE_DOMAIN_BAKCTRL = 0x00000010,
        SV_TYPE_TIME_SOURCE = 0x00000020,
        SV_TYPE_AFP = 0x00000040,
        SV_TYPE_NOVELL = 0x00000080,
        SV_TYPE_DOMAIN_MEMBER = 0x00000100,
        SV_TYPE_PRINTQ_SERVER = 0x00000200,
        SV_TYPE_DIALIN_SERVER = 0x00000400,
        SV_TYPE_XENIX_SERVER = 0x00000800,
        /// <summary>
        /// This is an alias with the same bit as SV_TYPE_XENIX_SERVER, so converting the value back
        /// to a name may return either of the two.
        /// </summary>
        SV_TYPE_SERVER_UNIX = SV_TYPE_XENIX_SERVER,
        SV_TYPE_NT = 0x00001000,
        SV_TYPE_WFW = 0x00002000,
        SV_TYPE_SERVER_MFPN = 0x00004000,
        SV_TYPE_SERVER_NT = 0x00008000,
        SV_TYPE_POTENTIAL_BROWSER = 0x00010000,
        SV_TYPE_BACKUP_BROWSER = 0x00020000,
        SV_TYPE_MASTER_BROWSER = 0x00040000,
        SV_TYPE_DOMAIN_MASTER = 0x00080000,
        SV_TYPE_SERVER_OSF = 0x00100000,
        SV_TYPE_SERVER_VMS = 0x00200000,
        SV_TYPE_WINDOWS = 0x00400000,
        SV_TYPE_DFS = 0x00800000,
        SV_TYPE_CLUSTER_NT = 0x01000000,
        SV_TYPE_TERMINALSERVER = 0x02000000,
        SV_TYPE_CLUSTER_VS_NT = 0x04000000,
        SV_TYPE_DCE = 0x10000000,
        SV_TYPE_ALTERNATE_XPORT = 0x20000000,
        SV_TYPE_LOCAL_LIST_ONLY = 0x40000000,
        SV_TYPE_DOMAIN_ENUM = 0x80000000,
        /// <summary>
        /// ALL sets every bit, so it also matches bits with no named member.
        /// </summary>
        SV_TYPE_ALL = 0xFFFFFFFF
    }

    #region CopyFileEx
    /// <summary>
    /// CopyProgressRoutine callback.
    /// </summary>
    /// <remarks>
    /// <para>This callback allow you to handle transfer.</para>
    /// <para>The argument passed is explained in CopyFileEx remarks.</para>
    /// </remarks>
    public delegate CopyProgressResult CopyProgressRoutine(
              long TotalFileSize,
              long TotalBytesTransferred,
              long StreamSize,
              long StreamBytesTransferred,
              uint dwStreamNumber,
              CopyProgressCallbackReason dwCallbackReason,
              IntPtr hSourceFile,
              IntPtr hDestinationFile,
              IntPtr lpData);

    /// <summary>
    /// CopyFileEx copy flags.
    /// </summary>
    [Flags()]
    public enum CopyFileFlags : uint {
        /// <summary>
        /// Normal copy.
        /// </summary>
        COPY_FILE_NORMAL = 0x00000000,
        /// <summary>
        /// Fail if the destination file exists.
        /// </summary>
        COPY_FILE_FAIL_IF_EXISTS = 0x00000001,
        /// <summary>
        /// Restartable copy.
        /// </summary>
        COPY_FILE_RESTARTABLE = 0x00000002,
        /// <summary>
        /// To FSCTL_SET_REPARSE_POINT use this.
        /// </summary>
        COPY_FILE_OPEN_SOURCE_FOR_WRITE = 0x00000004,
        /// <summary>
        /// To use if destionation file is not encrypted.
        /// </summary>
        COPY_FILE_ALLOW_DECRYPTED_DESTINATION = 0x00000008,
        /// <summary>
        /// To copy a symbolic link pointed to (Win2k/XP only).
        /// </summary>
        COPY_FILE_COPY_SYMLINK = 0x00000800,
    }

    /// <summary>
    /// Callback reason.
    /// </summary>
    public enum CopyProgressCallbackReason : uint {
        /// <summary>
        /// Callback until stream transfer is completed.
        /// </summary>
        CALLBACK_CHUNK_FINISHED = 0, //current chunk is completed
        /// <summary>
        /// Another stream is about to be copied.
        /// </summary>
        CALLBACK_STREAM_SWITCH = 1 //another chunk start to transfer
    }

    /// <summary>
    /// CopyProgressRoutine callback return type.
    /// </summary>
    public enum CopyProgressResult : uint {
        /// <summary>
        /// Continue transfer.
        /// </summary>
        PROGRESS_CONTINUE = 0, //all right, continue this chunk transfer
        /// <summary>
        /// Cancel transfer.
        /// </summary>
        PROGRESS_CANCEL = 1, //cancel transfer
        /// <summary>
        /// Stop transfer.
        /// </summary>
        PROGRESS_STOP = 2, //stop transfer
        /// <summary>
        /// Continue transfer without further callbacks.
        /// </summary>
        PROGRESS_QUIET = 3,
    }
    #endregion
}
