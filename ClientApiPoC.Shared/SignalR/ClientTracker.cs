using System.Collections.Concurrent;

namespace ClientApiPoC.Shared.SignalR;

/// <summary>
/// Holds the ids of the connections open to the TunnelHub now; one singleton, used concurrently.
/// </summary>
public class ClientTracker
{
    private readonly ConcurrentDictionary<string, byte> _connectionIds = new();

    public IEnumerable<string> ConnectionIds => _connectionIds.Keys;

    public void Add(string connectionId)
    {
        _connectionIds.TryAdd(connectionId, 0);
    }

    public void Remove(string connectionId)
    {
        _connectionIds.TryRemove(connectionId, out _);
    }
}
