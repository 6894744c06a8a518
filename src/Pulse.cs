/*
 * Sets its collider and particle emission shape to PulseRadius, then removes itself once
 * PulseDuration seconds have passed.
 */
using UnityEngine;

[RequireComponent (typeof (ParticleSystem))]
[RequireComponent (typeof (CircleCollider2D))]
public class Pulse : MonoBehaviour
{
	public ParticleSystem Particles;
	private float CurPulseDuration;
	public float PulseRadius = 10;
	public float PulseDuration = 0.5f;

	// Use this for initialization
	void Start()
	{
		CurPulseDuration = PulseDuration;
		CircleCollider2D cc = GetComponent<CircleCollider2D> ();
		cc.radius = PulseRadius;

		ParticleSystem.ShapeModule shape = GetComponent<ParticleSystem> ().shape;
		shape.radius = PulseRadius;
	}

	// Update is called once per frame
	void Update()
	{
		// Destroy is checked before the decrement, so the object lasts one more frame after its
		// time runs out.
		if (CurPulseDuration < 0) {
			Destroy (this.gameObject);
		}

		CurPulseDuration -= Time.deltaTime;
	}
}
