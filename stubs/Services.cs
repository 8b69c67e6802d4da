// Plain stand-ins for the analytics and ad services: no network, each call prints one line naming it.
using System;

public class GoogleAnalytics
{
	public static GoogleAnalytics instance = new GoogleAnalytics ();

	public void LogScreen (string title)
	{
		Console.WriteLine ("Analytics: screen " + title);
	}
}

public class AdmobAd
{
	static AdmobAd ad = new AdmobAd ();

	public static AdmobAd Instance ()
	{
		return ad;
	}

	public void LoadInterstitialAd (bool show)
	{
		Console.WriteLine ("Ad: load interstitial");
	}

	public void ShowInterstitialAd ()
	{
		Console.WriteLine ("Ad: show interstitial");
	}
}

public class AdsHandler
{
	public static AdsHandler Instance = new AdsHandler ();

	public void LoadAd ()
	{
		Console.WriteLine ("Ad: load");
	}
}
