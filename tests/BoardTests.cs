/*
 * Every fact builds one four-tile row with Row, which loads the level, makes it the title's
 * DisableTag, creates the board logic and counts raises of the Event Gameover asset in raised;
 * xUnit makes a new instance per fact, so that count starts at zero. Facts then tap tiles through
 * the current EventSystem, run frames and call Board.Settle before checking path ids, colours,
 * level data, the checkpoint and the captured analytics.
 */
using System.Linq;
using Maze;
using Shell;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Start, turn, swap and solve, on boards built as a level scene holds them.
/// </summary>
public class BoardTests
{
	/// <summary>
	/// Horizontal links the west and east edges, so the row joins A to B; Vertical on the turn tile
	/// leaves the row open until one quarter turn.
	/// </summary>
	static readonly Vector3[] Horizontal = { Board.West, Board.East }, Vertical = { Board.North, Board.South };
	int raised;

	// Two red start tiles with a turn tile between them; vertical, it leaves them apart. B's colour
	// id may lie past the palette, which wraps it. Logic stands first, so it starts before the tiles.
	Node[] Row(string level, Vector3[] turn, bool scramble = false, int idB = 0)
	{
		Host.Load(level);
		var title = new GameObject("Title");
		title.AddComponent<DisableByTheRestOfTheSession>().DisableTag = level;
		Board.Logic(scramble, title, level);
		var tiles = new[]
		{
			Board.Start("A", 0, 0, 0, Board.East),
			Board.Tile("Fixed", 1, 0, Node.MovimentType.None, Horizontal),
			Board.Tile("Turn", 2, 0, Node.MovimentType.Turn, turn),
			Board.Start("B", 3, 0, idB, Board.West),
		};
		Resources.Load<GameEvent>("Event Gameover").RegisterListener(() => raised++);
		return tiles;
	}

	static void Tap(Node tile)
	{
		tile.OnPointerClick(new PointerEventData(EventSystem.current));
	}

	[Fact]
	public void StartingALevelScramblesItUnsolvedAndColoursItsLines()
	{
		Resources.Load<BoolVariable>("Bool Gameover").Value = true;
		Node[] tiles = null;
		// tiles is filled inside the lambda so analytics printed while the row starts and settles
		// are captured; B gets id 4, yet the fixed tile is expected to carry id 0, as A does.
		var analytics = Host.Analytics(() => Board.Settle(tiles = Row("Level 2", Horizontal, true, 4)));

		Assert.Equal(2, Object.FindObjectsOfType<DisableByTheRestOfTheSession>().Length);
		Assert.Single(Object.FindObjectsOfType<Music>());
		Assert.True(LevelDataHelper.GetLevelDataByName("Level 2").played && LevelDataHelper.GetLevelDataByName("Level 2").unlocked);
		Assert.Equal("Level 2", LevelDataHelper.GetCheckpoint());
		Assert.False(Resources.Load<BoolVariable>("Bool Gameover").Value);
		Assert.Equal(0, raised);
		// Though built horizontal, the scrambled turn tile is expected to end with path id -1.
		Assert.Equal(-1, tiles[2].Paths[0].Id);
		Assert.Equal(0, tiles[1].Paths[0].Id);
		Assert.Equal(ColorPalette.Instance.ColorById[0], tiles[1].Paths[0].Line.color);
		Assert.Contains("[Analytics] level_start level_name=Level 2", analytics);
	}

	[Fact]
	public void TheTitleStaysAwayOnceItHasGone()
	{
		Row("Title level", Horizontal);
		var shown = Object.FindObjectsOfType<DisableByTheRestOfTheSession>().Last();
		shown.gameObject.SetActive(false);
		Row("Title level", Horizontal);
		Assert.Single(Object.FindObjectsOfType<DisableByTheRestOfTheSession>());
	}

	[Fact]
	public void TurningATileTweensAQuarterTurnThenColoursItsLines()
	{
		var tiles = Row("Level 1", Vertical);
		Board.Settle(tiles);
		Tap(tiles[2]);
		// One frame into the tween the tile takes no input, so the second Tap is expected to do
		// nothing and the end rotation is a single quarter turn.
		Engine.Frame();
		Assert.False(tiles[2].EnableInput);
		Tap(tiles[2]);
		Board.Settle(tiles);

		// The rotation is read from the first child, which is what the tween turns.
		var turn = tiles[2].transform.GetChild(0).localRotation;
		Assert.Equal(Quaternion.Euler(0, 0, 90), turn);
		Assert.Equal(0, tiles[2].Paths[0].Id);
	}

	[Fact]
	public void SwapTilesSelectDeselectAndSwapAlongArcs()
	{
		var tiles = Row("Level 1", Vertical);
		var blank = Board.Tile("Blank", 1, 1, Node.MovimentType.Swap);
		tiles[1].MoveType = Node.MovimentType.Swap;
		Board.Settle(tiles);

		Tap(tiles[1]);
		Host.Frames(5);
		var highlight = tiles[1].GetComponentsInChildren<SpriteRenderer>().Single(r => r.name == "highlight");
		Assert.Same(tiles[1], Node.Selected);
		Assert.InRange(highlight.color.a, 0.01f, 0.99f);
		Tap(tiles[1]);
		Assert.Null(Node.Selected);

		Tap(tiles[1]);
		Tap(blank);
		Engine.Frame();
		// One frame into the swap the tile has left z = 0, moving along its arc.
		Assert.NotEqual(0, tiles[1].transform.position.z);
		Board.Settle(tiles.Append(blank).ToArray());
		// After settling the two have traded places, so the fixed tile now at (1, 1) no longer
		// links A and B and its path id is -1.
		Assert.Equal(new Vector3(1, 1), tiles[1].transform.position);
		Assert.Equal(new Vector3(1, 0), blank.transform.position);
		Assert.Equal(-1, tiles[1].Paths[0].Id);
	}

	[Theory]
	[InlineData("Level 1", "Level 2")]
	[InlineData("Level 3", null)]
	public void SolvingALevelEndsItAndMovesTheCheckpoint(string level, string checkpoint)
	{
		var tiles = Row(level, Vertical);
		Board.Settle(tiles);
		Assert.Equal(0, raised);
		var analytics = Host.Analytics(() =>
		{
			Tap(tiles[2]);
			Board.Settle(tiles);
		});

		Assert.Equal(1, raised);
		Assert.True(Resources.Load<BoolVariable>("Bool Gameover").Value);
		Assert.True(LevelDataHelper.GetLevelDataByName(level).complete);
		Assert.Contains("[Analytics] level_complete level_name=" + level, analytics);
		Assert.Equal(checkpoint, LevelDataHelper.GetCheckpoint());
		Assert.Equal(ColorPalette.Instance.HighlightedColorById[0], tiles[2].Paths[0].Line.GetComponent<SimpleHighlight>().TargetColor);
	}
}
