/*
 * Response body of api/ExampleRequest: a greeting plus one entry per connected client.
 */
namespace ClientApiPoC.Shared.Models;

public class ExampleRequestResultModel
{
    public string? ServerMessage { get; set; }
    public IEnumerable<ClientResultModel> Clients { get; set; } = [];
}
