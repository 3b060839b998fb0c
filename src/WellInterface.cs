/*
 * Donation popup for wells. It learns which well trigger is active from WellController's static
 * event and shows itself only in the DONATION game state. When shown it turns on exactly one of
 * its popups. Its actions either close it and re-enable the trigger's map button, or add water,
 * mark the well as used and end the donation state.
 */
using System.Net.NetworkInformation;
using Steamworks;
using UnityEngine;

public class WellInterface : Interface
{
    public GameObject MakeDonationPopUp, NoInternetConnectionPopUp, ActiveWellPopUp;
    public GameObject DonationProcessPopUp;

    private WellTrigger myTrigger;

    public void Awake()
    {
        // It subscribes in Awake and unsubscribes in OnDestroy, so the static event never keeps a
        // destroyed interface.
        WellController.OnEventWell += OnEventWell;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        WellController.OnEventWell -= OnEventWell;
    }

    private void OnEventWell(object sender, DrabeRixWellArgs e)
    {
        setMyTrigger(e.MyTrigger);
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        // Any state other than DONATION hides the interface, so it closes on its own when the
        // donation ends.
        if (newState == GameMasterModel.GameStates.DONATION)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public override void HandleGameStateDonation()
    {
        Show();
    }

    public override void Show()

    {
        // All popups are cleared first, so an earlier choice cannot stay visible beside the new
        // one.
        DonationProcessPopUp.SetActive(false);
        MakeDonationPopUp.SetActive(false);
        ActiveWellPopUp.SetActive(false);
        NoInternetConnectionPopUp.SetActive(false);
        
       if (!reachServer())
        {
            NoInternetConnectionPopUp.SetActive(true);
        }
       else if (donationMade())
       {
           ActiveWellPopUp.SetActive(true);
       }
       else
        {
             MakeDonationPopUp.SetActive(true);
        }


        base.Show();
    }

   
    
    bool reachServer()
    {
        
        return true;
    }

    bool donationMade()
    {
        IGameMasterView gmv = GetScripts.GetGameMasterView();
        IGameMasterModel gmm = gmv.Model;

        // This is the same desert-number rule WellController uses to pick its model, so the popup
        // and the visible well agree.
        if (gmm.GeneratManager.CurrentDesertNumber == 1)
        {
            return false;
        }
        else
            return true;
    }

    /// <summary>
    /// myTrigger is set only after a well event has been received, so this needs a prior
    /// OnEventWell call.
    /// </summary>
    public void HideDonation()
    {
        gameMasterModel.StopDonation();
        // WellTrigger.StartEvent hid this button, so closing without taking water makes it
        // available again.
        myTrigger.ActivationButton().SetActive(true);
        
    }

  
    
    public void GetWater(float waterAmount)
    {
        gameMasterModel.StatsManager.WaterManager.ChangeCurrentWater(waterAmount);
        // This destroys the trigger component, and through its OnDestroy the map button too, which
        // is why the button is not re-enabled here as it is in HideDonation.
        myTrigger.myWellController.setWaterTaken(true);
        gameMasterModel.StopDonation();
    }

    public void setMyTrigger(WellTrigger newTrigger)
    {
        myTrigger = newTrigger;
    }
}
