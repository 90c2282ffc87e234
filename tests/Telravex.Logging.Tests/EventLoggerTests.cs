/*
 * Checks the text EventLogger produces by capturing it. Each test gets a fresh StringWriter behind
 * a TextWriterTraceListener added to the process-wide Trace.Listeners, so the "Logger Severity: id
 * : " header that Logger.Write's TraceEvent call produces lands in one string with the message.
 * Some tests first put a hand-built HttpContext with a session into HttpContext.Current to check
 * that session values reach the entry. Dispose undoes both global changes after each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Web;
using System.Web.SessionState;
using Xunit;

namespace Telravex.Logging.Tests
{
    public class EventLoggerTests : IDisposable
    {
        private readonly StringWriter log = new StringWriter();
        private readonly TextWriterTraceListener listener;

        public EventLoggerTests()
        {
            listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
        }

        /// <summary>
        /// Trace.Listeners and HttpContext.Current are static, so leaving either one set would leak
        /// this test's listener or session into the next test.
        /// </summary>
        public void Dispose()
        {
            Trace.Listeners.Remove(listener);
            HttpContext.Current = null;
        }

        private static void StartRequest()
        {
            // A hand-built HttpContext has no session, so one is attached before any values are
            // stored.
            HttpContext context = new HttpContext(new HttpRequest("", "http://shop.test/", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s1", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // The expected text "42_ana" in the tests is these two values joined with an
            // underscore.
            context.Session["CustomerId"] = 42;
            context.Session["UserLogin"] = "ana";
            context.Session["UrlReferrer"] = "http://ref.test/cart";
            HttpContext.Current = context;
        }

        /// <summary>
        /// Throwing and catching gives the exception a stack trace, so the tests expect Thrown, not
        /// the test method, to be the method named in the entry.
        /// </summary>
        private static Exception Thrown()
        {
            try
            {
                throw new InvalidOperationException("Stock went negative");
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        [Fact]
        public void LogsExceptionAsError()
        {
            EventLogger.LogEvent(Thrown());
            Assert.Contains("Logger Error: 1 : ", log.ToString());
            Assert.Contains("Method Telravex.Logging.Tests.EventLoggerTests.Thrown():", log.ToString());
            Assert.Contains("Stock went negative", log.ToString());
            // No request is active here, so no referrer line is expected.
            Assert.DoesNotContain("Refferer", log.ToString());
        }

        [Fact]
        public void LogsExceptionWithSessionDetailAndReferrer()
        {
            StartRequest();
            EventLogger.LogEvent(Thrown(), "order 7");
            Assert.Contains("Logger Error: 1 : ", log.ToString());
            Assert.Contains("42_ana", log.ToString());
            Assert.Contains("order 7", log.ToString());
            Assert.Contains("Refferer URL is :http://ref.test/cart", log.ToString());
        }

        [Fact]
        public void LogsMessageUnderCallerAsInformation()
        {
            // With no severity given, the entry is expected at Information and named after the
            // calling test.
            EventLogger.LogEvent("Order 7 shipped");
            Assert.Contains("Logger Information: 1 : ", log.ToString());
            Assert.Contains("Method Telravex.Logging.Tests.EventLoggerTests.LogsMessageUnderCallerAsInformation():", log.ToString());
            Assert.Contains("Order 7 shipped", log.ToString());
        }

        [Fact]
        public void LogsMessageWithSeverityAndSessionUser()
        {
            StartRequest();
            EventLogger.LogEvent("Disk at 91%", TraceEventType.Warning);
            Assert.Contains("Logger Warning: 1 : ", log.ToString());
            Assert.Contains("Method Telravex.Logging.Tests.EventLoggerTests.LogsMessageWithSeverityAndSessionUser():", log.ToString());
            Assert.Contains("Disk at 91%", log.ToString());
            Assert.Contains("42_ana", log.ToString());
        }

        [Fact]
        public void LogsPlainErrorMessage()
        {
            EventLogger.LogEvent1("Payment service unreachable");
            Assert.Contains("Logger Error: 1 : ", log.ToString());
            Assert.Contains("Payment service unreachable", log.ToString());
        }
    }
}
