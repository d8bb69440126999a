/*
 * Wraps uxtheme.dll for visual-styles drawing. IsThemeActive reports whether themes are on,
 * OpenThemeData returns a theme handle or null, DrawThemeBackground paints a themed part into a
 * Graphics, and CloseThemeData releases the handle. Callers open a theme, draw with it, then close
 * it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace DorraLor.Core.Win32
{
    public static class UxTheme
    {
        #region DLLImport

        [DllImport("uxtheme.dll", EntryPoint = "IsThemeActive")]
        private static extern bool IsThemeActiveInvoker();

        [DllImport("uxtheme.dll", EntryPoint = "OpenThemeData")]
        private static extern IntPtr OpenThemeDataInvoker(HandleRef hWnd, [MarshalAs(UnmanagedType.LPWStr)] string pszClassList);

        [DllImport("uxtheme.dll", EntryPoint = "CloseThemeData")]
        private static extern int CloseThemeDataInvoker(HandleRef hTheme);

        [DllImport("uxtheme.dll", EntryPoint = "DrawThemeBackground")]
        private static extern int DrawThemeBackgroundInvoker(HandleRef hTheme, HandleRef hDC, WindowsContolsParts iPartId, WindowsContolsStates iStateId, ref RECT pRect, ref RECT pClipRect);

        #endregion

        public static bool IsThemeActive()
        {
            try
            {
                return IsThemeActiveInvoker();
            }
            catch(DllNotFoundException)
            {
                // When uxtheme.dll cannot be loaded, the result is false instead of an exception.
                return false;
            }
        }
        
        public static WindowHandle OpenThemeData(WindowHandle handle, string classList)
        {
            IntPtr return_value = OpenThemeDataInvoker(handle.Handle, classList);
            // A zero native result becomes null, so callers must check before drawing or closing.
            if (return_value != IntPtr.Zero) return new WindowHandle(return_value);
            return null;
        }

        public static WindowHandle OpenThemeData(IWin32Window handle, string classList)
        {
            // The window object is kept as the HandleRef owner, which keeps it reachable during
            // the native call.
            return OpenThemeData(new WindowHandle(handle), classList);
        }

        public static int CloseThemeData(WindowHandle hTheme)
        {
            return CloseThemeDataInvoker(hTheme.Handle);
        }

        public static int DrawThemeBackground(WindowHandle hTheme, Graphics graphics, WindowsContolsParts part, WindowsContolsStates state, Rectangle rect, Rectangle clipRect)
        {
            // The explicit casts convert the GDI+ rectangles into the native RECT layout that the
            // call takes by reference.
            RECT r = (RECT)rect;
            RECT cr = (RECT)clipRect;
            // While the HDC is held, the Graphics object cannot be used for other drawing, so
            // nothing else may draw on it until ReleaseHdc runs.
            IntPtr h = graphics.GetHdc();
            try
            {
                // The HandleRef names the Graphics as owner, so it stays alive while the native
                // call uses its device context.
                return DrawThemeBackgroundInvoker(hTheme.Handle, new HandleRef(graphics, h), part, state, ref r, ref cr);
            }
            finally
            {
                // ReleaseHdc in finally gives the HDC back even if the native call throws.
                graphics.ReleaseHdc(h);
            }
        }
    }
}
