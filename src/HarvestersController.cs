using Pathfinding;
using UnityEngine;

/// <summary>
/// Holds only the spawner transforms; there is no behaviour here.
/// </summary>
public class HarvestersController : MonoBehaviour
{
        
    public Transform[] harvesterSpawners;
            

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
