/*
 * Models the interrogation of a gang's last member, with health (HP) and will (WP) both starting
 * at 1. Each torture shifts both values: WP reaching 0 while the suspect is alive marks the member
 * interrogated. HP reaching 0 first makes the suspect faint and, the next time, kills them and
 * closes the gang. Question packs and torture options are loaded from databases when the object is
 * built.
 */
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;

public class GangInterrogation
{
	/// <summary>
	/// Torture values are divided by this, so a torture WP of -3 lowers WP by 0.3.
	/// </summary>
	private const float maxPoints = 10;

	public GangInterrogation(Gang gang)
	{
		Gang = gang;

		gangData = GangDatabase.Instance[gang.Id];


		HP = 1;
		WP = 1;

		InitializeQuestions();
		InitializeTorture();
	}

	public Gang Gang { get; private set; }

	public Sprite Portrait => Gang.Members[Gang.Members.Count - 1].Portrait;

	public SVGAsset InterrogationImage => GangDatabase.GetGangInterroationImage(Gang.Id);

	public string Name => Gang.Members[Gang.Members.Count - 1].Name;

	public int Age => gangData.Age;

	public GenderTypes Gender => gangData.Gender;

	public string MedicalExamination => TextDatabase.GetLocalizedText(gangData.Id + "_MEDICAL");

	public string AdditionalInfo => TextDatabase.GetLocalizedText(gangData.Id + "_ADDITIONAL");

	public string Confession => TextDatabase.GetLocalizedText(gangData.Id + "_CONFESSION");

	public List<GangInterrogationQuestionPack> QuestionPacks { get; private set; }

	public List<TortureOption> Tortures { get; private set; }

	public float HP { get; private set; }

	public float WP { get; private set; }

	public bool HasFainted { get; private set; }

	public bool IsReanimated { get; private set; }

	public bool IsDead { get; private set; }

	public bool IsTortureSuccessful => !IsDead && WP == 0;

	public bool Failed => Gang.IsClosed;

	public TortureOption GetTortureByType(GangTortureTypes type)
	{
		foreach (var torture in Tortures)
			if (torture.Type == type)
				return torture;
		return null;
	}

	public void UseTorture(TortureOption torture)
	{
		GameManager.State.CityHall.OnTortureUsed();

		// Values at or below 0.1 snap to 0 after clamping to 0..1, so 0.08 becomes 0.
		HP += torture.HP / maxPoints;
		HP = Mathf.Clamp01(HP);
		if (HP <= 0.1f)
			HP = 0;

		WP += torture.WP / maxPoints;
		WP = Mathf.Clamp01(WP);
		if (WP <= 0.1f)
			WP = 0;

		// Reanimate does not clear HasFainted, so the next time HP reaches 0 after reanimation,
		// the suspect dies.
		if (HP == 0)
		{
			if (!HasFainted)
			{
				HasFainted = true;
				GameManager.State.CityHall.OnSuspectFaintedUnderTorture();
			}
			else
			{
				IsDead = true;
				GameManager.State.CityHall.OnSuspectDiedUnderTorture();
				Fail();
			}
		}

		// A death leaves IsTortureSuccessful false, so Success never follows a fatal torture.
		if (IsTortureSuccessful)
		{
			Success();
		}
	}

	public void Success()
	{
		Gang.Members[Gang.Members.Count - 1].IsInterrogated = true;
	}

	public void Fail()
	{
		Gang.Close();
	}

	public void Reanimate()
	{
		// The parameter is a percentage, so 50 restores HP to 0.5.
		HP = GameParametersDatabase.Instance.TortureHealthAfterReanimate / 100f;
		IsReanimated = true;
	}

	private void InitializeQuestions()
	{
		var dataList = GangInterrogationDatabase.Instance.GetGangInterrogation(Gang.Id);

		QuestionPacks = new List<GangInterrogationQuestionPack>();
		GangInterrogationQuestionPack questionPack = null;
		foreach (var data in dataList)
		{
			// A new pack starts whenever the pack index changes, so rows of one pack must be
			// consecutive; an index seen again later makes a second pack.
			if (questionPack == null || questionPack.Index != data.PackIndex)
			{
				questionPack = new GangInterrogationQuestionPack();
				questionPack.Index = data.PackIndex;
				QuestionPacks.Add(questionPack);
			}
			questionPack.Add(new GangInterrogationQuestion(data));
		}
	}

	private void InitializeTorture()
	{
		Tortures = new List<TortureOption>();

		foreach (var data in GangTortureDatabase.Instance.Items)
		{
			// Rows with no gang id apply to every gang; the others apply only to the matching
			// gang.
			if(string.IsNullOrEmpty(data.GangId) || data.GangId==Gang.Id)
				Tortures.Add(new TortureOption(data));
		}
	}

	private GangData gangData;
}
