using UnityEngine;

public class OpenWebsite : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Passes _url unchanged to Application.OpenURL.
    /// </summary>
    public void openUrl(string _url)
    {
        Application.OpenURL(_url);
    }
}
