using UnityEngine;

public class RotationItween : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Ping-pong swings the z angle from its start toward 180 and back, one second each way,
		// without stopping.
		iTween.RotateTo(gameObject, iTween.Hash("z", 180, "time", 1f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
