using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Generate desert model. Contains the logik
/// </summary>
public class GenerateDesertModel
{
    private GenerateDesertView view;

    private int _seed;

    private IGameMasterModel gmm;
    private GenerationManager gm;
    private float currentMaxWidth;
    private int currentDesertNr;

    private QuestDatabase questDatabase;

    public static int randomHashNr;

    public enum QuestType
    {
        Story,
        RE,
        POI
    };

    /// <summary>
    /// GenerateDesertModel constructor
    /// Initalizes gmm, saves the reference to GenerateDesertView,
    /// saves the reference for GameMasterModel and GenerationManager, adds PlaceSequel
    /// to event OnSetSequel, sets map border. 
    /// </summary>
    /// <param name="gmm">Gm.</param>
    /// <param name="view">View.</param>
    public GenerateDesertModel (IGameMasterModel gmm, GenerateDesertView view)
    {
        this.view = view;
        this.gmm = gmm;
        gm = gmm.GeneratManager;
        questDatabase = gmm.QuestDatabase;

        Quest.OnSetSequel += PlaceSequel;

        SetMapBorder();       
    }

    /// <summary>
    /// Finalize this instance. Only for debuging.
    /// </summary>
    ~GenerateDesertModel()
    {
        Debug.LogWarning("GenerateDesertModel Destructor");
    }

    public void TearDown()
    {
        Quest.OnSetSequel -= PlaceSequel;
    }

    /// <summary>
    /// Creates the desert plates.
    /// A Desert plate is a flat surface that can be covered with grids and 
    /// serves as base for the cloud map and the relevant events.
    /// </summary>
    /// <param name="lenght">Lenght of the desert</param>
    /// <param name="desertType">Desert type.</param>
    private void CreateDesertPlates (int lenght, GenerationManager.DesertType desertType, int desertNumber)
    {        
        int lastPlate = -1;
        int plateMagicNr = 0;

        // Each plate is 150 units long; cloud borders are based on the full desert length.
        CloudBorders = GetBorders(lenght * 150f);

        for (int i = 0; i < lenght; i++)
        {
            // Maps a hash from 0 to 99 onto plate indices 0 to PlatePrefabLenght-1. For example,
            // with 5 prefabs, a hash ending in 50 gives round(4/99*50)=2. The triangular offset
            // gives each desert its own range of hash indices.
            int actualPlate = Mathf.RoundToInt( (view.PlatePrefabLenght - 1)/ 99f * (gm.ReturnHash(TriangularNumber(1, desertNumber) + i) % 100));

            // Prevents two identical plates in a row. plateMagicNr keeps rising across plates, so
            // each retry uses a fresh hash; with only one prefab this never exits.
            while (actualPlate == lastPlate)
            {
                plateMagicNr = plateMagicNr + 1;
                actualPlate = Mathf.RoundToInt((view.PlatePrefabLenght - 1) / 99f * (gm.ReturnHash(30 + TriangularNumber(1, desertNumber) + plateMagicNr) % 100));
            }

            lastPlate = actualPlate;
            
            view.CreateDesertPlates(actualPlate, i, desertType, desertNumber);
        }
        
        // The end plate, camera and grid need every plate to exist, so they run after the loop.
        view.PlaceEndPlate(lenght);
        view.StartCamera(lenght);
        view.StartGrid();
    }

