/*
 * A bird tied to the game state that was current in Awake; any different later state destroys it.
 * Player contact sets the animator's StartToFly flag and removes the collider, so this happens
 * once. StartFlight then fades animator layer 1 in over lerpTime seconds.
 */
using SimpleMan.Extensions;
using UnityEngine;

public class BirdController : GameStatusListenerMono
{
    Animator animator;
    float animatorBlend;
    float lerpTime = 1f;
    float currentLerpTime;
    bool lerpOK;
    GameMasterModel.GameStates myGameState;

    public void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void Awake()
    {
        SetupGameStatusListener(GetScripts.GetGameMasterModel());
        myGameState = gameMasterModel.GameState;
    }

    public void OnDestroy()
    {
        TearDownGameStatusListener();
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState != myGameState)
        {
            Destroy(gameObject);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            animator.SetBool("StartToFly", true);
            Destroy(GetComponent<Collider>());
        }
    }

    void Update()
    {
        if (lerpOK)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            // With lerpTime 1, after 0.5 s the layer weight is 0.5. The clamp above makes perc
            // reach exactly 1, which is what ends the fade.
            float perc = currentLerpTime / lerpTime;
            animatorBlend = Mathf.Lerp(0f, 1f, perc);
            animator.SetLayerWeight(1, animatorBlend);
            if (animatorBlend == 1f)
            {
                lerpOK = false;
            }
        }
    }

    public void StartFlight()
    {
        lerpOK = true;
    }
}
