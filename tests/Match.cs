using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in and the game keep their state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds play's scene as a new run of the game does, and steps its frame loop with keys held as a
/// player would.
/// </summary>
public abstract class Match : IDisposable
{
	private readonly TextWriter console = Console.Out;
	protected readonly StringWriter Sounds = new StringWriter();

	protected Match()
	{
		// Statics outlive a scene load, but not the end of a run.
		GameController.GameStart = false;
		GameController.Player1Score = 0;
		GameController.Player2Score = 0;
		GameController.EmptySpots = new List<Vector2>();
		Host.Hold(new KeyCode[0]);
		Scene.Start(InputMode.Keyboard);
		Console.SetOut(Sounds);
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	protected static void Frames(int count, params KeyCode[] keys)
	{
		Frames(count, null, keys);
	}

	protected static void Frames(int count, Dictionary<string, float> axes, params KeyCode[] keys)
	{
		Host.Hold(keys, axes);
		for (int i = 0; i < count; i++)
			Host.Frame();
	}

	protected static Dictionary<string, float> Axis(string name, float value)
	{
		return new Dictionary<string, float> { [name] = value };
	}

	/// <summary>Player 1 presses Move and the countdown runs to "GO!". Random spawns stay off unless asked for.</summary>
	protected static void Go(bool spawning = false)
	{
		if (!spawning)
		{
			Find("Spawners").GetComponent<PackageSpawner>().PackageFrequency = 0;
			Find("Spawners").GetComponent<PowerupSpawner>().MaxPowerups = 0;
		}
		Frames(1, KeyCode.Space);
		Frames(160);
	}

	protected static GameObject Find(string name)
	{
		return Host.Objects.FirstOrDefault(o => o.name == name);
	}

	protected static T[] All<T>()
	{
		return Host.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();
	}

	protected static string[] ShownTexts()
	{
		return All<Text>().Where(t => t.enabled).Select(t => t.gameObject.name).ToArray();
	}

	/// <summary>Puts a player where it must touch something, as riding there would.</summary>
	protected static void Place(string player, Vector2 position)
	{
		Find(player).transform.position = position;
	}

	/// <summary>Spawns the Resources prefab through the game's Spawner and returns the new object.</summary>
	protected static GameObject Spawn(string resource)
	{
		Find("Spawners").GetComponent<Spawner>().Spawn(Resources.Load(resource));
		return Host.Objects.Last(o => o.name == resource);
	}

	/// <summary>The player rides onto a new package and carries it.</summary>
	protected static Package Carry(string player)
	{
		Package package = Spawn("Package").GetComponent<Package>();
		Place(player, package.transform.position);
		Frames(1);
		return package;
	}

	/// <summary>The player rides onto a new powerup of this type, takes it and rides back.</summary>
	protected static Powerup Take(string player, CompDevPowerup type)
	{
		Vector2 start = Find(player).transform.position;
		Powerup powerup = Spawn(type + "Powerup").GetComponent<Powerup>();
		Place(player, powerup.transform.position);
		Frames(1);
		Place(player, start);
		return powerup;
	}
}
