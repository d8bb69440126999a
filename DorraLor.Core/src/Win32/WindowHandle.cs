/*
 * Wraps a native window handle in a HandleRef so that the owning object stays reachable while the
 * handle is passed to native calls. It also offers the special HWND values used for broadcast and
 * z-order placement.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DorraLor.Core.Win32
{
    public class WindowHandle
    {
        #region Constants
        /// <summary>
        /// These are the special window-handle values that native window calls take for broadcast
        /// messages and z-order placement.
        /// </summary>
        public const Int32 HWND_BROADCAST = 0xffff;
        public const Int32 HWND_TOP = 0;
        public const Int32 HWND_BOTTOM = 1;
        public const Int32 HWND_TOPMOST = -1;
        public const Int32 HWND_NOTOPMOST = -2;
        public const Int32 HWND_MESSAGE = -3;
        #endregion

        #region Static properties
        /// <summary>
        /// Each access to this property and the others below creates a new wrapper around the
        /// constant. Separate accesses never return the same instance.
        /// </summary>
        public static WindowHandle BROADCAST
        {
            get { return new WindowHandle(HWND_BROADCAST); }
        }

        public static WindowHandle TOP
        {
            get { return new WindowHandle(HWND_TOP); }
        }

        public static WindowHandle BOTTOM
        {
            get { return new WindowHandle(HWND_BOTTOM); }
        }

        public static WindowHandle TOPMOST
        {
            get { return new WindowHandle(HWND_TOPMOST); }
        }

        public static WindowHandle NOTOPMOST
        {
            get { return new WindowHandle(HWND_NOTOPMOST); }
        }

        public static WindowHandle MESSAGE
        {
            get { return new WindowHandle(HWND_MESSAGE); }
        }
        #endregion

        #region Private attributes
        private readonly HandleRef _handle;
        #endregion

        #region Public properties
        public HandleRef Handle
        {
            get { return _handle; }
        }
        #endregion

        #region Constructors
        public WindowHandle(Int32 handle)
        {
            // The int is widened to IntPtr, so negative values such as HWND_TOPMOST stay negative
            // on 64-bit processes. The wrapper itself is the HandleRef owner.
            _handle = new HandleRef(this, new IntPtr(handle));
        }

        public WindowHandle(IntPtr handle)
        {
            _handle = new HandleRef(this, handle);
        }

        public WindowHandle(object owner, IntPtr handle)
        {
            // This overload lets the caller choose which object the HandleRef keeps alive, for
            // example a Graphics or a control.
            _handle = new HandleRef(owner, handle);
        }

        public WindowHandle(IWin32Window handle)
        {
            // The window itself becomes the owner, and its Handle is read once, at construction.
            _handle = new HandleRef(handle, handle.Handle);
        }
        #endregion
    }
}
