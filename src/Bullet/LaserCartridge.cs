/*
 * A Bullet whose MeshRenderer texture cycles through bulletImages on a repeating timer, while
 * flight and cleanup come from the base Bullet.
 */
using UnityEngine;

public class LaserCartridge : Bullet
{
    public Texture[] bulletImages;
    public float bulletAnimFps = 0.0f;
    private int currImageIndex = 0;

    void Start()
    {
        // bulletAnimFps must be above zero for a finite frame interval; 10 fps gives 0.1 s per
        // frame.
        float t = 1.0f / bulletAnimFps;
        currImageIndex = 0;

        if (bulletImages.Length > 0)
        {
            InvokeRepeating("AnimateBullet", t, t);
        }
    }

    void AnimateBullet()
    {
        GetComponent<MeshRenderer>().material.mainTexture = bulletImages[currImageIndex];
        // The index wraps, so three images show 0, 1, 2, 0, and so on.
        currImageIndex = (currImageIndex + 1) % bulletImages.Length;
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Shoot(Vector2 direction)
    {
        base.Shoot(direction);
    }

    void OnTriggerEnter2D(Collider2D coll2D)
    {

    }
}
