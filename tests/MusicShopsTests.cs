using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MusicShopsTests
{
	/// <summary>A new game from the start, on its first day's screen.</summary>
	private static void StartNewGame()
	{
		GameHost.Reset();
		GameLevelManager.LoadDay(-1);
		// The screen, not the scene's name, which an earlier test may have left as DayStart.
		Assert.True(GameHost.RunUntil(() => Live<DayStartScreen>() != null, 5f));
	}

	/// <summary>A new game moved on to the given day as the day screen does, the map loaded.</summary>
	private static void StartMapOnDay(int day)
	{
		StartNewGame();
		GameManager.State.Day = day - 1;
		GameManager.InitializeNewDay();
		GameHost.Load("Map");
		// The map scene's event system, which the host's scene table does not name yet.
		if (EventSystem.current == null)
		{
			new GameObject("EventSystem").AddComponent<EventSystem>();
		}
		GameHost.Run(1f);
	}

	private static T Live<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void MusicRoomOpensFromTheMapFromDayThreeWithTheVinylShelf()
	{
		StartMapOnDay(3);
		var button = Live<MusicRoomButton>();
		Assert.True(button.GetComponent<Button>().interactable);

		// Tutorials are on (the shift start's Yes).
		GameSettings.Current.Tutorial.IsEnabled = true;
		GameHost.Play("click MusicRoomButton", "wait 2");

		Assert.True(MusicRoom.Instance.IsOpen);
		Assert.NotNull(MusicRoom.Instance.GetComponentInChildren<Gramophone>());
		var covers = MusicRoom.Instance.GetComponentsInChildren<VinylCoverOnShelf>().Where(c => c.gameObject.activeSelf).ToList();
		Assert.Equal(GameManager.State.Jack.UnlockedVinyls.Count, covers.Count);

		// The room's first opening brings its tutorial message, which its button closes; its back-to-map button then leaves
		// it for the map.
		Assert.Contains(TextDatabase.GetLocalizedText("MusicRoomTutorialTitle"), GameHost.Play("show MusicRoom/Tutorial"));
		GameHost.Play("click Proceed", "wait 1", "click MusicRoom/GoToMapButton");
		Assert.True(GameHost.RunUntil(() => !MusicRoom.Instance.IsOpen, 5f));
	}

	[Fact]
	public void TheMapLoadedBackFromTheMusicRoomGoesOnWithTheDay()
	{
		// Day 8, City Hall unhappy: the shift starts with its penalty, which cuts a slot; the robbery comes in at 15:00.
		StartNewGame();
		var state = GameManager.State;
		state.Employees.Employees.ForEach(e => { e.Laziness = 0; e.Alcoholism = e.AlcoholismTendency = 0; });
		state.Day = 7;
		GameManager.InitializeNewDay();
		state.CityHall.Loyalty = 10;
		GameHost.Load("Map");
		new GameObject("EventSystem").AddComponent<EventSystem>();
		Assert.True(GameHost.RunUntil(() => BaseWindowSingleton<GenericMessageWindow>.Instance.CompletelyOpen, 5f));
		GameHost.Play("click GenericMessageWindow(Clone)/CloseButton", "wait 1", "click SlotsGrid/CopSlot(Clone)", "wait 1");
		int slots = state.Employees.CopSlots;
		GameManager.TimeScale = 10f;
		Assert.True(GameHost.RunUntil(() => Live<CallListItem>() != null, 10f));
		var call = typeof(CallListItem).GetField("call", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		var robbery = (TimedAssignment)call.GetValue(Live<CallListItem>());
		GameManager.TimeScale = 1f;
		var map = Live<Map>();
		int unread = MessageList.Instance.NumUnreadMessages;

		GameHost.Play("click MusicRoomButton", "wait 2", "click MusicRoom/GoToMapButton");
		Assert.True(GameHost.RunUntil(() => Live<Map>() != null && Live<Map>() != map, 5f));
		GameHost.Run(1f);

		// No second penalty; the messages not yet read are still there, and the robbery waiting when the room was entered is
		// back on the list, its clock going on.
		Assert.False(BaseWindowSingleton<GenericMessageWindow>.Instance.IsOpen);
		Assert.Equal(unread, MessageList.Instance.NumUnreadMessages);
		Assert.Equal(slots, state.Employees.CopSlots);
		Assert.Equal(1, state.CityHall.Inspection.DaysInBadRelations);
		Assert.Same(robbery, call.GetValue(Live<CallListItem>()));
		float remaining = robbery.RemainingTime;
		GameHost.Run(0.5f);
		Assert.True(robbery.RemainingTime < remaining);

		// Officers sent to it: the map loaded back once more draws their route's head again, and the call goes on to its end.
		GameHost.Play("click CallListItem(Clone)", "wait 1", "click MapCardList/List/EmployeeCard(Clone)", "wait 0.1", "click SendButton", "wait 0.5");
		Assert.True(robbery.OfficersSent);
		map = Live<Map>();
		GameHost.Play("click MusicRoomButton", "wait 2", "click MusicRoom/GoToMapButton");
		Assert.True(GameHost.RunUntil(() => Live<Map>() != null && Live<Map>() != map, 5f));
		GameHost.Run(0.5f);
		Assert.False(robbery.OfficersArrived);
		Assert.Contains(Object.FindObjectsOfType<RouteHead>(), head => head.transform.parent.name == "HeadsRoot");
		Assert.True(GameHost.RunUntil(() => robbery.IsCallFinished, 60f));
	}

	[Fact]
	public void TheRiotOrderedBeforeTheMusicRoomIsPinnedAndDispatchedOnTheMapLoadedBack()
	{
		// Day 12: the mayor's order taken, the music room visited before the riot's dispatch opens (five seconds on): its pin
		// stands on the map loaded back.
		StartMapOnDay(12);
		Assert.True(GameHost.RunUntil(() => GenericMessageWindow.Instance.CompletelyOpen, 10f));
		var map = Live<Map>();
		GameHost.Play("click GenericMessageWindow(Clone)/CloseButton", "click MusicRoomButton", "wait 1", "click MusicRoom/GoToMapButton");
		Assert.True(GameHost.RunUntil(() => Live<Map>() != map, 3f));
		GameHost.Run(0.2f);
		Assert.NotNull(Live<RiotPin>());
		Assert.False(RiotDispatchWindow.Instance.IsOpen);

		// Visited again while the dispatch opens: the map loaded back opens it, and the riot plays on.
		map = Live<Map>();
		GameHost.Play("click MusicRoomButton", "wait 6", "click MusicRoom/GoToMapButton");
		Assert.True(GameHost.RunUntil(() => Live<Map>() != map && RiotDispatchWindow.Instance.CompletelyOpen, 5f));
		// The officers' cards come onto the map loaded back a second on, one by one.
		GameHost.Play("wait 2", "click MapCardList/List/EmployeeCard(Clone)", "wait 0.1", "click SendButton");
		Assert.True(GameHost.RunUntil(() => TotemShopWindow.Instance.IsOpen, 2f));
	}

	[Fact]
	public void ThePaddyWagonRefusedIsNotOfferedAgainOnTheMapLoadedBack()
	{
		StartMapOnDay(GameParametersDatabase.Instance.PaddyWagonGiveawayDay);
		Assert.True(GameHost.RunUntil(() => ConfirmationWithImageWindow.Instance.CompletelyOpen, 10f));
		GameHost.Play("click ConfirmationWithImageWindow(Clone)/No", "wait 0.5", "click MusicRoomButton", "wait 2", "click MusicRoom/GoToMapButton", "wait 10");
		Assert.False(ConfirmationWithImageWindow.Instance.IsOpen);
		Assert.False(GameManager.State.PaddyWagon.IsActivated);
	}

	[Fact]
	public void MusicRoomStaysShutBeforeDayThreeAndTheCassetteEraGetsTheCassettePlayer()
	{
		StartMapOnDay(2);
		Assert.False(Live<MusicRoomButton>().GetComponent<Button>().interactable);

		StartMapOnDay(GameParametersDatabase.Instance.CassettePlayerStartDay);
		Assert.NotNull(MusicRoom.Instance.GetComponentInChildren<CassettePlayer>(true));
		Assert.Null(MusicRoom.Instance.GetComponentInChildren<Gramophone>(true));
	}

	[Fact]
	public void ARecordChosenOnTheShelfIsPutOnAndPlayedAndTheRoomGoesBackToTheMap()
	{
		StartMapOnDay(3);
		GameHost.Play("click MusicRoomButton", "wait 2", "click Covers0", "wait 1");

		// The cover window steps through the covers (one step each 0.6 s); a click on a cover chooses the middle one.
		var window = CoverWindow.Instance;
		Assert.True(window.IsOpen);
		Assert.Equal(0, window.CurrentIndex);
		GameHost.Play("wait 1", "click NextButton", "wait 0.7");
		Assert.Equal(1, window.CurrentIndex);
		GameHost.Play("click PreviousButton", "wait 0.7");
		Assert.Equal(0, window.CurrentIndex);
		GameHost.Play("click NextButton", "click CoverWindowItemTemplate(Clone)");
		var item = window.GetComponentsInChildren<BaseCoverWindowItem>().Single(i => i.Vinyl == GameManager.State.Jack.UnlockedVinyls[1]);
		var chosen = item.Vinyl;

		// The clips' animation events, as the record comes out, the needle lifts, the disc flies in and the needle drops.
		item.OnBringOutAnimationComplete();
		var vinylOnPlayer = MusicRoom.Instance.GetComponentInChildren<VinylOnPlayer>();
		vinylOnPlayer.OnDiskFlyInAnimationComplete();
		MusicRoom.Instance.GetComponentInChildren<GramophoneNeedle>().OnStartAnimationCompleted();
		GameHost.Run(1.5f);

		Assert.Same(chosen, MusicManager.Instance.CurrentMusic);
		Assert.True(GameHost.RunUntil(() => !MusicRoom.Instance.IsOpen, 5f));
		Assert.True(GameHost.RunUntil(() => Live<Map>() != null && Live<Map>().gameObject.activeInHierarchy, 5f));
	}

	private static CatalogItem CatalogItemFor(string id)
	{
		return CatalogWindow.Instance.GetComponentsInChildren<CatalogItem>(true)
			.First(c => c.GetComponentsInChildren<TMPro.TextMeshProUGUI>(true).Any(t => t.text == TextDatabase.GetLocalizedText(id + "_TITLE")));
	}

	[Fact]
	public void CatalogSellsInStoreRecordsAtFullPriceOntoTheShelfAndComingOnesAtThePreorderPrice()
	{
		StartMapOnDay(4);
		GameManager.State.Jack.Money = 1310;
		GameHost.Play("click MusicRoomButton", "wait 2", "click CatalogButton", "wait 1");
		Assert.True(CatalogWindow.Instance.IsOpen);
		Assert.Equal(1, GameManager.State.Jack.LastCatalogOpened);
		Assert.Equal(1, CatalogWindow.Instance.Pages.IssueNumber);
		// No record's panel is on show before its record is clicked.
		Assert.DoesNotContain("/Message/", GameHost.Play("show Record"));
		GameHost.Play("click NextPage");
		Assert.DoesNotContain("/Message/", GameHost.Play("show Record"));

		// The record of the next issue costs 15% less and waits for its issue off the shelf: its panel asks, then tells when it comes.
		Assert.Contains("Buy it for $510?", GameHost.Play("click Green Fields", "show Back/Record1/Message"));
		GameHost.Play("click Back/Record1/Message/Question/Yes", "click Back/Record1/Message/Result/OK");
		Assert.Equal(1310 - 510, GameManager.State.Jack.Money);
		Assert.Equal(2, MusicRoom.Instance.GetComponentsInChildren<VinylCoverOnShelf>(true).Count(c => c.gameObject.activeSelf));

		// A record in store, refused once, then bought at its full price onto the shelf.
		GameHost.Play("click Golden Hour", "click Front/Record2/Message/Question/No");
		Assert.Equal(1310 - 510, GameManager.State.Jack.Money);
		GameHost.Play("click Golden Hour", "click Front/Record2/Message/Question/Yes");
		Assert.Equal(0, GameManager.State.Jack.Money);
		Assert.Equal(3, MusicRoom.Instance.GetComponentsInChildren<VinylCoverOnShelf>(true).Count(c => c.gameObject.activeSelf));

		// Nothing is left to pay with.
		Assert.False(CatalogItemFor("SHOP01").GetComponent<Button>().interactable);

		// The catalog closed, the room is left for the map.
		GameHost.Play("click CatalogWindow/CloseButton", "wait 1");
		Assert.False(CatalogWindow.Instance.IsOpen);
		GameHost.Play("click MusicRoom/GoToMapButton");
		Assert.True(GameHost.RunUntil(() => !MusicRoom.Instance.IsOpen, 5f));
	}

	[Fact]
	public void CurrentCatalogIssueFollowsTheDaysUpToTheLastIssue()
	{
		GameHost.Reset();
		var catalog = VinylCatalogDatabase.Instance;
		Assert.Equal(0, catalog.GetCurrentIssue(3));
		Assert.Equal(1, catalog.GetCurrentIssue(4));
		Assert.Equal(2, catalog.GetCurrentIssue(19));
		Assert.Equal(3, catalog.GetCurrentIssue(20));
		Assert.Equal(3, catalog.GetCurrentIssue(90));
	}

	[Fact]
	public void ShoppingDayGoesThroughTheItemsAndTheOpticianToBuyingGlasses()
	{
		StartNewGame();
		GameManager.State.Day = GameParametersDatabase.Instance.ShoppingDay - 1;
		GameHost.Load("DayStart");
		if (EventSystem.current == null)
		{
			new GameObject("EventSystem").AddComponent<EventSystem>();
		}
		Assert.True(GameHost.RunUntil(() => Live<ShoppingItemMessageWindow>() != null && Live<ShoppingItemMessageWindow>().IsOpen, 10f));

		// Each item's message goes on with its Proceed; the closing message with its Continue.
		for (int item = 1; item <= 4; item++)
		{
			Assert.Contains(TextDatabase.GetLocalizedText("ShoppingDayItem" + item + "Description"), GameHost.Play("show Message"));
			GameHost.Play("click Proceed", "wait 0.5");
		}
		Assert.True(GameHost.RunUntil(() => Live<ShoppingMessageWindow>() != null && Live<ShoppingMessageWindow>().IsOpen, 3f));
		Assert.Contains("/Message: \"" + TextDatabase.GetLocalizedText("ShoppingDayDone") + "\"", GameHost.Play("show ShoppingMessageWindow"));
		GameHost.Play("click Continue");

		Assert.True(GameHost.RunUntil(() => Object.FindObjectsOfType<TMPro.TextMeshProUGUI>().Any(t => t.text == TextDatabase.GetLocalizedText("BuyingGlassesGreetings")), 5f));
		var screen = Live<BuyingGlassesScreen>();
		GameHost.Play("wait 0.6", "press Submit");
		Assert.True(GameHost.RunUntil(() => screen.GetComponentsInChildren<GangInterrogationButton>().Length == 3, 5f));
		// The heads are locked until an answer is picked; then a head's click opens the buy window with its pair in the middle.
		GameHost.Play("wait 1", "click " + TextDatabase.GetLocalizedText("BuyingGlassesAnswer2"), "click Head1", "wait 0.5");
		Assert.Null(Live<BuyGlassesWindow>());
		GameHost.Play("wait 3", "click Head1", "wait 0.5");
		var buyWindow = Live<BuyGlassesWindow>();
		Assert.True(buyWindow != null && buyWindow.IsOpen);
		Assert.Equal(new[] { GlassesLocation.Left, GlassesLocation.Center, GlassesLocation.Right }, buyWindow.GetComponentsInChildren<GlassesItem>().Select(g => g.Location));

		int day = GameManager.State.Day;
		GameHost.Play("click Buy");
		Assert.True(GameHost.RunUntil(() => !buyWindow.IsOpen, 3f));
		Assert.True(GameHost.RunUntil(() => GameManager.State.Day == day + 1, 5f));
	}

	[Fact]
	public void TotemShopChargesEachTotemItsOwnPriceAndRefusesOneBeyondTheMoney()
	{
		StartMapOnDay(12);
		var riot = GameManager.State.SpecialEvents.TodayEvent;
		riot.SetOfficerToBlame(GameManager.State.Employees.CurrentShift.Last());
		GameManager.State.Jack.Money = 700;

		// The Mafia's totem is beyond the money: its click asks nothing. The officer's is asked about and refused, and the
		// shop is closed with nothing bought.
		var shop = BaseWindowSingleton<TotemShopWindow>.Instance;
		shop.Show(riot);
		var mafiaQuestion = shop.transform.Find("MafiaTotem/Confirmation").gameObject;
		GameHost.Play("click MafiaTotem", "click OfficerTotem", "click No", "click TotemShopWindow(Clone)/CloseButton");
		Assert.False(mafiaQuestion.activeSelf);
		Assert.True(GameHost.RunUntil(() => !shop.IsOpen, 3f));
		Assert.Equal(TotemTypes.None, riot.BoughtTotem);

		// Opened again, the officer's is bought at its own price and the shop closes.
		shop.Show(riot);
		GameHost.Play("wait 0.5", "click OfficerTotem", "click Yes");
		Assert.Equal(700 - riot.BlameOfficerPrice, GameManager.State.Jack.Money);
		Assert.Equal(TotemTypes.BlameOfficer, riot.BoughtTotem);
		Assert.True(GameHost.RunUntil(() => !shop.IsOpen, 3f));

		// In another game, with the money for it, the Mafia's.
		StartMapOnDay(12);
		riot = GameManager.State.SpecialEvents.TodayEvent;
		riot.SetOfficerToBlame(GameManager.State.Employees.CurrentShift.Last());
		GameManager.State.Jack.Money = 900;
		BaseWindowSingleton<TotemShopWindow>.Instance.Show(riot);
		GameHost.Play("wait 0.5", "click MafiaTotem", "click Yes");
		Assert.Equal(900 - riot.BlameMafiaPrice, GameManager.State.Jack.Money);
		Assert.Equal(TotemTypes.BlameMafia, riot.BoughtTotem);
	}

	[Fact]
	public void CatalogBookletTurnsItsPagesOneAtATimeBetweenTheCovers()
	{
		StartMapOnDay(4);
		GameHost.Play("click MusicRoomButton", "wait 2", "click CatalogButton", "wait 1");
		var booklet = CatalogWindow.Instance.Pages;
		Assert.Equal(3, booklet.NumPages);

		// A turn takes no other until its page's clip ends: the clip's end event, typed for the N-th live page as the engine
		// calls it on that page.
		GameHost.Play("click NextPage", "click NextPage");
		Assert.Equal(1, booklet.CurrentPageIndex);
		GameHost.Play("BookletPage.OnFlipNextAnimationEnded #1", "wait 0.2", "click NextPage", "BookletPage.OnFlipNextAnimationEnded #2", "wait 0.2",
			"click NextPage", "BookletPage.OnFlipNextAnimationEnded #2", "wait 0.2", "click NextPage");
		Assert.Equal(3, booklet.CurrentPageIndex);

		GameHost.Play("click PreviousPage", "BookletPage.OnFlipPreviousAnimationEnded #2", "wait 0.2");
		Assert.Equal(2, booklet.CurrentPageIndex);
		Assert.Equal(new[] { false, true, true }, Pages(booklet));
		GameHost.Play("click PreviousPage", "BookletPage.OnFlipPreviousAnimationEnded #2", "wait 0.2", "click PreviousPage", "BookletPage.OnFlipPreviousAnimationEnded #1", "wait 0.2");
		Assert.Equal(0, booklet.CurrentPageIndex);
		Assert.False(booklet.TurningPage);
		Assert.Equal(new[] { false, false, true }, Pages(booklet));

		// A turn cut short by closing the catalog holds nothing: opened again, it turns from the cover.
		GameHost.Play("click NextPage", "click CatalogWindow/CloseButton", "wait 1", "click CatalogButton", "wait 1");
		Assert.False(booklet.TurningPage);
		Assert.DoesNotContain(booklet.GetComponentsInChildren<BookletPage>(true), p => p.IsTurningPage);
		GameHost.Play("click NextPage");
		Assert.Equal(1, booklet.CurrentPageIndex);
	}

	/// <summary>Which of the booklet's pages are shown, in order (false first).</summary>
	private static bool[] Pages(Booklet booklet)
	{
		return booklet.GetComponentsInChildren<CatalogPage>(true).Where(p => p.transform.parent == booklet.transform && p.name.Contains("Clone")).Select(p => p.gameObject.activeSelf).OrderBy(a => a).ToArray();
	}
}
