using UnityEngine;

/// <summary>
/// Moves the object up to y 16.8 over 1.5 s once, when it starts.
/// </summary>
public class BaloonParticle : MonoBehaviour {

	
	// Use this for initialization
	public BaloonParticle () {}

	void Start () {
		iTween.MoveTo (this.gameObject, iTween.Hash (
			"y", 16.8f,
			"time", 1.5f,
			"easetype", iTween.EaseType.linear));
	}

	// Update is called once per frame
	void Update () {
	}
}
