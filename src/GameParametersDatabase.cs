/*
 * Holds the game's tunable numbers, colors and content ids in one ScriptableObject asset, reached
 * through a lazily loaded static Instance. As an ISheetDataLoader it is filled from sheet JSON by
 * CustomObjectJsonLoader in Load. Load then cuts each listed id field down to the text before its
 * first ':'. PostProcess does derived work that needs other data: it reads CrimeDatabase to find
 * the earliest reinforcement day and rescales the two call travel distances in place. SaveData
 * writes the asset back through DataAssetManager. Several day numbers are worked out on read by
 * counting calendar days from StartingDate.
 */
using System;
using LitJson;
using UnityEngine;

public class GameParametersDatabase : ScriptableObject, ISheetDataLoader
{
	/// <summary>
	/// Resource path that Instance passes to DataAssetManager.LoadOrCreateDataAsset, so every
	/// caller shares the same asset.
	/// </summary>
	const string AssetName = "Data/GameParametersDatabase";

	const string MenuName = "This is the Police/Game Parameters...";

	/// <summary>
	/// StartingYear, StartingMonth and StartingDay build StartingDate, which SnowStartingDay and
	/// ChristmasTreeLightsStartingDay count from; with the defaults that is 1 July 1985.
	/// </summary>
	[Space(20f)]
	public int StartingYear = 1985;

	public int StartingMonth = 7;

	public int StartingDay = 1;

	public int NumDays = 180;

	/// <summary>
	/// Short, full and final days each have a start hour, a length in hours and an actual length in
	/// seconds; with the defaults a short day runs from hour 10 to hour 20 over 100 seconds.
	/// </summary>
	public int ShortDayStartHour = 10;

	public int ShortDayLengthInHours = 10;

	public float ShortDayActualLengthInSeconds = 100f;

	public int FullDayStartHour = 7;

	public int FullDayLengthInHours = 19;

	public int FullDayStartingDay = 6;

	public float FullDayActualLengthInSeconds = 180f;

	public int NightStartHour = 18;

	/// <summary>
	/// The final-days group has no initializers, so each field reads 0 until the asset or Load
	/// provides a value.
	/// </summary>
	public int FinalDaysStartHour;

	public int FinalDaysLengthInHours;

	public int FinalDaysStartingDay;

	public float FinalDaysActualLengthInSeconds;

	[Space(20f)]
	public float CrimeWarningTime = 30f;

	public float CrimeCriticalTime = 10f;

	/// <summary>
	/// Private colors are shown in the Inspector through SerializeField and exposed read-only by
	/// properties further down; renaming any serialized field loses its stored value unless
	/// FormerlySerializedAs is added.
	/// </summary>
	[SerializeField]
	UnityEngine.Color[] crimeColors = new UnityEngine.Color[3];

	[SerializeField]
	UnityEngine.Color[] crimeTextColors = new UnityEngine.Color[3];

	[SerializeField]
	UnityEngine.Color invesigationColor;

	[SerializeField]
	UnityEngine.Color sideQuestColor;

	[SerializeField]
	UnityEngine.Color politivalViewUnknownColor = UnityEngine.Color.white;

	[SerializeField]
	UnityEngine.Color politivalView1Color = UnityEngine.Color.red;

	[SerializeField]
	UnityEngine.Color politivalView2Color = UnityEngine.Color.green;

	[Space(20f)]
	public int CandidatesRefeshDays = 7;

	public int MaxCopCandidates = 4;

	public int MaxDetectiveCandidates = 2;

	public int InitialCopSlots = 14;

	public int InitialDetectiveSlots = 6;

	public int InitialBadges = 3;

	public int PromotionProfessionalismBonus = 40;

	public int PromotionProfessionalismBonusIf3Badges = 50;

	public int SnitchSalary = 500;

	public int SnitchPayDay = 1;

	public int SnitchKillChanceIncreaseEachDay = 1;

	[Space(20f)]
	public float CallTravelDuration1 = 10f;
	public float CallTravelDistance1 = 300f;
	public float CallTravelDuration2 = 15f;
	public float CallTravelDistance2 = 500f;
	public float CallTravelDuration3 = 20f;

	public float CallExecutionDuration = 5f;

	public float CarAccidentChanceWhenNoEnergy = 50f;

	public float CarAccidentChanceWhenDrunk = 50f;

	public float CarAccidentChanceBadGasoline = 5f;

