/*
 * Shows an activator button when the player enters this trigger. Awake creates the button under
 * the chosen UI's events panel, and it is placed just above or below the object's screen position.
 * StartEvent, run on click or by a direct call, works only in the MAP or TUTORIAL state: it fires
 * the linked EventPlant, plays a 2D sound, destroys the button and destroys the parent object. The
 * flag withButton guards every use of the button and is cleared once the button is gone.
 */
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;

public class EventPlantTrigger : MonoBehaviour
{
    public EventPlant myEventPlant;
    public GameObject myGameObject;
    
    public GameObject plantEventActivatorButtonPrefab;
    public GameObject plantEventActivatorButtonPrefabPhoneUI;

    public AudioClip myAudio;

    public bool withButton = true;
    private IGameMasterModel gmm;
    private Camera camera;
    private GameObject activatorButton;
    public event System.Action OnScoutCollision;  
    
    public void  Awake()
    {
        gmm = GetScripts.GetGameMasterModel();
        // When withButton is false no button is created, so every later access to the button
        // checks this flag first.
        if (withButton)
        {
            if (gmm.CheckIfPhoneUI())
            {
                activatorButton = Instantiate(plantEventActivatorButtonPrefabPhoneUI, GetScripts.GetGameMasterView().getChosenUI().myEventsButtonsPanel.transform);
            }
            else {
                activatorButton = Instantiate(plantEventActivatorButtonPrefab, GetScripts.GetGameMasterView().getChosenUI().myEventsButtonsPanel.transform);
            }            
            activatorButton.SetActive(false);
            // The prefab must have a child named PlantEventActivatorButton with a Button on it, or
            // Find returns null here.
            activatorButton.transform.Find("PlantEventActivatorButton").gameObject.GetComponent<Button>().onClick.AddListener(StartEvent);
        }
    }    

    public void Update()
    {
        if (withButton && activatorButton.activeSelf)
        {
            UpdateButtonPosition();
        }
    }
    
    public void OnTriggerEnter(Collider other) {
        // Entry shows the button only while CanSwitchState is true, but exit hides it in every
        // case.
        if(other.transform.tag == "Player" && gmm.CanSwitchState && withButton){
            UpdateButtonPosition();
            activatorButton.SetActive(true);
        }
    }   

    public void OnTriggerExit(Collider other) {
        if (withButton)
        {
            if (other.transform.tag == "Player")
            {
                activatorButton.SetActive(false);
            }
        }
    }

    public void StartEvent()
    {                
        
        if (gmm.GameState == GameMasterModel.GameStates.MAP || gmm.GameState == GameMasterModel.GameStates.TUTORIAL){
            myEventPlant.StartEvent();

            AudioManagerModel.Current.Play(myAudio, Vector3.zero, AudioManagerModel.AudioType.SFX2D);

            if (withButton) {
                Destroy(activatorButton);
                withButton = false;
            }
            Destroy(transform.parent.gameObject);            
        }        
    }

    public void UpdateButtonPosition()
    {        
        if (withButton) {                     
            activatorButton.transform.position = Camera.main.WorldToScreenPoint(transform.position);

            // The button goes 5% of screen height above the object, or below it when it sits in
            // the top 10%. At a height of 1080, y 900 becomes 954 and y 1000 becomes 946.
            if (activatorButton.transform.position.y < (Screen.height * 0.9f))
            {
                activatorButton.transform.Translate(0f, Screen.height * 0.05f, 0f);
            }
            else {
                activatorButton.transform.Translate(0f, -Screen.height * 0.05f, 0f);
            }
        }
    }

    public void DestroyEvent()
    {
        Destroy(myGameObject);
    }

    /// <summary>
    /// The button lies under the shared UI panel, not under the plant, so it goes with the plant.
    /// </summary>
    public void OnDestroy()
    {
        if (withButton) Destroy(activatorButton);
    }

}
