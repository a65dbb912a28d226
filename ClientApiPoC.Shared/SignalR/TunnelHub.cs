using Microsoft.AspNetCore.SignalR;

namespace ClientApiPoC.Shared.SignalR;

/// <summary>
/// The endpoint that on-premise clients connect to; the server calls them through it.
/// </summary>
public class TunnelHub : Hub
{
    private readonly ClientTracker _clientTracker;

    public TunnelHub(ClientTracker clientTracker)
    {
        _clientTracker = clientTracker;
    }

    public override Task OnConnectedAsync()
    {
        _clientTracker.Add(Context.ConnectionId);
        return base.OnConnectedAsync();
    }

    public override Task OnDisconnectedAsync(Exception? exception)
    {
        _clientTracker.Remove(Context.ConnectionId);
        return base.OnDisconnectedAsync(exception);
    }
}
