/*
 * Graph node carrying the position that the A* distance heuristic reads.
 */
using UnityEngine;

public class GraphNode
{
    public Vector3 Position;
    public int Index;
    public string Name;

    public GraphNode(string name)
    {
        Name = name;
    }

    public GraphNode(Vector3 position, int index, string name)
    {
        Position = position;
        Index = index;
        Name = name;
    }

    public static float Heuristic(GraphNode a, GraphNode b)
    {
        // Straight-line distance, which gives shortest paths only if no edge costs less than it.
        return Vector3.Distance(a.Position, b.Position);
    }
}
