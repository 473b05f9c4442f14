/*
 * Guides the tube over each child of Dirt in turn, and Count indexes the current spot. A press
 * puts Pointer on that spot. When the collider of the tube's second child meets Pointer, the tube
 * snaps beside the spot and starts its effects. After 2.1 s, OpenDrag either sends the tube home
 * and advances Count or, at the last child, slides the tube away and brings NextTool in.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragTube : MonoBehaviour {
	
	private Vector3 screenPoint;
	private Vector3 offset;
	public GameObject Pointer;
	public GameObject Dirt;
	public GameObject NextTool;
	public GameObject StarParticles;
	
	private bool isCollide;
	private bool isDrag;
	private int Count;
	
	void OnMouseDown()
	{
		if(!isCollide)
		{
			isDrag = false;
			screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			
			gameObject.GetComponent<ScaleTo>().enabled = false ;
			
			Pointer.transform.position = Dirt.transform.GetChild(Count).transform.position;
			Pointer.SetActive(true);
		}
	}
	
	void OnMouseUp()
	{
		if(!isCollide)
		{
            iTween.MoveTo(gameObject, new Vector3(0f, -4.17f, 0), 0.2f);

			gameObject.GetComponent<ScaleTo>().enabled = true ;
			
			Pointer.SetActive(false);
		}
	}
	
	void OnMouseDrag()
	{
		// After a hit, isDrag stays true until the next press, so the tube stops following the
		// cursor in the middle of a drag. OnMouseDown clears isDrag only while isCollide is false,
		// so after the last spot the tube cannot be moved again.
		if(isDrag)
			return;
		
		Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
		transform.position = curPosition;
		
		if(gameObject.transform.GetChild(1).GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
		{
			Pointer.SetActive(false);
			isCollide = true;
			isDrag = true;
			
			// The tube is placed 0.86 to the right of and 0.8 above the current spot, then tilted
			// 40 degrees about z.
			gameObject.transform.position = new Vector3(Dirt.transform.GetChild(Count).transform.position.x + 0.86f,Dirt.transform.GetChild(Count).transform.position.y + 0.8f,0);
			gameObject.transform.localRotation = Quaternion.Euler(0f,0f,40f);
			gameObject.transform.GetChild(0).gameObject.SetActive(true);
			
			Dirt.transform.GetChild(Count).transform.GetChild(0).gameObject.SetActive(true);
			Dirt.transform.GetChild(Count).GetComponent<ScaleUpDownNew>().enabled = true ;
			
			StarParticles.SetActive(false);
			StarParticles.SetActive(true);
			
			Invoke("OpenDrag",2.1f);
		}
	}
	
	public void OpenDrag()
	{
		gameObject.transform.GetChild(0).gameObject.SetActive(false);
		
		// With three Dirt children, Count 0 and 1 advance to the next spot. At Count 2, which
		// equals childCount minus 1, onComplete runs instead.
		if(Count < Dirt.transform.childCount - 1)
		{
			isCollide = false;
			gameObject.transform.localRotation = Quaternion.Euler(0,0,0);
			iTween.MoveTo(gameObject, new Vector3(0f, -4.17f, 0), 0.2f);
			gameObject.GetComponent<ScaleTo>().enabled = true ;
			
			Pointer.SetActive(false);
			
			Count ++;
		}
		else
		{
			onComplete();
		}
	}
	
	void onComplete()
	{
		StarParticles.SetActive(false);
		StarParticles.SetActive(true);
		
		iTween.MoveTo(gameObject, iTween.Hash("x", -10.0f, "time", 1, "easetype", iTween.EaseType.linear));
		iTween.MoveTo(NextTool, iTween.Hash("x", 0, "time", 1, "easetype", iTween.EaseType.linear));
	}
}
