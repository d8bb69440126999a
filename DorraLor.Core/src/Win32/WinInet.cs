/*
 * Wraps wininet's InternetGetConnectedState, returning whether the system reports an internet
 * connection, with an overload that also returns the connection-type flags.
 */
using System;
using System.Runtime.InteropServices;

namespace DorraLor.Core.Win32
{
    public static class WinInet
    {
        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedStateInvoker(out InternetConnectionState lpdwFlags, Int32 dwReserved);
        public static bool InternetGetConnectedState(out InternetConnectionState state)
        {
            // The reserved argument is always passed as zero.
            return InternetGetConnectedStateInvoker(out state, 0);
        }

        public static bool InternetGetConnectedState()
        {
            InternetConnectionState state = InternetConnectionState.None;
            // The flags are discarded, and only the connected result is returned.
            return InternetGetConnectedState(out state);
        }
    }
}
