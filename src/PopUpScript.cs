/*
 * Plays a nurse intro. The nurse slides in, and after one second the popup scales up and the
 * message types out letter by letter with a talking-lip animation. The popup then shrinks, and the
 * nurse slides away while the background loses its collider and starts fading.
 */
using UnityEngine;
using System.Collections;

public class PopUpScript : MonoBehaviour
{
    public GameObject LipAnim;
    public GameObject Lip;
    public GameObject Nurse;
    public GameObject Bg;
    public tk2dTextMesh Text;
    public string MyText;

    // Use this for initialization
    void Start()
    {
        iTween.MoveTo(Nurse, iTween.Hash("x", -0.89f, "time", 1f, "easetype", iTween.EaseType.linear));
        Invoke("ShowPopUp", 1.0f);
    }
    public void ShowPopUp()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 1f, "easetype", iTween.EaseType.linear));
        StartCoroutine(ShowText());
    }
    IEnumerator ShowText()
    {
        yield return new WaitForSeconds(1);
        LipAnim.GetComponent<Animator>().enabled = true;
        // One character is appended every 0.09 seconds, so a 20-character message takes 1.8
        // seconds.
        for (int i = 0; i < MyText.Length; i++)
        {
            Text.text += MyText[i];
            yield return new WaitForSeconds(0.09f);

        }
        LipAnim.SetActive(false);
        Lip.SetActive(true);
        yield return new WaitForSeconds(1);
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 1f, "easetype", iTween.EaseType.linear));
        // RemoveNurse waits one second, the length of the shrink tween.
        Invoke("RemoveNurse", 1.0f);
    }
    public void RemoveNurse()
    {
        iTween.MoveTo(Nurse, iTween.Hash("x", -8f, "time", 1f, "easetype", iTween.EaseType.linear));

        Destroy(Bg.GetComponent<BoxCollider>());
        Bg.GetComponent<fadingoutobj>().enabled = true;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
