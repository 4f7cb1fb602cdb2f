/// <summary>
/// Extension methods for NGUI widgets.
/// </summary>
public static class NGUIExtention
{
    /// <summary>
    /// Shows or hides the widget's object.
    /// </summary>
    public static void SetActive(this UIWidget self, bool isactive)
    {
        self.gameObject.SetActive(isactive);
    }
}
