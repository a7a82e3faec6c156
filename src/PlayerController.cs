/*
 * Animates the player from the selected balloon's frames and reacts to enemy hits. spriteAnim
 * steps through frames 0 to 8 every 0.15 seconds via MissionManager.getCurrentSprite. Hitting an
 * Enemy-tagged object while the game runs ends a Normal game or costs a life in Challenge mode.
 * SetActive shows either the sprite and collider or the pop animation, never both.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour {
  public const string TAG_ENEMY = "Enemy";
  public Animator pop_anim;
  public SpriteRenderer spriteRenderer;
  public CircleCollider2D coll;

  private void Start() {
    this.StartCoroutine(this.spriteAnim());
  }

  private IEnumerator spriteAnim() {
    yield return new WaitForEndOfFrame();
    int frame = 0;
    while (true) {
      this.spriteRenderer.sprite = MissionManager.getCurrentSprite(frame);
      ++frame;
      // After frame 8 the index wraps to 0, so each balloon needs at least nine sprites.
      if (frame == 9)
        frame = 0;
      yield return new WaitForSeconds(0.15f);
    }
  }

  private void OnCollisionEnter2D(Collision2D collision) {
    if (collision.gameObject.tag != TAG_ENEMY || !GameManager.isRunning)
      return;
    if (GameManager.instance.mode == GameManager.Mode.Normal)
      GameManager.instance.GameOver();
    else if (GameManager.instance.mode == GameManager.Mode.Challenge)
      this.looseLife();
  }

  private void looseLife() {
    // Turning the collider off stops further hits until the player is reactivated.
    this.SetActive(false);
    ChallengeManager.looseLife();
  }

  public void onGameOver() {
    this.SetActive(false);
  }

  public void SetActive(bool isActive) {
    this.coll.enabled = isActive;
    this.spriteRenderer.enabled = isActive;
    this.pop_anim.gameObject.SetActive(!isActive);
    // Restarts the sprite loop, ending the one already running, only when reactivating an active
    // object; StartCoroutine fails on inactive objects.
    if (!isActive || !this.gameObject.activeSelf)
      return;
    this.StopAllCoroutines();
    this.StartCoroutine(this.spriteAnim());
  }
}
