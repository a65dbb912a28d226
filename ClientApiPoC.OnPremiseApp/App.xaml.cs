/*
 * Builds a generic host that registers ClientDataService and MainWindow as singletons and the view
 * model as transient. On startup it starts the host and shows the resolved window, and on exit it
 * stops and disposes the host.
 */
using System.Windows;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.DependencyInjection;
using ClientApiPoC.OnPremiseApp.Services;

namespace ClientApiPoC.OnPremiseApp;

public partial class App : Application
{
    private IHost _host;
    
    public App()
    {
        _host = Host.CreateDefaultBuilder()
            .ConfigureServices(services =>
            {
                services.AddSingleton<ClientDataService>();
                services.AddTransient<MainWindowViewModel>();
                services.AddSingleton<MainWindow>();
            })
            .Build();
    }
    
    protected override async void OnStartup(StartupEventArgs e)
    {
        await _host.StartAsync();
        
        // Resolving the window makes the container build its view model around the shared
        // ClientDataService.
        var mainWindow = _host.Services.GetRequiredService<MainWindow>();
        mainWindow.Show();
        
        base.OnStartup(e);
    }
    
    protected override async void OnExit(ExitEventArgs e)
    {
        await _host.StopAsync();
        _host.Dispose();
        base.OnExit(e);
    }
}
