/*
 * Controls one well. It shows either the finished well model or a construction site, depending on
 * the current desert, and raises a static event when its trigger starts the well interaction. It
 * registers as a game status listener in Awake and unregisters in OnDestroy. The well interface
 * sets its water-taken flag, and setting it true removes the trigger component.
 */
using System;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WellController  : GameStatusListenerMono

{

    /// <summary>
    /// The event is static, so every subscriber, such as WellInterface, hears from every well, and
    /// the args say which trigger fired.
    /// </summary>
    public static event EventHandler<DrabeRixWellArgs>OnEventWell;

    public GameObject WellModel;

    public GameObject ConstructionSiteModel;


    IGameMasterModel gmm;
    public WellTrigger myTrigger;

    private bool waterTaken;
  

    public void Awake()
    {
        
        gmm = GetScripts.GetGameMasterModel();
        // This is paired with TearDownGameStatusListener in OnDestroy, so a destroyed well stops
        // receiving state changes.
        SetupGameStatusListener(gmm);

        if (CheckIfDonationDone())
        {
            this.WellModel.SetActive(true);
            this.ConstructionSiteModel.SetActive(false);
        }
        else
        {
            this.WellModel.SetActive(false);
            this.ConstructionSiteModel.SetActive(true);
        }
    }

    public void OnDestroy()
    {
       
        TearDownGameStatusListener();
    }

    public void StartEvent()

    {
        // With no subscriber the event is null and the call does nothing.
        if (OnEventWell != null)
        {
            OnEventWell(this,new DrabeRixWellArgs(myTrigger));
        }
    }

    bool CheckIfDonationDone()
    {
        if (SteamManager.Initialized)
        {
            CSteamID myID = SteamUser.GetSteamID();

            Debug.Log("Steam ID: " + myID);
        }

        IGameMasterView gmv = GetScripts.GetGameMasterView();
        IGameMasterModel gmm = gmv.Model;

        // Desert number 1 counts as no donation, so the construction site shows there, and any
        // other desert number shows the finished well.
        if (gmm.GeneratManager.CurrentDesertNumber == 1)
        {
            return false;
        }
        else
            return true;
    }

    public bool checkWaterTaken()
    {
        return waterTaken;
    }

    public void setWaterTaken(bool ifTaken)
    {
        this.waterTaken = ifTaken;
        // This destroys only the trigger component, with its map button, not its GameObject.
        // Passing false afterwards does not bring it back.
        if (waterTaken)
        {
            Destroy(myTrigger);
        }
    }
    
  
}

public class DrabeRixWellArgs:EventArgs
{
   private readonly WellTrigger _myTrigger;

   public DrabeRixWellArgs(WellTrigger myTrigger)
   {
      _myTrigger = myTrigger;
   }

   public WellTrigger MyTrigger => _myTrigger;
}
