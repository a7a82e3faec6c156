/*
 * On each enable, adds a random spin and shifts the object by up to 1 unit sideways and 2
 * vertically.
 */
using UnityEngine;

public class Randomizer : MonoBehaviour {
  private void OnEnable() {
    this.GetComponent<Rigidbody2D>().angularVelocity += Random.Range(-100f, 100f);
    this.transform.position += Vector3.left * Random.Range(-1f, 1f) + Vector3.up * Random.Range(-2f, 2f);
  }

  private void Update() {
  }
}
