// Stand-in for the ads service: no ad is shown; each call writes one line.
using UnityEngine;

public class AdsCalling
{
	public static readonly AdsCalling Instance = new AdsCalling ();

	public void ShowInterstitial () => Debug.Log ("No interstitial is there");
	public void ShowCrossPromotion () => Debug.Log ("No cross-promotion is there");
}
