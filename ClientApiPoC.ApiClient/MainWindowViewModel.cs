/*
 * Fetches JSON from an example endpoint under a user-editable base URL and shows the result
 * re-serialized with two-space indents. A busy flag blocks re-entry and drives whether the
 * controls are enabled, and any failure is routed to HandleErrorAsync.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Input;
using ClientApiPoC.Shared;
using ClientApiPoC.Shared.Models;
using ClientApiPoC.Shared.Wpf;
using CommunityToolkit.Mvvm.Input;

namespace ClientApiPoC.ApiClient;

public class MainWindowViewModel : BaseViewModel {
    private string _apiServiceUrl = "http://localhost:5228/";
    public string ApiServiceUrl {
        get => _apiServiceUrl;
        set {
            _apiServiceUrl = value;
            OnPropertyChanged();
        }
    }

    private bool _isFetchingData = false;
    public bool IsFetchingData {
        get => _isFetchingData;
        set {
            _isFetchingData = value;
            OnPropertyChanged();
            // ControlsEnabled is computed from this flag, so bindings to it must be notified as
            // well.
            OnPropertyChanged(nameof(ControlsEnabled));
        }
    }

    public bool ControlsEnabled => !IsFetchingData;

    private ExampleRequestResultModel? _requestResultData;
    public ExampleRequestResultModel? RequestResultData {
        get => _requestResultData;
        set {
            _requestResultData = value;
            OnPropertyChanged();
            // The display string is derived from this value, so it is refreshed together with it.
            OnPropertyChanged(nameof(RequestResultDataString));
        }
    }

    public string RequestResultDataString {
        get {
            // Before any result has arrived, the view shows the literal text NULL.
            if (RequestResultData == null)
                return "NULL";

            JsonSerializerOptions serializationOptions = new JsonSerializerOptions {
                WriteIndented = true,
                IndentSize = 2,
                IndentCharacter = ' ',
                NewLine = "\n",
            };

            return JsonSerializer.Serialize(RequestResultData, serializationOptions);
        }
    }

    public ICommand HttpGetButtonCommand { get; }

    public MainWindowViewModel() {
        HttpGetButtonCommand = new AsyncRelayCommand(HttpGetButtonActionAsync);
    }

    private async Task HttpGetButtonActionAsync() {
        // Skips the request if another one is still running.
        if (IsFetchingData)
            return;

        try {
            IsFetchingData = true;

            string serviceUrl = ApiServiceUrl;

            if (string.IsNullOrWhiteSpace(serviceUrl))
                throw new InvalidOperationException("No base url specified.");

            while (serviceUrl.EndsWith('/'))
                serviceUrl = serviceUrl.Substring(0, serviceUrl.Length - 1);

            serviceUrl += "/api/ExampleRequest";
            
            using HttpClient httpClient = Tools.CreateHttpClient();

            HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, serviceUrl);

            HttpResponseMessage response = await httpClient.SendAsync(requestMessage);
            // A non-success status throws here, so it reaches the catch block instead of being
            // parsed.
            response.EnsureSuccessStatusCode();
            string responseString = await response.Content.ReadAsStringAsync();

            // Case-insensitive matching lets camelCase JSON names bind to the model's properties.
            JsonSerializerOptions deserializeOptions = new JsonSerializerOptions {
                PropertyNameCaseInsensitive = true
            };

            ExampleRequestResultModel requestResultData = JsonSerializer.Deserialize<ExampleRequestResultModel>(responseString, deserializeOptions)!;

            RequestResultData = requestResultData;
        } catch (Exception ex) {
            // Every failure, including an empty URL, is handed to HandleErrorAsync and does not
            // escape the command.
            await HandleErrorAsync(ex);
        } finally {
            // Runs after both success and failure, so the controls are always re-enabled.
            IsFetchingData = false;
        }
    }
}
