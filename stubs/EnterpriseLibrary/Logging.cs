// Stand-in for the Enterprise Library Logging and Exception Handling blocks (not served): they
// write through System.Diagnostics.Trace, whose listeners the site's Web.config sets.
using System;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogWriter
    {
        public bool IsLoggingEnabled()
        {
            return Trace.Listeners.Count > 0;
        }

        public void Write(object message, string category)
        {
            Trace.WriteLine(message, category);
            Trace.Flush();
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    public static class ExceptionPolicy
    {
        /// <summary>
        /// Logs the exception under the policy's name and asks the caller to rethrow it.
        /// </summary>
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            new Logging.LogWriter().Write(exceptionToHandle, policyName);
            return true;
        }
    }
}
