namespace AdDataExtension {
    /// <summary>
    /// Where a banner sits on the screen, horizontally centred.
    /// </summary>
    public enum BannerPoint {
        TOP_CENTER,
        MIDDLE_CENTER,
        BOTTOM_CENTER
    }
}
