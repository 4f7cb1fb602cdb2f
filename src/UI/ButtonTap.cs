namespace UI
{
    /// <summary>
    /// ボタンがタップされた時（indexはボタンの番号）
    /// </summary>
    public delegate void ButtonTap(int index);
}
