/// <summary>
/// The game server.
/// </summary>
public static class ServerExamination
{
    /// <summary>
    /// The game's folder on the server, ending in "/"; callers add the file paths.
    /// </summary>
    public static string BaseURL
    {
        get
        {
            return "https://game-server.example/whale/";
        }
    }
}