	public int FuneralDay = 3;

	/// <summary>
	/// Like the other id strings listed in Load, this keeps only the trimmed text before its first
	/// ':' once loaded.
	/// </summary>
	public string PaddyWagonSideQuest;

	[Space(20f)]
	public int SnowStartingMonth;

	public int SnowStartingDayOfMonth;

	public int ChristmasTreeLightsStartingMonth;

	public int ChristmasTreeLightsStartingDayOfMonth;
	
	[Space(20f)]
	public int EmployeeTiredEnergyLevel = 3;
	public int EmployeeTiredExcuseEnergyLevel = 2;

	/// <summary>
	/// There is one increase and one decrease for each badge count from 0 to 3; decreases are
	/// stored as negative numbers, as are the TL and salary penalty defaults in this class.
	/// </summary>
	public int LazinessIncreaseBadge0 = 7;
	public int LazinessDecreaseBadge0 = -7;

	public int LazinessIncreaseBadge1 = 5;
	public int LazinessDecreaseBadge1 = -5;

	public int LazinessIncreaseBadge2 = 3;
	public int LazinessDecreaseBadge2 = -4;

	public int LazinessIncreaseBadge3 = 2;
	public int LazinessDecreaseBadge3 = -5;

	public int ExcuseSeverity1ChancePercent = 50;
	public int ExcuseSeverity1TLPenalty = -5;

	public int ExcuseSeverity2ChancePercent = 30;
	public int ExcuseSeverity2TLPenalty = -10;

	public int ExcuseSeverity3TLPenalty = -15;

	public int NoDayOffTLPenalty = -20;

	[Space(20f)]
	public int GameIntroductionDay = 2;
	public int PoliceStationIntroductionDay = 3;

	public int InvestigationIntroductionDay = 4;
	public int GangIntroductionDay = 5;
	public int CityHallIntroductionDay = 5;
	public int MafiaIntroductionDay = 7;
	public int DeputyIntroductionDay = 7;
	public int DeadSoulIntroductionDay = 9;
	public int PaddyWagonIntroductionDay = 10;

	public int PaddyWagonGiveawayDay = 24;

	public int LoyaltyChangeStartingDay = 5;

	public int NewDeputyStartingDay = 7;

	public int NewProsecutorStartingDay = 90;

	public int ComaStartDay = 30;
	public int ComaEndDay = 35;

	public int ShoppingDay = 57;

	public int CassettePlayerStartDay = 50;
	public int CDPlayerStartDay = 100;

	public int SecondBlackoutStartDay = 100;
	public int SecondBlackoutEndDay = 105;

	public int HealthMessageDay = 156;

	[Space(20f)]
	public int Promotion2BadgesNoTendencyDays = 30;

	public float BadgeJPBonusPercent = 10f;

	public float DrunkJPPenaltyPercent = -50f;

	public float TiredJPPenaltyPercent = -30f;

	public float LeadDetectiveBonusPercent = 20f;

	public float SwatJobPoints = 100f;

	public float SwatSRMChangePercent = 20f;

	public float SwatEffectivenessUpgrade = 20f;

	public float PaddyWagonJPMultiplier = 2f;

	public float MinCrimeSRMPercent = 80f;

	public float MaxCrimeSRMPercent = 120f;

	public float MinInvestigationSRMPercent = 50f;

	public float MaxInvestigationSRMPercent = 150f;

	public float TextQuestRightChoiceSRMChangePercent = 20f;
	
	public float TextQuestWrongChoiceSRMChangePercent = 20f;

	public float DifferentPoliticalViewsPenaltyPercent = -20f;
	
	public int PoliticalViewChangeChance = 5;

	/// <summary>
	/// In the defaults, salary rises by 50 and overtime by 5 with each badge.
	/// </summary>
	public int CopSalary0Badges = 200;
	public int CopOvertime0Badges = 20;

	public int CopSalary1Badges = 250;
	public int CopOvertime1Badges = 25;

	public int CopSalary2Badges = 300;
	public int CopOvertime2Badges = 30;

	public int CopSalary3Badges = 350;
	public int CopOvertime3Badges = 35;

	public int CopAbsentSalaryPenalty = -100;

	public int CopAbsentOvertimePenalty = -30;

	public int DeadSoulSharePercentage = 50;

	public int DeadSoulIncomeShareTLBonus = 20;

	[Space(20f)]
	public int MinProfessionalism = 20;

