/*
 * Spawns count copies of template as children at its own position, the first after delay seconds
 * and the rest every time seconds. Each copy's Rigidbody2D velocity gains an offset that starts at
 * zero and grows by buildVelocity per spawn when addBuildVel is on, and otherwise stays at
 * buildVelocity.
 */
using System;
using System.Collections;
using UnityEngine;

public class Repeater : MonoBehaviour {
  public float delay;
  public float time;
  public float count;
  public GameObject template;
  public Vector2 buildVelocity;
  private Vector2 velo;
  public bool addBuildVel = true;

  private void Start() {
    this.velo = Vector2.zero;
    this.StartCoroutine(this.spawn());
    if (this.addBuildVel)
      return;
    // The coroutine yields before its first spawn, so this later assignment is already in place
    // when that spawn runs.
    this.velo = this.buildVelocity;
  }

  private void Update() {
  }

  private IEnumerator spawn() {
    yield return new WaitForSeconds(this.delay);
    while (this.count > 0f) {
      GameObject temp = Instantiate(this.template);
      temp.transform.SetParent(this.transform);
      temp.transform.localPosition = Vector3.zero;
      temp.SetActive(true);
      // A template without a Rigidbody2D throws here and is still spawned with its velocity
      // unchanged.
      try {
        Rigidbody2D component = temp.GetComponent<Rigidbody2D>();
        component.velocity = component.velocity + this.velo;
      } catch (Exception) {
      }
      if (this.addBuildVel)
        this.velo += this.buildVelocity;
      --this.count;
      yield return new WaitForSeconds(this.time);
    }
  }
}
