namespace ClientApiPoC.Shared.Models;

/// <summary>
/// What one client returns for the server's "GetClientData" call.
/// </summary>
public class ClientDataModel
{
    public string? Data { get; set; }
    public DateTime TimestampServerUtc { get; set; }
    public DateTime TimestampClientUtc { get; set; }
}
