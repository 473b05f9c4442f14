/*
 * Shows the chosen character on the final scene. Its buttons open the addresses DMAD returns, go
 * home or show a popup that leads back to character selection, and Escape closes that popup.
 */
using UnityEngine;

public class LastScene : MonoBehaviour {

	public GameObject characters;
	public GameObject popup;

	// Use this for initialization

	void Start ()
	{
		// characterID must be a valid child index of characters.
		characters.transform.GetChild(GameManager.Instance.characterID).gameObject.SetActive(true);
		DMAD.Instance.LogEvent("HappyFaceScene");
        AdsCalling.Instance.ShowInterstitial();		
	}
    public void MoreFun()
    {
        Application.OpenURL(DMAD.Instance.ShowMoreFun());
    }

    public void RateUs()
    {
        Application.OpenURL(DMAD.Instance.ShowRateUs());
    }

	public void onYesClick(){
		Application.LoadLevel("CharactersSelection");
	}
	
	public void NextPatient()
	{
		popup.SetActive(true);
	}
	
	public void Home()
	{
		Application.LoadLevel("MainMenu");
	}
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			popup.SetActive(false);
		}
	}
}
