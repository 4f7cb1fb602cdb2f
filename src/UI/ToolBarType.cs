namespace UI
{
    /// <summary>
    /// ツールバーの種類（フラグなので Top | Bottom で両方を指定できる）
    /// </summary>
    [System.Flags]
    public enum ToolBarType
    {
        Top = 1,
        Bottom = 2,
        All = Top | Bottom,
    }
}
