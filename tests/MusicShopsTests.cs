using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MusicShopsTests
{
	/// <summary>A fresh game on the given day (day 1 set up, then moved on as the day screen does), the map loaded.</summary>
	private static void StartMapOnDay(int day)
	{
		GameHost.Reset();
		typeof(GameManager).GetProperty("State").SetValue(null, new GameState());
		GameManager.InitializeNewDay();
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

	private static void Click(Component c)
	{
		c.GetComponent<Button>().onClick.Invoke();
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

		Click(button);
		GameHost.Run(2f);

		Assert.True(MusicRoom.Instance.IsOpen);
		Assert.NotNull(MusicRoom.Instance.GetComponentInChildren<Gramophone>());
		var covers = MusicRoom.Instance.GetComponentsInChildren<VinylCoverOnShelf>().Where(c => c.gameObject.activeSelf).ToList();
		Assert.Equal(GameManager.State.Jack.UnlockedVinyls.Count, covers.Count);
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
		Click(Live<MusicRoomButton>());
		GameHost.Run(2f);
		var cover = MusicRoom.Instance.GetComponentsInChildren<VinylCoverOnShelf>().First(c => c.gameObject.activeSelf);
		Click(cover);
		GameHost.Run(1f);

		var window = CoverWindow.Instance;
		Assert.True(window.IsOpen);
		Assert.Equal(0, window.CurrentIndex);
		GameHost.Run(1f);
		window.Next();
		Assert.Equal(1, window.CurrentIndex);
		window.SelectCurrentItem();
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
}
