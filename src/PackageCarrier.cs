using UnityEngine;

/// <summary>
/// Guarantees the Rigidbody2D that the steal check reads velocities from.
/// </summary>
[RequireComponent (typeof (Rigidbody2D))]
public class PackageCarrier : MonoBehaviour
{
	protected Package HeldPackage;

	private PlayerNav Navigation;
	public int PlayerIndex;

	public AudioSource PackagePickupSound;
	public AudioSource PackageDropoffSound;
	public AudioSource StealSound;

	// Use this for initialization
	void Start()
	{
		Navigation = gameObject.GetComponent<PlayerNav> ();
		PlayerIndex = gameObject.GetComponent<PlayerMovement> ().GamePadIndex;
	}

	private void OnCollisionEnter2D (Collision2D other)
	{
		// If we're not holding a Package, and we collide with a Package Snatching player, then we steal it.
		if (HeldPackage == null)
		{
			// A steal needs this carrier to be empty-handed and the other carrier to be holding a
			// package.
			PackageCarrier carrier = other.gameObject.GetComponent<PackageCarrier> ();
			if (carrier != null && carrier.HoldingPackage ())
			{
				// The faster body takes the package. At equal speeds the package stays where it is.
				Vector2 thisVelocity = GetComponent<Rigidbody2D> ().velocity;
				Vector2 holderVelocity = carrier.GetComponent<Rigidbody2D> ().velocity;

				// if we're faster than them, steal it!
				if (thisVelocity.magnitude > holderVelocity.magnitude) {
					// ReleasePackage clears the victim's state, and HoldPackage then reparents the
					// package here.
					Package p = carrier.ReleasePackage ();
					HoldPackage (p);
					if(!StealSound.isPlaying)
						StealSound.Play ();
				}

			}
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		// If we're not holding a Package, let us pick it up, as long as something isn't already holding it.
		if (HeldPackage == null) {
			Package package = other.gameObject.GetComponent<Package> ();
			bool IsAvailablePackage = package != null && package.Carrier == null;

			if (HeldPackage == null) {
				if (IsAvailablePackage) {
					if(!PackagePickupSound.isPlaying)
						PackagePickupSound.Play ();
					HoldPackage (package);
				}
			}
		}
		// If we are holding a package, and we enter a target, then deliver it.
		else {
			PackageTarget target = other.gameObject.GetComponent<PackageTarget> ();

			// if the target is the target and we're delivering a package, with correct ownership...
			if (target != null && target.ParentPackage == HeldPackage) {
				if(!PackageDropoffSound.isPlaying)
					PackageDropoffSound.Play ();
				HeldPackage.Delivered = true;
				Destroy (HeldPackage.PTarget.gameObject);
				// Destroy is deferred to the end of the frame, so HeldPackage.ScoreReward below is
				// still readable.
				Destroy (HeldPackage.gameObject);

				// Give me score
				if (PlayerIndex == 0) {
					GameController.Player1Score += HeldPackage.ScoreReward;
				}
				else if (PlayerIndex == 1) {
					GameController.Player2Score += HeldPackage.ScoreReward;
				}

				Navigation.HasTarget = false;

				// take it back.
				HeldPackage = null;
			}
		}
	}

	public bool HoldingPackage ()
	{
		return HeldPackage != null;
	}

	private void HoldPackage (Package packageToHold)
	{
		HeldPackage = packageToHold;
		packageToHold.transform.parent = transform;
		packageToHold.transform.localPosition = Vector3.zero;

		Vector2 target = packageToHold.Target;
		// Setting Target also sets HasTarget, which shows the guide line.
		Navigation.Target = new Vector3 (target.x, target.y, 0);

		packageToHold.SpawnTarget ();


		// Once Carrier is set, other pickups skip this package, because they require Carrier to be
		// null.
		packageToHold.Carrier = gameObject;
	}

	private Package ReleasePackage ()
	{
		Package curHeldPackage = HeldPackage;

		Navigation.HasTarget = false;
		HeldPackage = null;
		return curHeldPackage;
	}
}
