/*
 * Lets a player hold one powerup and use it. Picking up a free object tagged Powerup parents it to
 * the player and adds 50 points for gamepad 0 or 1. A fresh UsePowerup press drops the matching
 * hazard prefab at the player or, for FreezeBeam, casts three rays that freeze the other players
 * they hit and draws a beam. Either way the powerup is then destroyed. Hazard prefabs come from
 * Resources, except Pulse, which is set in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof (PlayerMovement))]
public class PowerupHolder : MonoBehaviour
{
	/// <summary>
	/// Null means empty; this holder keeps at most one powerup.
	/// </summary>
	protected Powerup HeldPowerup;
	protected int GamePadIndex;



	private const string POWERUP_TAG = "Powerup";

	// Hazards
	public GameObject PulsePrefab;

	// BEAMS
	public GameObject FreezeBeamPrefab;
	public GameObject FreezeBeamExplosionPrefab;

	public float FreezeDuration;

	public AudioSource FreezeSound;
	public AudioSource PulseSound;
	public AudioSource HazardDropSound;
	public AudioSource PowerupPickupSound;

	// Dictionary for hazards.
	protected Dictionary<CompDevHazard, Object> hazardPrefabs;

	// Use this for initialization
	void Start()
	{
		HeldPowerup = null;
		GamePadIndex = GetComponent<PlayerMovement> ().GamePadIndex;

		// set up dictionaries
		hazardPrefabs = new Dictionary<CompDevHazard, Object> ();

		// FreezeBeam and None have no entry, so Spawn must never be called with them; UsePowerup
		// only passes mapped types.
		hazardPrefabs.Add (CompDevHazard.Stop, Resources.Load ("StopHazard"));
		hazardPrefabs.Add (CompDevHazard.Boost, Resources.Load ("BoostHazard"));
		hazardPrefabs.Add (CompDevHazard.Leech, Resources.Load ("LeechHazard"));
		hazardPrefabs.Add (CompDevHazard.Teleport, Resources.Load ("TeleportHazard"));
		hazardPrefabs.Add (CompDevHazard.Pulse, PulsePrefab);
	}

	public bool HoldingPowerup ()
	{
		return HeldPowerup != null;
	}
	
	// Update is called once per frame
	void Update()
	{
		bool used = InputManager.Instance.GetCompDevInputButton (CompDevInput.UsePowerup, GamePadIndex, ButtonStateType.Down);

		if (used && HoldingPowerup ()) {
			UsePowerup ();
		}
	}

	private void UsePowerup() {
		// A powerup of type None matches no case but is still destroyed below.
		switch(HeldPowerup.PowerupType)
		{
		case CompDevPowerup.Stop:
			Spawn (CompDevHazard.Stop);
			if(!HazardDropSound.isPlaying)
				HazardDropSound.Play ();
			break;
		case CompDevPowerup.Boost:
			Spawn (CompDevHazard.Boost);
			if(!HazardDropSound.isPlaying)
				HazardDropSound.Play ();
			break;
		case CompDevPowerup.Leech:
			Spawn (CompDevHazard.Leech);
			if(!HazardDropSound.isPlaying)
				HazardDropSound.Play ();
			break;

			// Beams ...

		case CompDevPowerup.FreezeBeam:
			FireFreezeBeam ();
			break;

		case CompDevPowerup.Pulse:
			Spawn (CompDevHazard.Pulse);

			if(!PulseSound.isPlaying)
				PulseSound.Play ();
			break;
		case CompDevPowerup.Teleport:
			Spawn (CompDevHazard.Teleport);
			if(!HazardDropSound.isPlaying)
				HazardDropSound.Play ();
			break;
		}

		// The field is cleared before Destroy, so HoldingPowerup is false at once and a new pickup
		// can happen.
		Powerup p = HeldPowerup;
		HeldPowerup = null;
		Destroy(p.gameObject);
	}

	private void Spawn(CompDevHazard hazardType)
	{
		Object spawnObject = hazardPrefabs [hazardType];
		// The hazard appears at the player's position and is told its owner; PlayerMovement uses
		// the owner to skip the hazard sound for that player.
		var newHazard = (GameObject)Instantiate (spawnObject, transform.position, Quaternion.identity);
		newHazard.GetComponent<Hazard> ().Init (this.gameObject, hazardType);
	}

	void OnTriggerEnter2D(Collider2D other) {

		Powerup powerup = other.gameObject.GetComponent<Powerup> ();
		// All four conditions must hold: this player holds nothing, the tag matches, the object
		// has a Powerup, and no one has claimed it yet.
		bool IsAvailablePowerup = !HoldingPowerup () && other.gameObject.tag == POWERUP_TAG && powerup != null && powerup.Holder == null;
		if(IsAvailablePowerup)
		{
			if(!PowerupPickupSound.isPlaying)
				PowerupPickupSound.Play ();
			HoldPowerup(powerup);
			// Only indices 0 and 1 score; any other gamepad index picks the powerup up without
			// points.
			if (GamePadIndex == 0) {
				GameController.Player1Score += Powerup.PICKUP_POINT_VALUE;
			}
			else if (GamePadIndex == 1) {
				GameController.Player2Score += Powerup.PICKUP_POINT_VALUE;
			}
		}
	}

	private void HoldPowerup(Powerup powerupToHold)
	{
		HeldPowerup = powerupToHold;
		powerupToHold.transform.parent = transform;
		powerupToHold.transform.localPosition = Vector3.zero;
		// Setting Holder makes the pickup test fail for every other player.
		powerupToHold.Holder = this.gameObject;
	}

	private void FireFreezeBeam() {
		// Needs a child named "Sprite"; its width sets how far apart the side rays start.
		SpriteRenderer sr = transform.Find ("Sprite").GetComponent<SpriteRenderer> ();

		float distance = sr.bounds.size.x;

		// For a sprite rotated only about z, this is the sprite's right vector turned +90 degrees.
		// Facing +x, right is (1, 0, 0) and the result is (0, 1, 0), so the three rays start at
		// half a width below, at, and above the centre.
		Vector3 perpendicular = Vector3.Cross(sr.transform.right, -sr.transform.forward);
		Vector2[] starts = {
			sr.transform.position - perpendicular * distance / 2,
			sr.transform.position,
			sr.transform.position + perpendicular * distance / 2
		};

		float angle = sr.transform.rotation.eulerAngles.z;
		// Turns the z rotation into a unit direction: 90 degrees gives (0, 1).
		Vector2 direction = new Vector2(Mathf.Cos (Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle));

		PlayerMovement myMover = this.GetComponent<PlayerMovement> ();
		RaycastHit2D hit = new RaycastHit2D ();
		ContactFilter2D filter = new ContactFilter2D ();
		filter.useTriggers = false;
		filter.useLayerMask = false;
		filter.useDepth = false;
		filter.useNormalAngle = false;

		// always pick the center ray collision unless it was a trigger.
		for (int i = 0; i < starts.Length; i++) {
			// Each ray keeps at most two hits, and this player's own collider is skipped, so the
			// first other collider is used.
			RaycastHit2D[] hits = new RaycastHit2D[2];
			int rayCount = Physics2D.Raycast (starts[i], direction, filter, hits);

			if (rayCount > 0) {
				RaycastHit2D rayHit = new RaycastHit2D ();
				for (int j = 0; j < hits.Length; j++) {
					RaycastHit2D h = hits [j];
					if (h.collider != null) {
						PlayerMovement pm = h.collider.GetComponent<PlayerMovement> ();
						if (pm != null && pm == myMover) {
							continue;
						}

						rayHit = hits [j];
						break;
					}
				}

				if (rayHit.collider != null) {
					// Only the centre ray (i == 1) sets the beam's end, and only when it hits a
					// non-trigger; the side rays can freeze players but never move the end point.
					if (rayHit.collider.isTrigger == false && hit.collider == null && i == 1) {
						hit = rayHit;
					}

					PlayerMovement hitPlayer = rayHit.collider.GetComponent<PlayerMovement>();
					// A player struck by more than one ray is frozen repeatedly with the same
					// duration, which does not stack.
					if (hitPlayer != null && hitPlayer != myMover) {
						hitPlayer.Freeze (this.FreezeDuration);
					}
				}
			}
		}


		GameObject beam = Instantiate (FreezeBeamPrefab, transform.position, Quaternion.identity);
		LineRenderer line = beam.GetComponent<LineRenderer>();
		line.SetPosition (0, transform.position);

		if (hit.collider != null) {
			// The end point is the hit object's transform position, not the contact point.
			line.SetPosition (1, hit.collider.transform.position);
		}
		else
		{
			Bounds gridBounds = GameController.GridBounds;
			// With no hit, the beam reaches as far as the longer grid side: a 40 by 20 grid gives
			// a beam 40 units long.
			float distanceToEnd = Mathf.Max (gridBounds.size.x, gridBounds.size.y);

			Vector2 distanceVectorFromStart = (direction * distanceToEnd);
			Vector3 endPosition = transform.position;
			endPosition.x += distanceVectorFromStart.x;
			endPosition.y += distanceVectorFromStart.y;
			line.SetPosition (1, endPosition);
		}

		// The explosion is placed at the beam's end, whether that is the hit or the far point.
		GameObject beamExplosion = Instantiate (FreezeBeamExplosionPrefab, line.GetPosition (1), Quaternion.identity);
		ParticleSystem explosionParticles = beamExplosion.GetComponent<ParticleSystem>();
		explosionParticles.startColor = Color.blue;

		if(!FreezeSound.isPlaying)
			FreezeSound.Play ();



	}
}
