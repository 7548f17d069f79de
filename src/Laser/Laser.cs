using UnityEngine;

/// <summary>
/// A continuous beam weapon: instead of spawning bullets, it toggles a child Bullet's collider and
/// MeshRenderer while the trigger is held and loops its audio. AimAndShoot overrides the base
/// without setting IsShooting, so the inherited Update timer never spawns projectiles. A raycast
/// along the aim turns the damaging collider off when a boss shield is hit. Minimize widens the
/// child trigger and restores it later.
/// </summary>
public class Laser : Weapon
{
    public Vector3[] linePositions;
    private float triggerScaleScaleX;
    private float triggerScalePosX;

    void Start()
    {
        // Gives the child beam its weapon so bullet logic can read ShooterWeapon, such as the rage
        // state.
        gameObject.GetComponentInChildren<Bullet>().ShooterWeapon = this;

        // characterObject must be assigned before Start so the beam never hits its own character.
        Physics2D.IgnoreCollision(gameObject.GetComponentInChildren<Collider2D>(), characterObject.GetComponent<Collider2D>(), true);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void AimAndShoot(Vector2 shootDirection, bool shootFlag)
    {
        Aim(shootDirection);

        // The beam exists only while shootFlag is true; releasing the trigger hides it and stops
        // its damage.
        gameObject.GetComponentInChildren<Collider2D>().enabled = shootFlag;
        gameObject.GetComponentInChildren<MeshRenderer>().enabled = shootFlag;

        // Re-applied on every call because the beam collider is toggled repeatedly.
        Physics2D.IgnoreCollision(gameObject.GetComponentInChildren<Collider2D>(), characterObject.GetComponent<Collider2D>(), true);

        AudioSource audioSource = GetComponent<AudioSource>();

        if (shootFlag)
        {
            // Volume is re-read each time, so an SFX setting change takes effect while firing.
            audioSource.volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
            if (!audioSource.isPlaying)
            {
                // The isPlaying checks keep a held trigger from restarting the sound every frame.
                audioSource.Play();
            }
        }
        else
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }

        // linePositions needs at least two entries; (0,0,0) and (8,0,0) give a range of 8.
        float bulletRange = (linePositions[1] - linePositions[0]).magnitude;

        if (shootFlag)
        {
            // The cast starts at the spawn point and has no length limit, so it reports the first
            // collider along the aim.
            RaycastHit2D rayHit = Physics2D.Raycast(BulletSpawnObjectTransform.position, shootDirection.normalized);

            if (rayHit && rayHit.collider.tag == Constants.ObjectTags.BOSS_SHIELD_TAG)
            {
                bulletRange = rayHit.distance;

                // With a shield in the way, the damaging collider stays off for this call even
                // though the beam stays visible.
                gameObject.GetComponentInChildren<Collider2D>().enabled = false;
            }
        }
    }
    
    /// <summary>
    /// Call with true before false, because false restores the X scale and X position saved by the
    /// last true call.
    /// </summary>
    public override void Minimize(bool minimizeFlag)
    {
        if (minimizeFlag)
        {
            triggerScaleScaleX = GetComponentInChildren<Collider2D>().gameObject.transform.localScale.x;
            triggerScalePosX = GetComponentInChildren<Collider2D>().gameObject.transform.localPosition.x;

            // Stretches the trigger to X scale 70 with its local X at 35, half of that.
            GetComponentInChildren<Collider2D>().gameObject.transform.localScale = new Vector3(70.0f, GetComponentInChildren<Collider2D>().gameObject.transform.localScale.y, GetComponentInChildren<Collider2D>().gameObject.transform.localScale.z);
            GetComponentInChildren<Collider2D>().gameObject.transform.localPosition = new Vector3(35.0f, GetComponentInChildren<Collider2D>().gameObject.transform.localPosition.y, GetComponentInChildren<Collider2D>().gameObject.transform.localPosition.z);
        }
        else
        {
            GetComponentInChildren<Collider2D>().gameObject.transform.localScale = new Vector3(triggerScaleScaleX, GetComponentInChildren<Collider2D>().gameObject.transform.localScale.y, GetComponentInChildren<Collider2D>().gameObject.transform.localScale.z);
            GetComponentInChildren<Collider2D>().gameObject.transform.localPosition = new Vector3(triggerScalePosX, GetComponentInChildren<Collider2D>().gameObject.transform.localPosition.y, GetComponentInChildren<Collider2D>().gameObject.transform.localPosition.z);
        }
    }

    void OnTriggerEnter2D(Collider2D coll2D)
    {
        
    }
}
