/*
 * Clicking the oximeter runs a timed sequence instead of a drag. OnMask hides this object's mesh
 * and collider and shows children 0 and 2 of OxiScreen. Three seconds later, AfterMask stops the
 * Clock's Timer, shows Baloons, stops Steam and slides OxiScreen and NextButton. One second after
 * that, DestroyObject destroys OxiMask and OxiScreen.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class OxiScript : MonoBehaviour
{
    public GameObject OxiScreen;
    public GameObject OxiMask;
    public GameObject Baloons;
    public GameObject NextButton;
    public GameObject Steam;
    private Vector3 screenPoint;
    public GameObject StarParticles;
    public GameObject button;
    public GameObject Clock;
    private Vector3 offset;

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnMouseDown()
    {
        screenPoint = Camera.main.WorldToScreenPoint(base.gameObject.transform.position);
        offset = base.gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
        OnMask();
    }

    public void OnMask()
    {
        base.gameObject.GetComponent<MeshRenderer>().enabled = false;
        // With the collider off, no more OnMouseDown calls arrive, so the sequence starts only
        // once.
        base.gameObject.GetComponent<BoxCollider>().enabled = false;
        OxiScreen.transform.GetChild(2).gameObject.SetActive(true);
        OxiScreen.transform.GetChild(0).gameObject.SetActive(true);
        // Invoked by its string name after 3 s.
        Invoke("AfterMask", 3f);
    }

    public void DestroyObject()
    {
        Object.Destroy(OxiMask);
        Object.Destroy(OxiScreen);
    }

    public void AfterMask()
    {
        Clock.transform.position = new Vector3(15f, 0f, 0f);
        // Sets the stop flag on the Timer of the Clock's first child.
        Clock.transform.GetChild(0).GetComponent<Timer>().stop = true;
        Baloons.SetActive(true);
        Steam.SetActive(false);
        StarParticles.SetActive(false);
        StarParticles.SetActive(true);
        OxiScreen.transform.GetChild(0).gameObject.SetActive(false);
        iTween.MoveTo(OxiScreen, iTween.Hash("x", -8f, "time", 1f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(NextButton, iTween.Hash("x", 2.5f, "time", 1f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(base.gameObject, new Vector3(-4.01f, -2.98f, 0f), 0.2f);
        OxiMask.GetComponent<MeshRenderer>().enabled = false;
        button.transform.GetChild(0).gameObject.SetActive(false);
        button.GetComponent<MeshRenderer>().enabled = true;
        // The 1 s delay matches the 1 s OxiScreen slide, so the screen is destroyed after it has
        // moved away.
        Invoke("DestroyObject", 1f);
    }
}
