/*
 * Defines the connector's command numbers and maps its operation errors to service error codes
 * with readable messages. Each code is ErrorParser.ServiceApplicationErrorCode applied to a
 * ConnectorOperationErrors member, and ErrorMessages keys its text by those codes. ConnectorHelper
 * passes that dictionary to its error and utility helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixvevo.Bridge.Client.Error;

namespace Ixvevo.Bridge.Client.SDKs.CDXConnectorSDK.Enums
{
    /// <summary>
    /// Error code for Connector service
    /// </summary>
    internal class ConnectorServiceErrors
    {
        public ConnectorServiceErrors()
        {

        }

        /// <summary>
        /// Static initializers run in textual order, so these codes must stay above ErrorMessages;
        /// placed below it, they would still be 0 when the dictionary is built.
        /// </summary>
        public static int  HpHsaSuccess = ErrorParser.ServiceApplicationErrorCode((int)ConnectorOperationErrors.HpHsaSuccess);
        /// <summary>
        /// HpHsaSuccess gets no message below. The dictionary uses indexer assignment, so two codes
        /// that map to the same key would overwrite each other rather than throw. The {0}
        /// placeholders are left for a caller to fill.
        /// </summary>
        public static int  FunctionNotFoundError = ErrorParser.ServiceApplicationErrorCode((int)ConnectorOperationErrors.FunctionNotFound);
        public static int  InternalError = ErrorParser.ServiceApplicationErrorCode((int)ConnectorOperationErrors.InternalServiceError);
        public static int  ReadRawDataError = ErrorParser.ServiceApplicationErrorCode((int)ConnectorOperationErrors.ReadingDataError);
        public static int  RequestTypeUnknownError = ErrorParser.ServiceApplicationErrorCode((int)ConnectorOperationErrors.RequestTypeUnknown);
        public static int  RequestTypeNotSupportError = ErrorParser.ServiceApplicationErrorCode((int)ConnectorOperationErrors.RequestTypeNotSupport);
        public static int RequestIndexNotSupportError = ErrorParser.ServiceApplicationErrorCode((int)ConnectorOperationErrors.RequestIndexNotSupport);
        public static int EncodedStringError = ErrorParser.ServiceApplicationErrorCode((int)ConnectorOperationErrors.EncodeStringError);
        /// <summary>
        /// Initialize and embed customized error description based on the SDK
        /// </summary>
        public static Dictionary<int, string> ErrorMessages = new Dictionary<int, string>()
        {
            [FunctionNotFoundError] = "function is not supported",
            [InternalError] = "internal service error",
            [ReadRawDataError] = "unable to read raw data",
            [RequestTypeUnknownError] = "request type {0} is unknown",
            [RequestTypeNotSupportError] = "request type {0} is not supported on system",
            [RequestIndexNotSupportError] = "request Index {0} is not supported on system",
            [EncodedStringError] = "failed to encode from binary to string"

        };
    };

    /// <summary>
    /// This enum defines the supported commands
    /// currently support POC testing command
    /// </summary>
    internal enum ConnectorCommands
    {
        /// <summary>
        /// The members' integer values, 0 and 1, are what reaches the service, so reordering them
        /// changes which command runs.
        /// </summary>
        POC,
        ServiceManager
    }

    /// <summary>
    /// This enum defines the errors of the connector operations
    /// </summary>
    internal enum ConnectorOperationErrors
    {
        /// <summary>
        /// Values run from 0 to 7 in declaration order and feed the codes above, so inserting or
        /// reordering members shifts every later code.
        /// </summary>
        HpHsaSuccess,
        FunctionNotFound,
        InternalServiceError,
        ReadingDataError,
        RequestTypeUnknown,
        RequestTypeNotSupport,
        RequestIndexNotSupport,
        EncodeStringError
    }

}
