using System;


namespace DorraLor.Core.Net {
    /// <summary>
    /// Download modalities.
    /// </summary>
    public enum DownloadMode {
        /// <summary>
        /// File download from beginning.
        /// </summary>
        FromBegin,
        /// <summary>
        /// File download resume.
        /// </summary>
        Resume
    }

    /// <summary>
    /// Download operation.
    /// </summary>
    public enum DownloadOperation {
        /// <summary>
        /// File download progress.
        /// </summary>
        Progress,
        /// <summary>
        /// File if fully downloaded.
        /// </summary>
        End,
        /// <summary>
        /// A download error has occured.
        /// </summary>
        Error
    }
}
