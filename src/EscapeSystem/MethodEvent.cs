namespace EscapeSystem
{
    /// <summary>
    /// イベントタグに登録する処理（BaseBgMethod / CommonMethod）
    /// </summary>
    public delegate void MethodEvent();
}
