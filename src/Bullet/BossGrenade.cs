/*
 * A Bullet that blows up instead of simply vanishing: it explodes its first child and is removed a
 * tenth of a second later. Ground or character contact triggers this for objects tagged as
 * bullets.
 */
using UnityEngine;

public class BossGrenade : Bullet
{

    void Start()
    {
    }

    public override void Update()
    {
        base.Update();
    }

    public override void DestroyBullet()
    {
        // The 0.1 s delay keeps the object alive for that long after the explosion is triggered.
        Destroy(gameObject, 0.1f);
        if (transform.childCount > 0)
        {
            // Child 0 must carry a RocketExplosion whenever any child exists.
            transform.GetChild(0).gameObject.GetComponent<RocketExplosion>().Explode();
        }
    }

    void OnTriggerEnter2D(Collider2D coll2D)
    {
        // Chainsaw-tagged objects parented to a ChainSaw play its hit sound on enemy contact.
        if  (tag == Constants.ObjectTags.CHAINSAW_TAG && coll2D.tag == Constants.ObjectTags.ENEMY_TAG && transform.parent)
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
