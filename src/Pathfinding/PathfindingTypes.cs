/*
 * Declares shared Pathfinding settings and contracts: enums for the behavior near a destination,
 * collider shapes, graph debug views, graph-update threading, search heuristics and heuristic
 * optimization, plus interfaces for graph internals, navmesh node enumeration and vertex access,
 * path internals, path modifiers, graph linecasts and transformed graphs. Only declarations are
 * here; implementing types supply the behavior.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding.Serialization;
using Pathfinding.Util;

namespace Pathfinding {
	public enum CloseToDestinationMode {
		Stop,
		ContinueToExactDestination,
	}

	public enum ColliderType {
		Sphere,
		Capsule,
		Ray,
	}

	public enum GraphDebugMode {
		Areas,
		G,
		H,
		F,
		Penalty,
		Connections,
		Tags,
	}

	/// <summary>
	/// Values act as bit flags: SeparateAndUnityInit is 3, which is SeparateThread (1) combined
	/// with UnityInit (2), while UnityPost takes its own bit, 4.
	/// </summary>
	public enum GraphUpdateThreading {
		UnityThread = 0,
		SeparateThread = 1,
		UnityInit = 2,
		UnityPost = 4,
		SeparateAndUnityInit = 3,
	}

	public enum Heuristic {
		Manhattan,
		DiagonalManhattan,
		Euclidean,
		None,
	}

	public enum HeuristicOptimizationMode {
		None,
		Random,
		RandomSpreadOut,
		Custom,
	}

	public interface IGraphInternals {
		void OnDestroy ();
		void DestroyAllNodes ();
		IEnumerable<Progress> ScanInternal ();
		void SerializeExtraInfo (GraphSerializationContext ctx);
		void DeserializeExtraInfo (GraphSerializationContext ctx);
		void PostDeserialization (GraphSerializationContext ctx);
		void DeserializeSettingsCompatibility (GraphSerializationContext ctx);
	}

	public interface INavmesh {
		void GetNodes (System.Action<GraphNode> del);
	}

	/// <summary>
	/// A navmesh holder combines node enumeration from INavmesh with the graph transform from
	/// ITransformedGraph, and adds access to vertices and tiles.
	/// </summary>
	public interface INavmeshHolder : ITransformedGraph, INavmesh {
		Int3 GetVertex (int i);
		Int3 GetVertexInGraphSpace (int i);
		int GetVertexArrayIndex (int index);
		void GetTileCoordinates (int tileIndex, out int x, out int z);
	}

	/// <summary>
	/// Internal only, so only code in the same assembly can drive a path through these steps.
	/// </summary>
	internal interface IPathInternals {
		PathHandler PathHandler { get; }
		bool Pooled { get; set; }
		void AdvanceState (PathState s);
		void OnEnterPool ();
		void Reset ();
		void ReturnPath ();
		void PrepareBase (PathHandler handler);
		void Prepare ();
		void Initialize ();
		void Cleanup ();
		void CalculateStep (long targetTick);
	}

	public interface IPathModifier {
		int Order { get; }
		void Apply (Path path);
		void PreProcess (Path path);
	}

	public interface IRaycastableGraph {
		bool Linecast (Vector3 start, Vector3 end);
		bool Linecast (Vector3 start, Vector3 end, GraphNode hint);
		bool Linecast (Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit);
		bool Linecast (Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit, List<GraphNode> trace);
	}

	public interface ITransformedGraph {
		GraphTransform transform { get; }
	}
}
