/*
 * Draws one edge of the route graph as a stack of UI Images that fill from either end, plus the
 * node images at its two ends. Several routes can share an edge: each FillTowards call uses the
 * next image in Lines and clones Lines[0] when it runs out, while ClearFills hides the used images
 * and resets the counter before a redraw. Direction comes from node index: filling towards the
 * start node fills from the right origin and shows the end node, and filling towards the end node
 * does the reverse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RouteEdgeObject : MonoBehaviour
{
	[SerializeField]
	private List<Image> Lines;

	private float length;

	/// <summary>
	/// fillOrigin values for a horizontally filled Image: 0 fills from the left, 1 from the right.
	/// </summary>
	private static int LeftOrigin = 0;

	private static int RightOrigin = 1;

	private int startNodeIndex;

	private Image startNode;

	private int endNodeIndex;

	private Image endNode;

	private int currentLine;

	private bool startNodeEnabled;

	private bool endNodeEnabled;

	public float Length
	{
		get
		{
			// Computed on first read and then cached, so SetConnection must have run first; a true
			// zero distance is recomputed on every read.
			if (length == 0)
			{
				length = Vector3.Distance(startNode.transform.localPosition, endNode.transform.localPosition);
			}

			return length;
		}
	}

	public void SetConnection(int start, Transform startNode, int end, Transform endNode)
	{
		startNodeIndex = start;
		endNodeIndex = end;

		this.startNode = startNode.GetComponent<Image>();
		this.endNode = endNode.GetComponent<Image>();
	}

	public void ClearFills()
	{
		for (int i = 0; i < currentLine; i++)
		{
			Lines[i].fillAmount = 0f;
			Lines[i].gameObject.SetActive(false);
		}
		currentLine = 0;

		if (startNodeEnabled)
		{
			startNode.gameObject.SetActive(false);
			startNodeEnabled = false;
		}
		if (endNodeEnabled)
		{
			endNode.gameObject.SetActive(false);
			endNodeEnabled = false;
		}
	}

	public void ApplyFill()
	{

	}

	public bool Connects(int index)
	{
		return index == startNodeIndex || index == endNodeIndex;
	}

	public Vector3 GetPositionOnEdge(int index, float fill)
	{
		if (index == startNodeIndex)
		{
			// Fill 0 gives the node opposite index and fill 1 gives the node named by index, so
			// positions move towards index.
			return Vector3.Lerp(endNode.transform.localPosition, startNode.transform.localPosition, fill);
		}

		return Vector3.Lerp(startNode.transform.localPosition, endNode.transform.localPosition, fill);
	}

	public void FillTowards(int nodeIndex, float amount, Color color)
	{
		if (currentLine >= Lines.Count)
		{
			AddNewLine();
		}

		if (nodeIndex == startNodeIndex)
		{
			SetBackwardFill(amount, color);
		}

		else
		{
			SetForwardFill(amount, color);
		}
	}

	[ContextMenu("RemoveExtraLines")]
	public void RemoveExtraLines()
	{
		// Editor helper that keeps only Lines[0], the template that AddNewLine clones.
		for (int i = 1; i < Lines.Count; i++)
		{
			DestroyImmediate(Lines[i].gameObject);
		}

		Lines.RemoveRange(1, Lines.Count - 1);
	}

	private void AddNewLine()
	{
		Image template = Lines[0];
		Image newLine = Instantiate(template);
		// The clone is reparented and given the template's local transform so it lies exactly over
		// the template.
		newLine.transform.SetParent(template.transform.parent);
		newLine.transform.localPosition = template.transform.localPosition;
		newLine.transform.localRotation = template.transform.localRotation;
		newLine.transform.localScale = template.transform.localScale;
		Lines.Add(newLine);
	}

	private void SetForwardFill(float value, Color color)
	{
		Lines[currentLine].gameObject.SetActive(true);
		Lines[currentLine].fillOrigin = LeftOrigin;
		Lines[currentLine].fillAmount = value;
		Lines[currentLine].color = color;
		currentLine++;

		if (!startNodeEnabled)
		{
			startNodeEnabled = true;
			startNode.gameObject.SetActive(true);
		}

		startNode.color = color;
	}

	private void SetBackwardFill(float value, Color color)
	{
		Lines[currentLine].gameObject.SetActive(true);
		Lines[currentLine].fillOrigin = RightOrigin;
		Lines[currentLine].fillAmount = value;
		Lines[currentLine].color = color;
		currentLine++;

		if (!endNodeEnabled)
		{
			endNodeEnabled = true;
			endNode.gameObject.SetActive(true);
		}

		endNode.color = color;
	}

	private void Awake()
	{
		// Awake treats every authored line and both nodes as shown, so the first ClearFills hides
		// all of them.
		currentLine = Lines.Count;
		startNodeEnabled = true;
		endNodeEnabled = true;
	}
}
