/*
 * Manages the settings panel. On start it applies the shared GameManager mute flag to the BGMusic
 * audio source and shows the matching music button. The settings button slides two child buttons
 * in or out. Soundoff and SoundOn update the flag and the BGMusic source together, so the next
 * scene's Start restores the same state.
 */
using UnityEngine;

public class SettingScript : MonoBehaviour
{
    public GameObject Buttons;
    public GameObject MusicButton;
    public GameObject SoundOffButton;
    // Use this for initialization
    void Start()
    {

        // This needs an active object named BGMusic with an AudioSource in the scene.
        if (GameManager.Instance.isMute == true)
        {
            SoundOffButton.SetActive(true);
            GameObject.Find("BGMusic").GetComponent<AudioSource>().mute = true;
            MusicButton.SetActive(false);
        }
        else
        {
            SoundOffButton.SetActive(false);
            MusicButton.SetActive(true);
            GameObject.Find("BGMusic").GetComponent<AudioSource>().mute = false;
        }
    }
    public void onSettingClick()
    {
        // Child 1 at x 0 means the panel is closed. Any other x means it is open, so both buttons
        // slide back to x 0 and 4.19 and are then hidden.
        if (Buttons.transform.GetChild(1).transform.position.x != 0)
        {
            iTween.MoveTo(Buttons.transform.GetChild(1).gameObject, iTween.Hash("x", 0f, "time", 0.5f, "easetype", iTween.EaseType.linear));
            iTween.MoveTo(Buttons.transform.GetChild(2).gameObject, iTween.Hash("x", 4.19f, "time", 0.5f, "easetype", iTween.EaseType.linear));
            // Hiding waits 0.6 seconds, just after the 0.5-second slide ends.
            Invoke("ButtonsHide", 0.6f);
        }
        else
        {
            // The buttons are reactivated before sliding out to -1.19 and 1.83, since ButtonsHide
            // left them inactive.
            Buttons.transform.GetChild(1).gameObject.SetActive(true);
            Buttons.transform.GetChild(2).gameObject.SetActive(true);
            iTween.MoveTo(Buttons.transform.GetChild(1).gameObject, iTween.Hash("x", -1.19f, "time", 0.5f, "easetype", iTween.EaseType.linear));
            iTween.MoveTo(Buttons.transform.GetChild(2).gameObject, iTween.Hash("x", 1.83f, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }

    }
    public void ButtonsHide()
    {
        Buttons.transform.GetChild(1).gameObject.SetActive(false);
        Buttons.transform.GetChild(2).gameObject.SetActive(false);
    }
    public void Soundoff()
    {
        SoundOffButton.SetActive(true);
        GameManager.Instance.isMute = true;
        GameObject.Find("BGMusic").GetComponent<AudioSource>().mute = true;
        if (GameObject.Find("BGMusic"))
            Debug.Log("Soundoff");
        MusicButton.SetActive(false);
    }
    public void SoundOn()
    {
        SoundOffButton.SetActive(false);
        MusicButton.SetActive(true);
        GameObject.Find("BGMusic").GetComponent<AudioSource>().mute = false;
        if (GameObject.Find("BGMusic"))
            Debug.Log("Soundon");
        GameManager.Instance.isMute = false;
    }
    public void onHomeClick()
    {
        Application.LoadLevel("MainMenu");
    }
    // Update is called once per frame
    void Update()
    {

    }

}
