/*
 * Builds and runs the web host: it registers MVC controllers, OpenAPI, the services from
 * AddTunnelHub and a transient TunnelServer, then maps the controllers and the tunnel hub at
 * "/tunnel".
 */
using ClientApiPoC.Shared.SignalR;

namespace ClientApiPoC.ApiService;

public class Program
{
    public static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Services.AddControllers();

        builder.Services.AddOpenApi();

        builder.Services
            .AddTunnelHub()
            .AddTransient<TunnelServer>();

        var app = builder.Build();

        // The OpenAPI document and the Swagger UI that reads it are served only in Development.
        if (app.Environment.IsDevelopment())
        {
            app.MapOpenApi("/openapi/{documentName}.json");
            
            app.UseSwaggerUI(options =>
            {
                options.SwaggerEndpoint("/openapi/v1.json", "ClientApiPoC");
            });
        }

        app.UseAuthorization();
        app.MapControllers();
        app.MapTunnelHub("/tunnel");

        app.Run();
    }
}
