/*
 * Launches a Rigidbody2D when enabled and then changes its physics as it falls past heights
 * measured from the main camera. OnEnable sets the start velocity and spin, and Update switches
 * mass, gravity scale and an extra velocity push once each height is reached. A collision while
 * not locked lowers gravity scale to 0.2.
 */
using UnityEngine;

public class StartValues : MonoBehaviour {
	public Vector3 velocity;
	public Vector2 additionalVelocity;
	public float angularVelocity;
	public float additionalAngular;
	public float gravityScale;

	public float gravityHeight;
	public float velocityHeight;

	public float mass;
	public float massHeight;
	public bool locked;

	private float grav;
	private Rigidbody2D rigidbody;
	private bool gravChange;
	private bool velChange;

	private void OnEnable () {
		gravChange = false;
		velChange = false;

		grav = gravityScale;
		rigidbody = GetComponent<Rigidbody2D> ();
		rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
		// The launch is offset upward and scaled. For example, velocity (2, 3) becomes (2, 4.34) *
		// 1.5 = (3, 6.51).
		rigidbody.velocity = new Vector2 (velocity.x, velocity.y + 1.34f) * 1.5f;
		rigidbody.angularVelocity = angularVelocity;
	}

	private void Update () {
		float heigthFromStart = transform.position.y - Camera.main.transform.position.y;

		// A massHeight of 0 turns the mass switch off. Otherwise the switch repeats every frame
		// while the body is below that height, and it unlocks the collision response.
		if (heigthFromStart <= massHeight && massHeight != 0) {
			rigidbody.mass = mass;
			locked = false;
		}

		if (heigthFromStart <= gravityHeight && !gravChange) {
			gravChange = true;
			rigidbody.gravityScale = grav;
		}

		if (heigthFromStart <= velocityHeight && !velChange) {
			velChange = true;
			rigidbody.velocity += additionalVelocity;
			rigidbody.angularVelocity += additionalAngular;
			// Zeroing these means a later re-enable, which resets velChange, adds nothing a second
			// time.
			additionalAngular = 0;
			additionalVelocity = Vector2.zero;
		}
	}

	void OnCollisionEnter2D (Collision2D coll) {
		if (!locked) {
			rigidbody.gravityScale = 0.2f;
		}
	}
}
