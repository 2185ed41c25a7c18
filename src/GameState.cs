/*
 * Holds one run's whole saved state: the day counter, the clock within the day, and every
 * subsystem object, all created in the constructor. Each day follows a fixed cycle.
 * InitializeNewDay advances the day, or sets up day one, and resets the clock and per-day
 * counters. StartTheDay follows, then Update runs every frame while HoursPassed advances, and
 * EndTheDay simulates and closes investigations and recalls units. Values that depend on the day
 * are derived from Day and the shared parameter database rather than stored, and OnDeserialization
 * is forwarded to subsystems after XML loading.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GameState
{
	public GameState()
	{
		Jack = new Jack();
		Employees = new EmployeeCollection();
		Swat = new Swat();
		PaddyWagon = new PaddyWagon();
		Investigations = new InvestigationCollection();
		Gangs = new GangCollection();
		Deputy = new Deputy();
		CityHall = new CityHall();
		Mafia = new Mafia();
		Atticus = new Atticus();
		LabourUnion = new LabourUnion();
		Church = new Church();
		PressConference = new PressConference();
		SpecialEvents = new SpecialEventManager();
		Newspapers = new NewspaperManager();
		Backlog = new Backlog();
		SerialKiller = new SerialKillerEvent();
		MadDoctor = new MadDoctor();
		Climax = new ClimaxEvent();
		InYourFaceMissions = new InYourFaceMissionManager();
	}

	// Properties
	public int Day { get; set; }

	public bool IsForcedCheckPoint { get; set; }

	/// <summary>
	/// Day is 1-based, so day 1 maps to StartingDate itself; DateToLoad is the date of the
	/// following day.
	/// </summary>
	public DateTime Date => GameParametersDatabase.Instance.StartingDate.AddDays(Day - 1);

	public DateTime DateToLoad => GameParametersDatabase.Instance.StartingDate.AddDays(Day);

	/// <summary>
	/// With 1-based days, days 1, 8, 15 and so on start a week; InitializeNewDay uses the same test
	/// to grant a badge.
	/// </summary>
	public bool IsStartOfTheWeek => Day % 7 == 1;

	/// <summary>
	/// PayDay is compared with Day % 7, so only values 0 to 6 can match; 0 makes days 7, 14 and so
	/// on paydays.
	/// </summary>
	public bool IsPayday => Day % 7 == GameParametersDatabase.Instance.PayDay;

	/// <summary>
	/// Days before FullDayStartingDay use short-day values, days from FinalDaysStartingDay on use
	/// final-day values, and the rest use full-day values; DayLengthInHours and
	/// ActualDayLengthInSeconds repeat this split, so all three must change together.
	/// </summary>
	public float DayStartHour {
		get {
			if (Day < GameParametersDatabase.Instance.FullDayStartingDay)
				return GameParametersDatabase.Instance.ShortDayStartHour;
			if (Day >= GameParametersDatabase.Instance.FinalDaysStartingDay)
				return GameParametersDatabase.Instance.FinalDaysStartHour;

			return GameParametersDatabase.Instance.FullDayStartHour;
		}
	}

	public float DayLengthInHours {
		get {
			if (Day < GameParametersDatabase.Instance.FullDayStartingDay)
				return GameParametersDatabase.Instance.ShortDayLengthInHours;
			if (Day >= GameParametersDatabase.Instance.FinalDaysStartingDay)
				return GameParametersDatabase.Instance.FinalDaysLengthInHours;

			return GameParametersDatabase.Instance.FullDayLengthInHours;
		}
	}

	/// <summary>
	/// Real seconds one game day lasts; Update divides frame time by it to turn real time into game
	/// hours.
	/// </summary>
	public float ActualDayLengthInSeconds {
		get {
			if (Day < GameParametersDatabase.Instance.FullDayStartingDay)
				return GameParametersDatabase.Instance.ShortDayActualLengthInSeconds;
			if (Day >= GameParametersDatabase.Instance.FinalDaysStartingDay)
				return GameParametersDatabase.Instance.FinalDaysActualLengthInSeconds;

			return GameParametersDatabase.Instance.FullDayActualLengthInSeconds;
		}
	}

	/// <summary>
	/// Not saved, so a state read back from XML starts with zero hours passed.
	/// </summary>
	[XmlIgnore]
	public float HoursPassed { get; private set; }

	/// <summary>
	/// Adds the start hour and elapsed hours to DateTime's minimum date, so only the time part
	/// counts; for example, start hour 8 with 3.5 hours passed gives 11:30.
	/// </summary>
	public DateTime TimeOfDay
	{
		get
		{
			var baseTime = new DateTime();
			return baseTime.AddHours(DayStartHour + HoursPassed);
		}
	}

	public bool IsDay => TimeOfDay.Hour >= DayStartHour && TimeOfDay.Hour < GameParametersDatabase.Instance.NightStartHour;

	/// <summary>
	/// Hour wraps to 0 once the clock passes midnight, so the first check covers overtime past
	/// midnight; the second begins two hours before NightStartHour.
	/// </summary>
	public bool IsGettingDark => TimeOfDay.Hour < DayStartHour || TimeOfDay.Hour >= GameParametersDatabase.Instance.NightStartHour - 2;

	public bool IsSnowing => Day >= GameParametersDatabase.Instance.SnowStartingDay;

	public bool ShiftFinished => HoursPassed >= DayLengthInHours;

	/// <summary>
	/// One hour after ShiftFinished, matching the clamp in Update that caps HoursPassed at
	/// DayLengthInHours + 1.
	/// </summary>
	public bool ShouldStopTime => HoursPassed >= DayLengthInHours + 1f;

	public Shifts Shift => Day.GetShift();

	public Jack Jack { get; set; }

	public EmployeeCollection Employees { get; set; }

	public Swat Swat { get; set; }

	public PaddyWagon PaddyWagon { get; set; }

	public int Badges { get; set; }

	public InvestigationCollection Investigations { get; set; }
	public GangCollection Gangs { get; set; }

	public bool OfficialInvestigation { get; set; }

	public Deputy Deputy { get; set; }

	public CityHall CityHall { get; set; }

	public Mafia Mafia { get; set; }

	public Atticus Atticus { get; set; }
	public Church Church { get; set; }

	public LabourUnion LabourUnion { get; set; }

	public PressConference PressConference { get; set; }

	public SpecialEventManager SpecialEvents { get; set; }

	public NewspaperManager Newspapers { get; set; }

	public int CrimesSolved { get; set; }

	public int CrimesFailed { get; set; }

	public Backlog Backlog { get; set; }
	public SerialKillerEvent SerialKiller { get; set; }
	public MadDoctor MadDoctor { get; set; }
	public ClimaxEvent Climax { get; set; }

	public bool PoliticalStruggle => Day >= GameParametersDatabase.Instance.PoliticalStruggleStartDay;

	public InYourFaceMissionManager InYourFaceMissions { get; set; }

	public bool BadGasoline { get; set; }

	// Methods
	public void OnDeserialization()
	{
		Employees.OnDeserialization();
		Investigations.OnDeserialization();
		foreach (var gang in Gangs)
			gang.OnDeserialization();
		CityHall.OnDeserialization();
		Mafia.OnDeserialization();
		SpecialEvents.OnDeserialization();
		Jack.OnDeserialization();
		SerialKiller.OnDeserialization();
		Climax.OnDeserialization();
		InYourFaceMissions.OnDeserialization();
	}

	public void InitializeNewDay()
	{
		// The constructor leaves Day at 0, so 0 marks a fresh game that InitilizeNewGame sets to
		// day 1.
		if (Day == 0)
		{
			InitilizeNewGame();
		}
		else
		{
			Day++;
			Employees.InitializeNewDay();

			// For example, moving from day 7 to day 8 adds one badge.
			if (Day % 7 == 1)
				Badges++;
		}

		IsForcedCheckPoint = false;

		SpecialEvents.InitializeNewDay();

		PressConference.InitializeNewDay();
		// A three-hour press conference uses the start of the shift, so the clock begins three
		// hours in.
		if (PressConference.HasPressConference && PressConference.Duration == PressConferenceDurations.ThreeHours)
			HoursPassed = 3;
		else
			HoursPassed = 0;

		Newspapers.InitializeNewDay();

		Swat.UseCountToday = 0;
		Mafia.InitializeNewDay();
		Jack.InitializeNewDay();
		Deputy.InitializeNewDay();
		SerialKiller.InitializeNewDay();
		Atticus.InitializeNewDay();
		InYourFaceMissions.InitializeNewDay();
	}

	public void StartTheDay()
	{
		Mafia.StartTheDay();
		CityHall.StartTheDay();
		Investigations.StartTheDay();
		LabourUnion.StartTheDay();
		Deputy.StartTheDay();
		Employees.StartTheDay();
		Jack.StartTheDay();
		SpecialEvents.StartTheDay();
		SerialKiller.StartTheDay();
		Atticus.StartTheDay();
		Church.StartTheDay();
		MadDoctor.StartTheDay();
		Climax.StartTheDay();
		InYourFaceMissions.StartTheDay();
	}

	public void Update(float deltaTime)
	{
		// Converts real seconds to game hours; with a 600-second, 10-hour day, a 0.1 s frame adds
		// about 0.00167 hours.
		HoursPassed += deltaTime / ActualDayLengthInSeconds * DayLengthInHours;
		HoursPassed = Mathf.Clamp(HoursPassed, 0, DayLengthInHours + 1);

		// In the last two hours and in overtime, investigations are simulated on every frame.
		if (HoursPassed >= DayLengthInHours - 2)
		{
			Investigations.Simulate();
		}

		for (var i = 0; i < Employees.CurrentShift.Count; i++)
			Employees.CurrentShift[i].Update(deltaTime);

		Swat.Update(deltaTime);
		PaddyWagon.Update(deltaTime);
		SpecialEvents.Update(deltaTime);
		Mafia.Update(deltaTime);
		SerialKiller.Update(deltaTime);
	}

	public void EndTheDay()
	{
		// Days with a press conference or a hearing get an extra simulation pass before
		// investigations are closed out.
		if (PressConference.HasPressConference || SpecialEvents.HasHearing)
			Investigations.Simulate();

		Investigations.EndTheDay();
		Employees.ConsumeEnergy();
		// Units in the field are pulled back at once so the next day starts with everyone at base.
		for (var i = 0; i < Employees.CurrentShift.Count; i++)
			Employees.CurrentShift[i].GoBackInstantly();
		PaddyWagon.GoBackInstantly();
		Swat.GoBackInstantly();
		Mafia.EndTheDay();
		CityHall.EndTheDay();
	}

	/// <summary>
	/// Round-trips the state through the shared XML serializer in a UTF-16 memory buffer; members
	/// marked XmlIgnore, such as HoursPassed, do not reach the copy, and OnDeserialization is not
	/// run on it.
	/// </summary>
	public GameState GetDeepCopy()
	{
		// Serialize
		using (var stream = new MemoryStream())
		using (var writer = new StreamWriter(stream, Encoding.Unicode))
		{
			serializer.Serialize(writer, this);
			stream.Position = 0;

			// Deserialize
			using (var reader = new StreamReader(stream, Encoding.Unicode))
			{
				return (GameState) serializer.Deserialize(reader);
			}
		}
	}

	private void InitilizeNewGame()
	{
		Day = 1;

		// Only preset employees are hired, each on its preset shift with HireDay 1.
		foreach (var employeeData in EmployeeDatabase.Instance.Items)
		{
			if (!employeeData.IsPreset)
				continue;

			var employee = new Employee();
			employee.Initialize(employeeData.Id);
			employee.Shift = employeeData.PresetShift;
			employee.HireDay = 1;
			Employees.Employees.Add(employee);
		}

		// Needed here because the day-one branch of InitializeNewDay skips the
		// Employees.InitializeNewDay call made on later days.
		Employees.InitializeNewDay();

		Badges = GameParametersDatabase.Instance.InitialBadges;
	}

	/// <summary>
	/// One serializer shared by all instances and used by GetDeepCopy.
	/// </summary>
	private static System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(GameState));
}
