/// <summary>
/// The device's display figures that the web views need.
/// </summary>
public static class DeviceInfo
{
    /// <summary>
    /// Web-view pixels per layout pixel: the display's density against the 160-dpi baseline, as
    /// the ad and panel sizes are in density-independent pixels and the margins in screen pixels.
    /// </summary>
    public static float WebDpiRatio
    {
        get { return UnityEngine.Screen.dpi / 160f; }
    }
}
