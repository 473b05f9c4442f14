using UnityEngine;

/// <summary>
/// X-ray scene: logs the visit and links back to CheckUp and forward to Operation.
/// </summary>
public class XrayScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        DMAD.Instance.LogEvent("XrayScene");
    }
    public void onNextClick()
    {
        Application.LoadLevel("Operation");
    }
    public void onBackClick()
    {
        Application.LoadLevel("CheckUp");
    }
    // Update is called once per frame
    void Update()
    {

    }
}
