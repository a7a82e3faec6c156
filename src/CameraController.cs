using UnityEngine;

/// <summary>
/// Moves the main camera up through the level column at the game speed.
/// </summary>
public class CameraController : MonoBehaviour {
    public Rigidbody2D rigid;

    Vector3 startPosition;

    private void Awake()
    {
        startPosition = transform.position;
    }

    public void Move()
    {
        rigid.velocity = Vector2.up * GameManager.speed;
    }

    public void Stop()
    {
        rigid.velocity = Vector2.zero;
    }

    /// <summary>
    /// Puts the camera back where it started; the velocity is left as it is, so after a continue
    /// the camera keeps rising.
    /// </summary>
    public void ResetMe()
    {
        transform.position = startPosition;
    }
}
