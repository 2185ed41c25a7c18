/*
 * Animates one route across the map graph. SetGoal runs path finding into a reused
 * PathFindingResults and picks a travel duration from the path length. Start allows Update to
 * advance, and each Update then moves routeFill, a 0 to 1 fraction of path length, forward over
 * TravelDuration, backward after GoBack, or to an outside override. UpdateRoute turns that
 * fraction into per-edge fills along PathIndices and a head position. Finish fades the color's
 * alpha over one second and hides the head; IsFinished becomes true when that fade ends or when a
 * return trip reaches 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class SingleRoutePlanner
{
	private MapWeightedGraph graph;

	private List<List<RouteEdgeObject>> edgeMap;

	private RouteHead head;

	private Color goBackColor;

	private Color actionColor;

	private Color originalColor;

	private Color color;

	private bool isBlinking;

	private float goingBackTimer;

	private float? finishTimer;

	private float? overrideFill;

	private float routeFill = 0f;

	private float blinkTimer = 0f;

	/// <summary>
	/// Distance tolerance used to decide that the drawn length has reached the target fill.
	/// </summary>
	private float epsilonDistance = 1f;

	private PathFindingResults results = new PathFindingResults();

	public float TravelDuration
	{
		get;
		private set;
	}

	public bool IsStarted
	{
		get;
		private set;
	}

	public bool ReachedGoal
	{
		get;
		internal set;
	}

	public bool IsFinished
	{
		get;
		private set;
	}

	public bool IsGoingBack
	{
		get;
		private set;
	}

	public SingleRoutePlanner(MapWeightedGraph graph, List<List<RouteEdgeObject>> edgeMap, RouteHead head, Color actionColor, Color goBackColor, float epsilonDistance)
	{
		this.graph = graph;
		this.edgeMap = edgeMap;
		this.head = head;
		// The head stays hidden until SetGoal shows it.
		head.gameObject.SetActive(false);
		this.goBackColor = goBackColor;
		this.actionColor = actionColor;
		this.epsilonDistance = epsilonDistance;
	}

	public void SetGoal(Vector3 goal)
	{
		goal = MapRoutePlanner.GetPositionOnMapCanvas(goal);

		graph.CalculatePath(goal, results);

		IsGoingBack = false;
		IsFinished = false;
		IsStarted = false;
		routeFill = 0f;
		overrideFill = null;
		finishTimer = null;
		head.Show();

		// Path length picks one of three duration tiers; for example, a length at or below
		// CallTravelDistance1 uses CallTravelDuration1, and one beyond CallTravelDistance2 uses
		// CallTravelDuration3.
		if (results.Length <= GameParametersDatabase.Instance.CallTravelDistance1)
		{
			TravelDuration = GameParametersDatabase.Instance.CallTravelDuration1;
		}

		else if (results.Length <= GameParametersDatabase.Instance.CallTravelDistance2)
		{
			TravelDuration = GameParametersDatabase.Instance.CallTravelDuration2;
		}

		else
		{
			TravelDuration = GameParametersDatabase.Instance.CallTravelDuration3;
		}

		if (GameManager.State.BadGasoline)
		{
			// For example, a 20 s trip becomes 30 s.
			TravelDuration *= 1.5f;
		}
	}

	public void SetColor(Color color)
	{
		this.originalColor = this.color = color;
		head.Color = color;
	}

	public void Start()
	{
		IsStarted = true;
	}

	public void Blink()
	{
		isBlinking = true;
	}

	public void GoBack()
	{
		if (IsGoingBack)
			return;

		isBlinking = false;

		IsGoingBack = true;
		// The return trip always starts from the full route, whatever progress was made.
		routeFill = 1f;
		head.Color = goBackColor;
		goingBackTimer = 1f;
	}

	public void Finish()
	{
		if (finishTimer.HasValue)
			return;

		head.Hide();
		finishTimer = 1f;
	}

	public void OverrideFill(float fill)
	{
		overrideFill = fill;
	}

	public void Update(float deltaTime)
	{
		if (!IsStarted || IsFinished)
			return;

		// An override is ignored once the route is going back.
		if (overrideFill.HasValue && !IsGoingBack)
		{
			routeFill = overrideFill.Value;
		}

		else if (IsGoingBack)
		{
			routeFill -= deltaTime / TravelDuration;
		}

		else
		{
			routeFill += deltaTime / TravelDuration;
		}

		routeFill = Mathf.Clamp01(routeFill);

		// Only ever set to true here, and SetGoal does not clear it.
		if (routeFill == 1f)
		{
			ReachedGoal = true;
		}

		if (routeFill == 0f && IsGoingBack)
		{
			head.Hide();
			IsFinished = true;
		}

		// Color priority: the finish fade wins over blinking, which wins over the going-back
		// blend.
		if (finishTimer.HasValue)
		{
			finishTimer -= deltaTime;
			finishTimer = Mathf.Clamp01(finishTimer.Value);
			color.a = finishTimer.Value;

			if (finishTimer.Value == 0f)
			{
				IsFinished = true;
			}
		}

		else if (isBlinking)
		{
			// This uses Time.deltaTime, not the deltaTime argument; t swings between 0 and 0.5, so
			// the color moves at most halfway to white.
			blinkTimer += Time.deltaTime;
			float t = Mathf.Sin(blinkTimer * 5f) * 0.25f + 0.25f;
			color = Color.Lerp(originalColor, Color.white, t);
		}

		else if (IsGoingBack)
		{

			goingBackTimer -= deltaTime;
			goingBackTimer = Mathf.Clamp01(goingBackTimer);
			// Over one second, the color runs from originalColor at timer 1 to goBackColor at
			// timer 0.
			color = Color.Lerp(goBackColor, originalColor, goingBackTimer);
		}

		UpdateRoute();
	}

	private void UpdateRoute()
	{
		if (routeFill == 0f)
		{
			head.Hide();
			return;
		}

		// Fill distance along the path; for example, a length of 200 with routeFill 0.25 gives 50
		// units.
		float fill = results.Length * routeFill;
		float sum = 0f;

		Vector3 head0 = Vector3.zero;
		Vector3 head1 = Vector3.zero;

		for (int i = 1; i < results.PathIndices.Count; i++)
		{
			int i0 = results.PathIndices[i - 1];
			int i1 = results.PathIndices[i];
			var edges = edgeMap[i0];

			for (int j = 0; j < edges.Count; j++)
			{
				var edge = edges[j];

				if (edge.Connects(i1))
				{
					// For example, with fill 50, sum 30 and an edge of length 40, edgeFill is 0.5
					// and sum becomes 50, which ends the walk.
					float edgeFill = Mathf.Clamp01((fill - sum) / edge.Length);
					edge.FillTowards(i1, edgeFill, color);
					sum += edge.Length * edgeFill;

					if (sum >= fill - epsilonDistance)
					{
						// head0 is the edge's far end from i1 and head1 is the point reached,
						// which gives the head its position and direction.
						head0 = edge.GetPositionOnEdge(i1, 0f);
						head1 = edge.GetPositionOnEdge(i1, edgeFill);
					}

					break;
				}
			}

			if (sum >= fill - epsilonDistance)
			{
				break;
			}
		}

		// The path can end partway along an edge, so any remaining distance goes onto the edge
		// towards LastEdgeOtherNodeIndex, with no clamp.
		if (sum < fill - epsilonDistance)
		{
			var edges = edgeMap[results.PathIndices[results.PathIndices.Count - 1]];

			for (int i = 0; i < edges.Count; i++)
			{
				var edge = edges[i];

				if (edge.Connects(results.LastEdgeOtherNodeIndex))
				{
					float edgeFill = (fill - sum) / edge.Length;
					edge.FillTowards(results.LastEdgeOtherNodeIndex, edgeFill, color);

					head0 = edge.GetPositionOnEdge(results.LastEdgeOtherNodeIndex, 0f);
					head1 = edge.GetPositionOnEdge(results.LastEdgeOtherNodeIndex, edgeFill);
					break;
				}
			}
		}

		if (routeFill == 1f)
		{
			head.Color = actionColor;
		}

		head.RouteEndColor = color;

		if (!finishTimer.HasValue && routeFill > 0f)
		{
			head.Show();

			if (IsGoingBack)
			{
				// Going back, the head faces head0, back along the edge; going forward, the target
				// head1 + (head1 - head0) lies ahead of it.
				head.SetPosition(head1, head0, true, IsGoingBack);
			}

			else
			{
				head.SetPosition(head1, 2f * head1 - head0, true, IsGoingBack);
			}

		}
	}
}
