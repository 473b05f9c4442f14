/*
 * Every frame it hides the settings buttons in the main menu and splash story scenes and shows
 * them in surgery selection; other scenes leave them as they are.
 */
using UnityEngine;

public class ShowSetting : MonoBehaviour
{
    public GameObject Buttons;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Application.loadedLevelName == "MainMenu" || Application.loadedLevelName == "SplashStory1" || Application.loadedLevelName == "SplashStory2" || Application.loadedLevelName == "SplashStory3")
        {
            Buttons.SetActive(false);
        }
        else if (Application.loadedLevelName == "SurgerySelection")
        {
            Buttons.SetActive(true);
        }
    }
}
