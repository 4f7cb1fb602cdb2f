/*
 * Adds extension methods that run regular expressions on any object's ToString text and turn text
 * into bytes and digit strings. ToByte encodes text as big-endian UTF-16 without a byte order
 * mark. ToHex writes those bytes as decimal numbers, and ToHexInt reads that digit string back as
 * hexadecimal.
 */
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

/// <summary>
/// String ExtensionClass
/// </summary>
public static class CSObjectExtension
{
    /// <summary>
    /// 正規表現
    /// </summary>
    /// <param name="pattern">検索するパターン</param>
    /// <param name="options">オプション設定</param>
    public static bool IsMatch(this object self, string pattern, RegexOptions  options)
    {
        return Regex.IsMatch(self.ToString(), pattern, options);
    }

    /// <summary>
    /// 正規表現
    /// </summary>
    /// <param name="pattern">検索するパターン</param>
    public static bool IsMatch(this object self, string pattern)
    {
        return Regex.IsMatch(self.ToString(), pattern);
    }

    /// <summary>
    /// 自身をbyte[]に変換します
    /// </summary>
    /// <returns>byte[]</returns>
    public static byte[] ToByte(this object self)
    {
        // Big-endian with no byte order mark: each char gives two bytes, so 'A' gives 0 and 65.
        var data = new UnicodeEncoding(true, false);
        return data.GetBytes(self.ToString());
    }

    /// <summary>
    /// 自身のバイト値を連結した文字列を返します。
    /// </summary>
    public static string ToHex(this string self)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < self.Length; i++)
        {
            byte[] b = self[i].ToByte();
            for (int j = 0; j < b.Length; j++)
            {
                // Bytes are appended as decimal numbers with no separators, so 'A' becomes "065"
                // and "AB" becomes "065066".
                sb.Append(b[j]);
            }
        }
        return sb.ToString();
    }
    /// <summary>
    /// 自身のバイト値を連結した文字列を返します。
    /// </summary>
    public static string ToHex(this char self)
    {
        var sb = new StringBuilder();
        byte[] b = self.ToByte();
        for (int j = 0; j < b.Length; j++)
        {
            sb.Append(b[j]);
        }
        return sb.ToString();
    }
    /// <summary>
    /// 自身を16進数を16進して返します。
    /// </summary>
    public static int ToHexInt(this string self)
    {
        var result = -1;
        try
        {
            // The digit string is parsed as hexadecimal, so "065" gives 0x65 = 101; an empty
            // string or an out-of-range value throws, is logged and leaves -1.
            result = int.Parse(self.ToHex().ToString(), NumberStyles.HexNumber);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
        return result;
    }
    /// <summary>
    /// 自身を16進数を16進して返します。
    /// </summary>
    public static int ToHexInt(this char self)
    {
        var result = -1;
        try
        {
            result = int.Parse(self.ToHex().ToString(), NumberStyles.HexNumber);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
        return result;
    }
}
