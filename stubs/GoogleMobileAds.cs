// Stand-in for the Google Mobile Ads SDK, which can't be had here. No ad is fetched or drawn: a
// request is filled at once unless a test has set AdNetwork.HasFill to false, and a shown ad is
// closed by the viewer at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    /// <summary>The ad network's side. Only a test's own call sets it to have no fill.</summary>
    public static class AdNetwork
    {
        public static bool HasFill = true;
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request) => loaded = Common.AdNetwork.HasFill;

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (loaded)
            {
                Engine.Record("InterstitialAd shown");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Destroy() => loaded = false;
    }
}
