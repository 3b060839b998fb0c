/*
 * Map trigger that starts a quest event. With withButton set, Awake creates a hidden activator
 * button under the chosen UI's events panel, wired to StartEvent; without it, entering starts the
 * event at once. SetQuest must run first, because it supplies the quest and arms the trigger.
 * StartEvent works on the MAP or TUTORIAL state. It updates the achievement counter and Steam
 * visits, starts the quest, plays the sound and points the event camera here. It then destroys the
 * button and clears withButton.
 */
using Cinemachine;
using SimpleMan.Extensions;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DesertEventTrigger : MonoBehaviour, IDesertFader
{
    IGameMasterModel gmm;
    public Quest myQuest;
    public GameObject myGameObject;
    public GameObject eventActivatorButtonPrefab;
    public GameObject eventActivatorButtonPrefabPhoneUI;

    public event Action OnScoutCollision;
    Camera camera;
    public AudioClip myAudio;

    private bool isActive;
    private GameObject activatorButton;

    /// <summary>
    /// Cleared once the event starts; after that, entering the trigger calls StartEvent directly
    /// while isActive stays true.
    /// </summary>
    public bool withButton = true;

    public void Awake()
    {
        gmm = GetScripts.GetGameMasterModel();
        if (withButton)
        {
            if (gmm.CheckIfPhoneUI())
            {
                activatorButton = Instantiate(eventActivatorButtonPrefabPhoneUI, GetScripts.GetGameMasterView().getChosenUI().myEventsButtonsPanel.transform);
            }
            else
            {
                activatorButton = Instantiate(eventActivatorButtonPrefab, GetScripts.GetGameMasterView().getChosenUI().myEventsButtonsPanel.transform);
            }

            activatorButton.SetActive(false);

            activatorButton.transform.Find("EventActivatorButton").gameObject.GetComponent<Button>().onClick.AddListener(StartEvent);
        }
    }

    public void Update()
    {
        // Keeps the button over the event, but only while it is shown.
        if (withButton && activatorButton.activeSelf)
        {
            UpdateButtonPosition();
        }
    }

    public void SetQuest( Quest myQuest)
    {
        this.myQuest = myQuest;
        isActive = true;
    }
    public void SetQuest(int questID)
    {
        SetQuest(GetScripts.GetGameMasterModel().QuestDatabase.QuestByID(questID));
    }

    public void SetActive(bool isActive)
    {
        this.isActive = isActive;
    }

    public void OnTriggerEnter(Collider other)
    {
        // Entry counts only for the player, while the model allows a state switch and the trigger
        // is armed.
        if (other.transform.tag == "Player" && gmm.CanSwitchState && isActive)
        {
            if (withButton)
            {
                UpdateButtonPosition();
                activatorButton.SetActive(true);
            } else
            {
                StartEvent();
            }
        }

        if (other.gameObject.tag == "ScoutBird" && OnScoutCollision != null)
        {
            OnScoutCollision();
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (withButton && other.transform.tag == "Player")
        {
            activatorButton.SetActive(false);
        }
    }

    public void StartEvent()
    {
        if (gmm.GameState == GameMasterModel.GameStates.MAP || gmm.GameState == GameMasterModel.GameStates.TUTORIAL)
        {
            {
                AchievementManager achievementManager = GetScripts.GetAchievementManager();
                // eventMesh 7 casts to RANDOM and gets no counter. Other values map to
                // ACHIEVEMENT_ plus 27 plus the mesh number, so eventMesh 2 updates
                // ACHIEVEMENT_29.
                if (achievementManager != null && myQuest.eventMesh != 7)
                {
                    int counterNumber = 27 + myQuest.eventMesh;
                    achievementManager.updateAchievementAddValue("ACHIEVEMENT_" + counterNumber.ToString(), 1);
                }
            } //Achievement Manager Update
            {
                SteamScript steamScript = GetScripts.GetSteamScript();
                if (steamScript != null)
                {
                    steamScript.addVisit((EncounterType)myQuest.eventMesh);
                }
            }
            myQuest.StartEvent(transform.position, this);
            AudioManagerModel.Current.Play(myAudio, Vector3.zero, AudioManagerModel.AudioType.SFX2D);
            DesertMapCamera desertMapCamera = GameObject.FindWithTag("DesertMap").GetComponent<DesertMapCamera>();
            if (desertMapCamera != null && withButton) //With Button is to ignore Tutorialtrigger etc. weil der zur alten Kamera zurückswitchen soll.
            {
                desertMapCamera.setEventCameraTarget(this.gameObject.transform);
                desertMapCamera.eventCamera.GetComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize = 25;
                desertMapCamera.changeCamera(true);
            }
            if (withButton)
            {
                withButton = false;
                Destroy(activatorButton);
            }

        }

    }

    public void UpdateButtonPosition()
    {
        if (withButton)
        {
            activatorButton.transform.position = Camera.main.WorldToScreenPoint(transform.position);
            // Example: on a 1000-pixel-high screen, a point at y 400 moves up to 450, while one at
            // 950 moves down to 900.
            if (activatorButton.transform.position.y < Screen.height * 0.9f)
            {
                activatorButton.transform.Translate(0, Screen.height * 0.05f, 0);
            } else
            {
                activatorButton.transform.Translate(0, -Screen.height * 0.05f, 0);
            }
        }
    }

    public void DestroyEvent()
    {
        // Destroys myGameObject, which need not be this trigger's own object.
        Destroy(myGameObject);
    }

    /// <summary>
    /// The button lies under the shared UI panel, not under the event, so it goes with the event.
    /// </summary>
    public void OnDestroy()
    {
        if (withButton) Destroy(activatorButton);
    }

    /// <summary>
    /// Member order matters, because StartEvent casts eventMesh straight to this type.
    /// </summary>
    public enum EncounterType
    {
        CAVE,
        CACTUS,
        CAMP,
        HOUSE,
        SHACK,
        PLANE,
        TRUCK,
        RANDOM
    }
}
