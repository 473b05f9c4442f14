/*
 * Lets the player drag a cream object onto a wound sprite. The mouse handlers move it with the
 * pointer until its collider overlaps the wound's collider. Update then fades the wound out, and
 * onComplete ends the step: it stops the clock, plays the celebration objects, slides the Next
 * button in and destroys this object. isCollide locks out further input once the overlap has
 * happened.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragCreame : MonoBehaviour
{
	/// <summary>
	/// Assigned on mouse down but not read by the drag code; the drag uses offset instead.
	/// </summary>
	private Vector3 screenPoint;
	/// <summary>
	/// Distance between the object and the touch point, so the object keeps its grab point rather
	/// than jumping its centre under the pointer.
	/// </summary>
	private Vector3 offset;
	public GameObject Wound;//wound sprite
	public GameObject NextButton;
	public GameObject Pointer;
	public GameObject StarParticles;
	public GameObject Baloons;
	public GameObject Clock;
	bool isDrag=false;
	bool isFading=false;
	bool isCollide=false;
	void OnMouseDown()
	{
		if(!isCollide){
			isDrag = false;
			screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			// ScaleTo is turned off while the object is held and turned back on at release, so it
			// does not fight the iTween scale.
			gameObject.GetComponent<ScaleTo> ().enabled = false;
			iTween.ScaleTo(gameObject,new Vector3(1f,1f,1f),0.2f);
			Pointer.transform.position = Wound.transform.position;
			Pointer.SetActive (true);
		
		}
	}
	void OnMouseUp()
	{
		if(!isCollide){
			// Released before reaching the wound, the cream returns to its rest position and tilt.
			iTween.MoveTo(gameObject,new Vector3(0f,-4.04f,0f),0.2f);
			iTween.RotateTo(gameObject,new Vector3(0f,0f,331f),0.2f);
			gameObject.GetComponent<ScaleTo> ().enabled = true;
			Pointer.SetActive (false);
		}
	}
	void OnMouseDrag()
	{
		if(isDrag){
			return;
		}
			Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
			Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
			transform.position = curPosition;
			// The first overlap locks the object in place; isDrag stops later drag frames from
			// moving it off the wound.
			if(this.gameObject.GetComponent<BoxCollider>().bounds.Intersects(Wound.GetComponent<BoxCollider>().bounds))
			{
			Pointer.SetActive (false);
			isCollide=true;
			isDrag=true;
			isFading = true;
			gameObject.GetComponent<AudioSource>().enabled=true;
			iTween.RotateTo(gameObject,new Vector3(0f,0f,0f),0.2f);
				iTween.MoveTo(gameObject,new Vector3(Wound.transform.position.x+1f,Wound.transform.position.y+1.8f,0f),0.2f);
				gameObject.transform.GetChild (0).gameObject.SetActive (true);
			}	
	}

	void Update(){
		if (isFading) {
			
			// Alpha drops by 0.008 each frame, so a fully opaque wound takes about 125 frames to
			// vanish. Writing a new Color also forces RGB to white.
			if (Wound.GetComponent<tk2dSprite> ().color.a > 0f) {
				Wound.GetComponent<tk2dSprite> ().color = new Color(1f,1f,1f,Wound.GetComponent<tk2dSprite> ().color.a - 0.008f);
			} else {
				onComplete ();
				isFading = false;
			}
		}
	}
	public void DestroyObect(){
		Destroy (gameObject);
	}
	void onComplete(){
		Clock.transform.position = new Vector3(15,0,0);
		Clock.transform.GetChild(0).GetComponent<Timer>().stop=true;
		StarParticles.SetActive (false);
		// Turning the particles off and then on enables them afresh, even if they were already
		// active.
		StarParticles.SetActive (true);
		Baloons.SetActive (true);
		iTween.MoveTo(gameObject,iTween.Hash("x",-8f,"time",0.5f,"easetype",iTween.EaseType.linear));
		// DestroyObect runs only when the Next button's one-second move ends, so the cream's own
		// 0.5 s exit move finishes first.
		iTween.MoveTo(NextButton,iTween.Hash("x",2.56f,"time",1f,"easetype",iTween.EaseType.linear,"oncompletetarget",this.gameObject,"oncomplete","DestroyObect"));
	}
}
