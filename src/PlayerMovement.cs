/*
 * Moves a player's Rigidbody2D from input read through InputManager for GamePadIndex. Each physics
 * tick after the game starts, a fresh dash press gives an impulse along the current velocity;
 * without one, a fresh move press pushes along the stick direction. Speed is capped at MaxSpeed.
 * After each frame the position wraps across GameController.GridBounds and the sprite turns to
 * face the velocity. Freeze pauses all of this for a set time, and collisions and trigger entries
 * play sounds.
 */
using UnityEngine;

public enum CompDevInput {
	Move,
	Dash,
	UsePowerup,
	DirectionHorizontal,
	DirectionVertical,
}

public enum CompDevPowerup {
	None,
	Stop,
	Boost,
	Leech,
	FreezeBeam,
	Pulse,
	Teleport,
}

public enum CompDevHazard {
	None,
	Stop,
	Boost,
	Leech,
	Pulse,
	Teleport,
}

public enum ButtonStateType {
	Down,
	Up,
	Constant,
}

public class PlayerMovement : MonoBehaviour
{
	/// <summary>
	/// These previous-tick copies let GetDashForce and GetPedalForce act only on a press that was
	/// not also down on the previous physics tick.
	/// </summary>
	protected bool PedalWasPressed;
	protected bool PedalNowPressed;
	protected bool DashWasPressed;
	protected bool DashNowPressed;

	public SpriteRenderer PlayerSprite;

	public float DashForce = 400;
	public float DashCooldown = 1;
	public float PedalForce = 100;
	public float MaxSpeed = 500;
	public int GamePadIndex = 0;

	public AudioSource DashSound;
	public AudioSource HazardSound;
	public AudioSource PlayerSound;
	public AudioSource WallSound;

	private Rigidbody2D rb;
	private float CurDashCooldown;

	private bool Frozen;
	private float FrozenCountdown;

	void Awake()
	{
		PedalWasPressed = false;
		rb = GetComponent<Rigidbody2D> ();
		CurDashCooldown = 0;

		FrozenCountdown = 0;
	}

	// Use this for initialization
	void Start()
	{
	}

	/// <summary>
	/// A second call replaces the remaining time rather than adding to it.
	/// </summary>
	public void Freeze(float duration) {
		FrozenCountdown = duration;
		rb.velocity = Vector2.zero;
	}

	void FixedUpdate()
	{
		if (!GameController.GameStart) {
			return;
		}

		// While frozen, input is not read and the Was flags keep their values from before the
		// freeze.
		if (FrozenCountdown > 0) {
			FrozenCountdown -= Time.deltaTime;
			return;
		}

		DashNowPressed = InputManager.Instance.GetCompDevInputButton (CompDevInput.Dash, GamePadIndex, ButtonStateType.Down);
		PedalNowPressed =  InputManager.Instance.GetCompDevInputButton (CompDevInput.Move, GamePadIndex, ButtonStateType.Down);

		Vector2 Force = Vector2.zero;

		// During the cooldown neither dash nor pedal force is applied. With the default
		// DashCooldown of 1, move presses do nothing for about one second after a dash.
		if (CurDashCooldown > 0) {
			CurDashCooldown -= Time.deltaTime;
		} else {
			Vector2 dashVector = GetDashForce ();
			// The dash vector is zero when there is no fresh press or when the body is at rest,
			// because normalizing a zero velocity gives zero. In both cases the pedal force is
			// used, even though a press at rest still starts the cooldown.
			if (dashVector.magnitude == 0) {
				Force = GetPedalForce (); 
			} else {
				rb.AddForce (dashVector, ForceMode2D.Impulse);
				if(!DashSound.isPlaying)
					DashSound.Play();
			}
		}

		rb.AddForce (Force);

		// Clamps the speed but keeps the direction: velocity (600, 800) has magnitude 1000, and
		// with MaxSpeed 500 it becomes (300, 400).
		if (rb.velocity.magnitude > MaxSpeed) {
			rb.velocity = rb.velocity.normalized * MaxSpeed;
		}

		if (DashNowPressed)
			DashWasPressed = true;
		else
			DashWasPressed = false;

		if (PedalNowPressed)
			PedalWasPressed = true;
		else
			PedalWasPressed = false;
	}

	Vector2 GetDashForce() {
		float force = 0;
		if (DashNowPressed && DashWasPressed == false) {
			force = DashForce;
			CurDashCooldown = DashCooldown;
		}

		// A dash follows the current direction of travel, not the stick.
		Vector2 dashForce = rb.velocity;
		dashForce = dashForce.normalized;
		dashForce *= force;

		return dashForce;
	}

	Vector2 GetPedalForce() {
		float x = InputManager.Instance.GetCompDevInputAxis (CompDevInput.DirectionHorizontal, GamePadIndex);
		float y = InputManager.Instance.GetCompDevInputAxis (CompDevInput.DirectionVertical, GamePadIndex);

		Vector2 pedalForce = new Vector2 (x, y);
		float force = 0;
		if (PedalNowPressed && PedalWasPressed == false) {
			force = PedalForce;
		}

		// Normalizing gives a full stick and a partial stick the same push, so a diagonal is no
		// stronger than a straight push, and a centered stick gives zero.
		pedalForce.Normalize ();
		pedalForce *= force;
		return pedalForce;
	}

	void LateUpdate() {
		Vector3 position = transform.position;
		Bounds gridBounds = GameController.GridBounds;

		// Only one axis wraps per branch: if x passes max, y is not checked against max on the
		// same frame.
		if (position.x > gridBounds.max.x) {
			position.x = gridBounds.min.x;
		} else if (position.y > gridBounds.max.y) {
			position.y = gridBounds.min.y;
		}

		if (position.x < gridBounds.min.x) {
			position.x = gridBounds.max.x;
		} else if (position.y < gridBounds.min.y) {
			position.y = gridBounds.max.y;
		}

		transform.position = position;

		if (PlayerSprite != null) {
			Vector2 v = rb.velocity.normalized;
			// Acos gives 0 to 180 degrees, so the sign comes from y: v = (0, -1) gives 90, flipped
			// to -90. A zero velocity gives v = (0, 0) and an angle of 90.
			float angle = Mathf.Acos (v.x) * Mathf.Rad2Deg;

			if (v.y < 0) {
				angle *= -1;
			}

			PlayerSprite.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, angle));
		}
	}

	private void OnCollisionEnter2D(Collision2D other) {
		// Player hit player? Play sound.
		PlayerMovement otherPlayer = other.gameObject.GetComponent<PlayerMovement>();
		if (otherPlayer != null) {
			if(!PlayerSound.isPlaying)
				PlayerSound.Play ();
		}

		// Any object with a BoxCollider2D counts as a wall for this sound, including another
		// player that carries one.
		BoxCollider2D bc = other.gameObject.GetComponent<BoxCollider2D> ();
		if (bc != null) {
			if(!WallSound.isPlaying)
				WallSound.Play ();
		}


	}

	void OnTriggerEnter2D (Collider2D other) {
		// Hazard hit by player? Play sound if not owner.
		Hazard h = other.gameObject.GetComponent<Hazard>();
		if (h != null) {
			// Hazards dropped by this player do not play the sound for it.
			if (h.Owner != this.gameObject) {
				if(!HazardSound.isPlaying)
					HazardSound.Play ();
			}
		}
	}

}
