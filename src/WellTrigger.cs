/*
 * Places a map button for a well. The button is created hidden under the map UI panel in Awake,
 * shown while the player is inside the trigger collider and state switching is allowed, and kept
 * over the well's screen position while visible. Clicking it in the MAP or TUTORIAL state starts
 * the well event through WellController, plays a 2D sound and hides the button.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class WellTrigger : MonoBehaviour
{
    IGameMasterModel gmm;
    public WellController myWellController;
    public GameObject myGameObject;
    Camera camera;
    public GameObject wellEventActivatorButtonPrefab;
    GameObject activationButton;
    public AudioClip myAudio;
    
    public void Awake()

    {
        gmm = GetScripts.GetGameMasterModel();
        
       GameObject guiGameObject = GameObject.Find("UIs");

       
       // The button sits under the UI, not under the well, so it has to be positioned by hand. If
       // UIs or any named child is missing, Find returns null and Awake throws.
       activationButton = Instantiate(wellEventActivatorButtonPrefab,guiGameObject.transform.Find("UITabletDesktop").Find("04_MapUIPanel").Find("EventsButtonsPanel"));
       activationButton.SetActive(false);
       GameObject realButton = activationButton.transform.Find("WellEventActivatorButton").gameObject;
      realButton.gameObject.GetComponent<Button>().onClick.AddListener(StartEvent);
        
    }

    public void Update()
    {
        if (activationButton != null&&activationButton.activeSelf)
        {
            UpdateButtonPosition();
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        

        // CanSwitchState only limits showing the button; leaving the trigger hides it whatever the
        // state.
        if (other.transform.tag == "Player" && gmm.CanSwitchState)
        {
            UpdateButtonPosition();
            activationButton.SetActive(true);
            

        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            activationButton.SetActive(false);
            
        }
    }

    public void StartEvent()
    {
        // Clicks in any other state are ignored and leave the button visible.
        if (gmm.GameState == GameMasterModel.GameStates.MAP
            || gmm.GameState == GameMasterModel.GameStates.TUTORIAL)
        {
            myWellController.StartEvent();
            // The sound plays at the origin because the SFX2D type is used for this non-positional
            // sound.
            AudioManagerModel.Current.Play(myAudio,Vector3.zero,AudioManagerModel.AudioType.SFX2D );
            activationButton.SetActive(false);
        }
    }

    public void UpdateButtonPosition()

    {
        activationButton.transform.position = Camera.main.WorldToScreenPoint(transform.position);
       

        // With a screen height of 1080 the limit is 972: a well at y 500 puts its button at 554,
        // and a well at y 1000 puts it at 946, which keeps it on screen.
        if (activationButton.transform.position.y < Screen.height * 0.9f)
        {
            activationButton.transform.Translate(0,Screen.height * 0.05f,0);
        }
        else
        {
            activationButton.transform.Translate(0,-Screen.height * 0.05f,0);
        }

    }
    public void DestroyEvent()
    {
        Destroy(myGameObject);
    }

    /// <summary>
    /// The button lies under the map panel, not under the well, so it goes with this trigger.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(activationButton);
    }

    public GameObject ActivationButton()
    {
        // WellInterface uses this to show the button again after a donation is closed.
        return activationButton;
    }
}
