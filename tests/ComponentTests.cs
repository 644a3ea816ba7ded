/*
 * Each fact loads a scene with Host.Load, builds the component under test on new GameObjects, sets
 * its private fields by name through Host.Set and calls the method its button or message would
 * call. Frames are run with Engine.Frame or Host.Frames where the result waits on them, and
 * printed analytics are captured with Host.Analytics. Time.timeScale and Sonorize2D.masterVolume
 * are static, so each fact that changes one ends with it back at 1 or its default, set by the fact
 * or by the code under test.
 */
using System.Collections.Generic;
using System.Linq;
using Dravarex.Mobile;
using Maze;
using Maze.UI;
using Shell;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The components around the board, each started from its message or its button's handler.
/// </summary>
public class ComponentTests
{
	static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	[Fact]
	public void StarsArePickedOnlyWhereTheirTileJoinsAColour()
	{
		Host.Load("Level 1");
		var tiles = new[]
		{
			Board.Start("A", 0, 0, 0, Board.East),
			Board.Tile("Joined", 1, 0, Node.MovimentType.None, new[] { Board.West, Board.East }),
			Board.Start("B", 3, 0, 0, Board.West),
			Board.Tile("Apart", 5, 5, Node.MovimentType.None, new[] { Board.West, Board.East }),
		};
		Board.Logic(false, new GameObject("Title"), "Stars");
		// Stars go on the joined tile and on the one at (5, 5), which no start tile reaches.
		var stars = new[] { tiles[1], tiles[3] }.Select(tile =>
		{
			var star = tile.gameObject.AddComponent<Star>();
			star.StarSprite = Add<SpriteRenderer>("star");
			star.Pick = new GameObject("pick");
			star.Missing = new GameObject("missing");
			return star;
		}).ToList();
		Board.Settle(tiles);

		// Pickup reports whether its tile carries a colour: the joined star clears its sprite, the
		// apart one turns it black.
		Assert.True(stars[0].Pickup());
		Assert.Equal(Color.clear, stars[0].StarSprite.color);
		Assert.False(stars[1].Pickup());
		Assert.Equal(Color.black, stars[1].StarSprite.color);
		var effects = Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("(Clone)")).Select(t => t.name);
		// Exactly three clones are expected, in this order: the title, the joined star's pick
		// effect and the apart star's missing effect.
		Assert.Equal(new[] { "Title(Clone)", "pick(Clone)", "missing(Clone)" }, effects);
		Host.Frames(51);
		Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "pick(Clone)");
	}

	[Fact]
	public void NextLevelGoesOnInThePackOnceThenToTheCreditsAfterItsLast()
	{
		Host.Load("Level 1");
		var next = Add<ActionNextLevel>("Next");
		// The second call is expected to do nothing, as the scene after both is Level 2, not Level
		// 3.
		next.Next();
		next.Next();
		Assert.Equal("Level 2", SceneManager.GetActiveScene().name);

		Host.Load("Level 3");
		var news = new GameObject("News");
		news.AddComponent<NewsDisplay>();
		// News is kept across the load and time stopped so the fact can see the end-of-pack path
		// hide News and put timeScale back to 1.
		Object.DontDestroyOnLoad(news);
		Time.timeScale = 0;
		var analytics = Host.Analytics(() => Add<ActionNextLevel>("Next").Next());
		Object.Destroy(news);

		// Level 3 ends Pack 1 here, so Next reports pack_finished, records the pack for EndMenu
		// and loads End.
		Assert.Contains("[Analytics] pack_finished pack_id=Pack 1", analytics);
		Assert.Equal("Pack 1", EndMenu.PlayedPack.name);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("End", SceneManager.GetActiveScene().name);
		Assert.False(news.activeSelf);
	}

	[Fact]
	public void LeavingAsksFirstAndChangesSceneOnlyOnYes()
	{
		Host.Load("Level 1");
		var leave = Add<ActionChangeScene>("Leave");
		Host.Set(leave, "m_Scene", "Menu");
		leave.ChangeScene();
		var dialog = Object.FindObjectOfType<Dialog>();
		var texts = dialog.GetComponentsInChildren<TMP_Text>().Select(t => t.text);
		// Texts are read in child order; Right dismisses with no scene change, while Left, below,
		// goes on to Menu.
		Assert.Equal(new[] { "Leave the level?", "Your moves on this board will be lost.", "Yes", "No" }, texts);
		dialog.Right();
		Engine.Frame();
		// Assert.False on the dialog relies on Unity's bool conversion, which is false once the
		// object is destroyed; one frame is run first.
		Assert.False(dialog);
		Assert.Equal("Level 1", SceneManager.GetActiveScene().name);

		leave.ChangeScene();
		Object.FindObjectOfType<Dialog>().Left();
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);

		leave = Add<ActionChangeScene>("Leave");
		Host.Set(leave, "m_Scene", "Level 1");
		// With m_UseConfirmDialog off, ChangeScene loads at once and no dialog is made.
		Host.Set(leave, "m_UseConfirmDialog", new BoolReference(false));
		leave.ChangeScene();
		Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
		Assert.Null(Object.FindObjectOfType<Dialog>());
	}

	[Fact]
	public void RestartReloadsItsSceneAsReplayAfterGameOver()
	{
		var gameover = Resources.Load<BoolVariable>("Bool Gameover");
		// Run once after game over and once without, to check the replay and restart event names.
		foreach (var over in new[] { true, false })
		{
			Host.Load("Level 2");
			var restart = Add<ActionRestartScene>("Restart");
			Host.Set(restart, "m_UseConfirmDialog", new BoolReference(false));
			restart.Gameover.Variable = gameover;
			gameover.Value = over;
			var analytics = Host.Analytics(restart.ChangeScene);

			Assert.False(restart);
			Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
			Assert.Contains((over ? "replay" : "restart") + " level_name=Level 2", analytics);
		}
	}

	[Fact]
	public void MusicToggleMutesAndRestoresTheMasterVolume()
	{
		Host.Load("Level 1");
		// From a volume of 0.4 the toggle shows its off sprite after its first frame, and the
		// first ToggleMute goes to the default volume with music_on.
		Sonorize2D.masterVolume = 0.4f;
		var toggle = Add<ActionMusicToggle>("Music");
		toggle.image = toggle.gameObject.AddComponent<Image>();
		toggle.on = new Sprite();
		toggle.off = new Sprite();
		Engine.Frame();
		Assert.Same(toggle.off, toggle.image.sprite);

		Assert.Contains("music_on", Host.Analytics(toggle.ToggleMute));
		Assert.Equal(Sonorize2D.defaultMasterVolume, Sonorize2D.masterVolume);
		Assert.Same(toggle.on, toggle.image.sprite);
		Assert.Contains("music_off", Host.Analytics(toggle.ToggleMute));
		Assert.Equal(Sonorize2D.mutedVolume, Sonorize2D.masterVolume);
		Assert.Same(toggle.off, toggle.image.sprite);
		Sonorize2D.masterVolume = Sonorize2D.defaultMasterVolume;
	}

	[Fact]
	public void HudOpensTogglesAndClosesAfterItsDelayUnlessTimeIsStopped()
	{
		Host.Load("Level 1");
		var target = new GameObject("Panel");
		target.SetActive(false);
		var hud = Add<Hud>("Hud");
		var animator = hud.gameObject.AddComponent<Animator>();
		Host.Set(hud, "m_Target", target);
		Host.Set(hud, "m_Animator", animator);
		// One frame in, Hud has shown its inactive target panel.
		Engine.Frame();
		Assert.True(target.activeSelf);

		// Open toggles the Animator's Open bool: true on the first call, false on the second.
		hud.Open();
		Assert.True(animator.GetBool("Open"));
		hud.Open();
		Assert.False(animator.GetBool("Open"));

		hud.Open();
		// At timeScale 0 thirty frames leave it open; at 1 it is still open after 14 frames and
		// shut after 16, so the delay counts scaled time.
		Time.timeScale = 0;
		Host.Frames(30);
		Assert.True(animator.GetBool("Open"));
		Time.timeScale = 1;
		Host.Frames(14);
		Assert.True(animator.GetBool("Open"));
		Host.Frames(2);
		Assert.False(animator.GetBool("Open"));

		hud.Open();
		hud.Close();
		Assert.False(animator.GetBool("Open"));
	}

	[Fact]
	public void PackTilesShowProgressAndOpenTheListOrThePurchaseScreen()
	{
		Host.Load("Menu");
		// Level 1 is played and complete, Level 2 played only, Level 3 unplayed; Pack 1 then shows
		// 1/3 and a bar at one third, counting complete levels.
		var done = new Dictionary<string, bool> { { "Level 1", true }, { "Level 2", false }, { "Level 3", false } };
		foreach (var level in done)
		{
			LevelDataHelper.GetLevelDataByName(level.Key).played = level.Key != "Level 3";
			LevelDataHelper.GetLevelDataByName(level.Key).complete = level.Value;
		}
		LevelDataHelper.SetCheckpoint("Level 2");
		var selector = Add<CompleteListLevelSelector>("List");
		var acquire = Add<AcquireMenu>("Acquire");
		selector.gameObject.SetActive(false);
		acquire.gameObject.SetActive(false);

		var free = Tile("Pack 1", selector, acquire);
		Assert.Equal("First Paths", free.Title.text);
		Assert.Equal("1/3", free.Progress.text);
		Assert.Equal(1 / 3f, free.Bar.fillAmount);
		Assert.True(free.Flag.activeSelf && !free.News.activeSelf && !free.Plus.activeSelf);
		// A free pack opens the level list, which takes that pack.
		free.Item.Open();
		Assert.True(selector.gameObject.activeSelf);
		Assert.Equal("Pack 1", selector.Pack.name);

		// Pack 2 is expected locked: it shows News, and Open shows the purchase screen holding the
		// same pack asset.
		var paid = Tile("Pack 2", selector, acquire);
		Assert.True(paid.News.activeSelf && !paid.Flag.activeSelf && !paid.Plus.activeSelf);
		paid.Item.Open();
		Assert.True(acquire.gameObject.activeSelf);
		Assert.Same(paid.Pack, acquire.Pack);
		Assert.False(paid.Pack.unlocked);

		// Re-enabling the item while the pack is unlocked shows Plus; setting unlocked back to
		// false with no frame between leaves Plus shown.
		paid.Pack.unlocked = true;
		paid.Item.gameObject.SetActive(false);
		paid.Item.gameObject.SetActive(true);
		paid.Pack.unlocked = false;
		Assert.True(paid.Plus.activeSelf);
	}

	class PackTile
	{
		public PackageItem Item;
		public PackageData Pack;
		public GameObject Flag, News, Plus;
		public TMP_Text Title, Progress;
		public Image Bar;
	}

	static PackTile Tile(string pack, CompleteListLevelSelector selector, AcquireMenu acquire)
	{
		var go = new GameObject(pack);
		// The object stays inactive until every field below is set by name, so the item is enabled
		// with all of them in place.
		go.SetActive(false);
		var tile = new PackTile
		{
			Item = go.AddComponent<PackageItem>(), Pack = Resources.Load<PackageData>("Packages/" + pack),
			Flag = new GameObject("Flag"), News = new GameObject("News"), Plus = new GameObject("Plus"),
			Title = Add<TMP_Text>("Title"), Progress = Add<TMP_Text>("Progress"), Bar = Add<Image>("Bar"),
		};
		var fields = new Dictionary<string, object>
		{
			{ "m_Pack", tile.Pack }, { "m_Acquire", acquire }, { "m_Selector", selector }, { "m_Flag", tile.Flag },
			{ "m_News", tile.News }, { "m_Thumbnail", Add<Image>("Icon") }, { "m_Progress", new GameObject("Progress") },
			{ "m_ProgressBar", tile.Bar }, { "m_Title", tile.Title }, { "m_ProgressText", tile.Progress },
			{ "m_ProgressTextAlt", Add<TMP_Text>("Alt") }, { "m_ShortText", Add<TMP_Text>("Short") }, { "m_Plus", tile.Plus },
		};
		foreach (var field in fields)
			Host.Set(tile.Item, field.Key, field.Value);
		// Hidden first, so a shown Plus can only come from the item.
		tile.Plus.SetActive(false);
		go.SetActive(true);
		return tile;
	}

	[Fact]
	public void SelectionHistoryKeepsTheCurrentAndLastSelected()
	{
		Host.Load("Menu");
		var events = Add<EventSystem>("EventSystem");
		GameObject a = new GameObject("a"), b = new GameObject("b");
		var seen = new List<GameObject>();
		// onSelectEvent is static; each selection it reports is collected in seen.
		EventSystemTrackHistory.onSelectEvent.AddListener(seen.Add);
		events.SetSelectedGameObject(a);
		Engine.Frame();
		events.SetSelectedGameObject(b);
		Engine.Frame();
		Engine.Frame();

		Assert.Same(b, EventSystemTrackHistory.currentSelected);
		Assert.Same(a, EventSystemTrackHistory.lastSelected);
		Assert.Equal(new[] { a, b }, seen);
	}

	[Fact]
	public void ObjectIdsAreMadeOnceAndLookedUpWhileEnabled()
	{
		Host.Load("Level 1");
		var guid = Add<ObjectGUID>("Tile");
		var id = guid.Guid;
		// A new id is 32 lowercase hex digits and resolves to its object while the component is
		// enabled.
		Assert.Matches("^[0-9a-f]{32}$", id);
		Assert.Same(guid.gameObject, ObjectGUID.GetObject(id));
		guid.enabled = false;
		Assert.Null(ObjectGUID.GetObject(id));
		guid.AssingNewGuid();
		Assert.NotEqual(id, guid.Guid);
	}

	[Fact]
	public void EventsDisableTheBehaviourOnlyWhileTheListenerIsEnabled()
	{
		Host.Load("Level 1");
		var raised = ScriptableObject.CreateInstance<GameEvent>();
		var target = Add<Image>("Target");
		var go = new GameObject("Listener");
		// Inactive while Event and Component are set, so the listener has both when it is enabled.
		go.SetActive(false);
		var listener = go.AddComponent<DisableBehaviourOnEvent>();
		listener.Event = raised;
		listener.Component = target;
		go.SetActive(true);

		raised.Raise();
		Assert.False(target.enabled);
		target.enabled = true;
		listener.enabled = false;
		raised.Raise();
		Assert.True(target.enabled);
	}

	[Fact]
	public void LeavingAnAnimatorStateHidesItsObject()
	{
		Host.Load("Level 1");
		var animator = Add<Animator>("Title");
		var child = new GameObject("Logo");
		child.transform.SetParent(animator.transform);
		// Created directly and called with a default state and layer 0; leaving the state hides
		// the Animator's object, so its child is inactive in the hierarchy too.
		ScriptableObject.CreateInstance<AnimatorStateDisableOnExit>().OnStateExit(animator, new AnimatorStateInfo(), 0);
		Assert.False(animator.gameObject.activeSelf);
		Assert.False(child.activeInHierarchy);
	}
}
