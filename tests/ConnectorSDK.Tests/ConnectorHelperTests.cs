using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Ixvevo.Bridge.Client.SDKs.CDXConnectorSDK;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixvevo.Bridge.Client.SDKs.CDXConnectorSDK.Tests
{
    /// <summary>
    /// The SDK's jobs through ConnectorHelper. ConnectorHelper keeps its connection in static fields for the whole
    /// process, so each test begins with the connection closed and stops the stand-in CDX service that it starts;
    /// xunit runs the tests of one class one at a time.
    /// </summary>
    public class ConnectorHelperTests
    {
        private static string Request(string testName, string testId)
        {
            // Names and IDs go into the JSON unescaped, so they must hold no quote or backslash;
            // braces such as those in "{A1}" are fine inside a JSON string.
            return "{\"CoreData\":{\"TestName\":\"" + testName + "\",\"TestID\":\"" + testId + "\",\"TestVersion\":\"1.0\"}}";
        }

        private static async Task<JObject> Send(string testName, string testId)
        {
            return (JObject)JObject.Parse(await ConnectorHelper.CDXConnection(Request(testName, testId)))["CoreData"];
        }

        private static async Task AssertServiceReply(string testName, string testId)
        {
            JObject reply = await Send(testName, testId);
            Assert.Equal(testName, (string)reply["TaskName"]);
            Assert.Equal(testId, (string)reply["TaskID"]);
            Assert.Equal("Completed", (string)reply["Status"]);
        }

        // begins with the connection closed, and stops the stand-in CDX service even when the requests fail
        private static async Task WithService(Func<Task> requests)
        {
            ConnectorHelper.CloseRPCConnection();
            // CDXService.dll is looked up next to the test assembly.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "CDXService.dll"));
            start.RedirectStandardOutput = true;
            Process service = Process.Start(start);
            try
            {
                // the stand-in writes its first line once it serves the endpoint
                service.StandardOutput.ReadLine();
                await requests();
            }
            finally
            {
                // WaitForExit after Kill lets the pipe go away before the next test starts.
                service.Kill();
                service.WaitForExit();
            }
        }

        [Fact]
        public async Task CDXConnectionGetsTheServiceReplyToEachRequest()
        {
            await WithService(async () =>
            {
                await AssertServiceReply("Battery", "{A1}");
                await AssertServiceReply("Memory", "{B2}");
            });
        }

        [Fact]
        public async Task CDXConnectionConnectsAgainAfterCloseRPCConnection()
        {
            await WithService(async () =>
            {
                await AssertServiceReply("Battery", "{A1}");
                ConnectorHelper.CloseRPCConnection();
                await AssertServiceReply("Memory", "{B2}");
            });
        }

        [Fact]
        public async Task CDXConnectionRepliesCancelledWhenTheServiceStopsOrCannotBeReached()
        {
            await WithService(() => AssertServiceReply("Battery", "{A1}"));

            // The service is gone but the connection from the first request is still open, so this
            // request fails on the broken pipe, and the test expects a Cancelled reply instead of
            // a thrown exception.
            JObject failed = await Send("Memory", "{B2}");
            Assert.Equal("Cancelled", (string)failed["Status"]);
            Assert.Contains("Exception thrown", (string)failed["ReturnMessage"]);

            // With the connection closed, the next request must open a new one, which times out
            // because no service is running.
            ConnectorHelper.CloseRPCConnection();
            JObject unreached = await Send("Memory", "{B2}");
            Assert.Equal("CDXConnection", (string)unreached["TaskName"]);
            Assert.Equal("Cancelled", (string)unreached["Status"]);
            Assert.Equal("Error", (string)unreached["Result"]);
            Assert.Contains("Could not OpenRPCConnection()", (string)unreached["ReturnMessage"]);
        }

        [Fact]
        public void OpenRPCConnectionThrowsTheUtilHelperExceptionWhenNoServiceAnswers()
        {
            ConnectorHelper.CloseRPCConnection();
            // The stub RpcClient throws TimeoutException after 2000 ms, and the test expects
            // UtilHelper's exception wrapping it, with the function name as the message prefix.
            Exception e = Assert.ThrowsAny<Exception>(() => ConnectorHelper.OpenRPCConnection());
            Assert.StartsWith("OpenRPCConnection: ", e.Message);
            Assert.IsType<TimeoutException>(e.InnerException);
        }
    }
}
