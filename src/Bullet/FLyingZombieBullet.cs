/*
 * A Bullet launched by a force instead of a fixed velocity. On ground or character hit it hides
 * its sprite at once, explodes its first child and is removed 0.1 s later.
 */
using UnityEngine;

public class FLyingZombieBullet : Bullet
{
    public Vector2 ShootForceMultiplier;

    void Start()
    {

    }

    public override void Update()
    {
        base.Update();
    }

    public override void Shoot(Vector2 direction)
    {
        // Force is scaled per axis: direction (1, 0.5) with multiplier (200, 100) pushes (200,
        // 50).
        GetComponent<Rigidbody2D>().AddForce(new Vector2(ShootForceMultiplier.x * direction.x, ShootForceMultiplier.y * direction.y));
    }

    public override void DestroyBullet()
    {
        // The sprite hides immediately while the object lingers for the explosion.
        GetComponent<SpriteRenderer>().enabled = false;
        Destroy(gameObject, 0.1f);
        if (transform.childCount > 0)
        {
            // Child 0 must carry a RocketExplosion whenever a child exists.
            transform.GetChild(0).gameObject.GetComponent<RocketExplosion>().Explode();
        }
    }

    void OnTriggerEnter2D(Collider2D coll2D)
    {
        if (tag == Constants.ObjectTags.CHAINSAW_TAG && coll2D.tag == Constants.ObjectTags.ENEMY_TAG && transform.parent)
        {
            ChainSaw chainSaw = transform.parent.GetComponent<ChainSaw>();

            chainSaw.PlayHitSound();
        }

        if (coll2D.gameObject.tag == Constants.ObjectTags.GROUND_TAG || coll2D.gameObject.tag == Constants.ObjectTags.CHARACTER_TAG)
        {
            if (tag == Constants.ObjectTags.BULLET_TAG)
            {
                DestroyBullet();
            }
        }
    }
}
