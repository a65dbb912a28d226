/*
 * Backs the main window. It owns a TunnelClient that connects to the typed URL with "/tunnel"
 * appended and registers the ClientDataService handlers on that connection. It also lets the user
 * set the data that service returns. Enabled states are computed properties, so setters and the
 * tunnel client's PropertyChanged events re-raise the names that depend on them. Both commands
 * pass exceptions to HandleErrorAsync.
 */
using ClientApiPoC.OnPremiseApp.Services;
using ClientApiPoC.Shared;
using ClientApiPoC.Shared.SignalR;
using ClientApiPoC.Shared.Wpf;
using CommunityToolkit.Mvvm.Input;
using System.Windows.Input;

namespace ClientApiPoC.OnPremiseApp;

public class MainWindowViewModel : BaseViewModel
{
    private string _apiServiceUrl = "http://localhost:5228/";
    private string _localClientData = "";


    private ClientDataService _clientDataService;
    private TunnelClient _tunnelClient;


    public string ApiServiceUrl
    {
        get => _apiServiceUrl;
        set
        {
            _apiServiceUrl = value;
            OnPropertyChanged(nameof(ApiServiceUrl));
        }
    }

    private bool _tunnelClientIsConnecting = false;
    public bool TunnelClientIsConnecting
    {
        get => _tunnelClientIsConnecting;
        set
        {
            _tunnelClientIsConnecting = value;
            OnPropertyChanged(nameof(TunnelClientIsConnecting));
            OnPropertyChanged(nameof(ConnectButtonEnabled));
            OnPropertyChanged(nameof(UrlTextFieldEnabled));
        }
    }


    /// <summary>
    /// True while the tunnel client reports itself connected or connecting; unlike
    /// TunnelClientIsConnecting, which tracks this view model's own toggle in progress.
    /// </summary>
    public bool TunnelClientConnected => _tunnelClient.IsConnected || _tunnelClient.IsConnecting;

    public string ConnectButtonText =>
        TunnelClientConnected ? "Disconnect" : "Connect";

    public bool ConnectButtonEnabled => TunnelClientIsConnecting == false;
    /// <summary>
    /// The URL can be edited only while fully disconnected and with no toggle running.
    /// </summary>
    public bool UrlTextFieldEnabled => !TunnelClientIsConnecting && !TunnelClientConnected;
    

    public string LocalClientData
    {
        get => _localClientData;
        set
        {
            _localClientData = value;
            OnPropertyChanged(nameof(LocalClientData));
            OnPropertyChanged(nameof(SetLocalClientDataButtonEnabled));
        }
    }
    public bool SetLocalClientDataButtonEnabled
    {
        get
        {
            // Null and empty both count as no data, so an empty box with null service data stays
            // disabled. string.Equals alone would treat "" and null as different. For example,
            // text "a" with data null gives true.
            if (string.IsNullOrEmpty(LocalClientData) && string.IsNullOrEmpty(_clientDataService.ClientData))
                return false;

            return !string.Equals(LocalClientData, _clientDataService.ClientData);
        }
    }



    public ICommand ToggleConnectionCommand { get; }
    public ICommand SetLocalClientDataCommand { get; }
    

    public MainWindowViewModel(ClientDataService clientDataService)
    {
        ArgumentNullException.ThrowIfNull(clientDataService);

        _clientDataService = clientDataService;


        _tunnelClient = new();
        _tunnelClient.PropertyChanged += TunnelClient_PropertyChanged;

        ToggleConnectionCommand = new AsyncRelayCommand(ToggleConnectionAsync);
        SetLocalClientDataCommand = new AsyncRelayCommand(SetLocalClientDataAsync);
    }

    private void TunnelClient_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // TunnelClient has internal state that gets updated during its async methods
        // We need to make sure we let the viewmodel know that stuff is different

        OnPropertyChanged(nameof(TunnelClientConnected));
        OnPropertyChanged(nameof(ConnectButtonText));
        OnPropertyChanged(nameof(UrlTextFieldEnabled));
    }

    private async Task ToggleConnectionAsync()
    {
        if (TunnelClientIsConnecting)
            // Ignore any additional clicks until the connecting/disconnecting attempt has finished
            return;

        try
        {
            // Set before any await so the button disables and repeat clicks return early; the
            // finally clears it even when connect or disconnect throws or returns early.
            TunnelClientIsConnecting = true;

            if (TunnelClientConnected)
            {
                await _tunnelClient.DisconnectAsync();
                return;
            }


            string url = ApiServiceUrl;
            if (string.IsNullOrWhiteSpace(url))
                throw new Exception("Please provide a base url.");

            // Strip all trailing '/' characters
            while (url.EndsWith('/'))
                url = url[..^1];

            url += "/tunnel";
            // The service's ConfigureTunnelActions is passed as the callback that sets up handlers
            // on the hub connection.
            await _tunnelClient.ConnectAsync(
                url,
                _clientDataService.ConfigureTunnelActions);
        }
        catch (Exception ex)
        {
            // Errors, including the missing-URL message, are reported here instead of escaping the
            // command.
            await HandleErrorAsync(ex);
        }
        finally
        {
            TunnelClientIsConnecting = false;
        }
    }
    private async Task SetLocalClientDataAsync()
    {
        try
        {
            string? clientData = LocalClientData;
            // Empty text is stored as null, so clearing the box clears the service's data.
            if (string.IsNullOrEmpty(clientData))
                clientData = null;

            _clientDataService.ClientData = clientData;
        }
        catch (Exception ex)
        {
            await HandleErrorAsync(ex);
        }
        finally
        {
            // Raised here because the button compares against the service's data, which the
            // LocalClientData setter never touches.
            OnPropertyChanged(nameof(SetLocalClientDataButtonEnabled));
        }
        
    }
}
