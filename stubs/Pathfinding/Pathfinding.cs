// Stand-in for the A* Pathfinding Project (not the project itself): one grid graph centred on the origin, and a
// Seeker that finds a shortest path breadth-first over each node's eight neighbours, at once. A node is blocked
// where an obstacle covers its centre: a collider that is not a trigger, on an object with no Rigidbody2D.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;
	public Pathfinding.AstarData data = new Pathfinding.AstarData();

	void Awake()
	{
		active = this;
	}
}

namespace Pathfinding
{
	public class AstarData
	{
		public GridGraph gridGraph = new GridGraph();
	}

	public class GridGraph
	{
		public int width, depth;
		public float nodeSize = 1;

		public int Width => width;
		public int Depth => depth;

		internal Vector2 Node(int x, int y) => new Vector2((x - (width - 1) / 2f) * nodeSize, (y - (depth - 1) / 2f) * nodeSize);

		internal (int, int) Nearest(Vector3 p) => (
			System.Math.Clamp((int)System.MathF.Round(p.x / nodeSize + (width - 1) / 2f), 0, width - 1),
			System.Math.Clamp((int)System.MathF.Round(p.y / nodeSize + (depth - 1) / 2f), 0, depth - 1));

		/// <summary>Whether each node is free of obstacles, as the scene stands now.</summary>
		internal bool[,] Scan()
		{
			List<Collider2D> obstacles = Host.Live<Collider2D>().Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
			bool[,] walkable = new bool[width, depth];
			for (int x = 0; x < width; x++)
				for (int y = 0; y < depth; y++)
					walkable[x, y] = !obstacles.Any(c => c.Nearest(Node(x, y)) == Node(x, y));
			return walkable;
		}
	}

	public class Path
	{
		public bool error;
		public List<Vector3> vectorPath = new List<Vector3>();
	}

	public delegate void OnPathDelegate(Path p);

	public class Seeker : MonoBehaviour
	{
		/// <summary>Paths are found at once, so no request is ever pending.</summary>
		public bool IsDone() => true;

		public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			GridGraph graph = AstarPath.active.data.gridGraph;
			bool[,] walkable = graph.Scan();
			bool Walkable((int x, int y) n) => n.x >= 0 && n.y >= 0 && n.x < graph.width && n.y < graph.depth && walkable[n.x, n.y];
			(int, int) from = graph.Nearest(start), to = graph.Nearest(end);
			Dictionary<(int, int), (int, int)> cameFrom = new Dictionary<(int, int), (int, int)> { [from] = from };
			Queue<(int, int)> open = new Queue<(int, int)>();
			if (Walkable(from))
				open.Enqueue(from);
			while (open.Count > 0 && !cameFrom.ContainsKey(to))
			{
				(int x, int y) node = open.Dequeue();
				for (int dx = -1; dx <= 1; dx++)
				{
					for (int dy = -1; dy <= 1; dy++)
					{
						(int, int) next = (node.x + dx, node.y + dy);
						if (!cameFrom.ContainsKey(next) && Walkable(next))
						{
							cameFrom[next] = node;
							open.Enqueue(next);
						}
					}
				}
			}

			Path path = new Path { error = !cameFrom.ContainsKey(to) || !Walkable(to) };
			for ((int, int) node = to; !path.error; node = cameFrom[node])
			{
				path.vectorPath.Insert(0, graph.Node(node.Item1, node.Item2));
				if (node == from)
					break;
			}
			callback?.Invoke(path);
			return path;
		}
	}

	// Types that the game's PathfindingTypes.cs only names.
	public class GraphNode { }
	public struct Int3 { }
	public struct GraphHitInfo { }
	public struct Progress { }
	public class PathHandler { }
	public enum PathState { }
}

namespace Pathfinding.Util
{
	public class GraphTransform { }
}

namespace Pathfinding.Serialization
{
	public class GraphSerializationContext { }
}
