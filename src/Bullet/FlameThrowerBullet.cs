/*
 * A Bullet that adds no behaviour beyond the base movement and cleanup.
 */
using UnityEngine;

public class FlameThrowerBullet : Bullet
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
}
