using UnityEngine;

/// <summary>
/// Base for all guns. AimAndShoot sets the aim, flips the character and tilts its parts, and starts
/// or stops firing. While firing, Update spawns ShootBulletPrefab every FireRate seconds through
/// Shoot. Shoot sets the bullet's rotation, owner, rage damage and launch direction.
/// characterObject, HandObjectsTransforms and BulletSpawnObjectTransform must be set before aiming
/// or shooting. Subclasses such as Laser replace AimAndShoot and Minimize.
/// </summary>
public class Weapon : MonoBehaviour
{
    public enum WeaponType
    {
        DualPistolsWeaponType,
        ShotgunWeaponType,
        AkmWeaponType,
        FlameThrowerWeaponType,
        RocketLauncherWeaponType,
        LaserWeaponType,
        ChainsawWeaponType
    };
    [HideInInspector]
    public WeaponType weaponType;
    public Vector2 WeaponStartPosition;
    public Transform BulletSpawnObjectTransform;
    public Transform[] HandObjectsTransforms;
    [HideInInspector]
    public GameObject characterObject;
    public GameObject ShootBulletPrefab;
    /// <summary>
    /// Set only by the base AimAndShoot; while true, Update drives the fire timer.
    /// </summary>
    protected bool IsShooting;
    public float FireRate;
    /// <summary>
    /// Seconds accumulated toward the next shot, reset to zero on each shot and on release.
    /// </summary>
    protected float shootIntervalCounter;
    /// <summary>
    /// Unnormalized aim vector from the latest Aim or AimAndShoot; Shoot normalizes it.
    /// </summary>
    protected Vector2 currentAimDirection;
    private bool isInRage;
    /// <summary>
    /// Read by Shoot to double damage and by Rocket to enlarge its blast.
    /// </summary>
    public bool IsInRage
    {
        get { return isInRage; }
        set { isInRage = value; }
    }

    protected Vector2 ColliderOffsets;
    protected Vector2 ColliderSize;

    void Start()
    {
        
    }

    public virtual void Update()
    {
        if (IsShooting)
        {
            // With FireRate 0.2 at 60 fps, a shot fires about every 12 frames. Resetting to zero
            // drops the leftover time, so each interval lasts at least FireRate.
            shootIntervalCounter += Time.deltaTime;
            if (shootIntervalCounter >= FireRate)
            {
                shootIntervalCounter = 0.0f;
                Shoot();
            }
        }
    }

    protected virtual void Shoot()
    {
        //instantiate shoot bullet
        GameObject shootObject = Instantiate(ShootBulletPrefab, BulletSpawnObjectTransform.position, Quaternion.identity) as GameObject;
        // The prefab must carry a Bullet component.
        Bullet shootBullet = shootObject.GetComponent<Bullet>();

        float angle = Mathf.Atan2(currentAimDirection.y, currentAimDirection.x) * Mathf.Rad2Deg;
        // Aim (0, 1) rotates the bullet to 90°.
        shootBullet.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, angle));

        shootBullet.ShooterWeapon = this;
        
        // Doubles the spawned copy's damage, leaving the prefab unchanged, so 10 becomes 20 in
        // rage.
        shootBullet.Damage = IsInRage ? shootBullet.Damage * 2.0f : shootBullet.Damage;

        // Normalizing makes the base bullet's speed equal BulletSpeed whatever the aim length.
        shootBullet.Shoot(currentAimDirection.normalized);

        if (GetComponent<AudioSource>())
        {
            AudioClip audioClip = GetComponent<AudioSource>().clip;
            // Plays the source's own clip at the stored SFX volume, default 0.5.
            GetComponent<AudioSource>().PlayOneShot(audioClip, PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f));
        }

        // Requires a Collider2D on the weapon and on characterObject.
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), characterObject.GetComponent<Collider2D>(), true);
    }

    public virtual void Aim(Vector2 shootDirection)
    {

        currentAimDirection = shootDirection;

        float angle = Mathf.Atan2(shootDirection.y, shootDirection.x) * Mathf.Rad2Deg;
        // An angle beyond ±90° means aiming to the left, so the character faces the other way.
        bool isTurned = angle >= 90.0f || angle <= -90.0f;

        float clampedAngle = angle;

        if (isTurned)
        {
            // Turned angles are limited to [135, 180] or [-180, -150]: 100° becomes 135°, and
            // -120° becomes -150°.
            if (clampedAngle > 0.0f && clampedAngle < 135.0f)
            {
                clampedAngle = 135.0f;
            }
            if (clampedAngle < 0.0f && clampedAngle > -150.0f)
            {
                clampedAngle = -150.0f;
            }
        }
        else
        {
            // Facing right, the tilt is limited to -30..45, so 60° becomes 45°.
            clampedAngle = Mathf.Clamp(angle, -30.0f, 45.0f);
        }

        // A 180° yaw mirrors the character when facing left.
        characterObject.transform.localRotation = Quaternion.Euler(0, isTurned ? 180 : 0, 0);

        // Tilts the first child by the clamped angle, with extra 180° turns mirroring it when
        // facing left.
        characterObject.transform.GetChild(0).localRotation = isTurned ? Quaternion.Euler(180.0f, 180.0f, -clampedAngle) : Quaternion.Euler(0.0f, 0.0f, clampedAngle);

        // The hands' shared parent follows the unclamped angle, so the arms point exactly along
        // the aim while the child-0 tilt stays limited.
        HandObjectsTransforms[0].parent.rotation = isTurned ? Quaternion.Euler(new Vector3(180.0f, 0.0f, -angle)) : Quaternion.Euler(new Vector3(0.0f, 0.0f, angle));
    }

    public virtual void AimAndShoot(Vector2 shootDirection, bool shootFlag)
    {

        IsShooting = shootFlag;
        // Resetting on release makes the next press wait a full FireRate before its first shot.
        shootIntervalCounter = !IsShooting ? 0.0f : shootIntervalCounter;

        currentAimDirection = shootDirection;

        // The aiming steps below mirror Aim.
        float angle = Mathf.Atan2(shootDirection.y, shootDirection.x) * Mathf.Rad2Deg;
        bool isTurned = angle >= 90.0f || angle <= -90.0f;

        float clampedAngle = angle;

        if (isTurned)
        {
            if (clampedAngle > 0.0f && clampedAngle < 135.0f)
            {
                clampedAngle = 135.0f;
            }
            if (clampedAngle < 0.0f && clampedAngle > -150.0f)
            {
                clampedAngle = -150.0f;
            }
        }
        else
        {
            clampedAngle = Mathf.Clamp(angle, -30.0f, 45.0f);
        }

        characterObject.transform.localRotation = Quaternion.Euler(0, isTurned ? 180 : 0, 0);

        characterObject.transform.GetChild(0).localRotation = isTurned ? Quaternion.Euler(180.0f, 180.0f, -clampedAngle) : Quaternion.Euler(0.0f, 0.0f, clampedAngle);

        HandObjectsTransforms[0].parent.rotation = isTurned ? Quaternion.Euler(new Vector3(180.0f, 0.0f, -angle)) : Quaternion.Euler(new Vector3(0.0f, 0.0f, angle));
    }

    protected virtual void AnimateHandsTimer()
    {
        
    }

    /// <summary>
    /// Empty hook; Laser overrides it.
    /// </summary>
    public virtual void Minimize(bool minimizeFlag)
    {
        
    }
}
