using System.Collections;
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

/// <summary>
/// The "PsychoTest" scene: every PsychoTestDatabase image in turn with its answers ("{id}_ANSWER1",
/// "{id}_ANSWER2", ... up to the first missing text). The first answer is the sound one; any other
/// costs Jack a point of PsychoTestScore. After the last image the shift starts.
/// </summary>
public class PsychoTestScreen : MonoBehaviour
{
	[SerializeField]
	private SVGImage Image;

	[SerializeField]
	private PsychoTestButton AnswerTemplate;

	[SerializeField]
	private Transform Answers;

	private List<PsychoTestButton> buttons = new List<PsychoTestButton>();
	private PsychoTestButton selected;

	private IEnumerator Start()
	{
		foreach (PsychoTestData item in PsychoTestDatabase.Instance.Items)
		{
			Image.vectorGraphics = PsychoTestDatabase.GetImage(item.Id);

			selected = null;
			for (int i = 0; ; i++)
			{
				string answer = TextDatabase.GetLocalizedText(item.Id + "_ANSWER" + (i + 1));
				if (string.IsNullOrEmpty(answer))
				{
					break;
				}

				PsychoTestButton button = Instantiate(AnswerTemplate.gameObject).GetComponent<PsychoTestButton>();
				button.transform.SetParent(Answers);
				button.transform.localScale = Vector3.one;
				button.gameObject.SetActive(true);
				button.Initialize(i, answer, OnAnswerSelected);
				buttons.Add(button);
			}

			yield return new WaitUntil(() => selected != null);

			if (selected.AnswerIndex != 0)
			{
				GameManager.State.Jack.PsychoTestScore--;
			}

			// Lets the chosen answer stay on screen for a moment before the next image.
			yield return new WaitForSeconds(1f);

			foreach (PsychoTestButton button in buttons)
			{
				button.Exit();
				Destroy(button.gameObject);
			}
			buttons.Clear();
		}

		GameLevelManager.LoadLevel("ShiftStart");
	}

	private void OnAnswerSelected(PsychoTestButton button)
	{
		selected = button;
	}
}
