/*
 * Shows or hides a set of cheat buttons and routes cheat actions to the game master, by button or
 * by the G, C, W and F keys. The isActive flag gates both the toggle button and the keys; with it
 * off, the buttons stay hidden after Start and the keys do nothing.
 */
using UnityEngine;

public class Cheats : MonoBehaviour
{

    public GameObject[] cheatButtons;
    private bool cheatsActive;
    //used to turn cheats on/off
    public bool isActive;

    private IGameMasterModel gmm;

    public void Start()
    {
        // The cheat actions use gmm, so they rely on Start having run.
        gmm = GetScripts.GetGameMasterModel();

        cheatsActive = false;
        // Every cheat button starts hidden, whatever isActive is.
        ToggleCheats(cheatsActive);
    }

    //button onClick for cheats
    public void ButtonToggleCheats()
    {
        if (isActive)
        {
            cheatsActive = !cheatsActive;
            ToggleCheats(cheatsActive);
        }
    }

    private void ToggleCheats(bool targetState)
    {
        //toggle buttons
        foreach (GameObject go in cheatButtons)
        {
            // Null entries in the array are skipped.
            if (go != null)
            {
                go.SetActive(targetState);
            }
        }
    }

    public void StartPreGlider()
    {
        gmm.StartPreGlider();
    }

    public void StartCity()
    {
        gmm.StartCity();
    }

    public void AddWater()
    {
        // Each call adds 5 water.
        gmm.StatsManager.WaterManager.ChangeCurrentWater(5.0f);
    }

    public void StartEndGame()
    {
        gmm.StartFinalStage();
    }

    private void Update()
    {
        if (!isActive) { return; }
        //Cheats
        if (Input.GetKeyDown(KeyCode.G))
        {
            StartPreGlider();
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            StartCity();
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            AddWater();
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            StartEndGame();
        }
    }
}
