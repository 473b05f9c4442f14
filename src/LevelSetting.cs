/*
 * Empty component with no behaviour; Start and Update do nothing.
 */
using UnityEngine;

public class LevelSetting : MonoBehaviour {


	public LevelSetting () {}
	void Start () {
	
	}

	void Update () {
	
	}
}
