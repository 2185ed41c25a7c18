/*
 * Keeps a pool of route planners that run over a node graph built from scene children, plus
 * helpers that turn location positions into map coordinates. Start builds the weighted graph and
 * an edge map listing, for each node, the edge objects touching it. GetRoutePlanner hands out
 * planners and reuses them once finished. Every Update clears all edge fills, advances the
 * planners and then reapplies fills on every edge. All static methods go through the instance set
 * in Awake, so they need Awake to have run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapRoutePlanner : MonoBehaviour {

	public static Vector2 GetPositionOnMap2D(Vector3 locationPosition) {

		if(instance.LocationCalculator != null) {
			return instance.LocationCalculator.GetPosition2D(locationPosition);
		}

		// Fallback mapping: x from 0 to 4000 maps to -0.5..0.5 and y from 0 to 3200 maps to
		// 0.5..-0.5 (flipped), then both are scaled by PinsRoot's parent rect; e.g. x = 3000 on an
		// 800-wide rect gives 0.25 × 800 = 200.
		float percentageX = locationPosition.x / 4000.0f - 0.5f;

		float percentageY = 0.5f - locationPosition.y / 3200.0f;

		Rect mapRect = instance.PinsRoot.parent.GetComponent<RectTransform>().rect;

		// convert to 2d
		float xRect = percentageX * mapRect.width;
		float yRect = percentageY * mapRect.height;

		return new Vector2(xRect,yRect);
	}

	public static Vector2 GetPositionOnMapCanvas(Vector3 locationPosition) {

		// Convert map coordinates to local canvas position.
		if(instance.LocationCalculator != null) {
			return instance.LocationCalculator.GetPosition(locationPosition);
		}

		// Fallback: Try converting coordinates to map's
		return GetPositionOnMap2D(locationPosition);

	}

	public static SingleRoutePlanner GetRoutePlanner(Assignment assignment) {
		// The colour is picked from the assignment type first, then a pooled or new planner is
		// recoloured with it.
		return instance.GetRoutePlannerInternal(instance.GetColor(assignment));
	}

	private Color GetColor(Assignment assignment) {
		// The types are checked in order with CrimeColor as the default, so any assignment that
		// matches none of them is drawn as a crime.
		if(assignment is Investigation || assignment is InvestigationTrap || assignment is InvestigationArrest) {
			return InvestigationColor;
		}else if(assignment is Reinforcement) {
			return ReinforcementColor;
		}else if(assignment is SideQuest) {
			return SideQuestColor;
		}
		return CrimeColor;
	}

	/// <summary>
	/// Moves the planner to the end of whichever list Update iterates; the test list wins whenever
	/// it is non-empty.
	/// </summary>
	public static void BringToTop(SingleRoutePlanner planner) {
		if(instance.testPlanners.Count>0) {
			instance.testPlanners.Remove(planner);
			instance.testPlanners.Add(planner);
		}else{
			instance.planners.Remove(planner);
			instance.planners.Add(planner);
		}
	}

	[SerializeField]
	private Transform StartNode;
	[SerializeField]
	private Transform NodesRoot;
	[SerializeField]
	private Transform RoutesRoot;
	[SerializeField]
	private Transform HeadsRoot;
	[SerializeField]
	private RouteHead HeadPrefab;
	[SerializeField]
	private Transform PinsRoot;
	[SerializeField]
	private Mp3DLocationCalculator LocationCalculator;

	[Space(20f)]
	public RouteConnection[] Connections;

	public Color CrimeColor;
	public Color InvestigationColor;
	public Color ReinforcementColor;
	public Color SideQuestColor;
	public Color ActionColor;
	public Color GoingBackColor;
	[SerializeField]
	private float EpsilonDistance = 1f;
	[SerializeField]
	private Transform[] TestGoalObjects;

	private static MapRoutePlanner instance;
	private MapWeightedGraph graph;
	private List<SingleRoutePlanner> planners = new List<SingleRoutePlanner>();
	private List<RouteEdgeObject> edges = new List<RouteEdgeObject>();
	private List<List<RouteEdgeObject>> edgeMap = new List<List<RouteEdgeObject>>();
	private List<SingleRoutePlanner> testPlanners = new List<SingleRoutePlanner>();

	SingleRoutePlanner GetRoutePlannerInternal(Color color) {
		SingleRoutePlanner returnValue = null;

		// The first finished planner is reused; BringToTop moves it within the list being
		// iterated, which is harmless here because the loop breaks at once.
		for (int i = 0; i < planners.Count; i++) {
			if(planners[i].IsFinished) {
				returnValue = planners[i];
				BringToTop(returnValue);
				break;
			}
		}
		if(returnValue==null) {
			// Each new planner gets its own head instance and shares the graph and edge map.
			returnValue = new SingleRoutePlanner(graph,edgeMap,InstantiateNewHead(),ActionColor,GoingBackColor,EpsilonDistance);
			planners.Add(returnValue);
		}

		returnValue.SetColor(color);

		return returnValue;
	}

	private void Awake() {
		instance = this;
	}

	IEnumerator Start() {
		graph = new MapWeightedGraph(NodesRoot,StartNode,Connections);

		// One list per node child, indexed by child order to match the node indices the graph
		// uses.
		for (int i = 0; i < NodesRoot.childCount; i++) {
			edgeMap.Add(new List<RouteEdgeObject>());
		}

		for (int i = 0; i < RoutesRoot.childCount; i++) {
			RouteEdgeObject edge = RoutesRoot.GetChild(i).GetComponent<RouteEdgeObject>();
			edges.Add(edge);

			// Set connection
			RouteConnection connection = Connections[i];
			edge.SetConnection(connection.NodeIndex1, NodesRoot.GetChild(connection.NodeIndex1),connection.NodeIndex2,NodesRoot.GetChild(connection.NodeIndex2));
			edgeMap[connection.NodeIndex1].Add(edge);
			edgeMap[connection.NodeIndex2].Add(edge);
		}

		// The three-second wait only delays the TestGoalObjects planners; the graph and edge map
		// above are ready at once.
		yield return new WaitForSeconds(3f);

		for (int i = 0; i < TestGoalObjects.Length; i++) {
			Transform testGoal = TestGoalObjects[i];
			if(testGoal==null) {
				continue;
			}
			SingleRoutePlanner planner = new SingleRoutePlanner(graph,edgeMap,InstantiateNewHead(),ActionColor,GoingBackColor,EpsilonDistance);
			Color color = CrimeColor;
			// Two independent rolls with the second one overriding give reinforcement 30%,
			// investigation 0.7 × 0.3 = 21% and crime 49%.
			if(Random.Range(0,100)<30) {
				color = InvestigationColor;
			}
			if(Random.Range(0,100)<30) {
				color = ReinforcementColor;
			}
			planner.SetGoal(testGoal.localPosition);
			planner.SetColor(color);
			planner.Start();
			testPlanners.Add(planner);
			yield return new WaitForSeconds(1f);
		}
	}

	RouteHead InstantiateNewHead() {
		RouteHead returnValue = Instantiate(HeadPrefab.gameObject).GetComponent<RouteHead>();
		returnValue.transform.SetParent(HeadsRoot);
		return returnValue;
	}

	private void Update() {

			ClearRoutes();

			// While any test planners exist, only they advance, on plain frame time that ignores
			// pause, and each is sent back once it reaches its goal.
			if(testPlanners.Count>0) {
				for (int i = 0; i < testPlanners.Count; i++) {
					SingleRoutePlanner planner = testPlanners[i];
					planner.Update(Time.deltaTime);
					if(planner.ReachedGoal) {
						planner.GoBack();
					}
				}
			} else if(!GameManager.IsPaused) {
				for (int i = 0; i < planners.Count; i++) {
					// Game planners advance by game-scaled time and stop while paused, but edges
					// are still cleared and reapplied every frame.
					planners[i].Update(Time.deltaTime * GameManager.TimeScale);
				}
			}

			ApplyRoutes();
	}

	private void ClearRoutes() {
		for (int i = 0; i < edges.Count; i++) {
			edges[i].ClearFills();
		}
	}

	private void ApplyRoutes() {
		for (int i = 0; i < edges.Count; i++) {
			edges[i].ApplyFill();
		}
	}
}
