namespace AdExtension {
    /// <summary>
    /// The network of a banner slot. None is the default value, for a slot with no network.
    /// </summary>
    public enum AdBannerType {
        None,
        Nend,
        Imobile,
        Zucks,
        WebView,
        Admob,
        Fluct,
        ImobileAdx
    }
}
