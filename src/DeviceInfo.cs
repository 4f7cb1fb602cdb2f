/// <summary>
/// The device's display figures that the web views need.
/// </summary>
public static class DeviceInfo
{
    /// <summary>
    /// Web-view pixels per layout pixel. The Android web view takes its margins in screen pixels,
    /// the unit the layouts are worked out in, so the ratio is 1.
    /// </summary>
    public static float WebDpiRatio
    {
        get { return 1f; }
    }
}
