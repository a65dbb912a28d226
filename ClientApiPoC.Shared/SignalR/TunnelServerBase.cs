using Microsoft.AspNetCore.SignalR;

namespace ClientApiPoC.Shared.SignalR;

public abstract class TunnelServerBase
{
    private readonly IHubContext<TunnelHub> _hubContext;
    private readonly ClientTracker _clientTracker;

    protected TunnelServerBase(IHubContext<TunnelHub> hubContext, ClientTracker clientTracker)
    {
        _hubContext = hubContext;
        _clientTracker = clientTracker;
    }

    /// <summary>
    /// The connections open now, each id with the proxy that calls that one client.
    /// </summary>
    protected IDictionary<string, ISingleClientProxy> GetAllClients()
    {
        return _clientTracker.ConnectionIds.ToDictionary(id => id, id => _hubContext.Clients.Client(id));
    }
}
