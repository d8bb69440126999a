using DorraLor.Core.FPPro;
using System;
using System.IO;

namespace FppLogManager
{
    public static class LogManager
    {
        static string LOG_FILE = "fpreport.log";
        const string CFG_LOG_FILE = "fpreport_cfg.log";
        const int EXCEPTION = 1;
        const int WARNING = 2;
        const int INFO = 3;
        const int DEBUG = 4;
        static string _logFile = string.Empty;
        static string logFile
        {
            get
            {
                if (string.IsNullOrEmpty(_logFile))
                {
                    _logFile = Path.Combine(FPProIni.System.LogPath, LOG_FILE);
                    if (!Directory.Exists(FPProIni.System.LogPath))
                    {
                        Directory.CreateDirectory(FPProIni.System.LogPath);
                    }
                    if (!File.Exists(_logFile))
                    {
                        File.Create(_logFile).Close();
                    }
                }
                return _logFile;
            }
        }

        /// <summary>
        /// Sends the log of this process to LogPath\&lt;name&gt;.log instead of fpreport.log.
        /// </summary>
        public static void InitLog(string name)
        {
            LOG_FILE = Path.HasExtension(name) ? name : name + ".log";
            _logFile = string.Empty;
        }

        static string cfgLogFile = System.IO.Path.Combine(FPProIni.System.LogPath, CFG_LOG_FILE);

#if !DEBUG
        private static int _loggingLevel = EXCEPTION;
#else
        private static int _loggingLevel = EXCEPTION;
#endif
        public static int LoggingLevel
        {
            get { return _loggingLevel; }
            set { _loggingLevel = value; }
        }

 
        private static bool IsFileLocked()
        {
            FileStream stream = null;
            var file = new FileInfo(logFile);
            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                return false;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return false;
        }

        private static void WriteLog(string logMessage, string logLevel)
        {
            try
            {
                string LogText = string.Empty;
                // Write the log into text file
                LogText += DateTime.Now;
                LogText += " - ";
                LogText += logLevel;
                LogText += " : ";
                LogText += logMessage;
                LogText += System.Environment.NewLine;
                do
                {
                } while (IsFileLocked());
                File.AppendAllText(logFile, LogText);
            }
            catch (Exception)
            {
                // silent exception (log on log is not allowed)
            }
        }

        public static void WriteLogException(string logMessage)
        {
            if (LoggingLevel >= EXCEPTION)
                WriteLog(logMessage, "EXCEPTION");

        }

        public static void WriteLogWarning(string logMessage)
        {
            if (LoggingLevel >= WARNING)
                WriteLog(logMessage, "WARNING");
        }

        public static void WriteLogInfo(string logMessage)
        {
            if (LoggingLevel >= INFO)
                WriteLog(logMessage, "INFO");
        }
        public static void WriteLogDebug(string logMessage)
        {

            if (LoggingLevel >= DEBUG)
                WriteLog(logMessage, "DEBUG");
        }

        public static void TraceCfgFileAction(string logAction)
        {
            if (LoggingLevel >= INFO)
            {
                string LogText = string.Empty;
                // Write the log into text file
                LogText += DateTime.Now;
                LogText += " - ";
                LogText += logAction;
                LogText += System.Environment.NewLine;
                File.AppendAllText(cfgLogFile, LogText);
            }
        }

    }
}
