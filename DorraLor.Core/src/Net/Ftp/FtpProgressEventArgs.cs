using System;

namespace DorraLor.Core.Net.Ftp
{
    /// <summary>
    /// Event data of FtpProgressEventHandler.
    /// </summary>
    public class FtpProgressEventArgs : EventArgs
    {
    }
}
