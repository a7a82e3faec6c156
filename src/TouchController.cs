/*
 * Moves a physics body toward a target point that follows a mouse or touch drag, measured relative
 * to the main camera, while the body keeps the camera's velocity. Update first counts down the
 * static delay and only then runs calculatePos while the game is running. SetActive recentres the
 * body, arms the delay and fades the sprite. OnChange reads a new drag sensitivity from an input
 * field.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TouchController : MonoBehaviour {
	public static TouchController instance;

	public GameObject go_ft;
	public GameObject go_lt;
	public GameObject go_or;

	public InputField inputField;

	public static float delay;

	Vector3 my_pos;
	/// <summary>
	/// This is the target that calculatePos steers the body toward.
	/// </summary>
	Vector3 original_pos = Vector3.forward * 10;
	Vector3 firsTouch_Pos = Vector3.zero;
	Vector3 lastTouch_Pos = Vector3.zero;
	Vector3 m_offset = Vector3.zero;
	Vector3 dist = Vector3.zero;
	static float sensitivty = 10;

	void Awake () {
		instance = this;
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
	}

	void Update () {
		if (delay >= 0) {
			delay -= Time.deltaTime;
		} else {
			if (GameManager.isRunning) {
				calculatePos ();
			}
		}
	}

	public void start () {
		this.transform.position = Vector3.forward * 10;
	}

	public void SetActive (bool isActive, bool isNormalStart = true) {
		if (isActive) {
			transform.position = Vector3.forward * 10;
			GetComponent<Rigidbody2D> ().velocity = GameManager.instance.components.cameraController.rigid.velocity;
			if (!isNormalStart) {
				// Either tiny positive value makes the next Update only count down, so
				// calculatePos is skipped for one frame. The delay is static, so it is shared by
				// every instance.
				delay = 0.00000001f;
			} else {
				delay = 0.0000001f;
			}
			m_offset = Vector3.zero;
			original_pos = Vector3.zero;
		}

		// The collider is switched only after the 0.2 s fade completes.
		GetComponent<SpriteRenderer> ().DOColor (isActive ? Color.white : new Color (1, 1, 1, 0), 0.2f).OnComplete (
			() => GetComponent<CircleCollider2D> ().enabled = isActive);
	}

	void calculatePos () {
		go_ft.transform.localPosition = firsTouch_Pos + Vector3.forward * 10;
		go_lt.transform.localPosition = lastTouch_Pos + Vector3.forward * 10;
		go_or.transform.localPosition = original_pos + Vector3.forward * 10;

		my_pos = transform.localPosition;
		Vector2 velocity = (original_pos - my_pos);
		// The body gets enough speed to close 75% of the gap in one frame, on top of the camera's
		// velocity. For example, a gap of 0.2 at 60 fps gives 0.75 * 0.2 * 60 = 9 units/s.
		GetComponent<Rigidbody2D> ().velocity = GameManager.instance.components.cameraController.rigid.velocity + 0.75f * velocity / Time.deltaTime;

		if (Input.GetMouseButtonDown (0)) {
			if (GameManager.instance.handAnim.activeSelf) {
				GameManager.instance.CheckTouch ();
				SetActive (true, false);
			}
			// The body's position at the press is stored, so the drag moves the target relative to
			// where the body already was.
			m_offset = transform.localPosition;

			Vector3 mousePosition = Input.mousePosition;

			Vector3 worldPosition = Camera.main.ScreenToWorldPoint (mousePosition);
			worldPosition.z = 0f;
			firsTouch_Pos = worldPosition - Camera.main.transform.position;
			lastTouch_Pos = firsTouch_Pos;
		}

		if (Input.GetMouseButton (0)) {
			Vector3 mousePosition = Input.mousePosition;

			Vector3 worldPosition = Camera.main.ScreenToWorldPoint (mousePosition);
			worldPosition.z = 0f;

			lastTouch_Pos = worldPosition - Camera.main.transform.position;
			// The finger's travel is scaled by the sensitivity field; the default 10 keeps it as it is.
			dist = (lastTouch_Pos - firsTouch_Pos) * sensitivty / 10;
			original_pos = dist + m_offset;
			lastTouch_Pos = firsTouch_Pos;
		}

		if (Input.GetMouseButtonUp (0)) {
			// On release the offset is updated, so the next drag continues from the body's current
			// position.
			m_offset = transform.localPosition;
		}
	}

	public void OnChange () {
		float fsen = 10;
		// Text that is not a number leaves the sensitivity unchanged.
		if (float.TryParse (inputField.text.Trim (), out fsen)) {
			sensitivty = fsen;
		}

	}
}
