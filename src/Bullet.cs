/*
 * A projectile that Init configures. Each frame it moves along its own up direction at speed units
 * per second. When it hits an object whose tag differs from its own, it passes its damage and
 * penetration flag to that object's Health. With health starting at 1, the first such hit destroys
 * it on the next Update.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    float speed;
    int damage;
    float health = 1f;
    bool penetration;
    public void Init(float speed, int damage, bool penetration)
    {
        this.speed = speed;
        this.damage = damage;
        this.penetration = penetration;
    }

    void OnCollisionEnter2D(Collision2D collider)
    {
        if (collider != null && collider.gameObject.tag != this.gameObject.tag)
        {
            // The collided object must carry a Health component.
            collider.gameObject.GetComponent<Health>().DecreaseHP(damage, penetration);
            health--;
        }
    }
    void OnBecameInvisible()
    {
        {
            Destroy(this.gameObject);
        }
    }

    void Move()
    {
        // Rotating the local up offset by the bullet's rotation sends it in whatever direction it
        // was spawned facing.
        this.transform.position += this.transform.rotation * new Vector3(0, speed*Time.deltaTime);
    }

    void Update()
    {
        Move();
        if (health <= 0)
        {
            Destroy(this.gameObject);
        }
    }

}
