/*
 * A resolution entry whose fields are filled by ResolutionSettings; a click passes them back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionButton : MonoBehaviour
{
    public Text myText;
    public int resWidth;
    public int resHeight;
    public ResolutionSettings rs;

    public void ChangeResolution()
    {
        rs.StartChangeResolution(resWidth,resHeight);
    }
}
