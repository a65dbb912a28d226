using ClientApiPoC.ApiService;
using ClientApiPoC.Shared.Models;
using Microsoft.AspNetCore.Mvc;

namespace ClientApiPoC.ApiService.Controllers;

[ApiController]
[Route("/api/ExampleRequest")]
public class ExampleRequestController : ControllerBase
{
    private readonly TunnelServer _tunnel;

    public ExampleRequestController(TunnelServer tunnel)
    {
        // Fails construction at once if the container supplies no tunnel.
        _tunnel = tunnel ?? throw new ArgumentNullException(nameof(tunnel));
    }

    /// <summary>
    /// Sends a message to all connected clients and returns their responses along with identification data. This is a synchronous request to all the clients connected to the server.
    /// </summary>
    [HttpGet]
    public async Task<ExampleRequestResultModel> Get()
    {
        // Waits for every connected client; with none connected the list is empty and the greeting
        // is still returned.
        var clientData = await _tunnel.GetDataFromAllClientsAsync();

        return new ExampleRequestResultModel
        {
            ServerMessage = "Hello, world!",
            Clients = clientData
        };
    }
}
