/*
 * A coroutine started at Start loops forever. Each pass waits a random time between
 * MinSpawnInterval and MaxSpawnInterval seconds, then, if fewer than MaxPowerups objects carry the
 * Powerup tag, spawns a prefab of a random non-None type through the required Spawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[RequireComponent(typeof(Spawner))]
public class PowerupSpawner : MonoBehaviour
{
	protected const string POWERUP_TAG = "Powerup";

	protected float powerupSpawnCountdown;

	public float MinSpawnInterval = 10.0f;
	public float MaxSpawnInterval = 30.0f;
	public int MaxPowerups = 5;

	protected Dictionary<CompDevPowerup, UnityEngine.Object> powerupPrefabs;

	// Use this for initialization
	void Start()
	{
		// The coroutine runs at once only up to its first WaitForSeconds, so the dictionary below
		// is filled before the first lookup.
		StartCoroutine (doCountdown());

		powerupPrefabs = new Dictionary<CompDevPowerup, UnityEngine.Object> ();
		powerupPrefabs.Add (CompDevPowerup.Stop, Resources.Load ("StopPowerup"));
		powerupPrefabs.Add (CompDevPowerup.Boost, Resources.Load ("BoostPowerup"));
		powerupPrefabs.Add (CompDevPowerup.Leech, Resources.Load ("LeechPowerup"));
		powerupPrefabs.Add (CompDevPowerup.FreezeBeam, Resources.Load ("FreezeBeamPowerup"));
		powerupPrefabs.Add (CompDevPowerup.Pulse, Resources.Load ("PulsePowerup"));
		powerupPrefabs.Add (CompDevPowerup.Teleport, Resources.Load ("TeleportPowerup"));
	}

	private CompDevPowerup GetRandomPowerupType() {
		Array arr = Enum.GetValues (typeof(CompDevPowerup));
		CompDevPowerup powerupType = CompDevPowerup.None;

		// Draws again until the result is not None. With seven values each draw succeeds six times
		// in seven, and the integer Range upper bound is exclusive, so every index can come up.
		while(powerupType == CompDevPowerup.None)
		{
			powerupType = (CompDevPowerup)arr.GetValue (UnityEngine.Random.Range (0, arr.Length));
		}

		return powerupType;
	}

	IEnumerator doCountdown()
	{
		while (true)
		{
			float nextSpawnInterval = UnityEngine.Random.Range (MinSpawnInterval, MaxSpawnInterval);
			yield return new WaitForSeconds (nextSpawnInterval);

			// The cap is checked only when the wait ends, so a full field skips that turn and
			// waits a new random interval.
			bool canSpawnPowerup = GameObject.FindGameObjectsWithTag (POWERUP_TAG).Length < MaxPowerups;
			if(canSpawnPowerup)
			{
				Spawner spawner = GetComponent<Spawner>();
				UnityEngine.Object powerupPrefab = powerupPrefabs[GetRandomPowerupType()];
				spawner.Spawn (powerupPrefab);
			}
		}
	}
}
