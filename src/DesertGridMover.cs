using UnityEngine;

/// <summary>
/// On the desert root: lays the pathfinding grids over the plates that have just been generated and
/// scans it, so paths can be found on the new map.
/// </summary>
public class DesertGridMover : MonoBehaviour
{
    public float nodeSize = 3f;

    /// <summary>Back on the map after the glider, whose level loaded its own graphs.</summary>
    public void OnEnable()
    {
        StartGrid();
    }

    public void StartGrid()
    {
        Bounds map = new Bounds(transform.position, Vector3.zero);
        foreach (Collider plateCollider in GetComponentsInChildren<Collider>())
        {
            if (!plateCollider.isTrigger)
            {
                map.Encapsulate(plateCollider.bounds);
            }
        }

        foreach (Pathfinding.NavGraph graph in AstarPath.active.astarData.graphs)
        {
            Pathfinding.GridGraph grid = graph as Pathfinding.GridGraph;
            if (grid != null)
            {
                grid.center = new Vector3(map.center.x, 0, map.center.z);
                grid.SetDimensions(Mathf.CeilToInt(map.size.x / nodeSize), Mathf.CeilToInt(map.size.z / nodeSize), nodeSize);
            }
        }
        AstarPath.active.Scan();
    }
}
