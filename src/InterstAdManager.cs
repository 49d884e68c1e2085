/*
 * Handles a game-over interstitial from two networks. Chartboost is cached at start and used when
 * it has an ad ready; otherwise a Google Mobile Ads interstitial is shown if it has loaded.
 * ReloadInterst replaces the Google ad, and OnDestroy releases it.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using ChartboostSDK;

public class InterstAdManager : MonoBehaviour {
    //google ads instances
    InterstitialAd interstitial;
	// Use this for initialization
	void Start ()
    {
        Chartboost.cacheInterstitial(CBLocation.GameOver);
        RequestInterstitial();
    }

    public void ShowInterstitialAd()
    {
        if (Chartboost.hasInterstitial(CBLocation.GameOver))
        {
            Chartboost.showInterstitial(CBLocation.GameOver);
        }
        else if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void ReloadInterst()
    {
        // The old ad is destroyed before a new one replaces the field.
        interstitial.Destroy();
        RequestInterstitial();
    }

    void OnDestroy()
    {
        interstitial.Destroy();
    }

    void RequestInterstitial()
    {
        string interstAdID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        interstitial = new InterstitialAd(interstAdID);
        AdRequest interstRequest = new AdRequest.Builder().Build();
        interstitial.LoadAd(interstRequest);
    }
}
