/// <summary>
/// Serializable pair of node indices forming one undirected map edge.
/// </summary>
[System.Serializable]
public class RouteConnection {
	public int NodeIndex1;
	public int NodeIndex2;
}
