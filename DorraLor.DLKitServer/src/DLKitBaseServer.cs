/*
 * Defines the abstract base for a server object that .NET Remoting calls across TCP, with static
 * helpers that build secured client and server channels and the tcp URI formed from ServerPath.
 * Each instance reads the static DLKitDomainServer.ServerCurrentDomain when constructed, so
 * InitServer on the domain must run first or logging stays off for that instance. The stock load
 * and unload methods return false until a subclass overrides them. TraceEventLog writes through
 * the domain's EventLog.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Diagnostics;

namespace DorraLor.DLKitServer
{
    public abstract class DLKitBaseServer : MarshalByRefObject, IDLKitServer
    {
        private DLKitDomainServer _domain;

        public static string ServerPath
        {
            get { return "DLKit.rem"; }
        }

		public static bool EnsureChannelSecurity
        {
            get { return true; }
        }

        protected DLKitDomainServer Domain
        {
            get { return _domain; }
        }

        public virtual bool Test()
        {
            return true;
        }

        /// <summary>
        /// Returns false unless a subclass overrides it, as do the other three stock load and
        /// unload methods.
        /// </summary>
        public virtual bool LoadStockProfiles(string jobName, Data.StockProfileData[] profiles)
        {
            return false;
        }

        public virtual bool UnloadStockProfiles(string jobName, Data.StockProfileData[] profiles)
        {
            return false;
        }

        public virtual bool LoadStockFittings(string jobName, Data.StockFittingData[] fittings)
        {
            return false;
        }

        public virtual bool UnloadStockFittings(string jobName, Data.StockFittingData[] fittings)
        {
            return false;
        }

        /// <summary>
        /// Skips logging when there is no domain or no logger, and discards any exception from
        /// writing, so tracing never reaches the caller.
        /// </summary>
        protected void TraceEventLog(EventLogEntryType type, string message)
        {
            try
            {
                if (_domain != null && _domain.ServerLogger != null)
                {
                    _domain.ServerLogger.WriteEntry(message, type);
                }
            }
            catch
            {
 
            }
        }

        /// <summary>
        /// string.Format runs inside the try, so a format string that does not match args is
        /// dropped silently along with any write failure.
        /// </summary>
        protected void TraceEventLog(EventLogEntryType type, string message, params object[] args)
        {
            try
            {
                if (_domain != null && _domain.ServerLogger != null)
                {
                    _domain.ServerLogger.WriteEntry(string.Format(message, args), type);
                }
            }
            catch
            {
            }
        }

        protected void TraceEventLog(EventLogEntryType type, Exception ex)
        {
            try
            {
                if (_domain != null && _domain.ServerLogger != null)
                {
                    _domain.ServerLogger.WriteEntry(ex.ToString(), type);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The domain is captured once here, so a domain initialised after construction is not seen
        /// by this instance.
        /// </summary>
        public DLKitBaseServer() : base()
        {
            _domain = DLKitDomainServer.ServerCurrentDomain;
        }

        public static IChannel CreateClientChannel()
        {
            IDictionary properties = new Hashtable();
            // The secure setting has to match the server channel's setting for the two ends to
            // connect.
            properties["secure"] = true;
            return new TcpClientChannel(properties, null);
        }

        public static IChannel CreateServerChannel(int port)
        {
            IDictionary properties = new Hashtable();
            properties["port"] = port;
            properties["secure"] = true;
            BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
            // At Low, the binary formatter deserializes only the restricted set of types and
            // refuses those reserved for Full, such as object references sent by the client.
            provider.TypeFilterLevel = TypeFilterLevel.Low;
            return new TcpServerChannel(properties, provider);
        }

        public static string BuildServerUri(string host, int port)
        {
            return string.Format("tcp://{0}:{1}/{2}", host, port,
                ServerPath);
        }
    }
}
