/*
 * Maps location coordinates from the location database onto a rotated map rectangle and, through
 * the map camera, onto a flat 2D rectangle. In the editor, OnValidate moves each pin to the
 * position of the location ID at the same array index.
 */
using UnityEngine;

public static class Vector2Extension
{
	public static Vector2 Rotate(this Vector2 v, float degrees)
	{
		var sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
		var cos = Mathf.Cos(degrees * Mathf.Deg2Rad);
		
		var tx = v.x;
		var ty = v.y;
		// Standard counter-clockwise rotation by the given degrees.
		v.x = (cos * tx) - (sin * ty);
		v.y = (sin * tx) + (cos * ty);

		return v;
	}
}

public class Mp3DLocationCalculator : MonoBehaviour
{
	[SerializeField]
	private RectTransform MapRect;
	[SerializeField]
	private RectTransform Map2DRect;
	[SerializeField]
	private RectTransform[] LocationPins;
	[SerializeField]
	private string[] LocationIds;
	/// <summary>
	/// Not serialized, so every instance uses this fixed size for the location coordinate space.
	/// </summary>
	private Vector2 MapSize = new Vector2(4000, 3200);
	[SerializeField]
	private Vector2 OffsetToMapPosition;
	[SerializeField]
	private Vector2 Offset;
	[SerializeField]
	private Camera MapCamera;
	[SerializeField]
	private float Rotation = 45;
	[SerializeField]
	private float Scale = 1;
	
	private void OnValidate()
	{
		// Runs only up to the shorter of the two arrays; unmatched entries are ignored.
		for (var i = 0; i < LocationIds.Length && i < LocationPins.Length; i++)
		{
			LocationData locationData;
			var id = LocationIds[i];
			LocationDatabase.Instance.TryGetValue(id, out locationData);
			// IDs that are not in the database are skipped and their pins left where they were.
			if (locationData == null)
			{
				continue;
			}

			LocationPins[i].anchoredPosition = GetPosition(new Vector2(locationData.X, locationData.Y));
		}
	}

	public Vector2 GetPosition(Vector2 locationPosition)
	{
		locationPosition += OffsetToMapPosition;
		locationPosition -= (MapSize / 2);
		locationPosition.y *= 1.75f;
	
		// Both axes are divided by the map width. Example with zero offsets: a location at
		// (4000,1600) becomes (2000,0) after centering and then t=(0.5,0); rotating by 45° gives
		// about (0.354,0.354), which is then scaled by the rect size.
		var t = locationPosition / MapSize.x;
		t = t.Rotate(Rotation);
	
		var mapRect = MapRect.rect;
		
		var x = (t.x * mapRect.width);
		var y = (t.y * mapRect.height);
		return new Vector2(x, y)*Scale + Offset;
	}
	
	public Vector2 GetPosition2D(Vector2 locationPosition) {
		var position3D = GetPosition3DOnRoutesCanvas(GetPosition(locationPosition));
		var position2D = MapCamera.WorldToScreenPoint(position3D);

		// Moves the origin from the bottom-left of the screen to its center, then scales camera
		// pixels to the width of Map2DRect.
		position2D.x -= MapCamera.pixelWidth * 0.5f;
		position2D.y -= MapCamera.pixelHeight * 0.5f;
		position2D *= Map2DRect.rect.width / MapCamera.pixelWidth;

		return position2D;
	}

	private Vector3 GetPosition3DOnRoutesCanvas(Vector2 locationPosition) {
		return this.MapRect.TransformPoint(locationPosition);
	}
}