	public int CrimeProfessionalismAward = 20;

	public int CrimeProfessionalismPenalty = -20;
	
	public int CrimeProfessionalismBackupAward = 5;
	
	public int CrimeProfessionalismBackupPenalty = -5;
	
	public int CrimeAlcoholismChange = 10;
	
	public int CrimeDeathTendencyChange = 10;

	public int SequenceFinishedXP1 = 20;
	public int SequenceFinishedXP2 = 20;

	public int InvestigationArrestProfessionalismAward = 20;

	public int InvestigationArrestProfessionalismPenalty = -20;

	public int CaseClosedProfessionalismAward = 20;

	public int CaseClosedProfessionalismPenalty = -20;

	public int CaseClosedLeadProfessionalismAward = 100;

	public int CaseClosedLeadProfessionalismPenalty = -100;

	public int InvestigationArrestDeadline = 3;

	public int InvestigationArrestNoLeadFailRate = 33;

	[Space(20f)]
	public int InitialMoneyInBank = 1000;

	public int InitialSalary = 1000;

	public int PayDay = 5;

	public int LootSaleDelayInDays = 2;

	public int LootSharePercentage = 50;

	/// <summary>
	/// In the defaults, InitialTL sits 50 below MaxTL; InitialCHL with MaxCHL and
	/// InitialMafiaLoyalty with MaxMafiaLoyalty use the same 100 and 150 pair.
	/// </summary>
	public int InitialTL = 100;

	public int MaxTL = 150;

	public int LootShareTLBonus = 20;

	public int LootNoShareTLPenalty = -20;

	public int IllegalFireTLPenalty = -50;

	public int TLThresholdForSnitchWarning = 50;

	public int TLThresholdForComplaint1 = 40;

	public int TLThresholdForComplaint2 = 20;

	public int TLLowJPPenaltyPercent = -20;

	[Space(20f)]
	public int SalaryPenaltyPercent1 = -20;

	public int SalaryPenaltyPercent2 = -20;

	[Space(20f)]
	public int InitialCHL = 100;

	public int MaxCHL = 150;

	public int CrimeCHLX = 20;

	public int CrimeOffenderEscapedCHLXMultiplier = -5;

	public int CrimeCivilianKilledCHLXMultiplier = -5;

	public int InvestigationCHLX = 20;

	public int DaysBetweenCHRequests = 7;

	public int CHLThresholdForPenalties = 30;

	public int CHLThresholdFor1Requests = 50;

	public int CHLThresholdFor2Requests = 55;

	public int CHLThresholdFor3Requests = 60;

	public int CHLThresholdFor4Requests = 65;

	public int CHLThresholdForNewspapers = 70;

	public int CHBadRelationDaysForInspection = 3;

	public int CHInspectionMoneyPenaltyPercentage = -25;

	[Space(20f)]
	public int InitialMafiaLoyalty = 100;

	public int MafiaLoyaltyIfRefuse = 50;

	public int MaxMafiaLoyalty = 150;

	public int MafiaDissatisfactionThreshold = 50;

	public int MafiaLootSaleLoyaltyBonus = 20;

	public int MafiaLootNoSaleLoyaltyPenalty = -20;

	public int MafiaLootNoSaleCountDown = 14;

	public int MafiaCrimeAssignmentLoyaltyReward = 20;

	public int MafiaCrimeAssignmentLoyaltyPenalty = -20;

	public int MafiaInvestigationAssignmentLoyaltyReward = 20;

	public int MafiaInvestigationAssignmentLoyaltyPenalty = -50;

	public int MafiaCrimeTrapPrice = 1200;

	public int MafiaInvestigationTrapPrice = 1200;

	public int MafiaThreatenPrice = 1200;

	public float MafiaCrimeTrapDuration = 30f;

	public int MafiaCrimeTrapMaxCops = 3;

	public int MafiaInvestigationTrapMaxCops = 1;

	/// <summary>
	/// This default has no ':', so CleanupId leaves it unchanged.
	/// </summary>
	public string MafiaCrimeTrapLocationId = "LOCATION0110";

	public int MafiaSuspicionThreshold = 80;

	public int MafiaSuspicionKillChanceEachDay = 3;

	[SerializeField]
	UnityEngine.Color oldMafiaWarColor = UnityEngine.Color.red;

	[SerializeField]
	UnityEngine.Color newMafiaWarColor = UnityEngine.Color.red;

