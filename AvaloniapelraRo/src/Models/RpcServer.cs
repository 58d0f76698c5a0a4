using System.Diagnostics;
using System.IO.Pipes;
using AvaloniapelraRo.Utilities;
using StreamJsonRpc;

namespace AvaloniapelraRo.Models;

/// <summary>
/// Listens on the named pipe "CatsRPCServer" and gives each connected client its own JSON-RPC
/// session.
/// </summary>
public class RpcServer
{
    public RpcServer(Model model) { Model = model; }

    /// <summary>
    /// Static, so the constructor replaces the model for every instance and the static loop reads
    /// whichever was set last.
    /// </summary>
    private static Model? Model { get; set; }

    public async Task StartAsync() { await NamedPipeServerAsync(); }

    /// <summary>
    ///     This is now a nice infinite loop that attempt to wait for clients to make a connection to our
    ///     named pipe server, spinning off a Task to serve in addition to a new NamedPipeServerStream.
    /// </summary>
    private static async Task NamedPipeServerAsync()
    {
        var clientId = 0;
        Debug.Assert(Model != null);
        // Cancelling the token makes WaitForConnectionAsync throw OperationCanceledException
        // instead of letting this check end the loop.
        while (!Model.TokenSource.Token.IsCancellationRequested)
        {
            MyLogger.Log().Info("Waiting for client to make a connection...");

            // A new instance is created on each pass because the previous one now belongs to the
            // client it connected.
            var rpcNps = new NamedPipeServerStream(
                "CatsRPCServer",
                PipeDirection.InOut,
                NamedPipeServerStream.MaxAllowedServerInstances,
                PipeTransmissionMode.Byte,
                PipeOptions.Asynchronous);

            // Main thread of this loop will wait for a request as expected.
            Debug.Assert(Model != null);
            try
            {
                await rpcNps.WaitForConnectionAsync(Model.TokenSource.Token);
            }
            catch (OperationCanceledException)
            {
                // The waiting instance belongs to no client yet, so it is released here.
                rpcNps.Dispose();
                throw;
            }

            // We don't know how many connections this pipeName can handle, but most likely just 1.
            // We don't know how many clients will be calling us.
            // We don't know how many total connections have been made by all clients.
            // We don't know how many total active connections we currently have.
            // If only it gave the caller info to us in the pipe server.
            // Without that info, this console style logging is fair.
            
            // I'm nesting a client id to distinguish this interaction better.  
            var _ = RespondToRpcRequestsAsync(rpcNps, ++clientId);
        }
    }
   
    private static async Task RespondToRpcRequestsAsync(Stream stream, int clientId)
    {
        MyLogger.Log().Info($"Connection request #{clientId} received. Spinning off an async Task to cater to requests.");

        // Every client gets its own AppRPC target.
        var jsonRpc = JsonRpc.Attach(stream, new AppRPC());

        MyLogger.Log().Info($"JSON-RPC listener attached to #{clientId}. Waiting for requests...");

        // Completes when the client disconnects or the connection fails.
        await jsonRpc.Completion;
        
        MyLogger.Log().Info($"Connection #{clientId} terminated.");
    }
}
