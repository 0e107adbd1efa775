// Stands in for the maker's Bridge client framework, which can't be had: the helper that logs an SDK's failures.
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using Ixvevo.Bridge.Logging;

namespace Ixvevo.Bridge.Client.Utils
{
    /// <summary>
    /// Logs an SDK's failures and builds the exceptions that it throws.
    /// </summary>
    public class UtilHelper
    {
        private readonly DiagnosticsEventSource logger;
        private readonly Dictionary<int, string> errorMessages;

        public UtilHelper(DiagnosticsEventSource logger, Dictionary<int, string> errorMessages)
        {
            this.logger = logger;
            this.errorMessages = errorMessages;
        }

        /// <summary>
        /// Writes the failure to the log at the given level and returns an exception that names the function and
        /// carries the table's message for a known error code, else the given message.
        /// </summary>
        public Exception GenerateException(string functionName, string message, Exception innerException, int errorCode, EventLevel level)
        {
            string text;
            if (!errorMessages.TryGetValue(errorCode, out text))
            {
                text = message;
            }
            logger.Write("Failure", new EventSourceOptions { Level = level }, new { FunctionName = functionName, ErrorCode = errorCode, Message = text });
            return new Exception(functionName + ": " + text, innerException);
        }
    }
}
