using UnityEngine;

/// <summary>
/// On the desert root: lays the pathfinding grid over the plates that have just been generated and
/// scans it, so paths can be found on the new map.
/// </summary>
public class DesertGridMover : MonoBehaviour
{
    public float nodeSize = 3f;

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

        Pathfinding.GridGraph grid = AstarPath.active.astarData.gridGraph;
        grid.center = new Vector3(map.center.x, 0, map.center.z);
        grid.SetDimensions(Mathf.CeilToInt(map.size.x / nodeSize), Mathf.CeilToInt(map.size.z / nodeSize), nodeSize);
        AstarPath.active.Scan();
    }
}
