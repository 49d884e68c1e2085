// Stand-in for the Google Mobile Ads plug-in: ads load at once and are printed when shown.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
		public override string ToString() => "smart banner";
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class BannerView
	{
		string shown;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			shown = $"ad: Google {adSize} {adUnitId} at the {position}";
		}

		public void LoadAd(AdRequest request) => Console.WriteLine(shown);
	}

	public class InterstitialAd
	{
		string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request) => loaded = true;
		public bool IsLoaded() => loaded;
		public void Destroy() => loaded = false;

		/// <summary>
		/// Prints and clears the flag even when nothing is loaded; the real plug-in shows only a
		/// loaded interstitial.
		/// </summary>
		public void Show()
		{
			Console.WriteLine("ad: Google interstitial " + adUnitId);
			loaded = false;
		}
	}
}
