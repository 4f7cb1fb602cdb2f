namespace AdExtension {
    /// <summary>
    /// The screen slot of a banner: top, bottom, the raised bottom slot, or NONE for rectangles.
    /// </summary>
    public enum AdBannerPoint {
        TOP,
        BOTTOM,
        UP_BOTTOM,
        NONE
    }
}
