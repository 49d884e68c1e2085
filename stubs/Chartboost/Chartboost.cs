// Stand-in for the Chartboost plug-in: interstitials cache at once and are printed when shown.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation GameOver = new CBLocation("Game Over");
		string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() => name;
	}

	public static class Chartboost
	{
		static HashSet<CBLocation> cached = new HashSet<CBLocation>();

		public static void cacheInterstitial(CBLocation location) => cached.Add(location);
		public static bool hasInterstitial(CBLocation location) => cached.Contains(location);

		public static void showInterstitial(CBLocation location)
		{
			if (cached.Remove(location)) Console.WriteLine("ad: Chartboost interstitial at " + location);
		}
	}
}
