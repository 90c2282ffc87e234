// Stand-in for Enterprise Library's Logging block, which no registry here serves:
// only the members EventLogger calls. Write hands each entry to the listeners in
// System.Diagnostics' Trace.Listeners, set in code or in app.config's system.diagnostics.
using System;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public int EventId { get; set; }
        public int Priority { get; set; }
        public string Message { get; set; }
        public DateTime TimeStamp { get; set; }
        public TraceEventType Severity { get; set; }
    }

    public static class Logger
    {
        public static void Write(LogEntry log)
        {
            string message = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}", log.TimeStamp, log.Message);
            foreach (TraceListener listener in Trace.Listeners)
            {
                // This stub ignores Priority; Enterprise Library can filter entries by it.
                listener.TraceEvent(new TraceEventCache(), "Logger", log.Severity, log.EventId, message);
                listener.Flush();
            }
        }
    }
}
