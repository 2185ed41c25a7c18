/*
 * Saved flags for whether tutorials run and which tutorial screens have been shown.
 */
using System;

[Serializable]
public class TutorialSettings
{
	public TutorialSettings()
	{
	}

	public bool IsEnabled { get; set; }
	public bool ShownDeadSoul { get; set; }

	public bool ShownArrest { get; set; }

	public bool ShownGang { get; set; }

	public bool SerialKillerEnabled { get; set; }

	public bool SerialKillerNotebookShown { get; set; }

	public bool SerialKillerSequenceShown { get; set; }

	public bool GangTortureEnabled { get; set; }

	public bool GangTortureShown { get; set; }

	public bool AssaultScreenShown { get; set; }

	/// <summary>
	/// Clears only these four flags; IsEnabled and the other shown flags keep their values.
	/// </summary>
	public void ResetTutorials()
	{
		ShownDeadSoul = false;
		ShownArrest = false;
		ShownGang = false;
		SerialKillerEnabled = false;
	}
}
