/*
 * Keeps the first instance alive across scene loads and destroys the GameObject of any later
 * duplicate.
 */
using UnityEngine;

public class DontDestoryObject : MonoBehaviour
{
	private static DontDestoryObject _instance;
	// Use this for initialization
	void Awake ()
	{
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(this);
		}else if(this!=_instance)
			Destroy (this.gameObject);
	}

}
