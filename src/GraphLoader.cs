/*
 * Reads serialized pathfinding graphs from a file, loads them into the active A* instance, then
 * rescans.
 */
using UnityEngine;
using Pathfinding;
using System.IO;

public static class GraphLoader {

    public static void LoadGraph(string filePath)
    {
        byte[] bytes = File.ReadAllBytes(filePath);

        AstarPath.active.astarData.DeserializeGraphs(bytes);
        AstarPath.active.Scan();
    }
}
