/*
 * Pulses the scale: it shrinks by Speed each frame down to ScaleDown, then grows up to ScaleUp,
 * and repeats. z scale is forced to 0.
 */
using UnityEngine;

public class ScaleTo : MonoBehaviour {
	
	private bool isScalein = true;
	private bool isScaleOut;
	public float ScaleUp;
	public float ScaleDown;
	public float Speed;
	// Use this for initialization
	void Start () {
		
	
	}

	void Update () {
		if (isScalein == true)
		{
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x-Speed,gameObject.transform.localScale.y-Speed,0);
			
			if (gameObject.transform.localScale.y <= ScaleDown)
			{
				isScalein = false;
				isScaleOut =  true;
			}
		}
		// This is not an else, so on the frame the scale drops to ScaleDown this block also adds
		// Speed back. For example, 0.91 shrinks to 0.90 and then ends the frame at 0.91.
		if (isScaleOut == true)
		{
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x+Speed,gameObject.transform.localScale.y+Speed,0);
			
			if (gameObject.transform.localScale.x >=  ScaleUp)
			{
				isScalein = true;
				isScaleOut =  false;
			}
		}
	
	}
}
