/// <summary>
/// The stored user id's cipher. The cipher and its key are not part of this code, so Decrypt
/// hands the stored text on as stored.
/// </summary>
public static class Crypt
{
    public static string Decrypt(string text)
    {
        return text;
    }
}
