// The start's scene: what Unity would load as scene 0, built in its plainest working form, with the prefabs that
// the scripts load or are handed. Art is a blank placeholder: a sprite is a size and a colour.
using System;
using System.Linq;
using System.Reflection;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene's objects through Host: live objects for the players, the controller and the
/// grid, and prefabs that scripts copy. Awake and Start run on the next Host.Frame, except on the
/// wall copies, which Host.Clone awakens at once.
/// </summary>
public static class Scene
{
	/// <summary>Registers the scene as scene 0, which GameController reloads on restart, and loads it.</summary>
	public static void Start(InputMode mode)
	{
		// The closure keeps mode, so a later LoadScene(0) rebuilds the scene with the input mode
		// chosen at start. It does so after destroying the old objects and clearing the prefab
		// register.
		Host.RegisterScene(0, () => Build(mode));
		Host.LoadScene(0);
	}

	private static void Build(InputMode mode)
	{
		// A 640 x 480 arena of 32-unit cells, centred on the origin
		GridGraph grid = new GameObject("AstarPath").AddComponent<AstarPath>().data.gridGraph;
		// Node centres run from (0 - 9.5) * 32 = -304 to 304 across and from -224 to 224 up.
		// Column 9 therefore sits at x = -16 and row 7 at y = 0, so the wall built below fills
		// column 9 from row 4 to row 10.
		grid.width = 20;
		grid.depth = 15;
		grid.nodeSize = 32;

		new GameObject("InputManager").AddComponent<InputManager>().Mode = mode;

		GameObject spawners = new GameObject("Spawners");
		spawners.AddComponent<Spawner>();
		spawners.AddComponent<PackageSpawner>();
		spawners.AddComponent<PowerupSpawner>();

		// With no resource name, Resources.Load cannot find this prefab; GameController gets it
		// only through ObstaclePrefab.
		GameObject obstacle = Host.Prefab("Obstacle");
		obstacle.AddComponent<SpriteRenderer>().size = new Vector2(32, 32);
		// This is a solid collider with no Rigidbody2D, so the grid scan counts it as blocking the
		// node whose centre it covers.
		obstacle.AddComponent<BoxCollider2D>().size = new Vector2(32, 32);

		GameController game = new GameObject("GameController").AddComponent<GameController>();
		game.ObstaclePrefab = obstacle;
		game.StartGameText = Text("StartGameText", "Press Move to start");
		game.CountdownTimerText = Text("CountdownTimerText", "");
		game.GameTimerText = Text("GameTimerText", "");
		game.Player1ScoreText = Text("Player1ScoreText", "0");
		game.Player2ScoreText = Text("Player2ScoreText", "0");
		game.Player1WinsText = Text("Player1WinsText", "Player 1 wins!");
		game.Player2WinsText = Text("Player2WinsText", "Player 2 wins!");
		game.ItsADrawText = Text("ItsADrawText", "It's a draw!");
		game.FadeToBlackImage = new GameObject("FadeToBlackImage").AddComponent<Image>();
		game.FadeToBlackImage.color = new Color(0, 0, 0, 0);

		// A wall down the middle, seven cells high, that a path must go around
		for (int y = -96; y <= 96; y += 32)
			UnityEngine.Object.Instantiate(obstacle, new Vector3(-16, y, 0), Quaternion.identity);

		GameObject target = Host.Prefab("PackageTarget");
		target.AddComponent<PackageTarget>();
		Trigger(target, 16);

		GameObject package = Host.Prefab("Package", "Package");
		package.tag = "Package";
		// Particles points at a component of the package prefab itself, so Host.Clone repoints
		// each copy at its own ParticleSystem. ExplosionPrefab lies outside the prefab and stays
		// shared by every copy.
		Package p = package.AddComponent<Package>();
		p.PackageTargetPrefab = target;
		p.ExplosionPrefab = Burst("PackageExplosion");
		p.Particles = package.AddComponent<ParticleSystem>();
		Trigger(package, 12);

		// Every value after the first, in value order, gets a tagged prefab registered under its
		// name plus "Powerup".
		foreach (CompDevPowerup type in Enum.GetValues<CompDevPowerup>().Skip(1))
		{
			GameObject powerup = Host.Prefab(type + "Powerup", type + "Powerup");
			powerup.tag = "Powerup";
			powerup.AddComponent<Powerup>().PowerupType = type;
			Trigger(powerup, 12);
		}

		foreach (string type in new[] { "Stop", "Boost", "Leech" })
			Hazard(Host.Prefab(type + "Hazard", type + "Hazard"));
		// Hazard returns its argument, so the teleport hazard's component can take its effect
		// prefab in the same statement.
		Hazard(Host.Prefab("TeleportHazard", "TeleportHazard")).GetComponent<Hazard>().EffectPrefab = Burst("TeleportEffect");

		// The pulse also carries Hazard's sprite and 16-unit trigger; its PulseRadius of 96 spans
		// three cells.
		GameObject pulse = Hazard(Host.Prefab("Pulse"));
		pulse.AddComponent<Pulse>().PulseRadius = 96;
		pulse.AddComponent<ParticleSystem>();

		GameObject beam = Host.Prefab("FreezeBeam");
		beam.AddComponent<LineRenderer>().positionCount = 2;
		GameObject beamBurst = Burst("FreezeBeamExplosion");

		// At x = -144 and 144 the players stand in columns 5 and 14 of row 7, on either side of
		// the wall, so a path between them has to go around it.
		Player("Player1", 0, new Vector3(-144, 0, 0), new Color(0.9f, 0.2f, 0.2f), pulse, beam, beamBurst);
		Player("Player2", 1, new Vector3(144, 0, 0), new Color(0.2f, 0.4f, 0.9f), pulse, beam, beamBurst);
	}

