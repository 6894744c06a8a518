/*
 * Roughly once per second, spawns a package through the required Spawner with chance
 * PackageFrequency, but only while fewer than MaxPackages objects carry the Package tag; the
 * prefab is loaded from Resources at Start.
 */
using UnityEngine;

[RequireComponent (typeof (Spawner))]
public class PackageSpawner : MonoBehaviour
{
	protected const string PACKAGE_TAG = "Package";

	protected float packageSpawnCountdown;
	protected Object packageObj;

	public float PackageFrequency = .5f;
	public int MaxPackages = 5;

	// Use this for initialization
	void Start()
	{
		packageSpawnCountdown = 1.0f;
		packageObj = Resources.Load (PACKAGE_TAG);
	}

	// Update is called once per frame
	void Update()
	{
		packageSpawnCountdown -= Time.deltaTime;

		if (packageSpawnCountdown < 0) {
			bool spawn = (GameObject.FindGameObjectsWithTag (PACKAGE_TAG).Length < MaxPackages && Random.Range (0f, 1f) < PackageFrequency);
			if (spawn) {
				GetComponent<Spawner> ().Spawn (packageObj);
			}

			// The timer is reset to a full second rather than adding to the overshoot, so checks
			// run slightly less often than once per second.
			packageSpawnCountdown = 1.0f;
		}
	}
}
