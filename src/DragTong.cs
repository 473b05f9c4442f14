/*
 * Runs one drag step in which the tong is dragged to the heart. Pressing shows Pointer at Heart,
 * and dragging moves the tong until its first child's collider meets Pointer; a release before
 * that sends the tong home. A hit sets isCollide, which is never cleared, so the step runs once
 * and a chain of Invokes follows: ShowAnim after 1 s, onComplete 2 s later, then NextTool 1 s
 * after that. buttons needs at least six children.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragTong : MonoBehaviour {
	
	private Vector3 screenPoint;
	private Vector3 offset;
	public GameObject Pointer;
	public GameObject TongonHeart;
	public GameObject Heart;
	public GameObject buttons;
	public GameObject pin;
	public GameObject StarParticles;
	
	private bool isCollide;
	
	void OnMouseDown()
	{
		if(!isCollide)
		{
			screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);
			// The offset keeps the grab point under the cursor instead of snapping the tong's
			// centre to it, and OnMouseDrag adds it back.
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			
			Pointer.transform.position = Heart.transform.position;
			Pointer.SetActive(true);
			gameObject.transform.GetChild(0).gameObject.SetActive(true);
			
			gameObject.GetComponent<MeshRenderer>().enabled = true;
			
			// The fifth child of buttons swaps from its mesh and pulsing ScaleTo to its own first
			// child while the tong is held; OnMouseUp and onComplete swap it back.
			buttons.transform.GetChild(4).transform.GetChild(0).gameObject.SetActive(true);
			buttons.transform.GetChild(4).GetComponent<MeshRenderer>().enabled = false ;
			buttons.transform.GetChild(4).GetComponent<ScaleTo>().enabled = false ;
		}
	}
	
	void OnMouseUp()
	{
		// Once isCollide is set, a release no longer sends the tong home, so the pending Invoke
		// chain runs without interruption.
		if(!isCollide)
		{
            iTween.MoveTo(gameObject, new Vector3(1.03f, -3.96f, 0), 0.2f);

			gameObject.GetComponent<MeshRenderer>().enabled = true;
			gameObject.transform.GetChild(0).gameObject.SetActive(false);
			Pointer.SetActive(false);
			gameObject.GetComponent<MeshRenderer>().enabled = false;
			
			buttons.transform.GetChild(4).transform.GetChild(0).gameObject.SetActive(false);
			buttons.transform.GetChild(4).GetComponent<MeshRenderer>().enabled = true ;
			buttons.transform.GetChild(4).GetComponent<ScaleTo>().enabled = true ;
		}
	}
	
	void OnMouseDrag()
	{
		if(isCollide)
			return;
		
		Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
		transform.position = curPosition;
		
		// Contact is judged with the first child's collider rather than the tong's own collider.
		if(gameObject.transform.GetChild(0).GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
		{
			Pointer.SetActive(false);
			isCollide = true;
			gameObject.GetComponent<MeshRenderer>().enabled = false;
			
			TongonHeart.SetActive(true);
			Invoke("ShowAnim",1.0f);
		}
	}
	
	public void ShowAnim()
	{
		TongonHeart.GetComponent<Animator>().enabled = true;		
		Invoke ("onComplete", 2.0f);
	}
	
	void onComplete()
	{
		// Deactivating StarParticles before activating it lets it be shown again even if it is
		// still active from earlier.
		StarParticles.SetActive(false);
		StarParticles.SetActive(true);
		
		Heart.GetComponent<Animator>().enabled = true;
		Heart.GetComponent<AudioSource>().enabled = true;
		
		TongonHeart.SetActive(false);
		
		iTween.MoveTo(gameObject, new Vector3(1.03f,-3.96f, 0), 0.2f);
		
		gameObject.GetComponent<MeshRenderer>().enabled = false;
		buttons.transform.GetChild(4).transform.GetChild(0).gameObject.SetActive(false);
		buttons.transform.GetChild(4).GetComponent<MeshRenderer>().enabled = true ;
		
		// Buttons 4 and 3 slide down to y -8.25 over 1 s. NextTool is invoked as that slide ends
		// and brings buttons 0 and 5 up to y -4.12.
		iTween.MoveTo(buttons.transform.GetChild(4).gameObject, iTween.Hash("y", -8.25f, "time", 1, "easetype", iTween.EaseType.linear));
		iTween.MoveTo(buttons.transform.GetChild(3).gameObject, iTween.Hash("y", -8.25f, "time", 1, "easetype", iTween.EaseType.linear));
		
		Invoke ("NextTool", 1.0f);
	}
	
	
	
	public void NextTool()
	{
		iTween.MoveTo(buttons.transform.GetChild(0).gameObject, iTween.Hash("y", -4.12f, "time", 1, "easetype", iTween.EaseType.linear));
		iTween.MoveTo(buttons.transform.GetChild(5).gameObject, iTween.Hash("y", -4.12f, "time", 1, "easetype", iTween.EaseType.linear));
		
		pin.SetActive(true);
		// The tong is deactivated last, after pin is shown, so it gets no further mouse events.
		gameObject.SetActive(false);
	}
}
