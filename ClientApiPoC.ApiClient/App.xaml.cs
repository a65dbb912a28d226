/*
 * Runs the WPF app inside a generic host. The container builds the main window with its view
 * model, and the host lives from startup until exit.
 */
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace ClientApiPoC.ApiClient;

public partial class App : Application
{
    private IHost _host;

    public App() {
        _host = Host.CreateDefaultBuilder()
            .ConfigureServices(services => {
                services.AddTransient<MainWindowViewModel>();
                // The view model is transient, so the single window gets its own fresh instance
                // when it is built.
                services.AddSingleton<MainWindow>();
            })
            .Build();
    }

    protected override async void OnStartup(StartupEventArgs e) {
        await _host.StartAsync();

        MainWindow mainWindow = _host.Services.GetRequiredService<MainWindow>();
        mainWindow.Show();

        base.OnStartup(e);
    }

    protected override async void OnExit(ExitEventArgs e) {
        await _host.StopAsync();
        _host.Dispose();

        base.OnExit(e);
    }
}
