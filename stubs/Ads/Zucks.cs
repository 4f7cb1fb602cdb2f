// Stand-in for the C# side of the Zucks Ad Network Unity plugin (ZucksAdNetwork): the manager interfaces and the position and size enums that the plugin's Android managers use.
using System;

namespace ZucksAdNetwork
{
    /// <summary>The value is what the Java side is sent; the game only ever centres its banners.</summary>
    public enum PositionX { CENTER = 1 }

    public enum PositionY { TOP, MIDDLE, BOTTOM }

    public enum AdSizeType { BIG_BANNER, RECTANGLE_BANNER }

    public interface IZucksBannerManager
    {
        event EventHandler<EventArgs> OnReceiveAd;
        event EventHandler<EventArgs> OnTapAd;
        event EventHandler<EventArgs> OnFailAd;

        void LoadBanner(string frameId, PositionX x, PositionY y, AdSizeType adSizeType, bool sizeAdjust, string unityVersion, string pluginVersion);
        void HideBanner();
        void DestroyBanner();
    }

    public interface IZucksInterstitialManager
    {
        event EventHandler<EventArgs> OnReceiveAd;
        event EventHandler<EventArgs> OnLoadFailAd;
        event EventHandler<EventArgs> OnShowAd;
        event EventHandler<EventArgs> OnShowFailAd;
        event EventHandler<EventArgs> OnCancelDisplayRate;
        event EventHandler<EventArgs> OnTapAd;
        event EventHandler<EventArgs> OnDismissAd;

        void LoadIntetrstitial(string frameId, string unityVersion, string pluginVersion);
        void ShowInterstitial();
        void DismissInterstitial();
        void DestroyInterstitial();
    }
}
