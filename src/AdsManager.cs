/*
 * On start, creates a smart-size banner anchored to the bottom of the screen and loads it with a
 * default ad request.
 */
using ChartboostSDK;
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour
{
    BannerView bannerView;
    // Use this for initialization
    void Start()
    {
        RequestBanner();
    }

    void RequestBanner()
    {
        string bannerAdID = "YOUR_BANNER_AD_UNIT_ID";
        bannerView = new BannerView(bannerAdID, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest bannerRequest = new AdRequest.Builder().Build();
        bannerView.LoadAd(bannerRequest);
    }
}
