/*
 * A Bullet that moves exactly as the base does. It adds bleeding, which plays a BloodParticle
 * found on the bullet or its children when one exists.
 */
using UnityEngine;

public class AkmBullet : Bullet
{
    void Start()
    {
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Shoot(Vector2 direction)
    {
        base.Shoot(direction);
    }

    public override void BleedEnemy()
    {
        // The null check makes bleeding a no-op for prefabs without a BloodParticle.
        if (GetComponentInChildren<BloodParticle>())
        {
            GetComponentInChildren<BloodParticle>().Bleed();
        }
    }
}
