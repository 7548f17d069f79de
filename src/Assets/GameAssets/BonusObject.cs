/*
 * A bonus pickup drifts left across the arena and cycles its sprite through frames over time, and
 * the frame showing when it is hit sets the weapon number given to the main character. Start runs
 * Init, which picks a random first frame and fills a static frustum-plane array once from
 * Camera.main; every bonus shares that array. Update advances the frame timer and moves the bonus.
 * Once the bonus's x lies between the left and right planes, Update marks it as appeared, and the
 * mark is never cleared. Until then, pickups in OnTriggerStay2D are ignored.
 */
using UnityEngine;

public class BonusObject : MonoBehaviour {
    public enum BonusType { ShotgunWeaponBonus, RocketLauncherWeaponBonus, AkmWeaponBonus, ChainsawWeaponBonus, FlameThrowerWeaponBonus, LaserWeaponBonus, HealthBonus, MinimizeEnemiesBonus, MinimizeCharacterBonus};

    protected static Plane[] camPlanes;
    protected static bool camPlanesCalculated = false;
    protected bool appearedOnScreen;

    public Sprite[] BonusFramesArray;
    private int currentBonusFrameCounter;
    private float bonusChangeFrameTimeCounter;
    public BonusType currentBonusType;

    void Start() {
        Init();
    }

    protected virtual void Init() {
        // Random.Range with ints excludes its upper bound, so with 10 frames the start frame is 0
        // to 5. ChangeBonusFrameInTime later lets the counter reach 6 before wrapping to 0, so
        // frames 7 to 9 never show.
        currentBonusFrameCounter = Random.Range(0, BonusFramesArray.Length - 4);
        GetComponent<SpriteRenderer>().sprite = BonusFramesArray[currentBonusFrameCounter];

        if (!camPlanesCalculated) {
            camPlanes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
            camPlanesCalculated = true;
        }
    }

    void Update() {
        // Time.deltaTime is 0 while Time.timeScale is 0, so a paused game neither animates nor
        // moves the bonus.
        if (Time.deltaTime == 0) {
            return;
        }

        bonusChangeFrameTimeCounter += Time.deltaTime;
        if (bonusChangeFrameTimeCounter > Constants.InGameSettings.BONUS_CHANGE_FRAME_TIME) {
            currentBonusFrameCounter++;
            ChangeBonusFrameInTime();
        }

        MoveBonus();

        if (camPlanes != null) {
            // For a plane with normal n and distance d, the point -n*d lies on the plane, so its x
            // gives the left edge of the view (and, for the right plane below, the right edge).
            Vector3 minPlanePoint = -camPlanes[Constants.CameraClipPlanes.LEFT_PLANE].normal * camPlanes[Constants.CameraClipPlanes.LEFT_PLANE].distance;
            Vector3 maxPlanePoint = -camPlanes[Constants.CameraClipPlanes.RIGHT_PLANE].normal * camPlanes[Constants.CameraClipPlanes.RIGHT_PLANE].distance;

            if (transform.position.x >= minPlanePoint.x && transform.position.x <= maxPlanePoint.x) {
                appearedOnScreen = true;
            }
        }
    }

    private void ChangeBonusFrameInTime() {
        if (currentBonusFrameCounter > BonusFramesArray.Length - 4) {
            currentBonusFrameCounter = 0;
        }
        GetComponent<SpriteRenderer>().sprite = BonusFramesArray[currentBonusFrameCounter];
        bonusChangeFrameTimeCounter = 0;
    }

    void OnTriggerStay2D(Collider2D coll2D) {
        if (!appearedOnScreen) {
            return;
        }

        if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG ||
            coll2D.gameObject.tag == Constants.ObjectTags.LASER_TAG ||
            coll2D.gameObject.tag == Constants.ObjectTags.FLAME_TAG ||
            coll2D.gameObject.tag == Constants.ObjectTags.CHAINSAW_TAG ||
            coll2D.gameObject.tag == Constants.ObjectTags.ROCKET_TAG) {

            Bullet bullet = coll2D.gameObject.GetComponent<Bullet>();
            // The current frame index doubles as the weapon number. The character that fired the
            // bullet, laser, flame, chainsaw or rocket receives it, so the bonus can be collected
            // from a distance.
            bullet.ShooterWeapon.characterObject.GetComponent<MainCharacter>().GotNewWeapon(currentBonusFrameCounter);
            DestroyBonus();
        }

        if (coll2D.tag == Constants.ObjectTags.CHARACTER_TAG) {
            coll2D.GetComponent<MainCharacter>().GotNewWeapon(currentBonusFrameCounter);
            DestroyBonus();
        }
    }

    protected virtual void MoveBonus() {
        // The bonus moves left at a fixed speed and is destroyed once x passes
        // -ARENA_ENEMIES_RANDOMER_STEP.
        transform.position = new Vector3(transform.position.x - Constants.InGameSettings.BONUS_MOVE_SPEED * Time.deltaTime, transform.position.y, transform.position.z);

        if (transform.position.x < -Constants.InGameSettings.ARENA_ENEMIES_RANDOMER_STEP) {
            DestroyBonus();
        }
    }

    protected virtual void DestroyBonus() {
        Destroy(gameObject);
    }
}
