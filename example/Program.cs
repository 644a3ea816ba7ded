// Plays one level as Unity would host it: builds the level, runs the engine stand-in's frames, and
// taps the tile named on each line of standard input. Debug logs go to standard error.
using System;
using System.Linq;
using Maze;
using Shell;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

SceneManager.LoadScene("Level 1");
new GameObject("EventSystem").AddComponent<EventSystem>();
var straight = new[] { Board.West, Board.East };
var tiles = new[]
{
	Board.Start("Red 1", 0, 0, 0, Board.East),
	Board.Start("Red 2", 3, 0, 0, Board.West),
	Board.Start("Blue 1", 0, 1, 1, Board.East),
	Board.Start("Blue 2", 3, 1, 1, Board.West),
	Board.Tile("Turn 1", 1, 0, Node.MovimentType.Turn, straight),
	Board.Tile("Turn 2", 2, 1, Node.MovimentType.Turn, straight),
	Board.Tile("Swap 1", 2, 0, Node.MovimentType.Swap, straight),
	Board.Tile("Swap 2", 1, 1, Node.MovimentType.Swap, straight),
	Board.Tile("Swap 3", 2, -1, Node.MovimentType.Swap),
};
Board.Logic(true, new GameObject("Title"));
Resources.Load<GameEvent>("Event Gameover").RegisterListener(() => Console.WriteLine("Level solved."));
SettleAndPrint();

string line;
while ((line = Console.ReadLine()) != null)
{
	var tile = tiles.FirstOrDefault(t => t.name == line.Trim());
	if (!tile)
	{
		Console.WriteLine("No tile is named \"{0}\"; tiles: {1}.", line, string.Join(", ", tiles.Select(t => t.name)));
		continue;
	}
	Console.WriteLine("> tap " + tile.name);
	tile.OnPointerClick(new PointerEventData(EventSystem.current));
	SettleAndPrint();
}

// Runs frames until the tiles are still and coloured, and prints the board.
void SettleAndPrint()
{
	Board.Settle(tiles);
	foreach (var t in tiles)
	{
		var turn = t.transform.GetChild(0).localRotation;
		var degrees = (Math.Round(2 * Math.Atan2(turn.z, turn.w) * 180 / Math.PI) + 360) % 360;
		var lines = t.IsStart ? "start of colour " + t.Id : "lines " + string.Join(" ", t.Paths.Select(p => p.Id));
		Console.WriteLine("  {0,-7} at {1}  turn {2,3}  {3}{4}", t.name, t.transform.position, degrees, lines, Node.Selected == t ? "  (selected)" : "");
	}
}
