// Stand-in for the Google Mobile Ads interstitial service: no ad network is reached. An ad loads
// at once; showing it prints a line, and it is then no longer loaded.
using System;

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
        private readonly string unitId;
        private bool loaded;

        public InterstitialAd(string unitId)
        {
            this.unitId = unitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (loaded)
            {
                Console.WriteLine("ad: interstitial " + unitId);
                loaded = false;
            }
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
