/*
 * Holds one client data string and answers the server's "GetClientData" hub call with it. Each
 * call returns the current data, the server timestamp it received and the client's current UTC
 * time.
 */
using Microsoft.AspNetCore.SignalR.Client;
using ClientApiPoC.Shared.Models;

namespace ClientApiPoC.OnPremiseApp.Services;

public class ClientDataService
{
    public string? ClientData { get; set; }



    public async Task<ClientDataModel> GetClientDataAsync(DateTime timestampServer)
    {
        return new()
        {
            Data = ClientData,
            TimestampServerUtc = timestampServer,
            TimestampClientUtc = DateTime.UtcNow
        };
    }


    public void ConfigureTunnelActions(HubConnection tunnelConnection)
    {
        if (tunnelConnection == null)
            throw new ArgumentNullException(nameof(tunnelConnection));


        tunnelConnection.On<DateTime, ClientDataModel>(
            "GetClientData",
            GetClientDataAsync);
    }
}
