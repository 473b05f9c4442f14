/*
 * A clicked germ plays its sound and shrinks to zero over 0.5 s. RemoveGerm then hides it and
 * checks whether any germ under Germs is still active.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class GermSmashing : MonoBehaviour {
	
	private Vector3 screenPoint;
	private Vector3 offset;
	public GameObject Germs;
	public GameObject Hook;
	public GameObject StarParticle;
	public GameObject GermSound;
	private int count;
	
	void OnMouseDown()
	{
		screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
		
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "y", 0, "time", .5f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "RemoveGerm"));
		gameObject.GetComponent<AudioSource>().Play();
	}
	
	public void RemoveGerm()
	{
		// Deactivating first lets the loop count this germ as gone. count belongs to each germ and
		// starts at 0, and any active child resets it to 0. It therefore reaches 8 only when all
		// eight children are inactive.
		gameObject.SetActive(false);
		for (int i = 0; i < Germs.transform.childCount; i++)
		{
			if(Germs.transform.GetChild(i).gameObject.activeSelf)
			{
				count = 0;
				break;
			}
			
			count ++;
		}
		if(count == 8)
		{
			GermSound.GetComponent<AudioSource>().enabled = false;
			StarParticle.SetActive(true);
			
			iTween.MoveTo(Hook, iTween.Hash("x", 0.0f, "time", .5f, "easetype", iTween.EaseType.linear));
		}
	}
}
