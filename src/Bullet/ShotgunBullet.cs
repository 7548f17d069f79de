/*
 * A Bullet that flies as the base does and bleeds through a BloodParticle on itself or a child. It
 * also carries a target scale of 2 and a scale speed of 5.
 */
using UnityEngine;

public class ShotgunBullet : Bullet
{
    bool scaleProcessed;

    public Vector3 dstScale = new Vector3(2.0f, 2.0f, 2.0f);
    public float scaleSpeed = 5.0f;

    void Start()
    {
        scaleProcessed = false;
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
        if (GetComponentInChildren<BloodParticle>())
        {
            GetComponentInChildren<BloodParticle>().Bleed();
        }
    }
}
