/*
 * Builds text log messages from exceptions or plain strings, adds the caller's location and web
 * session details, and sends each one through the private Write method as an Enterprise Library
 * LogEntry. The exception overloads read the exception's TargetSite, message, inner exception and
 * stack trace. The string overloads find the calling method by walking the current stack. When an
 * HttpContext with a session exists, the session's CustomerId and UserLogin values are joined with
 * an underscore and added to the text. Every entry gets event ID 1 and priority 1, so entries
 * differ only in their message and severity.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Logging;


namespace Telravex.Logging
{
    public static class EventLogger
    {
        
        public static void LogEvent(System.Exception ex)
        {
            // Passing an empty string makes the two-argument overload skip the additional-detail
            // line.
            EventLogger.LogEvent(ex, string.Empty);
        }

        public static void LogEvent1(string message)
        {
            StringBuilder str1 = new StringBuilder();
            str1.AppendLine(message);
            // Unlike LogEvent(string), this adds no caller or session data and always logs at
            // Error severity.
            EventLogger.Write(str1.ToString(), System.Diagnostics.TraceEventType.Error);

        }

        public static void LogEvent(System.Exception ex, string additionalDetail)
        {
            StringBuilder str1 = new StringBuilder();
            string strCustomerID = "";
            if (HttpContext.Current != null)
            {
                if (HttpContext.Current.Session != null)
                {
                    if (HttpContext.Current.Session["CustomerId"] != null)
                    {
                        strCustomerID = HttpContext.Current.Session["CustomerId"].ToString();
                    }

                    if (HttpContext.Current.Session["UserLogin"] != null)
                    {
                        // For CustomerId 42 and UserLogin "bob" this gives "42_bob". With only
                        // UserLogin set, it gives "_bob".
                        strCustomerID = strCustomerID + '_' + HttpContext.Current.Session["UserLogin"];
                    }
                }
            }
            MethodBase targetSite = ex.TargetSite;
            if (targetSite != null)
            {
                string typeName = string.Empty;
                if (targetSite.DeclaringType != null)
                    typeName = targetSite.DeclaringType.FullName;
                // The method header and the customer string are written only when TargetSite is
                // non-null, so without it the text begins with the exception message.
                str1.AppendFormat("Method {0}.{1}():\r\n{2}\r\n", typeName, targetSite.Name, strCustomerID);
            }

            str1.AppendLine(ex.Message);
            if (ex.InnerException != null)
            {
                str1.AppendLine(ex.InnerException.ToString());
            }
            if (!string.IsNullOrEmpty(ex.StackTrace))
            {
                // Append adds no trailing newline here, so additionalDetail starts on the same
                // line as the last stack-trace text.
                str1.Append(ex.StackTrace);
            }

            if (!string.IsNullOrEmpty(additionalDetail))
                str1.AppendLine(additionalDetail);

            if (HttpContext.Current != null)
            {
                if (HttpContext.Current.Session != null)
                {
                    // A referrer stored in the session takes precedence. Otherwise only the host
                    // of the request's referrer is logged, not its full URL.
                    if (HttpContext.Current.Session["UrlReferrer"] != null)
                    {
                        str1.AppendLine("Refferer URL is :" + HttpContext.Current.Session["UrlReferrer"].ToString());
                    }
                    else
                    {
                        if (HttpContext.Current.Request.UrlReferrer != null)
                        {
                            str1.AppendLine("Refferer URL is :" + HttpContext.Current.Request.UrlReferrer.Host);
                        }
                    }
                }
            }


            EventLogger.Write(str1.ToString(), System.Diagnostics.TraceEventType.Error);
        }

        public static void LogEvent(string message)
        {
            EventLogger.LogEvent(message, System.Diagnostics.TraceEventType.Information);
        }

        public static void LogEvent(string message, System.Diagnostics.TraceEventType eventType)
        {
            StackTrace stackTrace = new StackTrace();
            // Frame 0 is this method and frame 1 is its caller. When the caller is EventLogger
            // itself, as when LogEvent(string) forwards here, frame 2 is used instead so the
            // logged method lies outside this class.
            StackFrame frame = stackTrace.GetFrame(stackTrace.GetFrame(1).GetMethod().DeclaringType == typeof(EventLogger) ? 2 : 1);
            string typeName = string.Empty;
            string methodName = string.Empty;
            MethodBase method = frame.GetMethod();
            if (method != null)
            {
                if (method.DeclaringType != null)
                    typeName = method.DeclaringType.FullName;
                methodName = method.Name;
            }

            string strCustomerID = "";
            if (HttpContext.Current != null && HttpContext.Current.Session != null)
            {
                if (HttpContext.Current.Session["CustomerId"] != null)
                {
                    strCustomerID = HttpContext.Current.Session["CustomerId"].ToString();
                }

                if (HttpContext.Current.Session["UserLogin"] != null)
                {
                    strCustomerID = strCustomerID + '_' + HttpContext.Current.Session["UserLogin"];
                }
            }




            // In this overload the customer string follows the message, whereas the exception
            // overload puts it before the message.
            message = string.Format("Method {0}.{1}():\r\n{2}\r\n{3}", typeName, methodName, message, strCustomerID);
            EventLogger.Write(message, eventType);
        }

        private static void Write(string message, System.Diagnostics.TraceEventType eventType)
        {
            // TimeStamp is local time, not UTC.
            LogEntry logEntry = new LogEntry()
            {
                EventId = 1,
                Priority = 1,
                Message = message,
                TimeStamp = System.DateTime.Now,
                Severity = eventType
            };
            Logger.Write(logEntry);
        }
    }
}
