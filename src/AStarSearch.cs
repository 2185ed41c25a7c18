/*
 * Runs A* from start toward goal over a weighted graph and leaves the results in the public
 * cameFrom and costSoFar maps, so callers can walk a path backward from goal. Search clears the
 * frontier and both maps first, so one instance serves repeated searches but keeps only the latest
 * result.
 */
using System.Collections.Generic;

public class AStarSearch
{
    public Dictionary<GraphNode, GraphNode> cameFrom = new Dictionary<GraphNode, GraphNode>();
    public Dictionary<GraphNode, float> costSoFar = new Dictionary<GraphNode, float>();

    private AStarPriorityQueue frontier = new AStarPriorityQueue();

    public void Search(IWeightedGraph graph, GraphNode start, GraphNode goal)
    {
        frontier.Clear();
        cameFrom.Clear();
        costSoFar.Clear();

        frontier.Enqueue(start, 0);
        // Start maps to itself, which marks where a backward walk stops.
        cameFrom[start] = start;
        costSoFar[start] = 0;

        while (frontier.Count > 0)
        {
            GraphNode current = frontier.Dequeue();

            if (current.Equals(goal))
            {
                break;
            }

            foreach (GraphNode next in graph.Neighbors(current))
            {
                float newCost = costSoFar[current] + graph.Cost(current, next);
                // A node can be queued again whenever a cheaper route to it is found.
                if (!costSoFar.ContainsKey(next) || newCost < costSoFar[next])
                {
                    costSoFar[next] = newCost;
                    float priority = newCost + GraphNode.Heuristic(next, goal);
                    frontier.Enqueue(next, priority);
                    cameFrom[next] = current;
                }
            }
        }
    }
}
