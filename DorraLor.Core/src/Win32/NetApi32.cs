/*
 * Wraps NetServerEnum at information level 100. It calls the API once, copies each returned
 * SERVER_INFO_100 record out of the unmanaged buffer into a managed array, and always frees the
 * buffer through NetApiBufferFree. The server-type filter is passed straight through from the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace DorraLor.Core.Win32
{
    public static class NetApi32
    {
        #region Constants

        private const int NERR_Success = 0;
        /// <summary>
        /// Passing -1 as the preferred length asks the API to allocate a buffer large enough for
        /// all entries at once.
        /// </summary>
        private const int MAX_PREFERRED_LENGTH = -1;
        private const int ERROR_MORE_DATA = 234;

        private const int SV_LEVEL_100 = 100;
        private const int SV_LEVEL_101 = 101;
        #endregion

        #region DLLImport
        [DllImport("Netapi32", EntryPoint = "NetServerEnum", CharSet = CharSet.Auto)]
        private static extern int NetServerEnumInvoker([MarshalAs(UnmanagedType.LPWStr)] string servername, int level, out IntPtr bufptr, int prefmaxlen
                                        , out int entriesread, out int totalentries, SV_INFO_TYPES servertype, [MarshalAs(UnmanagedType.LPWStr)] string domain, out int resumehandle);

        [DllImport("Netapi32", EntryPoint = "NetApiBufferFree", SetLastError = true)]
        private static extern int NetApiBufferFreeInvoker(IntPtr buffer);
        #endregion

        #region NetServer100Enum -> SERVER_INFO_100
        public static SERVER_INFO_100[] NetServer100Enum(SV_INFO_TYPES info)
        {
            IntPtr bufPtr = IntPtr.Zero;
            List<SERVER_INFO_100> retVal = new List<SERVER_INFO_100>();

            int structSize = Marshal.SizeOf(typeof(SERVER_INFO_100));
            int entriesRead = 0;
            int totalEntries = 0;
            int resumeHandle = 0;
            try
            {
                // Null server and domain names are passed, so the query runs on the local computer
                // against its primary domain. The resume handle is not used again.
                int res = NetServerEnumInvoker(null, SV_LEVEL_100, out bufPtr, MAX_PREFERRED_LENGTH, out entriesRead, out totalEntries, 
                                                                                        info, null, out resumeHandle);
                // Any result other than success throws Win32Exception, and that includes
                // ERROR_MORE_DATA.
                if (res != NERR_Success)
                    throw new Win32Exception(res);

                for (int element = 0; element < entriesRead; element++)
                {
                    // The records sit back to back in the buffer. For example, record 2 starts at
                    // bufPtr plus 2 times structSize. The 64-bit arithmetic keeps the address
                    // correct on 64-bit processes.
                    SERVER_INFO_100 server = (SERVER_INFO_100)Marshal.PtrToStructure(new IntPtr(bufPtr.ToInt64() + (long)element * structSize), typeof(SERVER_INFO_100));
                    retVal.Add(server);
                }

                return retVal.ToArray();
            }
            finally
            {
                // The buffer is freed in finally, so it is released even when the call or the copy
                // throws, and after the records have been copied into managed memory.
                if (bufPtr != IntPtr.Zero)
                    NetApiBufferFreeInvoker(bufPtr);
            }
        }
        #endregion
    }
}