    /// <summary>
    /// Instantiates the quests. Creates the Vector3 position and then calls either PlaceEvent or InstantiateHiddenItem depending on
    /// if placing event or hidden item
    /// </summary>
    /// <param name="lenght">Lenght.</param>
    /// <param name="eventList">Event list.</param>
    private void PlaceEvents (int perPlate, int plates, int REs, int HIs, int desertNumber)
    {
        HaltonSequence haltonSequence = new HaltonSequence ();
        haltonSequence.Reset ();

        // Set before any CalculateEventPos call, which scales by these fields; PlaceSequel also
        // uses them for the current desert.
        currentMaxWidth = plates * 150f;
        currentDesertNr = desertNumber;

        Vector3 pos = Vector3.zero;

        // The first three slots are story events and the next REs slots random encounters; the
        // rest are POIs. If perPlate*plates is 3 or less, no REs or POIs are placed.
        for (int i = 0; i < (perPlate * plates); i++)
        {
            pos = CalculateEventPos(0, haltonSequence);

            QuestType questType = QuestType.POI;

            if(i < 3)
            {
                questType = QuestType.Story;
            }
            else if (i < 3 + REs)
            {
                questType = QuestType.RE;
            }
            view.PlaceEvents(pos, gm.ReturnHash(86 + i), questType, desertNumber);
        }

        //place sequels
        for (int i = questDatabase.StoredSequels.Count -1; i >= 0; i--)
        {
            int questID = questDatabase.StoredSequels[i];
            pos = CalculateEventPos(0, haltonSequence);
            Quest q = questDatabase.QuestByID(questID);
            // A stored sequel takes the next point of this desert's sequence.
            view.PlaceSequel(pos, q.sequelID);
            questDatabase.UnstoreSequel(q);
        }

        for (int i = 0; i < (HIs); i++)
        {
            pos = CalculateEventPos(0, haltonSequence);
            view.InstantiateHiddenItem(pos);
        }

        pos = CalculateEventPos(0, haltonSequence);
        view.InstantiateAirheartRelict(pos);
    }

    private void PlaceSequel(object sender, QuestEventArgs e)
    {
        PlaceSequel(e.MyQuest);        
    }


    private void PlaceSequel (Quest q)
    {
        HaltonSequence haltonSequence = new HaltonSequence();
        haltonSequence.Reset();

        // Sequels whose parent is in the last 10% of the desert are kept for the next desert,
        // where PosOnMap was reset to zero so they can go anywhere.
        if (q.PosOnMap.x > currentMaxWidth * 0.9f)
        {
            questDatabase.StoreSequel(q);
        }
        else
        {
            // The sequel is placed at or beyond the parent's x, so it lies ahead of the player. A
            // fresh sequence means every live sequel starts from the same Halton point.
            view.PlaceSequel(CalculateEventPos(q.PosOnMap.x, haltonSequence), q.sequelID);
        }
    }

    /// <summary>
    /// Increments the halton sequence to calculate the position of an Event.
    /// Still procedural generated.
    /// </summary>
    /// <returns>The event position.</returns>
    /// <param name="positionsequence">Positionsequence.</param>

    private Vector3 CalculateEventPos (float minPos, HaltonSequence positionsequence)
    {
        Vector3 pos = Vector3.zero;        
        bool placed = false;

        while (!placed)
        {
            positionsequence.Increment();

            pos = positionsequence.m_CurrentPos;
            pos.y = 0;
            // Maps the 0 to 1 Halton value onto minPos to currentMaxWidth, and z onto 20 to 130,
            // leaving a 20 unit margin on the 150 wide strip.
            pos.x *= currentMaxWidth - minPos;
            pos.x += minPos;
            pos.z *= (150 - 40);
            pos.z += 20;

            // A per-desert hash offset shifts the pattern so each desert differs. Values past 130
            // wrap back by 110, keeping z within 20 to 130.
            pos.z += gm.ReturnHash(55 + currentDesertNr + currentDesertNr - 1) % 1000f / 1000f * (150 - 40);
            if(pos.z > 130)
            {
                pos.z -= (150 - 40);
            }

            pos.x += gm.ReturnHash(55 + currentDesertNr * 2) % 1000f / 1000f * (currentMaxWidth - minPos);
            // The x offset is wrapped by the range length. For example, with minPos 0, width 300
            // and x 350, the result is 50.
            if(pos.x > currentMaxWidth)
            {
                pos.x -= currentMaxWidth - minPos;
            }            

            // Loops until a free spot is found; with no free spot it never returns.
            placed = view.CheckObstacles(pos);
        }
        return pos;
    }
 
