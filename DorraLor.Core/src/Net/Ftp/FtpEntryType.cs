using System;

namespace DorraLor.Core.Net.Ftp {
	/// <summary>
	/// Enmeration representing the type of an FtpDirectoryEntry.
	/// </summary>
	public enum FtpDirectoryEntryType {
		/// <summary>
		/// Unknown entry type.
		/// </summary>
		Unknown,
		/// <summary>
		/// File entry.
		/// </summary>
		File,
		/// <summary>
		/// Directory entry.
		/// </summary>
		Directory
	}

	/// <summary>
	/// Delegate to manage download/upload events.
	/// </summary>
	public delegate void FtpProgressEventHandler(object sender, FtpProgressEventArgs e);
}
