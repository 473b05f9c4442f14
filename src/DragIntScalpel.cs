/*
 * Makes a one-time scalpel cut. The scalpel is dragged until its separate collider object overlaps
 * the Pointer, which is placed on the cut when the mouse goes down. Then input locks, the scalpel
 * follows a fixed two-second path while the cut sprite scales up to full size, and onComplete
 * brings in the next tool and removes this component.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragIntScalpel : MonoBehaviour
{
	private Vector3 screenPoint;
	private Vector3 offset;
	public GameObject Cut;///Wound to cut
	public GameObject ScalCollider;
	public GameObject Pointer;
	public GameObject NextTool;
	int count =0;
	public GameObject StarParticle;
	public bool isInternal=false;
	/// <summary>
	/// Set on the first hit and never cleared, so a second cut cannot be started.
	/// </summary>
	bool isCollide =false;
	/// <summary>
	/// Set on the hit, it stops both further dragging and the return-to-rest move in OnMouseUp.
	/// </summary>
	bool IsDrag = false;
	void OnMouseDown()
	{if (!isCollide) {//if sugery is done then no more scalpel drag input will be acepted
			IsDrag = false;
			screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
			gameObject.GetComponent<ScaleTo> ().enabled = false;
			Pointer.transform.position = Cut.transform.position;
			iTween.RotateTo (gameObject, new Vector3 (0f, 0f, -26f), 0.2f);
			iTween.ScaleTo (gameObject, new Vector3 (1.2f, 1.2f, 1f), 0.2f);
			Pointer.SetActive (true);
		}
	}
	void OnMouseUp()
	{if(!IsDrag){
			iTween.RotateTo (gameObject, new Vector3 (0f, 0f, 14.6f), 0.2f);
			gameObject.GetComponent<ScaleTo> ().enabled = true;
			iTween.MoveTo(gameObject,new Vector3(0f,-4.24f,0f),0.2f);;
			Pointer.SetActive (false);
		}
	}
	void OnMouseDrag()
	{if(IsDrag){
			return;
		}

			Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
			Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
			transform.position = curPosition;
			// The test uses ScalCollider, not this object's own BoxCollider, so only that part of
			// the scalpel triggers the cut.
			if(ScalCollider.GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds)){
				IsDrag = true;
				isCollide=true;
				Pointer.SetActive (false);
			gameObject.GetComponent<AudioSource>().enabled=true;
			// The scalpel jumps to a fixed start point, so the cut stroke looks the same wherever
			// the overlap happened.
			gameObject.transform.position = new Vector3(0.14f,0.4f,0f);
			iTween.MoveTo(gameObject,iTween.Hash("x",0.44f,"y",-2.01f,"time",2f,"easetype",iTween.EaseType.linear));
			// Only this tween calls onComplete. It shares the scalpel move's 2 s duration, so both
			// finish together.
			iTween.ScaleTo(Cut,iTween.Hash("x",1f,"y",1f,"time",2f,"easetype",iTween.EaseType.linear,"oncompletetarget",this.gameObject,"oncomplete","onComplete"));

		}
		
	}
	void onComplete(){
		gameObject.GetComponent<AudioSource> ().enabled = false;
		StarParticle.SetActive (false);
		StarParticle.SetActive (true);
		iTween.MoveTo(NextTool,iTween.Hash("x",0f,"time",0.5f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(gameObject,iTween.Hash("x",-8f,"time",0.5f,"easetype",iTween.EaseType.linear));
		// Only this component is removed, leaving the scalpel GameObject to finish its exit move.
		Destroy (gameObject.GetComponent<DragIntScalpel> ());
	}

}
