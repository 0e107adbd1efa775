// Stands in for the maker's Bridge client framework, which can't be had: its error codes and error messages.
using System.Collections.Generic;

namespace Ixvevo.Bridge.Client.Error
{
    /// <summary>
    /// Maps the errors of a service's operations to error codes of the service application.
    /// </summary>
    public static class ErrorParser
    {
        // the service application's codes stand above the Bridge's own, one for each operation error
        private const int ServiceApplicationErrorBase = 0x20000;

        public static int ServiceApplicationErrorCode(int operationError)
        {
            return ServiceApplicationErrorBase + operationError;
        }
    }

    /// <summary>
    /// Takes an SDK's error messages, keyed by error code.
    /// </summary>
    public class RpcErrorHelper
    {
        public RpcErrorHelper(Dictionary<int, string> errorMessages)
        {
        }
    }
}
