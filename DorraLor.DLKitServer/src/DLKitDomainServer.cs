/*
 * Holds process-wide server state: an abstract description of the server (name, version,
 * timestamp, type), settable bin, home and configuration paths, and an optional event log.
 * InitServer creates the log from EventLogName, publishes the instance as ServerCurrentDomain and
 * then calls OnInitServer, so it must run before any DLKitBaseServer is constructed.
 */
using System;
using System.Diagnostics;

namespace DorraLor.DLKitServer
{
    public abstract class DLKitDomainServer
    {
        /// <summary>
        /// Only InitServer writes this, so if several domains initialise, the last one wins.
        /// </summary>
        private static DLKitDomainServer _serverCurrentDomain = null;

        public static DLKitDomainServer ServerCurrentDomain
        {
            get { return _serverCurrentDomain; }
        }

        public abstract string ServerName
        {
            get;
        }

        public abstract Version ServerVersion
        {
            get;
        }

        public abstract DateTime ServerTimeStamp
        {
            get;
        }

        public abstract Type ServerType
        {
            get;
        }

        private string _bin = null;

        public string Bin
        {
            get { return _bin; }
            set { _bin = value; }
        }

        private string _home = null;

        public string Home
        {
            get { return _home; }
            set { _home = value; }
        }

        private string _configuration = null;

        public string Configuration
        {
            get { return _configuration; }
            set { _configuration = value; }
        }

        public virtual bool IsConfigurable
        {
            get { return false; }
        }

        public virtual void ShowConfiguration()
        {
        }

        public virtual void Load()
        {
        }

        private EventLog _serverLogger;

        public EventLog ServerLogger
        {
            get { return _serverLogger; }
        }

        protected virtual string EventLogName
        {
            get { return null; }
        }

        public void InitServer(){
            try {
                // A null or empty EventLogName, which is the default, leaves ServerLogger null and
                // turns tracing off.
                if (!string.IsNullOrEmpty(EventLogName))
                {
                    if (!EventLog.SourceExists(EventLogName))
                    {
                        // A null log name registers the source under the Application log. Any
                        // failure here is caught below and leaves the logger null without stopping
                        // initialisation.
                        EventLog.CreateEventSource(EventLogName, null);
                    }
                    _serverLogger = new EventLog();
                    _serverLogger.Source = EventLogName;
                }
            }
            catch
            {
                _serverLogger = null;
            }

            // Set before OnInitServer so overrides can already reach this instance through
            // ServerCurrentDomain.
            _serverCurrentDomain = this;

            OnInitServer();
        }

        protected virtual void OnInitServer(){}

    }
}
