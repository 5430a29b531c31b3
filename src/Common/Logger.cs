/*
 * Sends an error message and its exception to the trace listeners as one error entry.
 */
using System;
using System.Diagnostics;

namespace LiteBlog.Common
{
    /// <summary>
    /// Writes errors through System.Diagnostics.Trace.
    /// </summary>
    public class Logger
    {
        public static void Log(string message, Exception e)
        {
            // The exception fills {1} through its ToString, so its type, message and stack trace
            // follow the colon.
            Trace.TraceError("{0}: {1}", message, e);
        }
    }
}
