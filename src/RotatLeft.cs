/*
 * Spins the object endlessly around z. Start tweens it to 180 degrees over 2 s, and that tween's
 * completion calls Rotation, which tweens to 360 degrees and calls Start again.
 */
using UnityEngine;

public class RotatLeft : MonoBehaviour {


	// Use this for initialization
	public RotatLeft () {}
	void Start () {
		iTween.RotateTo (this.gameObject, iTween.Hash ("z", 180, 
			"time", 2f,
			"easetype", iTween.EaseType.linear,
			"looptype", iTween.LoopType.none,
			"oncompletetarget", this.gameObject,
			"oncomplete", "Rotation"));
	}
	public void Rotation(){
		iTween.RotateTo (this.gameObject, iTween.Hash ("z", 360, 
			"time", 2f,
			"easetype", iTween.EaseType.linear,
			"looptype", iTween.LoopType.none,
			"oncompletetarget", this.gameObject,
			"oncomplete", "Start"));
	}
	// Update is called once per frame
	void Update () {
	}
}
