using UnityEngine;

public class LightControllerEnding : MonoBehaviour
{
    #region Fields

    //Time Passed for the lerp
    private float currentLerpTime;

    //lerp for the lightsource happens only if this is true
    private bool lerpOK;

    //current light of the lightsource
    private float currentLight;

    //lerping Up
    private bool lerpUp;

    //lerping Down
    private bool lerpDown;

    //Define the time for one lerp in seconds
    private float lerpTime = 1f;

    //Define the Maximal Intensity of the lightsource
    private float maxLight = 0.7f;

    //Define the Minimal Intensity of the lightsource
    private float minLight = 0.3f;

    #endregion

    public void Start()
    {
        // The minimum becomes whatever intensity the light starts with, replacing the 0.3 default.
        minLight = GetComponent<Light>().intensity;
    }

    //This is used whenever the player enters the Trigger defined in the scene.
    //The lightsource will begin lerping up.

    public void OnTriggerEnter(Collider other)
    {
        print("enter Trigger");

        // Each lerp starts from the current intensity, so a reversal partway through moves on
        // smoothly.
        currentLight = GetComponent<Light>().intensity;
        currentLerpTime = 0f;
        lerpUp = true;
        lerpDown = false;

    }

    //This is used whenever the player exits the Trigger defined in the scene.
    //The lightsource will begin lerping towards its minimum.
    public void OnTriggerExit(Collider other)
    {
        currentLight = GetComponent<Light>().intensity;
        currentLerpTime = 0f;

        print("exit Trigger");

        lerpUp = false;
        lerpDown = true;

    }

    //Timer is used to ensure the lerp will be done in the same time, independant from refreshrate.
    private void Update()
    {
        
        //if the the players enters the trigger the Lightsoource will Lerp upwards until the intensity of the lightsource reaches its maximum.
        if (lerpUp == true)
        {

            currentLerpTime += Time.deltaTime;

            if (currentLerpTime > lerpTime)
            {

                currentLerpTime = lerpTime;

            }

            float tmp = currentLerpTime / lerpTime;

            print("Percent: " + tmp);

            // The start value stays fixed while the time ratio grows, so the lerp is linear over
            // lerpTime: from 0.3 to 0.7 it passes 0.5 at half a second.
            GetComponent<Light>().intensity = Mathf.Lerp(currentLight, maxLight, tmp);

            print("Intensity Up: " + GetComponent<Light>().intensity);

            // Ends once Lerp reaches maxLight, which the time clamp guarantees within lerpTime.
            if (GetComponent<Light>().intensity >= maxLight)
            {
                lerpUp = false;
            }
        }

        //if the player exits the trigger the lightsource will be lerped down until the minimal intesity is reached.
        else if (lerpDown == true)
        {
           currentLerpTime += Time.deltaTime;

           if (currentLerpTime > lerpTime)
           {

               currentLerpTime = lerpTime;

           }

           float tmp = currentLerpTime / lerpTime;

           GetComponent<Light>().intensity = Mathf.Lerp(currentLight, minLight, tmp);

           print("Intensity Down: " + GetComponent<Light>().intensity);

           if (GetComponent<Light>().intensity <= minLight)
           {
               lerpDown = false;
           }
        }
    }
}
