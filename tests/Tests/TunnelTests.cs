/*
 * Tests the service's ExampleRequest endpoint and TunnelHub end to end over real SignalR
 * connections. The constructor gives each test a fresh started server and HttpClient. ConnectAsync
 * opens a tunnel client whose handlers come from ClientDataService, and GetClientsAsync fetches
 * the endpoint and checks the greeting before it returns the client list. The server learns of a
 * disconnect asynchronously, so one test polls the server's ClientTracker before it asserts.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using ClientApiPoC.ApiService;
using ClientApiPoC.OnPremiseApp.Services;
using ClientApiPoC.Shared.Models;
using ClientApiPoC.Shared.SignalR;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace ClientApiPoC.Tests;

/// <summary>
/// Each test runs the real service on Kestrel at 127.0.0.1, with the on-premise side's real
/// TunnelClient and ClientDataService.
/// </summary>
public sealed class TunnelTests : IDisposable
{
    private readonly WebApplicationFactory<Program> _factory = new();
    private readonly HttpClient _http;

    public TunnelTests()
    {
        // Port 0 lets the OS pick a free port. This must come before StartServer, because the
        // SignalR client needs a real network address.
        _factory.UseKestrel(0);
        _factory.StartServer();
        // Its BaseAddress points at the Kestrel address, which TunnelUrl builds on.
        _http = _factory.CreateClient();
    }

    public void Dispose() => _factory.Dispose();

    private string TunnelUrl => new Uri(_http.BaseAddress!, "tunnel").ToString();

    private async Task<TunnelClient> ConnectAsync(string? clientData)
    {
        var tunnelClient = new TunnelClient();
        // The ClientData set here is what the test later expects back as this client's Data.
        await tunnelClient.ConnectAsync(TunnelUrl, new ClientDataService { ClientData = clientData }.ConfigureTunnelActions);
        return tunnelClient;
    }

    private async Task<List<ClientResultModel>> GetClientsAsync()
    {
        var result = await _http.GetFromJsonAsync<ExampleRequestResultModel>("api/ExampleRequest");
        Assert.Equal("Hello, world!", result!.ServerMessage);
        return result.Clients.ToList();
    }

    [Fact]
    public async Task ExampleRequest_WithoutClients_ReturnsGreetingAndEmptyList()
    {
        Assert.Empty(await GetClientsAsync());
    }

    [Fact]
    public async Task ExampleRequest_ListsEachConnectedClientWithItsData()
    {
        var withData = await ConnectAsync("on-premise data");
        var withoutData = await ConnectAsync(null);

        var clients = await GetClientsAsync();

        // Two distinct ids show that each connection gets its own entry.
        Assert.Equal(2, clients.Select(c => c.ClientId).Distinct().Count());
        Assert.Contains(clients, c => c.ClientData!.Data == "on-premise data");
        Assert.Contains(clients, c => c.ClientData!.Data == null);
        // Every entry of one response is expected to carry the same server timestamp.
        Assert.Single(clients.Select(c => c.ClientData!.TimestampServerUtc).Distinct());

        await withoutData.DisconnectAsync();
        var tracker = _factory.Services.GetRequiredService<ClientTracker>();
        // The server drops an id only when its disconnect handler runs, so this polls up to 100 ×
        // 50 ms = 5 s until one id remains.
        for (var i = 0; i < 100 && tracker.ConnectionIds.Count() > 1; i++)
            await Task.Delay(50);

        Assert.Equal("on-premise data", Assert.Single(await GetClientsAsync()).ClientData!.Data);
        await withData.DisconnectAsync();
    }

    [Fact]
    public async Task TunnelClient_RaisesPropertyChangedAtEachChangeOfState()
    {
        var tunnelClient = new TunnelClient();
        var states = new ConcurrentQueue<string>();
        // Records a snapshot per event. The queue is concurrent because Closed can fire on another
        // thread.
        tunnelClient.PropertyChanged += (_, _) =>
            states.Enqueue($"connecting={tunnelClient.IsConnecting} connected={tunnelClient.IsConnected}");

        await tunnelClient.ConnectAsync(TunnelUrl, new ClientDataService().ConfigureTunnelActions);
        // Contains, not an exact order: ConnectAsync raises several events in a row.
        Assert.Contains("connecting=True connected=False", states);
        Assert.Equal("connecting=False connected=True", states.Last());

        await tunnelClient.DisconnectAsync();
        Assert.False(tunnelClient.IsConnected);
        // DisconnectAsync raises after disposing the connection, so the last snapshot shows both
        // false.
        Assert.Equal("connecting=False connected=False", states.Last());
    }

    [Fact]
    public async Task TunnelClient_WhenTheServiceStops_ReportsDisconnected()
    {
        var tunnelClient = await ConnectAsync(null);
        // TrySetResult, because more than one event may report disconnected.
        var closed = new TaskCompletionSource();
        tunnelClient.PropertyChanged += (_, _) =>
        {
            if (!tunnelClient.IsConnected)
                closed.TrySetResult();
        };

        // Stops the server, so only the client's Closed handler can report the drop.
        await _factory.DisposeAsync();

        // Fails with a timeout if no disconnected event arrives within 10 s.
        await closed.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task TunnelClient_ConnectWhereNothingListens_ThrowsAndStaysDisconnected()
    {
        // Binding to port 0 and stopping at once yields a port with no listener.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var tunnelClient = new TunnelClient();

        await Assert.ThrowsAnyAsync<Exception>(() =>
            tunnelClient.ConnectAsync($"http://127.0.0.1:{port}/tunnel", new ClientDataService().ConfigureTunnelActions));

        // ConnectAsync's catch clears the connection and its finally resets IsConnecting.
        Assert.False(tunnelClient.IsConnected);
        Assert.False(tunnelClient.IsConnecting);
    }

    [Fact]
    public async Task OpenApiAndSwaggerUi_AreServedInDevelopmentOnly()
    {
        // The factory runs in Development by default, so both documents are served.
        Assert.Contains("/api/ExampleRequest", await _http.GetStringAsync("openapi/v1.json"));
        Assert.Equal(HttpStatusCode.OK, (await _http.GetAsync("swagger/index.html")).StatusCode);

        // A derived factory with its own server, disposed by using.
        using var production = _factory.WithWebHostBuilder(builder => builder.UseEnvironment("Production"));
        Assert.Equal(HttpStatusCode.NotFound, (await production.CreateClient().GetAsync("openapi/v1.json")).StatusCode);
    }
}
