/*
 * Once the game has started, places the given prefab at a spawn point from GameController, and has
 * a spawned Package work out its target.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
	public void Spawn(Object spawnObject)
	{
		if (GameController.GameStart == false)
		{
			return;
		}

		Vector2 spawnPoint = GameController.GetValidSpawnPoint ();
		var newObject = (GameObject)Instantiate (spawnObject, spawnPoint, Quaternion.identity);
		Package p = newObject.GetComponent<Package> ();
		if (p != null) {
			p.CalculateTarget ();
		}
	}
}
