/*
 * Drags one vein piece onto the heart, while several pieces share
 * GameManager.Instance.veinCounter. A press shows Pointer at (pointposx, pointposy), and a release
 * before contact snaps the piece back to local (PosX, PosY). Contact shows heartvein and counts
 * the piece. The fourth counted piece moves the trays, ecg and heart; onComplete then resets the
 * counter, restarts StarParticles and destroys veintray one second later.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DragVein : MonoBehaviour {
	
	private Vector3 screenPoint;
	private Vector3 offset;
	public GameObject Pointer;
	public float PosX;
	public float PosY;
	public float pointposx;
	public float pointposy;
	public GameObject heartvein;
	public GameObject veintray;
	public GameObject ecg;
	public GameObject hearttray;
	public GameObject heart;
	public GameObject StarParticles;
	
	private bool isCollide;
	
	void Start()
	{
		// A step left unfinished in an earlier visit must not count here.
		GameManager.Instance.veinCounter = 0;
	}
	
	void OnMouseDown()
	{
		if(!isCollide)
		{
			screenPoint = Camera.main.WorldToScreenPoint (gameObject.transform.position);
			offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
			
			Pointer.transform.position = new Vector3(pointposx,pointposy,0);
			Pointer.SetActive(true);
		}
	}
	
	void OnMouseUp()
	{
		if(!isCollide)
		{
			gameObject.transform.localPosition = new Vector3(PosX,PosY,0);
			Pointer.SetActive(false);
		}
	}
	
	void OnMouseDrag()
	{
		if(isCollide)
			return;
		
		Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
		transform.position = curPosition;
		
		// Here the piece's own collider is tested against Pointer, not a child's.
		if(gameObject.GetComponent<BoxCollider>().bounds.Intersects(Pointer.GetComponent<BoxCollider>().bounds))
		{
			Pointer.SetActive(false);
			isCollide = true;
			
			heartvein.SetActive(true);
			GameManager.Instance.veinCounter = GameManager.Instance.veinCounter + 1;
			// Pieces one to three deactivate themselves. The fourth only hides its renderer and
			// stays active while onComplete is pending.
			if(GameManager.Instance.veinCounter==4)
			{
				// veintray slides off in 0.5 s, well before DestroyObject removes it two seconds
				// after contact (1 s until onComplete, then 1 s more).
				iTween.MoveTo(veintray, iTween.Hash("x", -10, "time", 0.5f, "easetype", iTween.EaseType.linear));
				iTween.MoveTo(ecg, iTween.Hash("x", -1.69f, "time", 1, "easetype", iTween.EaseType.linear));
				iTween.MoveTo(hearttray, iTween.Hash("x", 1.56f, "time", 2, "easetype", iTween.EaseType.linear));
				iTween.MoveTo(heart, iTween.Hash("x", 1.57f, "time", 2, "easetype", iTween.EaseType.linear));
				
				gameObject.GetComponent<MeshRenderer>().enabled = false;
				Invoke ("onComplete", 1.0f);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
	public void DestroyObject()
	{
		Destroy(veintray);
	}
	void onComplete()
	{
		GameManager.Instance.veinCounter = 0;
		
		ecg.transform.GetChild(0).gameObject.SetActive(true);
		StarParticles.SetActive(false);
		StarParticles.SetActive(true);
		
		Invoke ("DestroyObject", 1.0f);
	}
}
