using UnityEngine;

public class GoUp : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Rises 1.5 times as fast as the current game speed.
        GetComponent<Rigidbody2D>().velocity = GameManager.speed * Vector2.up * 1.5f;
    }
}
