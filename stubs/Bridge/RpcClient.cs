// Stands in for the maker's Bridge client framework, which can't be had: the RPC client of the CDX Connector SDK.
// It talks to a service over a local named pipe named after the endpoint; a request is the service name, the command
// number and the data, a reply is the status and the message, each written by a BinaryWriter.
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client
{
    /// <summary>
    /// The reply of a service to a command.
    /// </summary>
    public class RpcClientResult
    {
        public int Status { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// Client of one RPC endpoint.
    /// </summary>
    public class RpcClient
    {
        private const int ConnectTimeoutMilliseconds = 2000;

        private readonly string endpointName;
        private NamedPipeClientStream pipe;

        private RpcClient(string endpointName)
        {
            this.endpointName = endpointName;
        }

        public static RpcClient GetClientForEndpoint(string endpointName)
        {
            return new RpcClient(endpointName);
        }

        /// <summary>
        /// Connects to the endpoint: returns 0 once connected, throws a TimeoutException when no service answers in time.
        /// </summary>
        public int OpenConnection()
        {
            pipe = new NamedPipeClientStream(".", endpointName, PipeDirection.InOut);
            pipe.Connect(ConnectTimeoutMilliseconds);
            return 0;
        }

        public void CloseConnection()
        {
            pipe?.Dispose();
        }

        public Task<RpcClientResult> ExecuteCommandAsync(string serviceName, int command, string data)
        {
            return Task.Run(() =>
            {
                // the whole request is written at once, so that a request that fails to be written leaves nothing behind
                MemoryStream request = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(request);
                writer.Write(serviceName);
                writer.Write(command);
                writer.Write(data);
                pipe.Write(request.ToArray());
                BinaryReader reader = new BinaryReader(pipe);
                return new RpcClientResult { Status = reader.ReadInt32(), Message = reader.ReadString() };
            });
        }
    }
}
