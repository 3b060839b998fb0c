/*
 * Builds and runs a glider level. Setup instantiates a random map variant for the chosen desert
 * type, adds the player if none exists, loads the pathfinding graph and, outside the tutorial,
 * spawns scouts. The model is created in OnEnable and dropped in OnDisable, so Model is null while
 * the component is disabled. Drones are instantiated above a random spawner and parented here, and
 * scouts and the harvester receive the model. After StartSpawning, Update counts down to a single
 * harvester spawn.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Pathfinding;
using Edelweiss.CloudSystem;

public class GliderGameManagerView : MonoBehaviour 
{
	public Transform[] spawners;
	/// <summary>
	/// Filled by Setup from the map's HarvestersController, so SpawnHarvester needs Setup to have
	/// run first.
	/// </summary>
	private Transform[] harvesterSpawners;
	public Transform guardPrefab;
	public Transform scoutPrefab;
	public Transform harvesterPrefab;
	public Transform landingSpotPrefab;
	
	private float spawnTime;
	public float spawnRate;
	private bool canSpawn;
	
	GliderGameManagerModel _model;
	
	public int scoutCount;

	public float harvesterCountdown;
	/// <summary>
	/// Accumulates seconds only while spawning is on, and drives the one-time harvester spawn in
	/// Update.
	/// </summary>
	private float timeToHarvester = 0f;
	bool harvesterSpawned = false;

	public Transform playerPrefab;

	public TransformArray[] mapPrefabs;
	
	private int guardCount;
	private bool myIsTutorial;
	private Transform _player;
	
	public event System.Action OnMapSet;
	
	public void Awake()	{}
	

	public void OnEnable () 
	{
		_model = new GliderGameManagerModel (this);
		guardCount = 0;
	}
	
	public void OnDisable () 
	{
		_model.Reset ();
		_model = null;
	}
	
	public void StartSpawning ()
	{
		canSpawn = true;
		spawnTime = Time.time + spawnRate;
	}
	
	public void StopSpawning ()
	{
		canSpawn = false;
	}

	public List<CS_Cloud> GetCloudList() 
	{
		List<CS_Cloud> list = new List<CS_Cloud>(GetComponentsInChildren<CS_Cloud>());
		return list;
	}

	/// <summary>
	/// Sorts the caller's list in place by squared distance to startPos, so the list stays
	/// reordered afterwards; returns null when the list is empty.
	/// </summary>
	public CS_Cloud GetClosestCloud(Vector3 startPos, List<CS_Cloud> cloudList) 
	{	
		if( cloudList.Count > 0)
		{
			cloudList.Sort(delegate (CS_Cloud p1, CS_Cloud p2) {	return (GetDistance(startPos, p1.transform.position).CompareTo(GetDistance(startPos, p2.transform.position)));});
		} else 
		{
			return null;
		}
		return cloudList[0];
	}

	public GliderGameManagerModel Model
	{
		get {return _model;}
	}
	
	// REQUESTS
	public void RequestGuardDrone (Vector3 targetPos) 						
	{
		// Random.Range with ints excludes the upper bound, so every index is valid, but spawners
		// must not be empty.
		Transform drone = CreateAtSpawner (spawners[Random.Range(0, spawners.Length)], guardPrefab);
		GuardDrone guard = drone.GetComponent <GuardDrone>();
		guard.AlarmAtPos(targetPos);
		guardCount ++;
		
		SteamScript steam = GetScripts.GetSteamScript();
		if ( steam != null ) {steam.onGuardSpawned(guardCount);}
	}
	
	public void SpawnScouts ()
	{
		for (int i=0; i<scoutCount; i++)
		{
			Transform drone = CreateAtSpawner (spawners[Random.Range(0, spawners.Length)], scoutPrefab);
			ScoutDrone scout = drone.GetComponent <ScoutDrone>();
			scout.StartScout (_model);
		}
	}	
	
	public void SpawnHarvester ()
	{
		Transform drone = CreateAtSpawner (harvesterSpawners[Random.Range(0, harvesterSpawners.Length)], harvesterPrefab);
		HarvesterDrone harvester = drone.GetComponent <HarvesterDrone>();
		harvester.StartHarvester (_model);
	}
	
	
	public GameObject GetPlayer ()
	{
		if (_player == null) 
		{
			_player = GameObject.Find("Player").transform;
		}
		
		return _player.gameObject;
	}
	
	public void Setup(int desertType, bool isTutorial)
	{
		myIsTutorial = isTutorial;

		Transform tempMap;
		// Picks one variant at random from the list for this desert type; for example, desertType
		// 1 with three variants gives index 0, 1 or 2.
		tempMap = mapPrefabs[desertType].transforms[Random.Range (0, mapPrefabs[desertType].transforms.Length)];
		
		Transform map;
		map = GameObject.Instantiate(tempMap, Vector3.zero, Quaternion.identity) as Transform;
		map.SetParent(transform);

		harvesterSpawners = map.GetComponent<HarvestersController>().harvesterSpawners;

		//load player
		if (this._player == null) 
		{
			_player = GameObject.Instantiate(playerPrefab, Vector3.zero, Quaternion.identity) as Transform;		
			_player.SetParent(transform);
		}

		GraphLoader.LoadGraph(System.IO.Path.Combine(Application.streamingAssetsPath, "AStarPaths/Glider_1_Graph.bytes"));

		//load drones
		if(!myIsTutorial)
		{
			SpawnScouts();
			
		}

	}

	public void SetRandomObstacles(bool isTutorial)
	{
		GameObject[] list;
		list = GameObject.FindGameObjectsWithTag("RandomGliderObstacles");

		foreach(GameObject item in list)
		{
			if(isTutorial){item.SetActive(false);} else
			{
				// Outside the tutorial, each tagged obstacle is switched on or off by its own
				// model roll; in the tutorial all of them are hidden.
				item.SetActive(Model.ActivateRandomObstacle());
			}
		}
	}

	public void SetLandingPoint(bool isTutorial)
	{
		if(!isTutorial)
		{
			
			GameObject[] list;
			list = GameObject.FindGameObjectsWithTag("LandingSpot");

			// With no tagged spots nothing is placed; otherwise one spot is picked at random and
			// the marker becomes its child.
			if(list.Length > 0)
			{
				Transform spot;
				spot = list[Random.Range(0, list.Length)].transform;
				Transform landingSpot;
				landingSpot = GameObject.Instantiate(landingSpotPrefab, spot.position, Quaternion.identity) as Transform;
				landingSpot.SetParent(spot);
			}
		}
	}

	// HELPERS
	private float GetDistance(Vector3 startPos, Vector3 cloudPos)
	{
		// Squared length gives the same ordering as real distance without a square root.
		return (startPos - cloudPos).sqrMagnitude;
	}
	
	private Transform CreateAtSpawner (Transform mySpawner, Transform prefab)
	{
		Transform go = GameObject.Instantiate(
			prefab, 
			mySpawner.position+Vector3.up*5f, 
			mySpawner.rotation) as Transform;
		go.SetParent (transform);
		return go;
	}

	private void Update()
	{
		if(!myIsTutorial)
		{
			if (canSpawn && timeToHarvester < harvesterCountdown && !harvesterSpawned)
			{
			    timeToHarvester += Time.deltaTime;
			}

			// For example, with harvesterCountdown 30 the harvester appears after 30 seconds of
			// frames with spawning enabled; StopSpawning pauses the count, and harvesterSpawned
			// keeps it to one harvester.
			if(timeToHarvester >= harvesterCountdown && !harvesterSpawned)
			{
			    SpawnHarvester();
			    harvesterSpawned = true;
			}
		}
	}
	
}

/// <summary>
/// Lets the inspector serialise the per-desert array of map variants, since Unity does not
/// serialise nested arrays directly.
/// </summary>
[System.Serializable]
public class TransformArray
{
	public Transform[] transforms;
}
