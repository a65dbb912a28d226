/*
 * Asks each client from GetAllClients for its data, one after another, and pairs each reply with
 * that client's key.
 */
using ClientApiPoC.Shared.Models;
using ClientApiPoC.Shared.SignalR;
using Microsoft.AspNetCore.SignalR;

namespace ClientApiPoC.ApiService;

public class TunnelServer : TunnelServerBase
{
    public TunnelServer(IHubContext<TunnelHub> hubContext, ClientTracker clientTracker) : base(hubContext,
        clientTracker)
    {
    }

    public async Task<IEnumerable<ClientResultModel>> GetDataFromAllClientsAsync()
    {
        // Taken once before the loop, so every client gets the same timestamp.
        var timestampServer = DateTime.UtcNow;
        var results = new List<ClientResultModel>();

        var clients = GetAllClients();

        foreach (var client in clients)
        {
            // Each call is awaited before the next starts, so the total time grows with the client
            // count; an exception from any call ends the method without returning partial results.
            var result = await client.Value.InvokeAsync<ClientDataModel>("GetClientData", timestampServer, CancellationToken.None);
            var model = new ClientResultModel
            {
                ClientId = client.Key,
                ClientData = result
            };
            results.Add(model);
        }

        return results;
    }
}
