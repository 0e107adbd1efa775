/*
 * Sends a JSON request to the CDX service through one shared RPC client and returns a string in
 * every case. The static constructor fetches the client for a fixed endpoint. OpenRPCConnection
 * opens that client once and records success in hasRpcConnection, and CDXConnection calls it
 * before running the ServiceManager command. Failures while opening or sending become a CoreData
 * reply with Status "Cancelled", built by ReturnRawCoreDataIfProblem, instead of an exception.
 * CloseRPCConnection clears the flag so the next request reopens the connection.
 */
using Ixvevo.Bridge.Client.Error;
using Ixvevo.Bridge.Client.SDKs.CDXConnectorSDK.Enums;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client.SDKs.CDXConnectorSDK
{
    public static class ConnectorHelper
    {
        /// <summary>
        /// Shared by every call and set once in the static constructor; it may be null, which is
        /// why the methods check it before use.
        /// </summary>
        private static RpcClient client;
        private const string ConnServiceName = "CDXService";
        private const string RpcClientEndPointName = @"HPDiagnosticsRpcEndpoint";

        private static RpcErrorHelper errorHelper = new RpcErrorHelper(ConnectorServiceErrors.ErrorMessages);

        private static  DiagnosticsEventSource logger = DiagnosticsEventSource.Log;
        private static UtilHelper utilHelper = new UtilHelper(logger, ConnectorServiceErrors.ErrorMessages);

        /// <summary>
        /// True only after OpenConnection returned 0; it gates both reopening and sending, and
        /// CloseRPCConnection clears it.
        /// </summary>
        private static bool hasRpcConnection = false;

        static ConnectorHelper()
        {
            client = RpcClient.GetClientForEndpoint(RpcClientEndPointName);
        }

        public static void OpenRPCConnection()
        {
            string functionName = "OpenRPCConnection";

            //initial connection here
            if (!hasRpcConnection && client != null)
            {
                try
                {
                    // A return of 0 counts as success; any other value leaves the flag false, so
                    // CDXConnection later replies "Can't connect" instead of sending.
                    if (client.OpenConnection() == 0)
                    {
                        hasRpcConnection = true;
                    }                            
                }
                catch (Exception e)
                {
                    // The exception is wrapped with code 0 at Warning level; CDXConnection's outer
                    // catch turns it into a Cancelled reply.
                    throw utilHelper.GenerateException(functionName, e.Message, e, 0, System.Diagnostics.Tracing.EventLevel.Warning);
                }
            }
        }

        public static void CloseRPCConnection()
        {
            client.CloseConnection();
            // Clearing the flag lets the next OpenRPCConnection open the connection again.
            hasRpcConnection = false;
        }

        /**
        * Sends the input JSON to the CDX service over the RPC endpoint
        *                (IN) input JSON data
        *                (OUT) JSON reply of the service
        */
        public async static Task<string> CDXConnection(string cdxInputJsonData)
        {
            string TestName = "CDXConnection";
            string TestID = "{95EA410D-C360-4627-BB30-6B415E48BE34}";
            string version = Constants.VER_FILE_VERSION_STR;
            
            // Stays -1 unless the service answered, so error replies produced before sending carry
            // ReturnCode "-1".
            int result = -1;                    
            string retString= string.Empty;

            try
            {
                // Must run first: the send below happens only when this left hasRpcConnection
                // true.
                OpenRPCConnection();
                try
                {
                    if (client != null && hasRpcConnection)
                    {
                        // The ServiceManager member is sent as its integer value, 1.
                        RpcClientResult theAnswer = await client.ExecuteCommandAsync(ConnServiceName, (int)ConnectorCommands.ServiceManager, cdxInputJsonData);
                        retString = theAnswer.Message;  
                        result = theAnswer.Status;

                        if (retString == null)
                        {
                            // The service's Status is kept as the ReturnCode, so status 5 with a
                            // null message gives ReturnCode "5".
                            retString = ReturnRawCoreDataIfProblem(TestName, TestID, version, result.ToString(), "ExecuteCommandAsync returned a NULL value from the service! Restart the RPC client.", "Error");
                        }
                    }
                    else
                    {
                        retString = ReturnRawCoreDataIfProblem(TestName, TestID, version, result.ToString(), "CDX Connector SDK ERROR: Can't connect to server", "Error");
                    }
                }
                catch (Exception e)
                {                
                    // If the await itself threw, result is still -1 and appears twice, in
                    // ReturnCode and in the message text.
                    retString = ReturnRawCoreDataIfProblem(TestName, TestID, version, result.ToString(), "ERROR:CDX Connector SDK Exception thrown! Error Description:" + e.Message + ", with Result:" + result.ToString(), "Error");
                }
            }
            catch (Exception)
            {
                retString = ReturnRawCoreDataIfProblem(TestName, TestID, version, result.ToString(), "ERROR:CDX Connector SDK Exception thrown! Error Description: Could not OpenRPCConnection()", "Error");
            }

            if (retString == null)
            {
                retString = ReturnRawCoreDataIfProblem(TestName, TestID, version, result.ToString(), "Could not start any processes in this method! Ixvevo.Bridge.Client.SDKs.CDXConnectorSDK", "Error");
            }

            return retString;
        }



        /// <summary>
        /// Returns true only when the text parses, has a CoreData object, and that object's TestID
        /// and TestName are both non-empty after trimming; {"CoreData":{"TestID":" 7
        /// ","TestName":"X"}} gives true with testID "7". A missing CoreData yields null and false,
        /// while a CoreData that is not an object makes the cast throw, which the catch also turns
        /// into false.
        /// </summary>
        private static bool ValidateJSONString(string inPutJSON, out string testID, out string testName)
        {
            bool retVal = false;
            testID = "";
            testName = "";

            if (!String.IsNullOrEmpty(inPutJSON) && inPutJSON.Trim().Length > 0)
            {
                try
                {
                    JObject jObject = (JObject)JObject.Parse(inPutJSON)[Constants.CORE_DATA];

                    if (jObject != null && jObject.ToString().Length > 0)
                    {
                        if (jObject[Constants.TEST_ID] != null)
                        {
                            testID = jObject[Constants.TEST_ID].ToString().Trim();
                        }

                        if (jObject[Constants.TEST_NAME] != null)
                        {
                            testName = jObject[Constants.TEST_NAME].ToString().Trim();
                        }

                        // Test Name and Test Id are required for running a test - successful parse has them both non-null
                        if (testID.Length > 0 && testName.Length > 0)
                        {
                            retVal = true;
                        }                        
                    }
                }
                catch (Exception)
                {
                    //  return to error with retVal false
                }
            }
            return retVal;
        }


        /// <summary>
        /// Builds the reply by string concatenation with Status fixed to "Cancelled". Only
        /// ReturnMessage goes through JsonConvert.ToString, which quotes and escapes it. The other
        /// arguments are placed verbatim between quotes and must contain no quotes or backslashes
        /// for the result to stay valid JSON.
        /// </summary>
        private static string ReturnRawCoreDataIfProblem(string TestName, string TestID, string TestVersion, string ReturnCode, string ReturnMessage, string Result)
        {
            // hard code status to "Cancelled"
            string retVal = "{" +
                            "\"" + Constants.CORE_DATA + "\"" + ":" + "{" +            // { "CoreData":
                            "\"" + Constants.TASK_NAME + "\"" + ":" + "\"" + TestName + "\"" + "," +        // "TaskName":"TestName"
                            "\"" + Constants.TASK_ID + "\"" + ":" + "\"" + TestID + "\"" + "," +         // "TaskID":"TestID"
                            "\"" + Constants.TASK_VERSION + "\"" + ":" + "\"" + TestVersion + "\"" + "," +     // "TaskVersion":"TestVersion"
                            "\"" + Constants.RETURN_CODE + "\"" + ":" + "\"" + ReturnCode + "\"" + "," +        // "ReturnCode":"ReturnCode"
                            "\"" + Constants.RETURN_MESSAGE + "\"" + ":" + JsonConvert.ToString(ReturnMessage) + "," +     // "ReturnMessage":"ReturnMessage", escaped
                            "\"" + Constants.STATUS + "\"" + ":" + "\"" + "Cancelled" + "\"" + "," +       // "Status":"Cancelled"
                            "\"" + Constants.RESULT + "\"" + ":" + "\"" + Result + "\"" +          // "Result":"Result"
                            "}" +
                            "}";

            return retVal;
        }
    }
}
