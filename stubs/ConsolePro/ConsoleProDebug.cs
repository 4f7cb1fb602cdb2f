// Stand-in for Editor Console Pro's ConsoleProDebug: Watch shows a value in the editor's console window, which a run does not have, so it does nothing.
public static class ConsoleProDebug
{
    public static void Watch(string name, string value) { }
}
