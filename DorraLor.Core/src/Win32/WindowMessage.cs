using System;

namespace DorraLor.Core.Win32
{
    public class WindowMessage
    {
        public const Int32 WM_USER = 0x400;
        public const UInt32 WM_SETTINGCHANGE = 0x001A;

        public const UInt32 BCM_FIRST = 0x1600;
        public const UInt32 BCM_SETSHIELD = BCM_FIRST + 0x000C;
        //The BCM_SETSHIELD message sets the elevation required state for a specified button or command link to display an elevated icon. 
        //the wParam an indication of whether the button or command link should show the User Account Control (UAC) shield icon. If this parameter is TRUE, the button or command link shows the shield icon; otherwise, it does not.
        //the lParam is not used and must be 0.

        public const UInt32 EM_FORMATRANGE = (UInt32)(WM_USER + 57);
        private readonly UInt32 _message;
        private UIntPtr _wParam = UIntPtr.Zero;
        private IntPtr _lParam = IntPtr.Zero;

        #region Static properties -- managed messages ----
        public static WindowMessage WMI_WM_SETTINGCHANGE
        {
            get { return new WindowMessage(WM_SETTINGCHANGE); }
        }

        public static WindowMessage WMI_BCM_SETSHIELD
        {
            get { return new WindowMessage(BCM_SETSHIELD, 1, 0); }
        }
        #endregion

        #region Public properties
        public UInt32 Message
        {
            get { return _message; }
        }

        public UInt32 WParam
        {
            get { return _wParam.ToUInt32(); }
            set { _wParam = new UIntPtr(value); }
        }

        public Int32 LParam
        {
            get { return _lParam.ToInt32(); }
            set { _lParam = new IntPtr(value); }
        }

        public System.UIntPtr WParamPtr
        {
            get { return _wParam; }
            set { _wParam = value; }
        }

        public System.IntPtr LParamPtr
        {
            get { return _lParam; }
            set { _lParam = value; }
        }
        #endregion

        #region Constructors
        public WindowMessage(UInt32 message) : this(message, new UIntPtr(0), new IntPtr(0))
        {
        }

        public WindowMessage(UInt32 message, UInt32 wParam, Int32 lParam) : this(message, new UIntPtr(wParam), new IntPtr(lParam))
        {
        }

        public WindowMessage(UInt32 message, UIntPtr wParam, IntPtr lParam)
        {
            _message = message;
            _wParam = wParam;
            _lParam = lParam;
        }
        #endregion
    }
}
