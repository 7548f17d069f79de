/*
 * Base projectile. Shoot sets its Rigidbody2D velocity, and Update removes it once it is far from
 * the main camera or has stopped. Ground contact also removes it. Weapon.Shoot spawns it, sets
 * ShooterWeapon and Damage, then calls Shoot. Subclasses override Shoot, DestroyBullet and
 * BleedEnemy.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{

    public float BulletSpeed;
    public float Damage;
    private Weapon shooterWeapon;
    public Weapon ShooterWeapon
    {
        get { return shooterWeapon; }
        set { shooterWeapon = value; }
    }

    void Start()
    {
    }

    public virtual void Update()
    {
        // The camera-distance cleanup applies only to objects tagged as bullets.
        if (Mathf.Abs(Vector2.Distance(transform.position, Camera.main.transform.position)) >= Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA &&
            tag == Constants.ObjectTags.BULLET_TAG
            )
        {
            DestroyBullet();
        }

        // A bullet with nonzero BulletSpeed whose velocity has dropped to exactly zero is treated
        // as blocked and removed.
        if (BulletSpeed != 0.0f && GetComponent<Rigidbody2D>().velocity == Vector2.zero)
        {
            DestroyBullet();
        }
    }

    public virtual void Shoot(Vector2 direction)
    {
        // Direction is not normalized here. Weapon passes a unit vector, so (0.6, 0.8) at speed 10
        // gives (6, 8).
        GetComponent<Rigidbody2D>().velocity = new Vector2(direction.x * BulletSpeed, direction.y * BulletSpeed);
    }

    public virtual void DestroyBullet()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D coll2D)
    {
        // Requires the parent to carry a ChainSaw component.
        if (tag == Constants.ObjectTags.CHAINSAW_TAG && coll2D.tag == Constants.ObjectTags.ENEMY_TAG && transform.parent)
        {
            ChainSaw chainSaw = transform.parent.GetComponent<ChainSaw>();

            chainSaw.PlayHitSound();
        }

        if (coll2D.gameObject.tag == Constants.ObjectTags.GROUND_TAG)
        {
            if (tag == Constants.ObjectTags.BULLET_TAG)
            {
                DestroyBullet();
            }
        }
    }

    public virtual void SetBulletRage()
    {
        
    }

    public virtual void BleedEnemy()
    {
        
    }
}
