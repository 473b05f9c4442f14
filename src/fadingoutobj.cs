using UnityEngine;

public class fadingoutobj : MonoBehaviour {
	bool isfading;
	// Use this for initialization
	void Start () {
		isfading = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(isfading)
		{
			// Alpha drops 0.02 per frame, so a fully opaque sprite vanishes in about 50 frames.
			gameObject.GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,gameObject.GetComponent<tk2dSprite>().color.a - 0.02f);
			if(gameObject.GetComponent<tk2dSprite>().color.a<=0f)
			{
				isfading=false;
				// The object destroys itself once fully transparent.
				Destroy(gameObject);
			}
		}
	}
}