	public int MafiaWarsStartDay = 13;

	public int MafiaWarsDuration = 15;

	public int NewMafiaWinMinPoints = 15;

	public int InitialNewMafiaLoyaltyIfSupported = 100;

	public int InitialNewMafiaLoyaltyIfNotSupported = 20;

	[Space(20f)]
	public int PoliceAcademyPrice = 200;
	public int PoliceAcademySuccessChance = 50;
	public int PoliceAcademyDays = 7;
	public int PoliceAcademyTLBonus = 5;
	public int PoliceAcademyTLPenalty = -5;

	public int BarbecuePrice = 200;
	public int BarbecueSlots = 3;
	public int BarbecueTLBonus = 5;

	public int HireSnitchPrice = 200;

	public int BuyNamesPrice = 200;

	public int BuySilencePrice = 200;

	[Space(20f)]
	public int CatalogPreorderDiscount = 15;

	[Space(20f)]
	public int PsychoTestMessageDay = 6;
	public int PsychoTestDay = 7;
	public int PsychoTestResultDay = 8;
	public int PsychoTestMinScore = 5;
	public int PsychoTestObedienceLastDay = 31;

	[Space(20f)]
	public int TortureHealthAfterReanimate = 50;

	public int TortureCHLPenalty = -20;

	public int TortureFaintCHLPenalty = -40;

	public int TortureDeathCHLPenalty = -60;

	public int TortureDeathSalaryPenaltyPercent = -30;

	[Space(20f)]
	public int VizorStartingDay = 36;

	public int VizorEndDay = 179;

	public int VizorCityHallRating1 = 30;

	public int VizorCityHallRating2 = 60;
	
	public int VizorCityHallRating3 = 100;

	public int VizorMafiaRating1 = 30;

	public int VizorMafiaRating2 = 60;
	
	public int VizorMafiaRating3 = 100;

	public int VizorPoliceStationRating1 = 30;

	public int VizorPoliceStationRating2 = 60;
	
	public int VizorPoliceStationRating3 = 100;

	[Space(20f)]
	[SerializeField]
	UnityEngine.Color serialKillerColor = UnityEngine.Color.red;

	public int SerialKillerStartDay = 66;

	public int SerialKillerDeadline = 80;

	public int SerialKillerFailMoneyPenalty = -17;

	public int SerialKillerSalaryPenaltyPercent = -20;

	public int SerialKillerSuccessBonus = 10000;

	public int SerialKillerDetectiveXP = 10;

	public string SerialKillerStartPressConference;

	public string SerialKillerSuccessPressConference;

	public string SerialKillerSuccessPressConference2;

	public string SerialKillerFailPressConference;

	[Space(20f)]
	[SerializeField]
	UnityEngine.Color atticusColor = UnityEngine.Color.yellow;

	public int AtticusTriggerStartDay = 110;

	public int AtticusTriggerEndDay = 113;

	/// <summary>
	/// An empty string passes through CleanupId unchanged.
	/// </summary>
	public string SweetWarQuestId = string.Empty;

	public int SweetFactoryIncomeMin = 2000;

	public int SweetFactoryIncomeMax = 7000;

	public int AtticusServiceBigPartyPrice = 1000;

	public int AtticusServiceSafeFiringPrice = 1000;

	public int AtticusServiceOfficerSlotPrice = 1000;

	public int AtticusServiceDetectiveSlotPrice = 1000;

	[Space(20f)]
	[SerializeField]
	UnityEngine.Color churchColor = UnityEngine.Color.yellow;

	public int ChurchTriggerDayStart;
	
	public int ChurchTriggerDayEnd;
	
	public int ChurchServiceBlessPrice;
	
	public int ChurchServiceForgiveSinsPrice;
	
	public int ChurchServiceBurialPrice;
	
	public int ChurchServiceBurialInAbsentiaPrice;
	
	public int ChurchServicePrayPrice;
	
	public int ChurchServiceTouchRelicPrice;
	
	public int ChurchServiceHomilyPrice;

	[Space(20f)]
	[SerializeField]
	UnityEngine.Color labourUnionColor = UnityEngine.Color.yellow;
	
	public int LabourUnionTriggerDayStart;
	
	public int LabourUnionTriggerDayEnd;
	
	public int LabourUnionServicePoliticalViewsPrice;
	
	public int LabourUnionServiceNoMunicipalPrice;
	
