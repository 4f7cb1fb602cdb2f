namespace AdExtension {
    /// <summary>
    /// What a banner reports through AdManager.OnBannerEvent.
    /// </summary>
    public enum BannerState {
        LOAD_COMPLETE,
        CLICK,
        BACKED,
        CLOSE,
        FAILD
    }

    /// <summary>
    /// A banner report: the network's name ("nend", "imobile", "zucks", "webview", "googleads") and
    /// its state.
    /// </summary>
    public delegate void BannerEvent(string aspName, BannerState state);
}
