/*
 * Runs a cutting step over a sequence of target points. The children of Pointers are visited in
 * order, with count as the index of the current one. Dragging the cutter onto the current child
 * plays CutterAnim there, and after 1.5 s openDrag either moves to the next child or finishes.
 * Finishing chains onComplete, then onDone one second later, then RemoveTray when the ribs' scale
 * tween ends, which destroys the ribs and this object. isDone blocks mouse down and up while an
 * animation is running.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragCutter : MonoBehaviour
{
	private Vector3 screenPoint;
	private Vector3 offset;
	public GameObject Pointers;
	public GameObject Lines;
	public GameObject CutterAnim;
	public GameObject Tray;
	public GameObject Ribs;
	public GameObject NextButton;

	public GameObject button;
	public GameObject NextTool;
	public GameObject StarParticles;
	bool isDone=false;
	bool isDrag = false;
	/// <summary>
	/// Index of the current child of Pointers. It must stay below that child count, or GetChild
	/// throws.
	/// </summary>
	int count =0;
	void OnMouseDown()
	{
		if(isDone==false){
			isDrag = false;
			screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			Lines.SetActive(true);
			Pointers.SetActive(true);
			// Only the current target is switched on. Earlier ones were switched off when they
			// were hit.
			Pointers.transform.GetChild(count).gameObject.SetActive(true);
			gameObject.GetComponent<MeshRenderer>().enabled=true;
			button.transform.GetChild(0).gameObject.SetActive(true);
			// The button's own mesh is hidden while its first child is shown, and OnMouseUp
			// reverses this.
			button.GetComponent<MeshRenderer>().enabled=false;
			button.GetComponent<ScaleTo> ().enabled = false;
		}
	}
	void OnMouseUp()
	{
		if(isDone==false){
			iTween.MoveTo(gameObject,new Vector3(0.09f,-4.77f,0f),0.2f);
			gameObject.GetComponent<MeshRenderer>().enabled=false;
			button.transform.GetChild(0).gameObject.SetActive(false);
			button.GetComponent<MeshRenderer>().enabled=true;
			button.GetComponent<ScaleTo> ().enabled = true;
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
		// The cutter is tested only against the current child, so the points must be hit in order.
		if(this.gameObject.GetComponent<BoxCollider>().bounds.Intersects(Pointers.transform.GetChild(count).GetComponent<BoxCollider>().bounds))
		{
			Pointers.transform.GetChild(count).gameObject.SetActive(false);
			gameObject.GetComponent<MeshRenderer>().enabled=false;
			isDone = true;
			isDrag = true;
			CutterAnim.SetActive(true);

			// Placement depends on the index: 0 and 6 use fixed spots, 1–5 sit 0.5 left and 0.6
			// below the point at −38°, and anything above 6 sits 0.5 right at 38°. For example,
			// count 3 with its point at (1, 2) places the animation at (0.5, 1.4).
			if(count == 0){
				CutterAnim.transform.localRotation = Quaternion.Euler(0,0,90);
				CutterAnim.transform.position = new Vector3(-0.02f,-2.12f,0);
			}else if(count == 6){
				CutterAnim.transform.localRotation = Quaternion.Euler(0,0,0);
				CutterAnim.transform.position = new Vector3(-0.72f,2.95f,0);
			}else if(count > 0 && count < 6){
				CutterAnim.transform.localRotation = Quaternion.Euler(0,0,-38);
				CutterAnim.transform.position = new Vector3(Pointers.transform.GetChild(count).transform.position.x-0.5f,Pointers.transform.GetChild(count).transform.position.y-0.6f,0f);
			}else{
				CutterAnim.transform.localRotation = Quaternion.Euler(0,0,38);
				CutterAnim.transform.position = new Vector3(Pointers.transform.GetChild(count).transform.position.x+0.5f,Pointers.transform.GetChild(count).transform.position.y-0.6f,0f);
			}
			// isDone stays true for these 1.5 s, so the player cannot grab the cutter during the
			// animation.
			Invoke("openDrag",1.5f);
		}
	}
	public void openDrag(){
		// The last child ends the sequence. Any other index advances count and resets the cutter
		// and button for the next point.
		if(count == Pointers.transform.childCount-1)
		{
			iTween.MoveTo(Tray,iTween.Hash("x",-1.69f,"time",1f,"easetype",iTween.EaseType.linear));
			onComplete();
		}
		else
		{
			count = count +1;
			CutterAnim.SetActive(false);
			isDone = false;
			iTween.MoveTo(gameObject,new Vector3(0.09f,-4.77f,0f),0.2f);
			gameObject.GetComponent<MeshRenderer>().enabled=false;
			button.transform.GetChild(0).gameObject.SetActive(false);
			button.GetComponent<MeshRenderer>().enabled=true;
			button.GetComponent<ScaleTo> ().enabled = true;
		}
	}
	void onComplete(){
		StarParticles.SetActive (false);
		StarParticles.SetActive (true);

		CutterAnim.SetActive(false);
		iTween.MoveTo(gameObject,new Vector3(0.09f,-4.77f,0f),0.2f);
		gameObject.GetComponent<MeshRenderer>().enabled=false;
		button.transform.GetChild(0).gameObject.SetActive(false);
		button.GetComponent<MeshRenderer>().enabled=true;
		// The delay lets the particles and the cutter's return move play before the ribs move.
		Invoke("onDone",1f);
	}
	public void RemoveTray(){
		Destroy(Ribs);
		Tray.transform.GetChild(0).gameObject.SetActive(true);
		iTween.MoveTo(Tray,iTween.Hash("x",-10f,"time",1f,"easetype",iTween.EaseType.linear));
		Destroy(gameObject);
	}
	public void onDone(){
		Lines.SetActive(false);
		// Sorting order 15 is raised so the ribs draw over other sprites while they move to the
		// tray.
		Ribs.GetComponent<tk2dSprite>().SortingOrder=15;
		iTween.MoveTo(Ribs,iTween.Hash("x",Tray.transform.position.x,"y",Tray.transform.position.y+1f,"time",1f,"easetype",iTween.EaseType.linear));
		// RemoveTray is the completion callback, so the ribs are destroyed only after they have
		// shrunk onto the tray.
		iTween.ScaleTo(Ribs,iTween.Hash("x",0.2f,"y",0.2f,"time",1f,"easetype",iTween.EaseType.linear,"oncompletetarget",this.gameObject,"oncomplete","RemoveTray"));

		NextButton.GetComponent<ScaleTo> ().enabled = true;
		NextTool.SetActive (true);
	}
}
