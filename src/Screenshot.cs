/*
 * Saves a PNG when the configured key is pressed, under a Screenshots folder on the desktop with
 * one subfolder per day. In the default mode Unity's built-in capture scales the screen by a
 * multiplier. In the custom mode the attached camera renders into a temporary render texture of
 * fixed width, with the height taken from the camera's aspect, and the result is read into a
 * cached texture and written to disk. The custom mode needs a Camera on the same GameObject.
 */
using System;
using System.IO;
using SimpleFileBrowser;
using UnityEngine;
using UnityEngine.Rendering;
using Object = UnityEngine.Object;

public class Screenshot : MonoBehaviour
{
    public KeyCode key = KeyCode.Alpha0;
    public int customCaptureWidth = 4096;
    public int builtinSizeMultiplier = 2;
    public bool useCustomMode = false;
    
    Texture2D shotTexture;

    void Start()
    {
        
    }
    
    void Update()
    {
        if (Input.GetKeyDown(key))
        {
            Debug.Log("Make Screenshot");

            string path = Environment.GetFolderPath(
                Environment.SpecialFolder.Desktop);
            path += "/Screenshots";
            if(!Directory.Exists(path))
            {Directory.CreateDirectory(path);}
            path += "/" + DateTime.Now.ToString("yyyy-MM-dd");
            if(!Directory.Exists(path))
            {Directory.CreateDirectory(path);}
            // The time goes down to ten-thousandths of a second in the name, so repeated presses
            // on the same day give separate files.
            path += "/Screenshot_" + DateTime.Now.ToString("yyyy_MM_dd-hh_mm_ss.ffff") + ".png";
            
            if (useCustomMode)
            {
                CaptureCustom(path, customCaptureWidth);

            }
            else
            {
                // The multiplier scales the screen resolution: at 1920x1080 with the default 2 the
                // file is 3840x2160, and Unity writes it after the frame has rendered, not on this
                // line.
                ScreenCapture.CaptureScreenshot(path, builtinSizeMultiplier);

            }

            }
    }
    
    void CaptureCustom(string path, float width)
    {
        // With the default width 4096 and a 16:9 aspect of about 1.778, the height is
        // floor(2304.0) = 2304.
        float height = Mathf.FloorToInt(width / GetComponent<Camera>().aspect);

        // The texture is kept between shots and rebuilt only when it is missing or its size no
        // longer matches, for example after the aspect changes.
        if (!shotTexture || shotTexture.width != customCaptureWidth || shotTexture.height != height)
        {
            if (shotTexture)
            {
                Destroy(shotTexture);
            }

            shotTexture = new Texture2D(customCaptureWidth, (int)height, TextureFormat.RGB24, false);
        }

        // A 24-bit depth buffer, so 3D geometry is drawn with depth testing.
        RenderTexture renderTexture = RenderTexture.GetTemporary(customCaptureWidth, (int)height, 24);
        // ReadPixels copies from the active render texture, so it must stay active until the read
        // below is done.
        RenderTexture.active = renderTexture;
        GetComponent<Camera>().targetTexture = renderTexture;
        GetComponent<Camera>().Render();

        // Clearing the target sends the camera's later frames back to the screen, while the
        // rendered pixels stay in renderTexture.
        GetComponent<Camera>().targetTexture = null;

        shotTexture.ReadPixels(new Rect(0, 0, customCaptureWidth, height), 0, 0, false);

        byte[] bytes = shotTexture.EncodeToPNG();

        File.WriteAllBytes(path, bytes);

        // Restores the active target and returns the temporary texture to Unity's pool.
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(renderTexture);
    }
}
