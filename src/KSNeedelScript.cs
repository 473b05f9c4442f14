/*
 * Runs the suturing step: the player drags the needle onto NeedelPoint, which plays a stitch move
 * and turn, then the next wound sprite is shown and the target shifts down for the next stitch.
 * After six stitches the clock is stopped and moved aside, stars and balloons show, the needle
 * hides and Next slides in. IsDone blocks press and release handling during a stitch; isDragging
 * blocks dragging.
 */
using UnityEngine;

public class KSNeedelScript : MonoBehaviour {
	public GameObject StarParticles;

	/// <summary>
	/// stitchcount indexes the children of WoundS; starting at 0, the first stitch hides child 0
	/// and shows child 1.
	/// </summary>
	private int WoundCount = 1,stitchcount;
	public GameObject Baloons,NeedelPoint,WoundS,Cut,Next,Clock;
	Vector3 ScreenPoint,Offset;
	public int count;
	bool IsDone,isDragging;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void OnMouseDown ()
	{
		if (!IsDone)
		{
			NeedelPoint.SetActive(true);
			WoundS.SetActive(true);
			// IsDone is already false here; clearing isDragging is what lets a new drag begin
			// after a stitch.
			IsDone=false;isDragging=false;
			gameObject.transform.localRotation = Quaternion.Euler(0f, 0f,72f);
			iTween.ScaleTo(gameObject,iTween.Hash("x",1f,"y",1f,"time",0.2f,"easetype",iTween.EaseType.linear));
			ScreenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
			Offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,0));
			gameObject.GetComponent<ScaleTo>().enabled = false;
			
		}
	}
	
	void OnMouseUp ( )
	{
		if (!IsDone)
		{
			NeedelPoint.SetActive(false);
			iTween.ScaleTo(gameObject,iTween.Hash("x",1f,"y",1f,"time",0.2f,"easetype",iTween.EaseType.linear));
			gameObject.transform.localRotation = Quaternion.Euler(0f, 0f,50f);
			gameObject.transform.position = new Vector3(0f,-4.35f,0f);
			gameObject.GetComponent<ScaleTo>().enabled = true;
			
		}
	}
	
	void OnMouseDrag()
	{
		if (isDragging)
			return;
		
		Vector3 currentint = new Vector3(Input.mousePosition.x,Input.mousePosition.y,0f);
		Vector3 currentPoint = Camera.main.ScreenToWorldPoint(currentint) + Offset;
		transform.position = currentPoint;
		// A hit counts only while the target's collider is enabled.
		if (gameObject.GetComponent<BoxCollider>().bounds.Intersects(NeedelPoint.GetComponent<BoxCollider>().bounds) && NeedelPoint.GetComponent<BoxCollider>().enabled)
		{
			gameObject.GetComponent<AudioSource>().enabled=true;
			gameObject.transform.localRotation = Quaternion.Euler(0f, 0f,96f);
			IsDone=true;isDragging=true;
			// Snaps 1.45 right of the target; the move below then slides 2.06 left and 0.21 down,
			// ending about 0.61 left of and 0.22 below it.
			gameObject.transform.position = new Vector3(NeedelPoint.transform.position.x+1.45f,NeedelPoint.transform.position.y-0.01f,0f);
			NeedelPoint.SetActive(false);
			
			iTween.MoveTo(gameObject,iTween.Hash("x",gameObject.transform.position.x-2.06f,"y",gameObject.transform.position.y-0.21f,"time",0.5f,"easetype",iTween.EaseType.linear));

			// The turn starts 0.2 s into the 0.5 s move, and its completion calls onComplete.
			Invoke("RotateObject",0.2f);
		}
	}

	public void RotateObject(){
		iTween.RotateTo(gameObject,iTween.Hash("z",130f,"time",0.32f,"easetype",iTween.EaseType.linear,"islocal",true,"oncomplete","onComplete","oncompletetarget",gameObject));
	}
	
	public void onComplete()
	{
		// Shifts the target 0.08 right and 0.47 down, giving the next stitch its spot.
		NeedelPoint.transform.position = new Vector3(NeedelPoint.transform.position.x+0.08f,NeedelPoint.transform.position.y-0.47f,0f);
		Cut.SetActive(false);
		gameObject.GetComponent<AudioSource>().enabled=false;

		WoundS.transform.GetChild(stitchcount).gameObject.SetActive(false);
		stitchcount++;
		count++;
		// With count starting at 0, the sixth stitch shows child 6, so WoundS needs at least seven
		// children.
		WoundS.transform.GetChild(stitchcount).gameObject.SetActive(true);
		if(count==6)
		{
			Clock.transform.position = new Vector3(15f,0f,0f);
			Clock.transform.GetChild(0).GetComponent<Timer>().stop = true;
			StarParticles.SetActive(false);
			StarParticles.SetActive(true);
			gameObject.SetActive(false);
			Baloons.SetActive(true);
			iTween.MoveTo(Next,iTween.Hash("x",2.52f,"time",1f,"easetype",iTween.EaseType.linear));
		}
		else
		{
			
			iTween.ScaleTo(gameObject,iTween.Hash("x",1f,"y",1f,"time",0.2f,"easetype",iTween.EaseType.linear));
			gameObject.transform.localRotation = Quaternion.Euler(0f, 0f,50f);
			gameObject.transform.position = new Vector3(0f,-4.35f,0f);
			IsDone = false;
			gameObject.GetComponent<ScaleTo>().enabled = true;
		}
	
	}
}
