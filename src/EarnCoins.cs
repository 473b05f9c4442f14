/*
 * Handles the coin popup buttons. The video button starts a rewarded video and stays disabled for
 * 1.5 seconds. The coins button swaps the buy panel for the earn panel. Closing hides this popup
 * and, outside level selection, reopens the replay popup.
 */
using UnityEngine;

public class EarnCoins : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }
    public void onVideoClick()
    {
        // The video button is the first child of the first child; OpenButton re-enables that same
        // button, which blocks repeated taps meanwhile.
        gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<tk2dButton>().enabled = false;
        DMAD.Instance.ShowRewardBasedVideo();
        Invoke("OpenButton", 1.5f);
      
    }
    public void onCoinsClick()
    {
        GameObject.Find("BuyCoins").gameObject.SetActive(false);
        GameObject.Find("EarnCoin").transform.position = new Vector3(0, 0, -2.99f);
        GameObject.Find("EarnCoin").transform.GetChild(0).gameObject.SetActive(true);

    }
    public void OpenButton()
    {
        gameObject.transform.GetChild(0).transform.GetChild(0).GetComponent<tk2dButton>().enabled = true;
    }
    public void onCrossClick()
    {
        gameObject.SetActive(false);
        if (Application.loadedLevelName != "LevelSelection")
        {
            GameObject.Find("ReplayPopUp").transform.GetChild(0).gameObject.SetActive(true);
        }

    }
    void Update()
    {

    }
}
