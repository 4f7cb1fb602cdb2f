using System;
using System.Text;

/// <summary>
/// Helpers shared by the whole game.
/// </summary>
public static class PublicMethod
{
    /// <summary>
    /// Joins the values' text in order; a null value adds nothing.
    /// </summary>
    public static string StringBuild(params object[] values)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < values.Length; i++)
        {
            builder.Append(values[i]);
        }
        return builder.ToString();
    }

    /// <summary>
    /// Escapes text for a URL such as a mailto subject: UTF-8 percent codes, spaces as %20.
    /// </summary>
    public static string MyEscapeURL(string url)
    {
        return Uri.EscapeDataString(url);
    }
}
