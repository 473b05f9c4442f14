using UnityEngine;

/// <summary>
/// Once enabled, grows the object by Speed per frame up to ScaleUp, then shrinks it to nothing and
/// stops; z is forced to 0 as in ScaleTo.
/// </summary>
public class ScaleUpDownNew : MonoBehaviour {

	private bool isScaleOut = true;
	public float ScaleUp;
	public float Speed;

	void Update () {
		if (isScaleOut)
		{
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x+Speed,gameObject.transform.localScale.y+Speed,0);
			if (gameObject.transform.localScale.x >= ScaleUp)
				isScaleOut = false;
		}
		else
		{
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x-Speed,gameObject.transform.localScale.y-Speed,0);
			if (gameObject.transform.localScale.x <= 0f)
			{
				gameObject.transform.localScale = new Vector3(0,0,0);
				enabled = false;
			}
		}
	}
}
