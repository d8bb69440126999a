namespace DorraLor.DLKData
{
    /// <summary>
    /// Interface for data server connection configuration
    /// </summary>
    public interface IDLKitDataServerConfiguration
    {
        /// <summary>
        /// Gets or sets if client server connection is enabled
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enabled]; otherwise, <c>false</c>.
        /// </value>
        bool Enabled { get; set; }
        /// <summary>
        /// Gets or sets the host of server 
        /// </summary>
        /// <value>
        /// The host.
        /// </value>
        string Host { get; set; }
        /// <summary>
        /// Gets or sets the port of server
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
        int Port { get; set; }
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>IDLKitDataServerConfiguration.</returns>
        IDLKitDataServerConfiguration Clone();
        /// <summary>
        /// Saves this instance.
        /// </summary>
        void Save();
    }
}
