/*
 * Runs the main menu. Start sets showAd and applies the session's mute setting, and the sound
 * buttons flip that setting. Escape toggles the exit panel, and other buttons quit, open the
 * addresses DMAD returns or load the next scene. Mute lives only in GameManager.Instance, so it
 * resets when the app restarts.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	public GameObject MusicButton;
	public GameObject BgSound;
	public GameObject SoundOffButton;
	public GameObject ExitMenu;
	private bool isZoom;
	
	// Use this for initialization

	void Start ()
	{
		DMAD.Instance.ShowCustomMoreFun();
		DMAD.Instance.LogEvent("MainMenu");

        GameManager.Instance.showAd = true;
        
		// Exactly one of MusicButton and SoundOffButton is shown, matching the muted state.
		if(GameManager.Instance.isMute)
        {
            SoundOffButton.SetActive(true);
            BgSound.GetComponent<AudioSource>().mute=true;
            MusicButton.SetActive(false);
        }
        else
        {
            SoundOffButton.SetActive(false);
            MusicButton.SetActive(true);
            BgSound.GetComponent<AudioSource>().mute=false;
        }	

	}
	
	
	public void LevelSelection()
	{
		DMAD.Instance.HideCustomMoreFun();
		// The scene is loaded by build index 2, so the scene order in the build matters.
		UnityEngine.SceneManagement.SceneManager.LoadScene(2);
	}

	void Update () {
        // The first Escape opens ExitMenu and the next one closes it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(ExitMenu.activeSelf)
            {
                ExitMenu.SetActive(false);
            }
            else
            {
                ExitMenu.SetActive(true);
            }
        }
	}
	public void Soundoff()
	{
        SoundOffButton.SetActive(true);
        GameManager.Instance.isMute=true;
        BgSound.GetComponent<AudioSource>().mute=true;
        MusicButton.SetActive(false);         
	}
	public void SoundOn()
	{       
        GameManager.Instance.isMute=false;
        SoundOffButton.SetActive(false);
        MusicButton.SetActive(true);
        BgSound.GetComponent<AudioSource>().mute=false; 
	}
    public void ExitPanel()
    {
        ExitMenu.SetActive(false);
    }
    public void Exit()
    {
         Application.Quit();
    }
    public void RateUs()
    {
        Application.OpenURL(DMAD.Instance.ShowRateUs());
    }
    public void MoreFun()
    {
        Application.OpenURL (DMAD.Instance.ShowMoreFun ());
    }
    public void OpenFB()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }

}
