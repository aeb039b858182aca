// Stand-in for the Heyzap ad SDK: no ad network, each call prints one line.
using System;

namespace Heyzap
{
	public static class HeyzapAds { public static void Start(string publisherId, int options) => Console.WriteLine("Heyzap: started"); }
	public static class HZIncentivizedAd { public static void Fetch() => Console.WriteLine("Heyzap: ad fetched"); }
	public static class HZInterstitialAd { public static void Show() => Console.WriteLine("Heyzap: interstitial shown"); }
}
