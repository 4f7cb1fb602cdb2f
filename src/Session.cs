using System.Collections.Generic;

/// <summary>
/// Per-play flags kept in memory only: one-time lines, item states and stage events. Unlike
/// PlayerPrefs they are gone when the game restarts or AllDelete is called.
/// </summary>
public static class Session
{
    private static Dictionary<string, bool> flags = new Dictionary<string, bool>();

    /// <summary>
    /// False for a key that was never set.
    /// </summary>
    public static bool GetBool(string key)
    {
        bool value;
        return flags.TryGetValue(key, out value) && value;
    }

    public static void SetBool(string key, bool value)
    {
        flags[key] = value;
    }

    public static void AllDelete()
    {
        flags.Clear();
    }
}
