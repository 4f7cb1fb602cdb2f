// Stand-in for Editor Console Pro's ConsoleProDebug: holds the last value of each watched name.
using System.Collections.Generic;

public static class ConsoleProDebug
{
    public static readonly Dictionary<string, string> watches = new Dictionary<string, string>();

    public static void Watch(string name, string value) { watches[name] = value; }
}
