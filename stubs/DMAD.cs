// Stand-in for the ads and analytics service: no ad is shown and nothing is sent; each call
// writes one line.
using UnityEngine;

public class DMAD
{
	public static readonly DMAD Instance = new DMAD ();

	public void LogEvent (string name) => Debug.Log ("Event " + name);
	public string ShowMoreFun () => "https://example.com/more-fun";
	public string ShowRateUs () => "https://example.com/rate-us";
	public void ShowCustomMoreFun () => Debug.Log ("Cross-promotion shown");
	public void HideCustomMoreFun () => Debug.Log ("Cross-promotion hidden");
	public void ShowRewardBasedVideo () => Debug.Log ("No reward video is there");
}