	public int LabourUnionServiceFireIllegallyPrice;
	
	public int LabourUnionServiceHireSnitchPrice;

	public int BlockComplaintPrice;

	[Space(20f)]
	public int PokerLimit1 = 10000;

	public int PokerLimit2 = 20000;

	public int PokerLimit3 = 30000;

	public int PokerMinimumBet = 100;

	[Space(20f)]
	[SerializeField]
	UnityEngine.Color climaxColor = UnityEngine.Color.blue;

	public int ClimaxStartingDay = 165;
	public int ClimaxEndDay = 178;

	public int ClimaxNumToSucceedKendrickAlive = 8;
	public int ClimaxNumToSucceedKendrickDead = 10;

	[Space(20f)]
	public int PoliticalStruggleStartDay = 50;

	/// <summary>
	/// Cache for Instance; it stays null until first access.
	/// </summary>
	static GameParametersDatabase instance = null;

	/// <summary>
	/// Loads or creates the asset at AssetName on first use and reuses it afterwards; because
	/// UnityEngine.Object overloads ==, a destroyed asset also compares equal to null and is loaded
	/// again.
	/// </summary>
	public static GameParametersDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				instance = DataAssetManager.LoadOrCreateDataAsset<GameParametersDatabase>(AssetName);
			}
			return instance;
		}
	}

	/// <summary>
	/// CustomObjectJsonLoader fills this object's fields from the sheet rows first, and the id
	/// cleanup must follow because it works on the loaded strings; a null id field makes CleanupId
	/// throw NullReferenceException.
	/// </summary>
	void ISheetDataLoader.Load(JsonData[] data)
	{
		CustomObjectJsonLoader.Load(this, data);

		CleanupId(ref PaddyWagonSideQuest);
		CleanupId(ref MafiaCrimeTrapLocationId);
		CleanupId(ref SandsInvestigation);
		CleanupId(ref VargasInvestigation);
		CleanupId(ref SpecialAssignmentIdForGang);
		CleanupId(ref SpecialAssignmentGangId);
		CleanupId(ref SpecialAssignmentGangId);
		CleanupId(ref SerialKillerStartPressConference);
		CleanupId(ref SerialKillerSuccessPressConference);
		CleanupId(ref SerialKillerSuccessPressConference2);
		CleanupId(ref SerialKillerFailPressConference);
		CleanupId(ref SweetWarQuestId);
        CleanupId(ref LGBTEventId);
        CleanupId(ref InYourFaceCopId);
	}

	/// <summary>
	/// Left empty: Load writes straight into this asset's fields and keeps no separate staged data
	/// to flush or discard.
	/// </summary>
	void ISheetDataLoader.HadError()
	{
	}

	void ISheetDataLoader.FlushData()
	{
	}

	void ISheetDataLoader.DiscardUnflushedData()
	{
	}

	/// <summary>
	/// Must run after CrimeDatabase is loaded, because it scans its Items. firstReinforcementDay
	/// starts at int.MaxValue and keeps the smallest Day among crimes with Day above 0 and at least
	/// one reinforcement. For crimes on day 0, on day 12 with reinforcements and on day 8 without,
	/// it ends at 12; with no match it stays int.MaxValue.
	/// </summary>
	void ISheetDataLoader.PostProcess()
	{
		firstReinforcementDay = int.MaxValue;
		foreach (CrimeData data in CrimeDatabase.Instance.Items)
		{
			if (data.Day > 0 && data.Reinforcements > 0 && firstReinforcementDay > data.Day)
			{
				firstReinforcementDay = data.Day;
			}
		}

		// The multiplication is in place, so each further PostProcess call without a fresh Load
		// shrinks the distances again.
		CallTravelDistance1 *= 0.00375f;
		CallTravelDistance2 *= 0.00375f;
	}

	/// <summary>
	/// Persists the loaded and post-processed values, including firstReinforcementDay, into the
	/// asset.
	/// </summary>
	void ISheetDataLoader.SaveData()
	{
		DataAssetManager.SaveAsset(this);
	}

	public DateTime StartingDate
	{
		get
		{
			// Throws ArgumentOutOfRangeException if the year, month and day do not form a valid
			// date.
			return new DateTime(StartingYear, StartingMonth, StartingDay);
		}
	}

	/// <summary>
	/// Hands out the serialized array itself, not a copy; CrimeTextColors below does the same.
	/// </summary>
	public UnityEngine.Color[] CrimeColors
	{
		get
		{
			return crimeColors;
		}
	}

	public UnityEngine.Color[] CrimeTextColors
	{
		get
		{
			return crimeTextColors;
		}
	}

	public UnityEngine.Color InvesigationColor
	{
		get
		{
			return invesigationColor;
		}
	}

	public UnityEngine.Color SideQuestColor
	{
		get
		{
			return sideQuestColor;
		}
	}

	public UnityEngine.Color PolitivalViewUnknownColor
	{
		get
		{
			return politivalViewUnknownColor;
		}
	}

	public UnityEngine.Color PolitivalView1Color
	{
		get
		{
			return politivalView1Color;
		}
	}

	public UnityEngine.Color PolitivalView2Color
	{
		get
		{
			return politivalView2Color;
		}
	}

	/// <summary>
	/// Serialized so the day computed in PostProcess is stored with the asset.
	/// </summary>
	[SerializeField]
	int firstReinforcementDay;

	public int FirstReinforcementDay
	{
		get
		{
			return firstReinforcementDay;
		}
	}

	DateTime SnowStartingDate
	{
		get
		{
			return new DateTime(StartingYear, SnowStartingMonth, SnowStartingDayOfMonth);
		}
	}

	public int SnowStartingDay
	{
		get
		{
			// Days are 1-based: a snow date of 11 July with the default start of 1 July gives 10
			// whole days plus 1, so 11, and a date before the start gives 0 or less. StartingYear
			// is always used, so the date never rolls into the next year.
			return (SnowStartingDate - StartingDate).Days + 1;
		}
	}

	DateTime ChristmasTreeLightsStartingDate
	{
		get
		{
			return new DateTime(StartingYear, ChristmasTreeLightsStartingMonth, ChristmasTreeLightsStartingDayOfMonth);
		}
	}

	public int ChristmasTreeLightsStartingDay
	{
		get
		{
			// Counted the same way as SnowStartingDay; for 1 December with the default start, 153
			// days plus 1 gives 154.
			return (ChristmasTreeLightsStartingDate - StartingDate).Days + 1;
		}
	}

	public UnityEngine.Color OldMafiaWarColor
	{
		get
		{
			return oldMafiaWarColor;
		}
	}

	public UnityEngine.Color NewMafiaWarColor
	{
		get
		{
			return newMafiaWarColor;
		}
	}

	public UnityEngine.Color SerialKillerColor
	{
		get
		{
			return serialKillerColor;
		}
	}

	public UnityEngine.Color AtticusColor
	{
		get
		{
			return atticusColor;
		}
	}

	public UnityEngine.Color ChurchColor
	{
		get
		{
			return churchColor;
		}
	}

	public UnityEngine.Color LabourUnionColor
	{
		get
		{
			return labourUnionColor;
		}
	}

	public UnityEngine.Color ClimaxColor
	{
		get
		{
			return climaxColor;
		}
	}

	/// <summary>
	/// GangDatabase.DoPostProcess compares SandsInvestigation and VargasInvestigation with each
	/// gang's last member investigation to set SandsGangId and VargasGangId.
	/// </summary>
	public int MafiaInvestigationDay;

	public string SandsInvestigation;

	public string VargasInvestigation;

	[Space(20f)]
	public string SpecialAssignmentGangId;

	public string SpecialAssignmentIdForGang;
	
	[Space(20f)]
	public int SmartAssStartingDay;

	/// <summary>
	/// Keeps what comes before the first ':' and trims whitespace, so "ABC : note" becomes "ABC".
	/// Text without ':' is only trimmed, and an empty string stays empty; a null reference throws
	/// NullReferenceException at Split.
	/// </summary>
	static void CleanupId(ref string text)
	{
		text = text.Split(new char[]
		{
			':'
		})[0].Trim();

	}

	public int SmartAssMaxTL;

	[Space(20f)]
	public int MadDoctorStartDay;
	public int MadDoctorEndDay;

	public int MadDoctorReward;
	
	[Space(20f)]
	public string LGBTEventId;

	[Space(20f)]
	public int BarWithFreeDrinksStartDay;

	public int BarWithFreeDrinksMultiplier;

	public int ClimaxChaffeReward;
	
	/// <summary>
	/// Load cleans this id, as it does LGBTEventId.
	/// </summary>
	public string InYourFaceCopId;

}
