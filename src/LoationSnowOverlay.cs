/*
 * Shows the image only while it snows, picking a random snow sprite each time the object is
 * enabled. Reset takes the image from the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoationSnowOverlay : MonoBehaviour
{
	[SerializeField]
	private Image Image;

	private void Reset()
	{
		Image = GetComponent<Image>();
	}

	private void OnEnable()
	{
		Image.enabled = GameManager.State.IsSnowing;
		if (GameManager.State.IsSnowing)
		{
			Image.sprite = LocationDatabase.GetRandomSnowOverlay();
		}
	}
}
