/*
 * While HasTarget is set, asks the required Seeker for a path from this object to the target and
 * draws the result with the LineRenderer. A new path is requested only when this object or the
 * target has moved since the last request. Setting Target turns navigation on, and clearing
 * HasTarget hides the line.
 */
using UnityEngine;
using Pathfinding;

[RequireComponent (typeof (Seeker))]
[RequireComponent (typeof (LineRenderer))]
public class PlayerNav : MonoBehaviour
{
	protected Vector3 curPathPosition;
	protected Vector3 curPathTargetPosition;
	protected Vector3 targetPosition;

	private Seeker Seeker;
	private LineRenderer Line;

	public bool HasTarget;


	// Use this for initialization
	void Start()
	{
		Seeker = GetComponent<Seeker>();
		Line = GetComponent<LineRenderer> ();
	}

	public Vector3 Target
	{
		set
		{
			targetPosition = value;
			HasTarget = true;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (HasTarget) {
			Line.enabled = true;

			bool wasMoved = transform.position != curPathPosition || targetPosition != curPathTargetPosition;
			// Waiting for IsDone stops requests from overlapping; movement during a search is
			// caught on a later frame, because the stored positions still differ.
			if (wasMoved && Seeker.IsDone()) {
				curPathPosition = transform.position;
				curPathTargetPosition = targetPosition;
				Seeker.StartPath (curPathPosition, curPathTargetPosition, UpdatePath);
			}


		} else {
			Line.enabled = false;
		}
	}

	protected void UpdatePath(Path p) {
		if (!p.error) {			
			// Failed paths leave the previous line in place.
			Line.positionCount = p.vectorPath.Count;
			for (int i = 0; i < p.vectorPath.Count; i++) {
				Line.SetPosition(i, p.vectorPath [i]);
			}
		}
	}
}
