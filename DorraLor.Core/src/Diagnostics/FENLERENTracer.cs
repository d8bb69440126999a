using System;
using System.Diagnostics;

namespace DorraLor.Core.Diagnostics
{
    /// <summary>
    /// Application trace source "FENLEREN"; listeners come from the application configuration.
    /// </summary>
    public static class FENLERENTracer
    {
        private static readonly TraceSource _source = new TraceSource("FENLEREN", SourceLevels.All);

        public static void TraceEvent(TraceEventType eventType, Exception exception)
        {
            _source.TraceEvent(eventType, 0, exception.ToString());
            _source.Flush();
        }
    }
}
