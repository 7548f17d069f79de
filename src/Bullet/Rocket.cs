/*
 * A Bullet that turns to face its flight path. On ground or enemy contact it hides itself, enables
 * its blast child and is removed 0.1 s later. Child 0 is the blast area and child 1 holds an
 * optional RocketExplosion. The blast radius grows when the shooting weapon is in rage.
 */
using UnityEngine;

public class Rocket : Bullet
{
    private Vector2 previousPosition;

    void Start()
    {
       AudioSource rocketSource = GetComponentInChildren<AudioSource>();

        if (rocketSource)
        {
            // Volume comes from the stored SFX setting, defaulting to 0.5.
            rocketSource.volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
        }
    }

    public override void Update()
    {
        // Without a Rigidbody2D, neither base cleanup nor rotation runs.
        if (GetComponent<Rigidbody2D>())
        {
            base.Update();

            Vector2 moveDirection = GetComponent<Rigidbody2D>().velocity.normalized;

            // Velocity (0, 5) gives atan2 = π/2, so the rocket points at 90°.
            float angle = Mathf.Atan2(moveDirection.y, moveDirection.x);
            transform.rotation = Quaternion.Euler(0, 0, angle * Mathf.Rad2Deg);
        }
    }

    public override void Shoot(Vector2 direction)
    {
        base.Shoot(direction);
    }

    public override void DestroyBullet()
    {
        DestroyObject(gameObject, 0.1f);
    }

    void OnTriggerEnter2D(Collider2D coll2D)
    {
        if (coll2D.gameObject.tag == Constants.ObjectTags.GROUND_TAG || coll2D.gameObject.tag == Constants.ObjectTags.ENEMY_TAG)
        {
            if (transform.childCount > 1)
            {
                transform.GetChild(1).gameObject.GetComponent<RocketExplosion>().Explode();
            }

            GetComponent<Collider2D>().enabled = false;
            GetComponent<SpriteRenderer>().enabled = false;

            // Child 0 must exist; turning it on exposes the blast collider.
            transform.GetChild(0).gameObject.SetActive(true);

            // ShooterWeapon must have been set by the weapon before the hit.
            if (ShooterWeapon.IsInRage)
            {
                // Rage multiplies the blast radius tenfold, turning 0.5 into 5.
                transform.GetChild(0).gameObject.GetComponent<CircleCollider2D>().radius = transform.GetChild(0).gameObject.GetComponent<CircleCollider2D>().radius * 10.0f;
            }

            // Stops a collider found on the rocket or its children from colliding again with what
            // was just hit.
            Physics2D.IgnoreCollision(GetComponentInChildren<Collider2D>(), coll2D);
            
            DestroyBullet();
        }
    }
}
