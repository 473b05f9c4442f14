/*
 * Stitching by dragging the needle. Each press puts the pointer on child number count of stitches,
 * and dropping the needle on it snaps the needle there and plays its Animator. One second later
 * openDrag shows that stitch, puts the needle and button back and advances count. At the last
 * child, onComplete instead shows the final stitch, replays the star particles and slides the
 * needle off, and NextTool then enables Tongs and hides the needle. While the needle is held,
 * button's mesh is hidden and its first child is shown instead.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public class DragNeedle : MonoBehaviour
{
	
	Vector3 screenPoint;
	Vector3 offset;
	public GameObject Tongs;
	
	public GameObject button;
	public GameObject Pointer;
	public GameObject stitches;
	public GameObject NextButton;
	public GameObject StarParticle;
	
	/// <summary>
	/// Index of the current stitch child. With three children, hits at count 0 and 1 go through
	/// openDrag and the hit at count 2 finishes the sequence.
	/// </summary>
	int count;
	/// <summary>
	/// Blocks dragging and the release reset right after a hit; the next press clears it.
	/// </summary>
	bool isDrag;
	/// <summary>
	/// Blocks new presses until openDrag clears it, so the needle can't be grabbed during the
	/// one-second animation.
	/// </summary>
	bool isCollide;
	
	void OnMouseDown()
	{
		if(!isCollide)
		{
			
			isDrag=false;
			screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f));
			
			Pointer.transform.position=stitches.transform.GetChild(count).transform.position;
			
			Pointer.SetActive(true);
			gameObject.GetComponent<MeshRenderer>().enabled=true;
			
			button.transform.GetChild(0).gameObject.SetActive(true);
			button.GetComponent<MeshRenderer>().enabled=false;
			button.GetComponent<ScaleTo>().enabled=false;
		}	
	}
	
	void OnMouseUp()
	{
		// Skipped right after a hit so the needle stays on the stitch while it animates; openDrag
		// does the same reset afterwards.
		if(!isDrag)
		{
			iTween.RotateTo(gameObject,new Vector3(0.0f,0,0),0.2f);
			iTween.MoveTo(gameObject,new Vector3(-1.32f,-4.63f,0.0f),0.2f);
			Pointer.SetActive(false);
			
			gameObject.GetComponent<Animator>().enabled=false;
			gameObject.GetComponent<MeshRenderer>().enabled=false;
			
			button.transform.GetChild(0).gameObject.SetActive(false);
			button.GetComponent<MeshRenderer>().enabled=true;
			button.GetComponent<ScaleTo>().enabled=true;
		}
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
			Pointer.SetActive(false);
			isDrag=true;
			isCollide=true;
			
			gameObject.transform.position=stitches.transform.GetChild(count).transform.position;
			gameObject.GetComponent<Animator>().enabled=true;
			
			// Compared with childCount - 1 so the last stitch goes to onComplete instead of
			// openDrag.
			if(count<stitches.transform.childCount-1)
			{
				Invoke("openDrag",1.0f);
			}
			else
			{
				Invoke("onComplete",1.0f);
			}
		}
		
		
       }
	
	public void openDrag()
	{
		
		stitches.transform.GetChild(count).gameObject.SetActive(true);
			iTween.RotateTo(gameObject,new Vector3(0.0f,0,0),0.2f);
			iTween.MoveTo(gameObject,new Vector3(-1.32f,-4.63f,0.0f),0.2f);
			Pointer.SetActive(false);
			
			gameObject.GetComponent<Animator>().enabled=false;
			gameObject.GetComponent<MeshRenderer>().enabled=false;
			
			button.transform.GetChild(0).gameObject.SetActive(false);
			button.GetComponent<MeshRenderer>().enabled=true;
			button.GetComponent<ScaleTo>().enabled=true;
			
			isCollide=false;
		// Advanced after showing the stitch just sewn, so the next press targets the next child.
		count++;
		
	}
	
	void onComplete()
	{
		// count was not advanced for the last hit, so this shows the final stitch child.
		stitches.transform.GetChild(count).gameObject.SetActive(true);
		gameObject.GetComponent<Animator>().enabled=false;
		gameObject.GetComponent<MeshRenderer>().enabled=false;
		button.transform.GetChild(0).gameObject.SetActive(false);
		button.GetComponent<MeshRenderer>().enabled=true;
		StarParticle.SetActive(false);
		StarParticle.SetActive(true);
		iTween.MoveTo(gameObject,iTween.Hash("x",-8.0f,"time",0.5f,"easetype",iTween.EaseType.linear));
		
		Invoke("NextTool",1.0f);
	}
	
	public void NextTool()
	{
		NextButton.GetComponent<ScaleTo>().enabled=true;
		
		Tongs.SetActive(true);
		// Deactivates the needle itself, which ends all input handling on it.
		gameObject.SetActive(false);
		
		
	}
}
