// Stands in for the CDX service, which runs diagnostics on the maker's hardware and can't be had: it runs none.
// It serves the HPDiagnosticsRpcEndpoint named pipe in the wire format of stubs/Bridge's RpcClient and answers each
// request to its ServiceManager command with a CoreData reply built from the request.
using System;
using System.IO;
using System.IO.Pipes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ixvevo.CDXService.Stub
{
    /// <summary>
    /// The stand-in CDX service: serves one client connection after another until it is stopped.
    /// </summary>
    public class Program
    {
        private const string EndpointName = "HPDiagnosticsRpcEndpoint";
        private const string ServiceName = "CDXService";
        private const int ServiceManagerCommand = 1;

        public static void Main(string[] args)
        {
            NamedPipeServerStream pipe = new NamedPipeServerStream(EndpointName, PipeDirection.InOut, 2);
            Console.WriteLine("CDX service stand-in: serving " + EndpointName);
            while (true)
            {
                pipe.WaitForConnection();
                // the next instance listens before this one closes, so that a client that reconnects at once is kept
                NamedPipeServerStream next = new NamedPipeServerStream(EndpointName, PipeDirection.InOut, 2);
                Serve(pipe);
                pipe.Dispose();
                pipe = next;
            }
        }

        private static void Serve(Stream pipe)
        {
            BinaryReader reader = new BinaryReader(pipe);
            BinaryWriter writer = new BinaryWriter(pipe);
            try
            {
                while (true)
                {
                    string serviceName = reader.ReadString();
                    int command = reader.ReadInt32();
                    string data = reader.ReadString();
                    int status;
                    string reply = Reply(serviceName, command, data, out status);
                    writer.Write(status);
                    writer.Write(reply);
                }
            }
            catch (IOException)
            {
                // the client closed the connection
            }
        }

        private static string Reply(string serviceName, int command, string data, out int status)
        {
            JObject reply = new JObject();
            try
            {
                if (serviceName != ServiceName || command != ServiceManagerCommand)
                {
                    throw new NotSupportedException("command " + command + " of " + serviceName + " is not supported");
                }
                JObject request = (JObject)JObject.Parse(data)["CoreData"];
                if (request == null)
                {
                    throw new InvalidDataException("the request has no CoreData");
                }
                reply["TaskName"] = request["TestName"];
                reply["TaskID"] = request["TestID"];
                reply["TaskVersion"] = request["TestVersion"];
                reply["ReturnCode"] = "0";
                reply["Status"] = "Completed";
                status = 0;
            }
            catch (Exception e)
            {
                reply["ReturnCode"] = "1";
                reply["ReturnMessage"] = "CDX service stand-in can't read the request: " + e.Message;
                reply["Status"] = "Cancelled";
                status = 1;
            }
            return new JObject { ["CoreData"] = reply }.ToString(Formatting.None);
        }
    }
}
