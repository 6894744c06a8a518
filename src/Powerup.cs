using UnityEngine;

public class Powerup : MonoBehaviour
{
	public CompDevPowerup PowerupType;
	/// <summary>
	/// Added to the picking player's score in PowerupHolder.
	/// </summary>
	public const int PICKUP_POINT_VALUE = 50;

	// Who holds it initially
	public GameObject Holder = null;

	// Update is called once per frame
	void Update()
	{
	}
}
