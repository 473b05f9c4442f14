/*
 * Drag-to-target for the heart. Pressing shows its first child and a pointer at (0.25, 2.96), and
 * releasing early sends it back to (1.57, -3.69). Overlapping the pointer's collider locks it at
 * (0.67, 1.24), raises its sprite and its child's sprite to sorting order 1 and scales it to 1
 * over one second. One second later onComplete stops the Timer under Clock, replays the star
 * particles and slides the scene pieces away. NextTool follows after one more second, showing the
 * balloons and sliding nextbutton in.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public class DragHeart : MonoBehaviour
{
	
	Vector3 screenPoint;
	Vector3 offset;
	public GameObject Pointer;
	public GameObject button;
	public GameObject nextbutton;
	public GameObject veins;
	public GameObject tray;
	public GameObject ecg;
	public GameObject pin;
	public GameObject Baloons;
	public GameObject StarParticles;
	public GameObject Clock;
	/// <summary>
	/// Once true, the press, release and drag handlers all ignore input, so the heart can't be
	/// moved after it is placed.
	/// </summary>
	bool isCollide;
	void OnMouseDown()
	{
		if(!isCollide)
		{
			screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f));
			gameObject.GetComponent<ScaleTo>().enabled=false;
			gameObject.transform.GetChild(0).gameObject.SetActive(true);
			Pointer.transform.position=new Vector3(0.25f,2.96f,0f);
			
			Pointer.SetActive(true);
		}	
	}
	
	void OnMouseUp()
	{
		if(!isCollide)
		{
			iTween.MoveTo(gameObject,new Vector3(1.57f,-3.69f,0.0f),0.2f);
			gameObject.GetComponent<MeshRenderer>().enabled=true;
			// Hides the first child again, undoing what the press showed.
			gameObject.transform.GetChild(0).gameObject.SetActive(false);
			gameObject.GetComponent<ScaleTo>().enabled=true;
			Pointer.SetActive(false);
		}
	}
	
	
	void OnMouseDrag()
	{
		if(isCollide)
		return;
		Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f);
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
		
		transform.position = curPosition;	
        
		if(gameObject.GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
		{
			Pointer.SetActive(false);
			isCollide=true;
			
			gameObject.transform.position=new Vector3(0.67f,1.24f,0);
			gameObject.GetComponent<tk2dSprite>().SortingOrder=1;
			gameObject.transform.GetChild(0).GetComponent<tk2dSprite>().SortingOrder=1;
			iTween.ScaleTo(gameObject,iTween.Hash("x",1f,"y",1f,"time",1.0f,"easetype",iTween.EaseType.linear));
			
			// Delay matches the one-second scale tween, so the wrap-up starts when the heart
			// reaches full size.
			Invoke("onComplete",1.0f);
		}
		
		
       }
	
	
	void onComplete()
	{
		// Moves Clock off to x 15 and sets the stop flag on the Timer of its first child.
		Clock.transform.position=new Vector3(15,0,0);
		Clock.transform.GetChild(0).GetComponent<Timer>().stop=true;
		StarParticles.SetActive(false);
		StarParticles.SetActive(true);
		iTween.MoveTo(ecg,iTween.Hash("x",-10.0f,"time",1.0f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(tray,iTween.Hash("x",10.0f,"time",1.0f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(veins,iTween.Hash("x",-10.0f,"time",1.0f,"easetype",iTween.EaseType.linear));
		// Relative move: the button ends 8.25 units left of where it is now, so starting at x 2 it
		// ends at -6.25.
		iTween.MoveTo(button,iTween.Hash("x",button.transform.position.x-8.25f,"time",1.0f,"easetype",iTween.EaseType.linear));
		
		
		Invoke("NextTool",1.0f);
		
	}
	
	public void NextTool()
	{
		Baloons.SetActive(true);
		iTween.MoveTo(nextbutton,iTween.Hash("x",2.57f,"time",1.0f,"easetype",iTween.EaseType.linear));
		
		
	}
}
