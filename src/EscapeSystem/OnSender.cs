namespace EscapeSystem
{
    /// <summary>
    /// SenderSystemが受け手へ文字列を送る時の処理
    /// </summary>
    public delegate void OnSender(string value);
}
