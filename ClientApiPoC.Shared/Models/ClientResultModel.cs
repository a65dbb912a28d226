/*
 * Pairs a tunnel connection id with that client's data, which may be null.
 */
namespace ClientApiPoC.Shared.Models;

public class ClientResultModel
{
    public string ClientId { get; set; } = string.Empty;
    public ClientDataModel? ClientData { get; set; }
}
