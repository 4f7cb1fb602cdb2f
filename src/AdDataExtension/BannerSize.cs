namespace AdDataExtension {
    /// <summary>
    /// Banner size in layout pixels: the 320x50 banner and the 300x250 rectangle.
    /// </summary>
    public enum BannerSize {
        SIZE_320x50,
        SIZE_300x250
    }
}
