using System.Collections.Generic;

/// <summary>
/// A graph that AStarSearch can walk.
/// </summary>
public interface IWeightedGraph
{
    /// <summary>
    /// The cost of the edge from a to b.
    /// </summary>
    float Cost(GraphNode a, GraphNode b);

    IEnumerable<GraphNode> Neighbors(GraphNode id);
}