    /// <summary>
    /// Places the clouds.
    /// Unlike the events, the clouds are procedural generated 
    /// </summary>
    /// <param name="lenght">Lenght.</param>
    /// <param name="cloudList">Cloud list.</param>
    private void PlaceClouds (int perPlate, int plates, int desertNumber)
    {
        HaltonSequence haltonSequence = new HaltonSequence ();
        float plateLenghts = plates * 150f;
        // Clouds cover the plates plus 150 extra units, and the later subtraction of 75 lets them
        // start before x=0.
        float cloudWidth = plateLenghts + 60f + 90f;
        float cloudLength = 150f + 20;

        // Hashes are unsigned, so both parts are positive before the random sign flips; each
        // direction quadrant is then reachable.
        Vector3 dirVector = new Vector3(gm.ReturnHash(65 + desertNumber + desertNumber - 1), 0, gm.ReturnHash(65 + desertNumber * 2)).normalized;

        if(gm.ReturnHash(174 + desertNumber) %2 == 0)
        {
            dirVector.x *= -1;
        }

        if (gm.ReturnHash(179 + desertNumber) % 2 == 0)
        {
            dirVector.z *= -1;
        }

        haltonSequence.Reset ();
        Vector3 pos = Vector3.zero;

        for (int i = 0; i < perPlate * plates; i++)
        {
            bool placed = false;
            while (!placed)
            {
                haltonSequence.Increment();

                pos = haltonSequence.m_CurrentPos;
                pos.y = 0;
                pos.x *= cloudWidth;
                pos.z *= cloudLength;

                pos.x += gm.ReturnHash(75 + desertNumber + desertNumber - 1) % 1000f / 1000f * cloudWidth;
                if (pos.x > cloudWidth)
                {
                    pos.x -= cloudWidth;
                }
                pos.z += gm.ReturnHash(75 + desertNumber * 2) % 1000f / 1000f * cloudLength;
                if (pos.z > cloudLength)
                {
                    pos.z -= cloudLength;
                }

                pos.x -= 75;
                pos.z -= 10;

                placed = view.CheckCloudPlayerDistance(pos);
            }

            view.PlaceClouds(pos, gm.ReturnHash(118 + i), dirVector, CloudBorders);
        }
    }

    public KeyValuePair<Vector2, Vector2> CloudBorders {
        get;
        private set;
    }
    public KeyValuePair<Vector2, Vector2> MapBorders {
        get;
        private set;
    }

    /// <summary>
    /// Gets the borders of the map.
    /// </summary>
    /// <returns>The borders.</returns>
    private KeyValuePair<Vector2, Vector2> GetBorders (float baseWidth)
    {
        // The pair holds x as the first vector and z as the second, per the values used; the
        // second entries are fixed.
        Vector2 xBorders = new Vector2 (-75, -30);
        Vector2 zBorders = new Vector2 (baseWidth + 30 + 45, 150+10);

        return new KeyValuePair<Vector2, Vector2> (xBorders, zBorders);
    }

    /// <summary>
    /// Generates the desert.
    /// This is the entry Point for the desert generation.
    /// calls CreateDesertplates, PlaceEvents, Harvesters, BorderControll and Clouds
    /// </summary>
    public void GenerateDesert ()
    {                
        GenerationManager.DesertType desertTypeToGenerat = gmm.GeneratManager.CurrentDesertType;
        int desertNumber = gmm.GeneratManager.CurrentDesertNumber;
        // Desert n has n+1 plates, so later deserts are longer.
        int desertLenght = gmm.GeneratManager.CurrentDesertNumber + 1;
        int normalEvents = gmm.GeneratManager.CurrentPOI();
        int cloudCount = gmm.GeneratManager.CurrentClouds();

        // RE and hidden item counts are per-plate rates scaled by the plate count, then rounded.
        int randomEvents = Mathf.RoundToInt(gmm.GeneratManager.CurrentREs() * desertLenght);

        int hiddenItems = Mathf.RoundToInt(gmm.GeneratManager.CurrentHI() * desertLenght);

        CreateDesertPlates(desertLenght, desertTypeToGenerat, desertNumber);
        // Plant events are created from tiles that already exist, so this must run after
        // CreateDesertPlates.
        GameObject[] tiles = GameObject.FindGameObjectsWithTag("DesertTile");
        foreach (var tile in tiles)
        {
            PlantsController plants = tile.GetComponent<PlantsController>();
            if (plants != null)
            {
                foreach(var plant in plants.myPlants)
                {
                    view.InstantiatePlantEvent(plant.transform.position, plant);
                }
            }
            
        }


        PlaceEvents(normalEvents, desertLenght, randomEvents, hiddenItems, desertNumber);
        SetHarvesters(desertLenght);
        SetBorderPatrol();
        PlaceClouds(cloudCount, desertLenght, desertNumber);
    }

