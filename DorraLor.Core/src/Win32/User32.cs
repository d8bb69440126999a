/*
 * Provides the Win32 types needed to send a window message: a RECT that matches the native layout
 * and can be converted from a Rectangle, and a SendMessage wrapper that takes a window and a
 * WindowMessage.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DorraLor.Core.Win32
{
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        /// <summary>
        /// A Rectangle stores width and height, RECT stores edges: Rectangle(10, 20, 30, 40) gives
        /// Left 10, Top 20, Right 40, Bottom 60.
        /// </summary>
        public static explicit operator RECT(Rectangle rect)
        {
            RECT r;
            r.Left = rect.Left;
            r.Top = rect.Top;
            r.Right = rect.Right;
            r.Bottom = rect.Bottom;
            return r;
        }
    }

    public enum WindowMessages : uint
    {
        EM_FORMATRANGE = WindowMessage.EM_FORMATRANGE
    }

    public static class User32
    {
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessageInvoker(HandleRef hWnd, UInt32 msg, UIntPtr wParam, IntPtr lParam);

        public static IntPtr SendMessage(IWin32Window window, WindowMessage message)
        {
            // HandleRef keeps the window object reachable until the native call returns.
            return SendMessageInvoker(new HandleRef(window, window.Handle), message.Message, message.WParamPtr, message.LParamPtr);
        }
    }
}
