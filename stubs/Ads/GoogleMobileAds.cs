// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): banner views record what is asked and answer through their own events, loaded or failed as BannerView.FailToLoad says.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
        public static readonly AdSize MediumRectangle = new AdSize();
    }

    public enum AdPosition { Top, Bottom, Center }

    public class AdRequest
    {
        public readonly List<string> TestDevices = new List<string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId) { request.TestDevices.Add(deviceId); return this; }
            public AdRequest Build() { return request; }
        }
    }

    public class BannerView
    {
        /// <summary>The setting a test sets: true makes every request fail with no fill.</summary>
        public static bool FailToLoad;
        /// <summary>Every view created, in order.</summary>
        public static readonly List<BannerView> Views = new List<BannerView>();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        /// <summary>Raised as the player comes back from an opened ad; no run comes back, so nothing raises it.</summary>
        public event EventHandler<EventArgs> OnAdClosed { add { } remove { } }
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            AdUnitId = adUnitId;
            Position = position;
            IsVisible = true;
            Views.Add(this);
        }

        public string AdUnitId { get; private set; }
        public AdPosition Position { get; private set; }
        public AdRequest Request { get; private set; }
        public bool IsLoaded { get; private set; }
        /// <summary>A view is on screen from its creation until Hide, showing its ad once loaded.</summary>
        public bool IsVisible { get; private set; }
        public bool IsDestroyed { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Request = request;
            IsLoaded = !FailToLoad;
            if (IsLoaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, EventArgs.Empty);
        }

        public void Show() { IsVisible = true; }
        public void Hide() { IsVisible = false; }
        public void Destroy() { IsDestroyed = true; IsVisible = false; }

        /// <summary>The player taps the ad (the host's to call): the ad opens and the app is left.</summary>
        public void Click()
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdLeavingApplication?.Invoke(this, EventArgs.Empty);
        }
    }
}
