using UnityEngine;

public class BirdControllerEnding : MonoBehaviour
{
    #region Fields

    //Animator of the Bird
    private Animator animator;

    // _float value between 0 and 1
    private float animatorBlend;

    //Time passed during the lerp
    private float currentLerpTime;

    //Lerp will only be done if this is true
    private bool lerpOK;

    //Current GameState is saved here
    private GameMasterModel.GameStates myGameState;

    //LerpTime in seconds
    private float lerpTime = 1f;


    #endregion
    public void Start()
    {
        
        animator = GetComponent<Animator>();

        // The bird takes off on Start, so the trigger path only restarts a flight already under
        // way.
        animator.SetBool("StartToFly", true);

        StartFlight();

    }

    public void Awake()
    {

    }

    //If the Player enters the Collider of the bird, the animation shall be played and the update lerps between two layers.
    public void OnTriggerEnter(Collider other)
    {
        print("enter Trigger");

        if (other.gameObject.tag == ("Player"))
        {
            animator.SetBool("StartToFly", true);
            // Removing the collider keeps the trigger from firing again.
            Destroy(GetComponent<Collider>());
            StartFlight();
        }

    }

    //If Lerping is wished, the animation mix between the layers will be done
    //Timer is used to ensure the lerp will be done in the same time, independant from refreshrate.
    private void Update()
    {

        if(lerpOK == true)
        {

            currentLerpTime += Time.deltaTime;

           // Clamps the time so the ratio never passes 1, which is what makes the blend reach
           // exactly 1.0 and stop.
           if (currentLerpTime > lerpTime)
           {

                currentLerpTime = lerpTime;

           }

            float tmp = currentLerpTime / lerpTime;

            animatorBlend = Mathf.Lerp(0.0f, 1.0f, tmp);

            // Layer 1 is blended in from 0 to 1 over lerpTime seconds, for example to 0.5 after
            // half a second.
            animator.SetLayerWeight ( 1, animatorBlend);

            if (animatorBlend == 1.0f)
            {
                lerpOK = false;
            }
        }
    }

    //Lerp shall begin.
    public void StartFlight()
    {
        lerpOK = true;
    }
}
