/*
 * Wires the tunnel into a host: AddTunnelHub registers SignalR and the tracker at service setup,
 * and MapTunnelHub exposes TunnelHub at the given route.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace ClientApiPoC.Shared.SignalR;

public static class TunnelHubExtensions
{
    public static IServiceCollection AddTunnelHub(this IServiceCollection services)
    {
        services.AddSignalR();
        // A singleton, so every short-lived hub instance updates one shared set of ids.
        services.AddSingleton<ClientTracker>();
        return services;
    }

    public static HubEndpointConventionBuilder MapTunnelHub(this IEndpointRouteBuilder endpoints, string pattern)
    {
        return endpoints.MapHub<TunnelHub>(pattern);
    }
}
