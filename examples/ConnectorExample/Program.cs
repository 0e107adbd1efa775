using System;
using System.Threading.Tasks;
using Ixvevo.Bridge.Client.SDKs.CDXConnectorSDK;

namespace Ixvevo.Bridge.Client.SDKs.CDXConnectorSDK.Example
{
    /// <summary>
    /// Sends each command-line argument to the CDX service through the SDK and prints each reply on a line of its own.
    /// </summary>
    public class Program
    {
        public static async Task Main(string[] args)
        {
            foreach (string request in args)
            {
                // A request that fails gives a Cancelled reply rather than an exception, so the
                // remaining arguments are still sent.
                Console.WriteLine(await ConnectorHelper.CDXConnection(request));
            }
            // The connection stays open across all requests and is closed once, after the last
            // reply.
            ConnectorHelper.CloseRPCConnection();
        }
    }
}
