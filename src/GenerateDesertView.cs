/*
 * Builds the desert map in the scene from calls made by the generator and its GenerateDesertModel.
 * It places terrain plates along the x axis at 150-unit steps, then start and end plates, clouds,
 * quest events, hidden items, relics, plants, harvesters and border patrols, and parents each
 * under this object. CreateDesertPlates stores the start and end plate in fields, so it must run
 * before PlaceEndPlate. Quests are picked by hash from unused lists in a QuestDatabase that is
 * fetched on first use, and each pick is marked used. LoadDesert rebuilds the same kinds of
 * objects from SaveFile.current instead of from hashes, then restores the player pose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GenerateDesertView : MonoBehaviour {
    #region fields
    /// <summary>
    /// Replaces the sand desert start plate when the desert number is 1.
    /// </summary>
    public Transform firstStartPoint;
    /// <summary>
    /// Indexed by the int value of GenerationManager.DesertType, like startPlates and endPlates, so
    /// the order of these arrays must match that enum.
    /// </summary>
    public Transform[] lastCities;
    public GameObject[] desertPrefabs;
    public GameObject[] savannaPrefabs;
    public GameObject[] mountainsPrefabs;
    /// <summary>
    /// Set by CreateDesertPlates and read by PlaceEndPlate; both are null until CreateDesertPlates
    /// has run once.
    /// </summary>
    Transform startPlate;
    Transform endPlate;
    public GameObject[] cloudPrefabs;
    /// <summary>
    /// Filled by CheckForQuestDatabase, which every public path calls before reading this field.
    /// </summary>
    private QuestDatabase questDatabase;
    public GameObject[] eventPrefabs;
    public GameObject hiddenItemPrefab;
    public GameObject AHRelictPrefab;
    public Sprite[] AHRelictSprites;
    public GameObject plantEventPrefab;
    public Transform[] startPlates;
    public Transform[] endPlates;
    public Transform playerTransform;
    public Transform harvesterPrefab;
    public Transform boarderControlPrefab;
    #endregion

    /// <summary>
    /// Must be assigned before SetHarvester, SetBorderControl or LoadDesert, since these read
    /// positions or MapBorders from it.
    /// </summary>
    GenerateDesertModel model;
    public GenerateDesertModel Model {
        get { return model; }
        set { model = value; }
    }

    /// <summary>
    /// Lets the model release what it holds when this view is destroyed; nothing happens if no
    /// model was assigned.
    /// </summary>
    public void OnDestroy() {
        Debug.LogWarning("Tearing Down Generate Desert Model");
        if (Model != null) {
            Model.TearDown();
        }
    }

    /// <summary>
    /// Instantiates plate plateNumber from the set for desertType, centred at x = 150 * position +
    /// 75 and z = 75, so position 2 lands at x 375. It also records the start and end plate for the
    /// later PlaceEndPlate call.
    /// </summary>
    public void CreateDesertPlates(int plateNumber, int position, GenerationManager.DesertType desertType, int desertNumber) {
        // Mountains is the fallback when desertType matches no case below.
        GameObject[] myPlates = mountainsPrefabs;
        endPlate = ChooseEndPlate(desertType, desertNumber);
        startPlate = startPlates[(int)desertType];
        switch (desertType) {
            case GenerationManager.DesertType.MOUNTAINS: {
                    myPlates = mountainsPrefabs;
                    break;
                }
            case GenerationManager.DesertType.SAVANNA: {
                    myPlates = savannaPrefabs;
                    break;
                }
            case GenerationManager.DesertType.SANDDESERT: {
                    myPlates = desertPrefabs;
                    if (desertNumber == 1) {
                        startPlate = firstStartPoint;
                    }
                    break;
                }
        }
        // plateNumber must be below the length of the chosen array; PlatePrefabLenght reports only
        // the sand desert array's length.
        GameObject newObject = Instantiate(myPlates[plateNumber],
            new Vector3(150 * position + 75, 0, 75),
            Quaternion.identity);
        newObject.transform.SetParent(transform);
    }

    public void SetHarvester() {
        SetAtRandomPos(harvesterPrefab);
    }

    public void SetBorderControl() {
        Transform boarderControlObj = SetAtRandomPos(boarderControlPrefab);
        BorderPatrolView boarderControlScript = boarderControlObj.GetComponent<BorderPatrolView>();
        boarderControlScript.StartRoaming(Model.MapBorders);
    }

    /// <summary>
    /// Keeps drawing random positions from the model, lifted 5 units, until the object's collider
    /// lies outside the main camera's view, so a new object never pops up on screen. There is no
    /// cap on the number of tries.
    /// </summary>
    private Transform SetAtRandomPos(Transform prefab) {
        Transform obj = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        bool inCamOfSet = true;
        while (inCamOfSet) {
            Vector3 pos = Model.CalculateRandomPosition();
            pos += Vector3.up * 5;
            obj.position = pos;
            inCamOfSet = CheckTeleportIntoCamera(obj.gameObject);
        }

        obj.SetParent(transform);

        return obj;
    }
    /// <summary>
    /// Used when loading a save: the stored position is used as is, with no camera check and no
    /// 5-unit lift.
    /// </summary>
    private Transform LoadAtPos(Transform prefab, Vector3 position) {
        Transform obj = Instantiate(prefab, position, Quaternion.identity);

        obj.SetParent(transform);

        return obj;
    }

    /// <summary>
    /// Desert number 5 gets the last city for its type instead of the ordinary end plate.
    /// </summary>
    public Transform ChooseEndPlate(GenerationManager.DesertType desertType, int desertNumber) {
        if (desertNumber == 5)
            return lastCities[(int)desertType];
        return endPlates[(int)desertType];
    }

    /// <summary>
    /// Places the end plate one slot past the last plate, at x = 150 * numOfPlates + 75 (3 plates
    /// give x 525), and the start plate one slot before the first, at x -75.
    /// </summary>
    public void PlaceEndPlate(int numOfPlates) {
        Transform endPos = Instantiate(endPlate, new Vector3(150 * numOfPlates + 75, 0, 75), Quaternion.identity);
        endPos.SetParent(transform);

        Transform startPos = Instantiate(startPlate, new Vector3(-75, 0, 75), Quaternion.identity);
        startPos.SetParent(transform);
    }

    /// <summary>
    /// The camera and grid components are expected on this same GameObject.
    /// </summary>
    public void StartCamera(int length) {
        DesertMapCamera desertCamScript = GetComponent<DesertMapCamera>();
        desertCamScript.CalculateMinMax(length);
        desertCamScript.Activate();
    }

    public void StartGrid() {
        DesertGridMover desertGrid = GetComponent<DesertGridMover>();
        desertGrid.StartGrid();
    }

    /// <summary>
    /// The quest is chosen from the hash, so the same hash and the same state of the unused lists
    /// give the same quest.
    /// </summary>
    public void PlaceEvents(Vector3 position, uint hash, GenerateDesertModel.QuestType questType, int desertNumber) {
        CheckForQuestDatabase();
        Quest myQuest = ChooseQuest(questType, desertNumber, hash);
        InstantiateEvent(myQuest, position);
    }

    /// <summary>
    /// Places one quest by ID without reading or updating the unused lists.
    /// </summary>
    public void PlaceSequel(Vector3 position, int questID) {
        CheckForQuestDatabase();
        Quest myQuest = questDatabase.QuestByID(questID);
        InstantiateEvent(myQuest, position);
    }

    /// <summary>
    /// eventMesh indexes eventPrefabs. The trigger is looked up in children, so it may sit below
    /// the prefab root.
    /// </summary>
    private void InstantiateEvent(Quest myQuest, Vector3 position) {
        GameObject newEvent = Instantiate(eventPrefabs[myQuest.eventMesh],
            position, Quaternion.identity);

        // If parenting fails, only a log line is written; the trigger setup below still runs on
        // newEvent.
        if (newEvent != null && transform != null)
            newEvent.transform.SetParent(transform);
        else
            Debug.Log("Can't parent new event: '" + newEvent + "' to: " + transform);

        DesertEventTrigger desertEventScript = newEvent.GetComponentInChildren<DesertEventTrigger>();
        desertEventScript.SetQuest(myQuest);
    }

    /// <summary>
    /// SetItems runs only when parenting succeeded.
    /// </summary>
    public void InstantiateHiddenItem(Vector3 position) {
        GameObject newHiddenItem = Instantiate(hiddenItemPrefab, position, Quaternion.identity);
        if (newHiddenItem != null && transform != null) {
            newHiddenItem.transform.SetParent(transform);
            HiddenItem script = newHiddenItem.GetComponent<HiddenItem>();
            script.SetItems();
        }
        else
            Debug.Log("Can't parent new hidden item: '" + newHiddenItem + "' to: " + transform);

    }

    public void InstantiateAirheartRelict(Vector3 position) {
        GameObject newAHRelict = Instantiate(AHRelictPrefab, position, Quaternion.identity);
        if (newAHRelict != null && transform != null) {
            AHRelictTrigger script = newAHRelict.GetComponent<AHRelictTrigger>();
            if (script != null) {
                // Random.Range with int bounds excludes the upper bound, so the ID is always a
                // valid index into AHRelictSprites as long as the array has at least one sprite.
                script.setID(UnityEngine.Random.Range(0, AHRelictSprites.Length));
                script.setSprite(AHRelictSprites[script.myID]);
            }
            newAHRelict.transform.SetParent(transform);
        }
        else
            Debug.Log("Can't parent new relict: '" + newAHRelict + "' to: " + transform);
    }

    public void InstantiatePlantEvent(Vector3 position, Plant myPlant) {
        GameObject newPlant = Instantiate(plantEventPrefab, position, Quaternion.identity);
        if (newPlant != null && transform != null) {
            newPlant.transform.SetParent(transform);
            // The plant type is stored as its int enum value; LoadDesert writes a saved int into
            // the same field.
            newPlant.GetComponent<EventPlant>().myPlantType = (int)myPlant.type;
        }
        else
            Debug.Log("Can't parent new plant event: '" + newPlant + "' to: " + transform);
    }

    public void PlaceClouds(Vector3 position, uint hash, Vector3 direction, KeyValuePair<Vector2, Vector2> border) {
        // Maps hash % 100 (0..99) onto a prefab index. With 5 prefabs the step is 0.04: 50 gives
        // 2, 87 gives round(3.48) = 3 and 88 gives round(3.52) = 4. The last prefab is therefore
        // reached only from 88 upward.
        int randomNumb = Mathf.RoundToInt(((float)(cloudPrefabs.Length - 1) / 100) * (hash % 100));
        GameObject newCloud = Instantiate(cloudPrefabs[randomNumb],
                         position, Quaternion.identity);
        newCloud.transform.SetParent(transform);
        CloudMovement cloudScript = newCloud.GetComponent<CloudMovement>();
        cloudScript.Activate(direction, border);
        // Keeps the prefab index; LoadDesert uses the same int as the key to re-create clouds.
        cloudScript.CloudType = randomNumb;
    }

    /// <summary>
    /// Returns true only when five downward rays all miss layers 10 and 11 within 100 units: one at
    /// pos and one each 5 units left, right, forward and back. The rays start 100 units above pos,
    /// so they reach down to pos's height.
    /// </summary>
    public bool CheckObstacles(Vector3 pos) {
        LayerMask mask = (1 << 10) | (1 << 11);
        Vector3 myPos = pos + Vector3.up * 100;
        Debug.DrawLine(myPos, myPos - Vector3.up * 100, Color.gray, 10f);
        if (Physics.Raycast(myPos, -Vector3.up, 100f, mask)) {
            return false;
        }
        else if (Physics.Raycast(myPos + Vector3.left * 5, -Vector3.up, 100f, mask)) {
            return false;
        }
        else if (Physics.Raycast(myPos + Vector3.right * 5, -Vector3.up, 100f, mask)) {
            return false;
        }
        else if (Physics.Raycast(myPos + Vector3.forward * 5, -Vector3.up, 100f, mask)) {
            return false;
        }
        else if (Physics.Raycast(myPos - Vector3.forward * 5, -Vector3.up, 100f, mask)) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns false when pos is within 35 units of the player. 1225 is 35 squared, so squared
    /// lengths are compared and no square root is needed. The height difference counts too.
    /// </summary>
    public bool CheckCloudPlayerDistance(Vector3 pos) {
        Vector3 direction = playerTransform.position - pos;
        Debug.DrawLine(playerTransform.position, playerTransform.position + Vector3.up * 100, Color.magenta, 5f);
        if (direction.sqrMagnitude < 1225) {
            // closest is used only for the debug line: the point 35 units from the player towards
            // pos.
            Vector3 closest = playerTransform.position - direction.normalized * 35;
            closest.y = playerTransform.position.y;

            Debug.DrawLine(playerTransform.position, closest, Color.red, 5f);
            Debug.DrawLine(pos, pos + Vector3.up * 100, Color.red, 5f);
            return false;
        }
        Debug.DrawLine(pos, pos + Vector3.up * 100, Color.green, 5f);
        return true;
    }

    /// <summary>
    /// Counts only desertPrefabs, not the savanna or mountain arrays.
    /// </summary>
    public int PlatePrefabLenght {
        get { return desertPrefabs.Length; }
    }

    #region Save
    /// <summary>
    /// Restores the map from SaveFile.current: quests by ID, clouds by prefab index, harvesters,
    /// patrols, then hidden items, relics and plants, and last the player pose. The first four
    /// lists are read without a null check; the last three are skipped when null.
    /// </summary>
    public void LoadDesert(Vector3 direction, KeyValuePair<Vector2, Vector2> border) {
        List<KeyValuePair<int, SerializedVector3>> questList = SaveFile.current.QuestList;
        CheckForQuestDatabase();
        foreach (KeyValuePair<int, SerializedVector3> pair in questList) {
            GameObject newEvent = Instantiate(eventPrefabs[questDatabase.QuestByID(pair.Key).eventMesh],
            pair.Value.Vector3, Quaternion.identity);
            newEvent.transform.SetParent(transform);

            DesertEventTrigger desertEventScript = newEvent.GetComponentInChildren<DesertEventTrigger>();
            // Passes the quest ID, not a Quest object as InstantiateEvent does.
            desertEventScript.SetQuest(pair.Key);
        }

        List<KeyValuePair<int, SerializedVector3>> cloudList = SaveFile.current.CloudList;
        foreach (KeyValuePair<int, SerializedVector3> pair in cloudList) {
            GameObject newCloud = Instantiate(cloudPrefabs[pair.Key],
                         pair.Value.Vector3, Quaternion.identity);
            newCloud.transform.SetParent(transform);
            CloudMovement cloudScript = newCloud.GetComponent<CloudMovement>();
            cloudScript.Activate(direction, border);
            cloudScript.CloudType = pair.Key;
        }

        List<SerializedVector3> harvesterList = SaveFile.current.MapHarvesters;
        foreach (SerializedVector3 pair in harvesterList) {
            LoadAtPos(harvesterPrefab, pair.Vector3);
        }

        List<SerializedVector3> patrolList = SaveFile.current.PatrolList;
        foreach (SerializedVector3 pair in patrolList) {
            Transform boarderControlObj = LoadAtPos(boarderControlPrefab, pair.Vector3);
            BorderPatrolView boarderControlScript = boarderControlObj.GetComponent<BorderPatrolView>();
            Debug.Log("Map borders: " + Model.MapBorders);
            // Patrols need Model set here, just as with newly placed ones.
            boarderControlScript.StartRoaming(Model.MapBorders);
        }

        List<KeyValuePair<int[], SerializedVector3>> hiddenItemList = SaveFile.current.HiddenItemsList;
        if (hiddenItemList != null) {
            foreach (KeyValuePair<int[], SerializedVector3> pair in hiddenItemList) {
                GameObject newHiddenItem = Instantiate(hiddenItemPrefab, pair.Value.Vector3, Quaternion.identity);
                if (newHiddenItem != null && transform != null) {
                    newHiddenItem.transform.SetParent(transform);
                    HiddenItem script = newHiddenItem.GetComponent<HiddenItem>();
                    script.LoadItems(pair.Key);
                }
                else
                    Debug.Log("Can't parent new hidden item: '" + newHiddenItem + "' to: " + transform);
            }
        }

        List<KeyValuePair<int, SerializedVector3>> ahRelictList = SaveFile.current.AHRelictsList;
        if (ahRelictList != null) {
            foreach (KeyValuePair<int, SerializedVector3> pair in ahRelictList) {
                GameObject newAHRelict = Instantiate(AHRelictPrefab, pair.Value.Vector3, Quaternion.identity);
                if (newAHRelict != null && transform != null) {
                    newAHRelict.transform.SetParent(transform);
                    AHRelictTrigger script = newAHRelict.GetComponent<AHRelictTrigger>();
                    if (script != null) {
                        // Reuses the saved relic ID, so the same sprite is shown; that ID must
                        // still be within AHRelictSprites.
                        script.setID(pair.Key);
                        script.setSprite(AHRelictSprites[script.myID]);
                    }
                }
                else
                    Debug.Log("Can't parent new hidden item: '" + newAHRelict + "' to: " + transform);
            }
        }

        List<KeyValuePair<int, SerializedVector3>> plantList = SaveFile.current.PlantsList;
        if (plantList != null) {
            foreach (KeyValuePair<int, SerializedVector3> pair in plantList) {
                GameObject p = Instantiate(plantEventPrefab, pair.Value.Vector3, Quaternion.identity);
                if (p != null && transform != null) {
                    p.transform.SetParent(transform);
                    p.GetComponent<EventPlant>().myPlantType = pair.Key;
                }
                else
                    Debug.Log("Can't parent new hidden item: '" + p + "' to: " + transform);
            }
        }

        // Key holds the saved position and Value the Euler rotation.
        PositionPlayer(SaveFile.current.playerPosRot.Key.Vector3, SaveFile.current.playerPosRot.Value.Vector3);
    }

    /// <summary>
    /// Destroys every object in the scene tagged Cloud, not only those under this object.
    /// </summary>
    public void ResetOnDeportation() {
        PositionPlayer(ValueSettings.PLAYER_START_POSITION, ValueSettings.PLAYER_START_ROTATION);
        GameObject[] possibleClouds = GameObject.FindGameObjectsWithTag("Cloud");
        foreach (GameObject myCloud in possibleClouds) {
            Destroy(myCloud);
        }
    }

    /// <summary>
    /// The player controller is told through SetStartPositions after its transform has been moved.
    /// </summary>
    private void PositionPlayer(Vector3 position, Vector3 rotation) {
        this.playerTransform.position = position;
        this.playerTransform.rotation = Quaternion.Euler(rotation);

        DesertPlayerController playerScript = playerTransform.GetComponent<DesertPlayerController>();
        playerScript.SetStartPositions();
    }

    /// <summary>
    /// Story quests come from the unused list for this desert, where desertNumber 1 uses index 0.
    /// POI quests use a shared list, and any other type uses the random encounter list. An empty
    /// list is refilled through ResetUnusedExtern before the pick.
    /// </summary>
    private Quest ChooseQuest(GenerateDesertModel.QuestType questType, int desertNumber, uint hash) {
        List<int> usableLists;
        if (questType == GenerateDesertModel.QuestType.Story) {
            if (questDatabase.UnusedStoryLists[desertNumber - 1].Count <= 0) {
                Debug.Log("No Stories for desert '" + desertNumber + "' left, reshuffeling.");
                // Story lists are refilled through the PointOfInterest reset with the flag set to
                // true.
                questDatabase.ResetUnusedExtern(Quest.QuestType.PointOfInterest, true);
            }
            usableLists = questDatabase.UnusedStoryLists[desertNumber - 1];
        }
        else if (questType == GenerateDesertModel.QuestType.POI) {
            if (questDatabase.UnusedQuestList.Count <= 0) {
                Debug.Log("No POI left, reshuffeling.");
                questDatabase.ResetUnusedExtern(Quest.QuestType.PointOfInterest, false);
            }
            usableLists = questDatabase.UnusedQuestList;
        }
        else {
            if (questDatabase.UnusedREs.Count <= 0) {
                Debug.Log("No REs left, reshuffeling.");
                questDatabase.ResetUnusedExtern(Quest.QuestType.RandomEncounter, false);
            }
            usableLists = questDatabase.UnusedREs;
        }
        // Maps hash % 1000 onto an index. With 11 unused quests the step is 0.01: 500 gives 5 and
        // 999 gives round(9.99) = 10, the last index.
        int questNumb = Mathf.RoundToInt(((float)(usableLists.Count - 1) / 1000) * (hash % 1000));
        Quest myQuest = questDatabase.QuestByID(usableLists[questNumb]);
        // The same ID that was returned is the one recorded as used.
        questDatabase.AddToUsed(usableLists[questNumb]);
        return myQuest;
    }

    private void CheckForQuestDatabase() {
        if (questDatabase == null) {
            questDatabase = GetScripts.GetGameMasterModel().QuestDatabase;
        }
    }

    /// <summary>
    /// True when the bounds of the first collider found on the object or its children meet the main
    /// camera's frustum. A missing collider is logged as an error before the test.
    /// </summary>
    private bool CheckTeleportIntoCamera(GameObject testObject) {
        Collider testCollider;
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
        testCollider = testObject.GetComponentInChildren<Collider>();
        if (testCollider == null) {
            Debug.LogError("No collider on: " + testObject + " while checking visibility on camera!");
        }
        if (GeometryUtility.TestPlanesAABB(planes, testCollider.bounds)) {
            return true;
        }
        return false;
    }
    #endregion
}
