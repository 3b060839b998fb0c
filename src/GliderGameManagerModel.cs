/*
 * Connects the glider game mode to the game master and the scene view. It listens for game-state
 * changes and, on the first switch into GLIDER, has the view set up the desert, its obstacles and
 * its landing point. Spawning starts on each entry into GLIDER and stops in any other state. The
 * model keeps a cached list of clouds that drones query and shrink as they claim clouds. It also
 * decides, from a hashed counter, whether a random obstacle appears.
 */
using Edelweiss.CloudSystem;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// M of MV(C) MVC
/// </summary>
public class GliderGameManagerModel : GameStatusListener
{
    private GliderGameManagerView _view;
    private List<CS_Cloud> _cloudList;
    private bool setupDone;

    /// <summary>
    /// Registers with the game master right away, so state callbacks can arrive as soon as the
    /// object exists; Reset unregisters it.
    /// </summary>
    public GliderGameManagerModel(GliderGameManagerView view)
    {
        _view = view;
        gameMasterModel = GetScripts.GetGameMasterModel();

        SetupGameStatusListener(gameMasterModel);
    }

    public void Reset()
    {
        TearDownGameStatusListener();
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.GLIDER)
        {
            // setupDone keeps the view's one-time setup from running again when the game returns
            // to GLIDER after a pause or another state.
            if (!setupDone)
            {
                _view.Setup((int)gameMasterModel.GeneratManager.CurrentDesertType, gameMasterModel.IsTutorial);
                _view.SetRandomObstacles(gameMasterModel.IsTutorial);
                _view.SetLandingPoint(gameMasterModel.IsTutorial);
                setupDone = true;
            }
            // Each switch into glider mode, also back from a pause, starts spawning again.
            _view.StartSpawning();
        }
        else
        {
           _view.StopSpawning();
        }
    }

    public CS_Cloud GetClosestCloud(Vector3 startPos)
    {
        // The list is fetched from the view on the first query and then cached. RemoveCloud
        // shrinks this same list, so later queries skip the removed clouds.
        if(_cloudList == null)
        {
            _cloudList = _view.GetCloudList();
        }

        if(_cloudList.Count <= 0)
        {
            return null;
        }
       
        return _view.GetClosestCloud(startPos, _cloudList);   
    }

    public void RemoveCloud(CS_Cloud cloud)
    {
        if (_cloudList.Contains(cloud))
        {
            _cloudList.Remove(cloud);
        }
    }

    public bool HasCloud(CS_Cloud cloud)
    {
        if (_cloudList.Contains(cloud))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the live cached list rather than a copy, so callers that remove entries through
    /// RemoveCloud while iterating it see it shrink.
    /// </summary>
    public List<CS_Cloud> GetCloudList
    {
        get
        {
            return _cloudList;
        }
    }

    public void RequestGuardDrone(Vector3 targetPos)
    {
        _view.RequestGuardDrone(targetPos);
    }

    public GameObject GetPlayer
    {
        get
        {
            return _view.GetPlayer();
        }
    }

    /// <summary>
    /// The counter is static, so all instances share one hash sequence and each call hashes a new
    /// index.
    /// </summary>
    private static int rngCounter = 0;
    public bool ActivateRandomObstacle()
    {
        rngCounter++;
        uint rng = gameMasterModel.GeneratManager.ReturnHash(rngCounter);
        // Returns true when the hash mod 100 is at most ten times the desert number and that
        // number is above 1. For example, desert 3 accepts remainders 0 to 30, which is 31 of 100
        // values. Desert 1 never passes.
        if (rng%100 <= gameMasterModel.GeneratManager.CurrentDesertNumber * 10 && gameMasterModel.GeneratManager != null && gameMasterModel.GeneratManager.CurrentDesertNumber > 1)
        {
            return true;
        }
        return false;
    }
}
