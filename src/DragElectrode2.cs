/*
 * Mirror of DragElectrode1 for the second electrode: its target pointer is at (0.82, 0.89), and
 * the machine sequence starts only if ElectrodeAfterPick2 already sits at (-1.02, 0.6), the spot
 * DragElectrode1 targets. Dropping onto the pointer snaps the electrode, enables its AudioSource
 * and locks it. The drop then chains ShowXrayAnim, ShowXrayPointer one second later, RemoveMachine
 * and finally onComplete through iTween completion callbacks. Update fades in the background while
 * this runs. Unlike DragElectrode1, each press hides ToolParticle and onComplete shows it again.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public class DragElectrode2 : MonoBehaviour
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
	bool isDrag;
	bool isMachine;
	
	void OnMouseDown()
	{
		if(!isDrag)
		{
			// Hidden on every press while unlocked; onComplete is the only place here that turns
			// it back on.
			ToolParticle.SetActive(false);
			screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f));
			
			// Target spot; DragElectrode1 tests its partner for this exact position.
			Pointer.transform.position=new Vector3(0.82f,0.89f,0);
			
			gameObject.GetComponent<ScaleTo>().enabled=false;
			Pointer.SetActive(true);
		}	
	}
	
	void OnMouseUp()
	{
		if(!isDrag)
		{
			// An early release sends it back to its rest spot in 0.3 s and re-enables ScaleTo.
			iTween.MoveTo(gameObject,iTween.Hash("x",0.32f,"y",-3.67f,"time",0.3f));
			gameObject.GetComponent<ScaleTo>().enabled=true;
			Pointer.SetActive(false);
		}
	}
	
	public void ShowXrayPointer()
	{
		XrayPointer.SetActive(true);
		
		// When the scale tween completes, RemoveMachine runs and continues the chain toward
		// onComplete.
		iTween.ScaleTo(XrayPointer,iTween.Hash("x",0.7f,"y",0.7f,"time",0.5f,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong,"oncompleteTarget",gameObject,"oncomplete","RemoveMachine"));
		
		
		
	}
	
	public void RemoveMachine()
	{
		// If nothing else has moved Machine, it is already at x -0.3 from the drop, so this 2 s
		// tween serves as a wait before onComplete.
		iTween.MoveTo(Machine,iTween.Hash("x",-0.3f,"time",2.0f,"easetype",iTween.EaseType.linear,"oncompleteTarget",gameObject,"oncomplete","onComplete"));
	}
	public void ShowXrayAnim()
	{
		
		Xray.SetActive(true);
		Invoke("ShowXrayPointer",1.0f);
		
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
			
			// Both coordinates must match exactly; with any other position this electrode only
			// locks and no machine sequence starts.
			if(ElectrodeAfterPick2.transform.position.x==-1.02f)
			{
				
				if(ElectrodeAfterPick2.transform.position.y==0.6f)
			{
				
				iTween.MoveTo(Machine,iTween.Hash("x",-0.3f,"time",1.0f,"easetype",iTween.EaseType.linear,"oncompleteTarget",gameObject,"oncomplete","ShowXrayAnim"));
				
				isMachine=true;
				
			}
				
			}
			
			// Set even when the machine branch is skipped, so a placed electrode can never be
			// dragged again.
			isDrag=true;
		}
		
		
       }
	
	// Update is called once per frame
	void Update () {
		if(isMachine)
		{
			
			if(Background.GetComponent<tk2dSprite>().color.a<1)
			{
				// Steps alpha by 0.01 per frame until it reaches 1, and resets the tint to white
				// each time.
				Background.GetComponent<tk2dSprite>().color=new Color(1,1,1,Background.GetComponent<tk2dSprite>().color.a+ 0.01f);
			}
		}
	}
	
	void onComplete()
	{
		// Shows the particle object that was hidden on press.
		ToolParticle.SetActive(true);
		Background.SetActive(false);
		iTween.MoveTo(Machine,iTween.Hash("x",-8.0f,"time",1.0f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(gameObject,iTween.Hash("x",-8.0f,"time",1.0f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(ElectrodeAfterPick2,iTween.Hash("x",-8.0f,"time",1.0f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(Bottle,iTween.Hash("x",-2.09f,"time",1.0f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(Picker,iTween.Hash("x",1.66f,"time",1.0f,"easetype",iTween.EaseType.linear));
		iTween.MoveTo(Cotton,iTween.Hash("x",-0.33f,"time",1.0f,"easetype",iTween.EaseType.linear));
		
		// Destroys only this component, so later clicks on the electrode do nothing.
		Destroy(gameObject.GetComponent<DragElectrode2>());
		
	}
}
