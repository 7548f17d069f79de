/*
 * Bonus prefabs spawn at a fixed point, once per whole multiple of BonusTimer in the seconds
 * counter kept by BaseManager. Run decides once whether special bonuses can appear and after how
 * many timer steps. Update then picks the prefab by priority: the health interval first, then the
 * special bonus, then the plain bonus at index 0. The manager is inactive on boss levels and
 * returns before base.Update in tutorial mode.
 */
using UnityEngine;

public class BonusObjectManager : BaseManager {
    public float BonusTimer;
    private float lastBonusGenerateTime;
    private int lastSpecialBonusCreateNumber;

    private int specialBonusRandomer;
    private int specialBonusCreateNumber;
    private int specialBonusCounter;

    void Start() {
        Run();
    }

    public override void Run() {
        IsActive = !Constants.InGameSettings.IsBossLevel;
        bool arenaMode = Constants.InGameSettings.IsArenaModeEnabled;
        // Random.Range(0, 3) yields 0, 1 or 2, so outside arena mode specials are enabled one time
        // in three. Arena mode always takes this branch.
        specialBonusRandomer = arenaMode ? 1 : Random.Range(0, 3);
        if (specialBonusRandomer == 1) { //1 in 3 chance to spawn special bonus
            specialBonusCreateNumber = Random.Range(Constants.InGameSettings.SPECIAL_BONUS_CREATE_TIME_RAND_1, Constants.InGameSettings.SPECIAL_BONUS_CREATE_TIME_RAND_2);
        }
    }

    public override void Update() {
        if (Constants.InGameSettings.TUTORIAL_MODE) {
            return;
        }

        base.Update();

        if (!IsActive) {
            return;
        }

        // The counter keeps one value for many frames, so comparing with lastBonusGenerateTime
        // stops a bonus from spawning on every frame of the same second.
        if (SecondsCounter > 0 && SecondsCounter % BonusTimer == 0 && lastBonusGenerateTime != SecondsCounter) {
            if (SecondsCounter % Constants.InGameSettings.CREATE_HEALTH_BONUS_TIME == 0) {
                if (Constants.InGameSettings.IsArenaModeEnabled && SecondsCounter % Constants.InGameSettings.SPECIAL_BONUS_IN_ARENA_CREATE_TIME == 0) {
                    // Range(2, 4) picks prefab 2 or 3. In arena mode this replaces the health
                    // bonus when both intervals fall on the same second.
                    Instantiate(PrefabObjects[Random.Range(2, 4)], new Vector3(Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA, Constants.InGameSettings.BONUS_CREATE_Y, 0), Quaternion.identity);//ultity bonus in arena mode
                    lastBonusGenerateTime = SecondsCounter;
                    return;
                } else {
                    Instantiate(PrefabObjects[1], new Vector3(Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA, Constants.InGameSettings.BONUS_CREATE_Y, 0), Quaternion.identity);
                }
            } else if (!Constants.InGameSettings.IsArenaModeEnabled) {
                // Example: BonusTimer 10 and specialBonusCreateNumber 3 give a special at seconds
                // 30, 60 and so on, unless that second is also a health interval.
                if (specialBonusRandomer == 1 && SecondsCounter % (BonusTimer * specialBonusCreateNumber) == 0 && SecondsCounter > 0 && lastBonusGenerateTime != SecondsCounter) {
                    Instantiate(PrefabObjects[Random.Range(2, 4)], new Vector3(Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA, Constants.InGameSettings.BONUS_CREATE_Y, 0), Quaternion.identity); //create special bonus
                    lastBonusGenerateTime = SecondsCounter;
                    return;
                } else {
                    // Each branch that spawns without returning falls through to record the second
                    // below.
                    Instantiate(PrefabObjects[0], new Vector3(Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA, Constants.InGameSettings.BONUS_CREATE_Y, 0), Quaternion.identity);
                }
            } else {//Arena mode bonus generation
                Instantiate(PrefabObjects[0], new Vector3(Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA, Constants.InGameSettings.BONUS_CREATE_Y, 0), Quaternion.identity);
            }
            lastBonusGenerateTime = SecondsCounter;
        }
    }

    public override void Init(GameDirector gameDirector) {
        base.Init(gameDirector);
    }
}
