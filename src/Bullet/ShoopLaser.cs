/*
 * A beam-like Bullet whose Shoot only stores a unit direction. Each frame, TraceBullet re-applies
 * rotation and velocity from that direction, so setting CurrentShootDirection steers it in flight.
 * It is removed when far from the camera or on ground or character contact, with an exploding
 * first child.
 */
using UnityEngine;

public class ShoopLaser : Bullet
{
    Vector2 currentShootDirection;
    public Vector2 CurrentShootDirection
    {
        get { return currentShootDirection; }
        set { currentShootDirection = value; }
    }

    void Start()
    {
    }

    public override void Update()
    {
        // Unlike the base, this check ignores the tag and there is no stopped-bullet check.
        if (Mathf.Abs(Vector2.Distance(transform.position, Camera.main.transform.position)) >= Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA)
        {
            DestroyBullet();
        }

        TraceBullet();

    }

    void TraceBullet()
    {
        // Until Shoot or the setter provides a direction, the zero vector leaves velocity
        // untouched.
        if (currentShootDirection != Vector2.zero)
        {
            var angle = Mathf.Atan2(currentShootDirection.y, currentShootDirection.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0f, 0f, angle);
            // Direction (0, 1) at speed 20 gives rotation 90° and velocity (0, 20).
            GetComponent<Rigidbody2D>().velocity = new Vector2(currentShootDirection.x * BulletSpeed, currentShootDirection.y * BulletSpeed);
        }
    }

    public override void Shoot(Vector2 direction)
    {
        currentShootDirection = direction.normalized;
    }

    public override void DestroyBullet()
    {
        Destroy(gameObject, 0.1f);
        if (transform.childCount > 0)
        {
            // Child 0 must hold a RocketExplosion when present.
            transform.GetChild(0).gameObject.GetComponent<RocketExplosion>().Explode();
        }
    }

    void OnTriggerEnter2D(Collider2D coll2D)
    {
        if (coll2D.gameObject.tag == Constants.ObjectTags.GROUND_TAG || coll2D.gameObject.tag == Constants.ObjectTags.CHARACTER_TAG)
        {
            // Removal here happens for any tag, not only bullets.
            DestroyBullet();
        }
    }
}
