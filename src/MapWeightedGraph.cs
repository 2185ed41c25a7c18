/*
 * Provides an undirected, distance-weighted graph for A* over map nodes taken from a transform's
 * children, with one virtual goal node placed on the edge nearest each requested goal.
 * CalculatePath first moves that node and overrides the neighbour lists of that edge's two
 * endpoints so the goal can only be reached through that edge. It then searches from the start
 * node and walks the predecessor map back to fill PathFindingResults. The virtual node and the
 * overrides are shared fields, so each call replaces the previous goal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapWeightedGraph : IWeightedGraph {

	/// <summary>
	/// Indexed by child order of nodesRoot; RouteConnection indices refer to these positions.
	/// </summary>
	private List<GraphNode> nodes = new List<GraphNode>();
	private Dictionary<GraphNode,List<GraphNode>> neighborsMap = new Dictionary<GraphNode, List<GraphNode>>();
	private RouteConnection[] connections;
	GraphNode startNode = null;
	AStarSearch search = new AStarSearch();
	GraphNode nearGoalNode = new GraphNode("NearGoal");
	GraphNode nearGoalNeighbour1 = null;
	GraphNode nearGoalNeighbour2 = null;
	private List<GraphNode> nearGoalNeighbour1Neighbors = new List<GraphNode>();
	private List<GraphNode>	nearGoalNeighbour2Neighbors = new List<GraphNode>();
	/// <summary>
	/// Out value of GetNearestPointToLine for the nearest edge, taken with nearGoalNeighbour1 as
	/// the first point and nearGoalNeighbour2 as the second.
	/// </summary>
	private float fillTowardsNeighbor2 = 0f;

	public MapWeightedGraph(Transform nodesRoot,Transform start,RouteConnection[] connections) {
		this.connections = connections;

		// initialize nodes
		for (int i = 0; i < nodesRoot.childCount; i++) {
			Transform node = nodesRoot.GetChild(i);
			GraphNode graphNode = new GraphNode(node.transform.localPosition,i,node.name);
			nodes.Add(graphNode);
			// If start is not a child of nodesRoot, startNode stays null.
			if(node==start) {
				startNode = graphNode;
			}
		}

		// assign neighbors in both ways
		for (int i = 0; i < connections.Length; i++) {
			RouteConnection connection = connections[i];
			GraphNode graphNode1 = nodes[connection.NodeIndex1];
			GraphNode graphNode2 = nodes[connection.NodeIndex2];
			List<GraphNode> neighbors1 = GetDefaultNeighbors(graphNode1);
			// Duplicate connections are ignored, and every connection is added in both directions.
			if(!neighbors1.Contains(graphNode2)) neighbors1.Add(graphNode2);
			List<GraphNode> neighbors2 = GetDefaultNeighbors(graphNode2);
			if(!neighbors2.Contains(graphNode1)) neighbors2.Add(graphNode1);
		}
	}


	float IWeightedGraph.Cost(GraphNode a, GraphNode b) {
		// Euclidean distance is both the edge cost and what Length sums, so costs and lengths
		// share units.
		return Vector3.Distance(a.Position,b.Position);
	}

	IEnumerable<GraphNode> IWeightedGraph.Neighbors(GraphNode id) {
		// The endpoint overrides take precedence, so while a goal is set the direct link between
		// the two endpoints is hidden and the virtual node stands in for it.
		if(id == nearGoalNeighbour1) {
			return nearGoalNeighbour1Neighbors;
		}else if(id==nearGoalNeighbour2) {
			return nearGoalNeighbour2Neighbors;
		}
		return neighborsMap[id];
	}

	public void CalculatePath(Vector3 goal,PathFindingResults results) {
		GenerateNewNodeNearGoal(goal);
		search.Search(this,startNode,nearGoalNode);
		// The results are cleared and refilled, so one results object can be reused across calls.
		results.PathIndices.Clear();
		results.Length = 0;
		GraphNode node = nearGoalNode;
		GraphNode lastEdgeFirstNode = null;
		// Walks back from the virtual node, inserting each predecessor at the front, so
		// PathIndices runs from the start node to the endpoint where the path enters the goal
		// edge; the virtual node itself is not listed.
		do {
			GraphNode neighbor = search.cameFrom[node];
			if(lastEdgeFirstNode==null) {
				lastEdgeFirstNode = neighbor;
			}
			results.PathIndices.Insert(0,neighbor.Index);
			// Length includes the partial segment from the entry endpoint to the virtual node.
			results.Length += Vector3.Distance(node.Position,neighbor.Position);
			node = neighbor;
		}while(node!=startNode);
		results.NearGoalPos = nearGoalNode.Position;
		// Fill is given relative to the entry endpoint: entering through nearGoalNeighbour2 flips
		// it, e.g. 0.3 becomes 0.7.
		if(lastEdgeFirstNode == nearGoalNeighbour1) {
			results.LastEdgeOtherNodeIndex = nearGoalNeighbour2.Index;
			results.LastEdgeFill = fillTowardsNeighbor2;
		}else{
			results.LastEdgeOtherNodeIndex = nearGoalNeighbour1.Index;
			results.LastEdgeFill = 1f-fillTowardsNeighbor2;
		}
	}

	/// <summary>
	/// Creates and stores an empty list on first access, so every node named in a connection gets
	/// an entry.
	/// </summary>
	private List<GraphNode> GetDefaultNeighbors(GraphNode node) {
		List<GraphNode> returnValue = null;
		if(!neighborsMap.TryGetValue(node,out returnValue)) {
			neighborsMap[node] = returnValue = new List<GraphNode>();
		}
		return returnValue;
	}

	// Generate a new node near the closest edge to the goal. That new node then becomes the goal.
	private void GenerateNewNodeNearGoal(Vector3 goal) {
		float distance = float.MaxValue;
		fillTowardsNeighbor2 = 0f;

		for (int i = 0; i < connections.Length; i++) {
			RouteConnection connection = connections[i];
			GraphNode graphNode1 = nodes[connection.NodeIndex1];
			GraphNode graphNode2 = nodes[connection.NodeIndex2];
			float fillTowardsGraphNode2 = 0f;
			Vector3 position = MathExtensions.GetNearestPointToLine(graphNode1.Position,graphNode2.Position,goal,out fillTowardsGraphNode2);
			float dist = Vector3.Distance(position,goal);
			// The strict comparison keeps the first connection when two are equally near.
			if(dist<distance) {
				distance = dist;
				fillTowardsNeighbor2 = fillTowardsGraphNode2;
				nearGoalNeighbour1 = graphNode1;
				nearGoalNeighbour2 = graphNode2;
				nearGoalNode.Position = position;
			}
		}

		// setup default neighbors
		nearGoalNeighbour1Neighbors.Clear();
		nearGoalNeighbour1Neighbors.AddRange(neighborsMap[nearGoalNeighbour1]);
		// Removing the partner makes the search pass through the virtual node instead of along the
		// whole edge.
		nearGoalNeighbour1Neighbors.Remove(nearGoalNeighbour2); // exclude the other neighbor
		nearGoalNeighbour1Neighbors.Add(nearGoalNode); // make nearGoal actually connected to its neighbor

		nearGoalNeighbour2Neighbors.Clear();
		nearGoalNeighbour2Neighbors.AddRange(neighborsMap[nearGoalNeighbour2]);
		nearGoalNeighbour2Neighbors.Remove(nearGoalNeighbour1); // exclude the other neighbor
		nearGoalNeighbour2Neighbors.Add(nearGoalNode); // make nearGoal actually connected to its neighbor
	}
}

/// <summary>
/// Output of CalculatePath: node indices from the start, the far endpoint and fill of the partial
/// last edge, the point on that edge, and the total distance.
/// </summary>
public class PathFindingResults {
	public List<int> PathIndices = new List<int>();
	public int LastEdgeOtherNodeIndex;
	public float LastEdgeFill;
	public Vector3 NearGoalPos;
	public float Length;
}
