// Stand-in for the mobile ads SDK's request and event types, which IAdLoaderClient names; no ad
// is loaded here.
namespace GoogleMobileAds.Api
{
	public class AdRequest { }
	public class AdFailedToLoadEventArgs { }
	public class CustomNativeEventArgs { }
}
