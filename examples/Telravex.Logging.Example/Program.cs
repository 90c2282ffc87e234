/*
 * Sends a plain message, a warning, an error message and a caught exception through EventLogger,
 * adding a console listener first so the entries print.
 */
using System;
using System.Diagnostics;
using Telravex.Logging;

class Program
{
    static void Main()
    {
        Trace.Listeners.Add(new ConsoleTraceListener());
        EventLogger.LogEvent("Order 7 shipped to Lyon");
        EventLogger.LogEvent("Disk at 91%", TraceEventType.Warning);
        EventLogger.LogEvent1("Payment service unreachable");
        try
        {
            throw new InvalidOperationException("Stock count went negative");
        }
        catch (Exception ex)
        {
            EventLogger.LogEvent(ex, "while shipping order 7");
        }
    }
}
