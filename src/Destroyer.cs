/*
 * Removes objects tagged Enemy or Wall that touch this object, but only when they move outward. On
 * the right of x = 0 that means moving right, and on the left, moving left. When this object sits
 * below the main camera, objects moving down are also removed. Trigger contacts handle both tags,
 * destroying an Enemy at once and a Wall after five seconds; solid collisions handle only Enemy.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            // GetComponent yields no usable body when the object lacks a Rigidbody2D, so reading
            // velocity throws and the catch logs the object's name instead.
            try
            {
                // Example: this object at x = 6 removes an Enemy with velocity.x = 2 but keeps one
                // with -2; at x = 0 exactly, neither side check applies.
                if (this.transform.position.x > 0)
                {
                    if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.x > 0)
                        Destroy(collision.gameObject);
                }
                if (this.transform.position.x < 0)
                {
                    if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.x < 0)
                        Destroy(collision.gameObject);
                }
                float y = this.transform.position.y;
                Vector3 position = Camera.main.transform.position;
                // Only the vertical offset from the camera matters here; a negative value means
                // this object is below the view's centre.
                if (y - position.y < 0)
                {
                    if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.y < 0)
                    {
                        Destroy(collision.gameObject);
                    }
                }
            }
            catch (System.Exception)
            {
                Debug.Log("NO RIGID BODY FOR :" + collision.gameObject.name);
            }
        }

        if (collision.gameObject.tag == "Wall")
        {
            try
            {
                // Walls get a five second delay, so they stay in the scene briefly after leaving.
                if (this.transform.position.x > 0)
                {
                    if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.x > 0)
                        Destroy(collision.gameObject, 5f);
                }
                if (this.transform.position.x < 0)
                {
                    if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.x < 0)
                        Destroy(collision.gameObject, 5f);
                }
                float y = this.transform.position.y;
                Vector3 position = Camera.main.transform.position;
                if (y - position.y < 0)
                {
                    if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.y < 0)
                    {
                        Destroy(collision.gameObject, 5f);
                    }
                }
            }
            catch (System.Exception)
            {
                Debug.Log("NO RIGID BODY FOR :" + collision.gameObject.name);
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            if (this.transform.position.x > 0)
            {
                if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.x > 0)
                    Destroy(collision.gameObject);
            }
            if (this.transform.position.x < 0)
            {
                if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.x < 0)
                    Destroy(collision.gameObject);
            }
            float y = this.transform.position.y;
            Vector3 position = Camera.main.transform.position;
            if (y - position.y < 0)
            {
                if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.y < 0)
                {
                    Destroy(collision.gameObject);
                }
            }
        }
    }
}
