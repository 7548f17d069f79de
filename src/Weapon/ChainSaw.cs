/*
 * A melee weapon whose child Bullet acts as the blade: Start links the blade to this weapon and
 * stops it colliding with the wielder, and each AimAndShoot enables the blade's collider and, if
 * present, its renderer only while shootFlag is set.
 */
using UnityEngine;

public class ChainSaw : Weapon
{
    public AudioClip HitClip;

    void Start()
    {
        Bullet blade = GetComponentInChildren<Bullet>();
        blade.ShooterWeapon = this;

        Physics2D.IgnoreCollision(blade.GetComponent<Collider2D>(), characterObject.GetComponent<Collider2D>(), true);
    }

    public override void AimAndShoot(Vector2 shootDirection, bool shootFlag)
    {
        Aim(shootDirection);

        Bullet blade = GetComponentInChildren<Bullet>();
        blade.GetComponent<Collider2D>().enabled = shootFlag;

        Renderer bladeRenderer = blade.GetComponent<Renderer>();
        if (bladeRenderer)
        {
            bladeRenderer.enabled = shootFlag;
        }
    }

    public void PlayHitSound()
    {
        if (GetComponent<AudioSource>())
        {
            // Uses the saved SFX volume, or 0.5 if none is stored.
            GetComponent<AudioSource>().PlayOneShot(HitClip, PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f));
        }
    }
}