    /// <summary>
    /// Sets the harvesters on the map. Hardcoded to length / 2
    /// </summary>
    /// <param name="length">Length.</param>
    public void SetHarvesters (int length)
    {
        // Rounds half up, so 1 plate gives 1 harvester and 3 plates give 2.
        int i = Mathf.RoundToInt(length/2f);
        for (int n = 0; n < i; n++) 
        {
            view.SetHarvester ();
        }
    }   

    /// <summary>
    /// Resets the views colliders and clouds when the player gets mooved by
    /// vultures
    /// </summary>
    public void ResetOnDeportation()
    {
        view.ResetOnDeportation();
        // Clouds are generated again from the same hashes, so after deportation they return to
        // their original seeded positions.
        PlaceClouds(gmm.GeneratManager.CurrentClouds(), gmm.GeneratManager.CurrentDesertNumber + 1, gmm.GeneratManager.CurrentDesertNumber);
    }

    /// <summary>
    /// Loads an already previosly visited desert. This is only the plain desert.
    /// No events, obstacles etc are instantiated, because thoose are caught back from 
    /// the database
    /// </summary>
    public void LoadDesert()
    {
        GenerationManager.DesertType desertTypeToGenerat = gmm.GeneratManager.CurrentDesertType;
        int desertNumber = gmm.GeneratManager.CurrentDesertNumber;
        int desertLenght = gmm.GeneratManager.CurrentDesertNumber + 1;
        // The direction uses different hash indices from PlaceClouds, so loaded clouds can drift a
        // different way than in the first generation.
        Vector3 dirVector = new Vector3(gm.ReturnHash(desertLenght + 12), 0 , gm.ReturnHash(desertLenght + 14)).normalized;
        // PlaceSequel measures the loaded desert as PlaceEvents does for a new one.
        currentMaxWidth = desertLenght * 150f;
        currentDesertNr = desertNumber;

        CreateDesertPlates(desertLenght, desertTypeToGenerat, desertNumber);          
        view.LoadDesert(dirVector, CloudBorders);
    }

    public int Seed {
        get { return _seed; }
    }

    /// <summary>
    /// Plus II and object placed II etc.
    /// </summary>
    /// <param name="supplement"></param>
    /// <param name="lenght"></param>
    /// <returns></returns>
    private int TriangularNumber(int supplement, int lenght)
    {
        int result = 0;   

        for(int i=0; i< lenght; i++)
        {
            // Adds (i+1)+i*supplement for each step. With supplement 1 and lenght 3 the result is
            // 1+3+5=9, so each desert gets a disjoint block of hash indices.
            result = result + (i + 1) +  i* supplement;
        }
        return result;
    }

    /// <summary>
    /// Gets the next random hash.
    /// </summary>
    /// <returns>The random hash.</returns>
    public uint GetRandomHash ()
    {
        // The counter is static and shared by all instances; every call moves the shared sequence
        // forward.
        randomHashNr++;
        return gmm.GeneratManager.ReturnHash(randomHashNr);
    }

    /// <summary>
    /// Sets the map border.
    /// </summary>
    private void SetMapBorder ()
    {
        MapBorders = new KeyValuePair<Vector2, Vector2> (Vector2.zero, new Vector2 ((gmm.GeneratManager.CurrentDesertNumber + 1) * 150, 150));
    }

    /// <summary>
    /// Calculates a random position.
    /// </summary>
    /// <returns>The random position.</returns>
    public Vector3 CalculateRandomPosition ()
    {
        bool placed = false;
        Vector3 newPosition = Vector3.zero;

        while (!placed)
        {
            uint randomHash = GetRandomHash();
            float width = MapBorders.Value.x;
            // Picks x from 0 to the map width in steps of 1/1000. Each axis uses its own hash, so
            // each try consumes two.
            newPosition.x = width / 1000f * (randomHash % 1000);

            randomHash = GetRandomHash();
            float height = MapBorders.Value.y;
            newPosition.z = height / 1000f * (randomHash % 1000);

            placed = view.CheckObstacles(newPosition);
        }
        return newPosition;

    }

    /// <summary>
    /// Sets the border patrol.
    /// </summary>
    private void SetBorderPatrol ()
    {
        // Desert number 1 never gets border control.
        if (currentDesertNr != 1)
        {
            view.SetBorderControl ();
        }
    }
}
