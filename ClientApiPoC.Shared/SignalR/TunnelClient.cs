using Microsoft.AspNetCore.SignalR.Client;

namespace ClientApiPoC.Shared.SignalR;

/// <summary>
/// The on-premise end of the tunnel. PropertyChanged is raised at every change of state, also when
/// the connection closes by itself.
/// </summary>
public class TunnelClient : NotifyPropertyChangedBase
{
    private HubConnection? _connection;
    private bool _isConnecting;

    public bool IsConnected => _connection?.State == HubConnectionState.Connected;

    public bool IsConnecting
    {
        get => _isConnecting;
        private set
        {
            _isConnecting = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// <paramref name="configure"/> registers the handlers before the connection starts. A failed
    /// start throws and leaves the client disconnected.
    /// </summary>
    public async Task ConnectAsync(string url, Action<HubConnection> configure)
    {
        var connection = new HubConnectionBuilder().WithUrl(url).Build();
        configure(connection);
        connection.Closed += _ =>
        {
            OnPropertyChanged(nameof(IsConnected));
            return Task.CompletedTask;
        };

        _connection = connection;
        IsConnecting = true;
        try
        {
            await connection.StartAsync();
        }
        catch
        {
            _connection = null;
            await connection.DisposeAsync();
            throw;
        }
        finally
        {
            IsConnecting = false;
            OnPropertyChanged(nameof(IsConnected));
        }
    }

    public async Task DisconnectAsync()
    {
        var connection = _connection;
        if (connection == null)
            return;

        _connection = null;
        await connection.StopAsync();
        await connection.DisposeAsync();
        OnPropertyChanged(nameof(IsConnected));
    }
}
