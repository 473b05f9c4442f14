/*
 * Lets the player drag an electrode onto a pointer target: when its box collider overlaps the
 * pointer's collider it snaps to the pointer, enables its AudioSource and locks in place. If
 * ElectrodeAfterPick2 already sits at (0.82, 0.89), the spot DragElectrode2 uses as its target,
 * the same drop starts a chain of callbacks: Machine moves in and ShowXrayAnim runs,
 * ShowXrayPointer follows one second later, its scale tween calls RemoveMachine, and that tween's
 * completion calls onComplete. While the chain runs, Update fades in the background. onComplete
 * slides the used tools off, slides the next ones in and removes this component.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public class DragElectrode1 : MonoBehaviour
{
	
	Vector3 screenPoint;
	Vector3 offset;
	public GameObject Pointer;
	public GameObject ElectrodeAfterPick2;
	public GameObject Background;
	public GameObject Machine;
	public GameObject Xray;
	public GameObject XrayPointer;
	public GameObject Bottle;
	public GameObject Picker;
	public GameObject Cotton;
	public GameObject ToolParticle;
	/// <summary>
	/// Set once the electrode lands on the pointer; after that every mouse handler returns early,
	/// so the electrode stays where it snapped.
	/// </summary>
	bool isDrag;
	/// <summary>
	/// Starts the background fade in Update; nothing here clears it.
	/// </summary>
	bool isMachine;
	void OnMouseDown()
	{
		if(!isDrag)
		{
			screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
			// Keeps the gap between object and cursor so the object moves by its grab point
			// instead of jumping its centre to the cursor.
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f));
			
			Pointer.transform.position=new Vector3(-1.02f,0.6f,0);
			
			gameObject.GetComponent<ScaleTo>().enabled=false;
			Pointer.SetActive(true);
		}	
	}
	
	void OnMouseUp()
	{
		if(!isDrag)
		{
			// Released before reaching the target: slides back to its rest spot in 0.3 s and its
			// ScaleTo is turned back on.
			iTween.MoveTo(gameObject,iTween.Hash("x",-0.9f,"y",-3.67f,"time",0.3f));
			gameObject.GetComponent<ScaleTo>().enabled=true;
			Pointer.SetActive(false);
		}
	}
	
	public void ShowXrayAnim()
	{
		
		Xray.SetActive(true);
		Invoke("ShowXrayPointer",1.0f);
		
	}
	
	public void ShowXrayPointer()
	{
		XrayPointer.SetActive(true);
		
		iTween.ScaleTo(XrayPointer,iTween.Hash("x",0.7f,"y",0.7f,"time",0.5f,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong,"oncompleteTarget",gameObject,"oncomplete","RemoveMachine"));
		
		
		
	}
	
	public void RemoveMachine()
	{
		iTween.MoveTo(Machine,iTween.Hash("x",-0.3f,"time",2.0f,"easetype",iTween.EaseType.linear,"oncompleteTarget",gameObject,"oncomplete","onComplete"));
	}
	
	void OnMouseDrag()
	{
		if(isDrag)
		return;
		Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f);
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
		
		transform.position = curPosition;	
        
		if(gameObject.GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
		{
			
			gameObject.GetComponent<AudioSource>().enabled=true;
			
			Pointer.SetActive(false);
			
			gameObject.transform.position=Pointer.transform.position;
			
			// Exact float equality, so the machine sequence starts only if ElectrodeAfterPick2 was
			// snapped to exactly (0.82, 0.89). Otherwise only this electrode locks.
			if(ElectrodeAfterPick2.transform.position.x==0.82f)
			{
				
				if(ElectrodeAfterPick2.transform.position.y==0.89f)
			{
				
				
				iTween.MoveTo(Machine,iTween.Hash("x",-0.3f,"time",1.0f,"easetype",iTween.EaseType.linear,"oncompleteTarget",gameObject,"oncomplete","ShowXrayAnim"));
				
				isMachine=true;
				
			}
				
			}
			
			isDrag=true;
		}
		
		
       }
	
	// Update is called once per frame
	void Update () {
		if(isMachine)
		{
			
			// Adds 0.01 per frame, so from alpha 0 it takes about 100 frames to become opaque; the
			// frame rate sets how long the fade lasts.
			if(Background.GetComponent<tk2dSprite>().color.a<1)
			{
				Background.GetComponent<tk2dSprite>().color=new Color(1,1,1,Background.GetComponent<tk2dSprite>().color.a+ 0.01f);
			}
		}
	}
	
	void onComplete()
	{
		// Turning it off and then on re-triggers the particle object even if it was already
		// active.
		ToolParticle.SetActive(false);
		ToolParticle.SetActive(true);
		Background.SetActive(false);
		iTween.MoveTo(Machine,iTween.Hash("x",-8.0f,"time",1.0f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(gameObject,iTween.Hash("x",-8.0f,"time",1.0f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(ElectrodeAfterPick2,iTween.Hash("x",-8.0f,"time",1.0f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(Bottle,iTween.Hash("x",-2.09f,"time",1.0f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(Picker,iTween.Hash("x",1.66f,"time",1.0f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(Cotton,iTween.Hash("x",-0.33f,"time",1.0f,"easetype",iTween.EaseType.linear));
		
		// Removes only this script; the electrode object stays and keeps its running tween.
		Destroy(gameObject.GetComponent<DragElectrode1>());
		
	}
}
