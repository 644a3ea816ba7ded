// Builds a level in code as its scene would hold it (scenes are Unity content, not written here):
// tiles with a connector on each edge their paths reach, start tiles, and the Logic object.
using System.Linq;
using Maze;
using UnityEngine;

public static class Board
{
	public static readonly Vector3 East = new Vector3(0.5f, 0), West = new Vector3(-0.5f, 0);
	public static readonly Vector3 North = new Vector3(0, 0.5f), South = new Vector3(0, -0.5f);

	/// <summary>
	/// A tile at (x, y); each path joins the edges it lists with a line.
	/// </summary>
	public static Node Tile(string name, float x, float y, Node.MovimentType move, params Vector3[][] paths)
	{
		var node = Inactive(name, x, y, move, "Collection Common Nodes");
		foreach (var edges in paths)
		{
			var path = new Path { Line = Child(node, "line", Vector3.zero).AddComponent<SpriteRenderer>() };
			foreach (var edge in edges)
				path.Connectors.Add(Child(node, "connector", edge).AddComponent<Connector>());
			node.Paths.Add(path);
		}
		node.gameObject.SetActive(true);
		return node;
	}

	/// <summary>
	/// A start tile of the colour id, with one connector on the given edge.
	/// </summary>
	public static Node Start(string name, float x, float y, int id, Vector3 edge)
	{
		var node = Inactive(name, x, y, Node.MovimentType.None, "Collection Start Nodes");
		node.IsStart = true;
		node.Id = id;
		node.Head = Child(node, "head", Vector3.zero).AddComponent<SpriteRenderer>();
		Child(node, "connector", edge).AddComponent<Connector>();
		node.gameObject.SetActive(true);
		return node;
	}

	/// <summary>
	/// The level's Logic, over the level's start tiles; title stands for its title prefab,
	/// shown while titleTag is not disabled for the session.
	/// </summary>
	public static Logic Logic(bool scramble, GameObject title, string titleTag = "Title")
	{
		var go = new GameObject("Logic");
		go.SetActive(false);
		var logic = go.AddComponent<Logic>();
		logic.StartNodes = Resources.Load<NodeCollection>("Collection Start Nodes");
		logic.EnableScrambleOnAwake = scramble;
		logic.TitlePrefab = title;
		logic.TitleDisableTag = titleTag;
		go.SetActive(true);
		return logic;
	}

	/// <summary>
	/// Runs frames until no tile is moving, then two more for Logic's fixed step to colour them.
	/// </summary>
	public static void Settle(params Node[] tiles)
	{
		do
			Engine.Frame();
		while (tiles.Any(t => !t.EnableInput));
		Engine.Frame();
		Engine.Frame();
	}

	static Node Inactive(string name, float x, float y, Node.MovimentType move, string collection)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = new Vector3(x, y);
		go.AddComponent<BoxCollider2D>();
		var node = go.AddComponent<Node>();
		node.MoveType = move;
		node.Collection = Resources.Load<NodeCollection>(collection);
		node.ColoredGraphics = new SpriteRenderer[0];
		return node;
	}

	static GameObject Child(Node node, string name, Vector3 position)
	{
		var child = new GameObject(name);
		child.transform.SetParent(node.transform, false);
		child.transform.localPosition = position;
		return child;
	}
}
