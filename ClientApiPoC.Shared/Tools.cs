/*
 * Returns a new HttpClient on each call, owned by the caller.
 */
namespace ClientApiPoC.Shared;

public static class Tools
{
    public static HttpClient CreateHttpClient()
    {
        return new HttpClient();
    }
}