	private static void Player(string name, int gamePadIndex, Vector3 position, Color color, GameObject pulse, GameObject beam, GameObject beamBurst)
	{
		GameObject player = new GameObject(name) { tag = "Player" };
		player.transform.position = position;
		// The Rigidbody2D keeps the player's own solid collider out of the grid scan's obstacles.
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<CircleCollider2D>().radius = 16;

		SpriteRenderer sprite = Child(player, "Sprite").AddComponent<SpriteRenderer>();
		sprite.color = color;
		sprite.size = new Vector2(32, 32);

		// One Move press adds about 50 units/s
		PlayerMovement movement = player.AddComponent<PlayerMovement>();
		movement.PlayerSprite = sprite;
		movement.PedalForce = 2500;
		movement.GamePadIndex = gamePadIndex;

		PackageCarrier carrier = player.AddComponent<PackageCarrier>();

		PowerupHolder holder = player.AddComponent<PowerupHolder>();
		holder.PulsePrefab = pulse;
		holder.FreezeBeamPrefab = beam;
		holder.FreezeBeamExplosionPrefab = beamBurst;
		holder.FreezeDuration = 2;

		// Program prints a guide line only from a LineRenderer on an object that also has
		// PlayerNav.
		player.AddComponent<PlayerNav>();
		player.AddComponent<Seeker>();
		player.AddComponent<LineRenderer>();

		// Each sound on a child named after its field
		foreach (Component c in new Component[] { movement, carrier, holder })
			foreach (FieldInfo f in c.GetType().GetFields().Where(f => f.FieldType == typeof(AudioSource)))
				f.SetValue(c, Child(player, f.Name).AddComponent<AudioSource>());
	}

	/// <summary>
	/// The parent is set before the local position because setting the parent keeps the world
	/// position. Zeroing localPosition afterwards puts the child exactly on its parent.
	/// </summary>
	private static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	private static Text Text(string name, string text)
	{
		Text t = new GameObject(name).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The grid scan skips trigger colliders, so this collider blocks no path.
	/// </summary>
	private static void Trigger(GameObject o, float radius)
	{
		CircleCollider2D collider = o.AddComponent<CircleCollider2D>();
		collider.radius = radius;
		collider.isTrigger = true;
	}

	private static GameObject Hazard(GameObject o)
	{
		o.AddComponent<Hazard>();
		o.AddComponent<SpriteRenderer>().size = new Vector2(32, 32);
		Trigger(o, 16);
		return o;
	}

	private static GameObject Burst(string name)
	{
		GameObject burst = Host.Prefab(name);
		burst.AddComponent<ParticleSystem>();
		return burst;
	}
}
