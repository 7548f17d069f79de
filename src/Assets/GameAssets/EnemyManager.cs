/*
 * Enemies spawn on a timer and are tracked in a list, and the level is won once spawning has ended
 * and the list is empty. Init sets the spawn interval from level time and enemy count. In arena
 * mode it also schedules repeating calls that shorten the interval and widen the range of prefab
 * indices. Each unpaused Update adds deltaTime to the timer, spawns when it reaches the limit,
 * then cleans up one enemy flagged for destruction. MinimizeEnemies shrinks current and newly
 * spawned enemies for a fixed time.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : BaseManager {
    public bool IsBossLevel;
    [HideInInspector]
    public CharacterManager characterManager;
    public float TotalLevelTime;
    public int[] EnemiesRandomerArray;
    public float TotalEnemyCount;
    private float enemiesCreateTimerCounter;
    [HideInInspector]
    public float enemiesCreateTimerLimit;
    private int totalEnemiesCounter;
    private bool enemiesAreCreating;
    private int maxEnemyRandomIndex;
    private bool minimizeNextEnemy;
    private bool minimizeAllEnemizeFlag;
    private List<Enemy> enemiesList;

    void Start() {

    }

    public override void Update() {
        if (Constants.InGameSettings.TUTORIAL_MODE) {
            if (Constants.InGameSettings.TUTORIAL_LEFT_JOYSTICK || Constants.InGameSettings.TUTORIAL_JUMP || Constants.InGameSettings.TUTORIAL_ENDED || Constants.InGameSettings.TUTORIAL_FINISHED) {
                return;
            }
        }
        if (!gameDirector.GamePaused) {
            base.Update();

            EnemyGenerateLoop();
            UpdateEnemiesList();
        }
    }

    private void UpdateEnemiesList() {
        foreach (Enemy enemy in enemiesList) {
            if (enemy.MustDestroy) {
                enemy.DestroyCharacter();
                // The break right after Remove ends the foreach before it can continue over a
                // modified list, so at most one flagged enemy is cleaned up per frame.
                enemiesList.Remove(enemy);
                if (IsDone && enemiesList.Count == 0) {
                    gameDirector.GameWon(true);
                }
                break;
            }
        }
    }

    private void EnemyGenerateLoop() {
        if (!IsActive || IsBossLevel) {
            return;
        }

        enemiesCreateTimerCounter += Time.deltaTime;
        if (enemiesCreateTimerCounter >= enemiesCreateTimerLimit) {
            // The timer is reset to 0 rather than reduced by the limit, so any time past the limit
            // is dropped.
            enemiesCreateTimerCounter = 0;
            GenerateEnemy();
        }
    }

    //arena mode
    private void SpeedUpEnemieGeneratorInTime() {
        // Each call lowers the interval by ENEMY_SPEED_UP_STEP. Once the interval has dropped
        // below ENEMY_SPEED_UP_STEP_LIMIT, the next call sets it back to that limit.
        enemiesCreateTimerLimit = enemiesCreateTimerLimit < Constants.InGameSettings.ENEMY_SPEED_UP_STEP_LIMIT ? Constants.InGameSettings.ENEMY_SPEED_UP_STEP_LIMIT : enemiesCreateTimerLimit - Constants.InGameSettings.ENEMY_SPEED_UP_STEP;
    }

    private void SpeedUpEnemiesMaxRandomerInTime() {
        // The index grows by one per call and stops at ARENA_ENEMIES_MAX_INDEX.
        maxEnemyRandomIndex = maxEnemyRandomIndex == Constants.InGameSettings.ARENA_ENEMIES_MAX_INDEX ? maxEnemyRandomIndex : maxEnemyRandomIndex + 1;
    }

    public override void Init(GameDirector gameDirector) {
        base.Init(gameDirector);
        maxEnemyRandomIndex = 2;
        totalEnemiesCounter = 0;
        enemiesCreateTimerCounter = 0f;
        // Example: TotalLevelTime 120, ENEMY_GENERATE_TIME 2 and TotalEnemyCount 30 give one spawn
        // every 2 seconds.
        enemiesCreateTimerLimit = TotalLevelTime / Constants.InGameSettings.ENEMY_GENERATE_TIME / TotalEnemyCount;
        enemiesList = new List<Enemy>();
        IsActive = !Constants.InGameSettings.IsBossLevel;

        if (Constants.InGameSettings.IsArenaModeEnabled) {
            // Both calls first fire after ENEMIES_SPEED_UP_TIME. The second then repeats every
            // ARENA_ENEMIES_RANDOMER_STEP seconds, raising maxEnemyRandomIndex from 2.
            InvokeRepeating("SpeedUpEnemieGeneratorInTime", Constants.InGameSettings.ENEMIES_SPEED_UP_TIME, Constants.InGameSettings.ENEMIES_SPEED_UP_TIME);
            InvokeRepeating("SpeedUpEnemiesMaxRandomerInTime", Constants.InGameSettings.ENEMIES_SPEED_UP_TIME, Constants.InGameSettings.ARENA_ENEMIES_RANDOMER_STEP);
        }
    }

    public override void Run() {
        base.Run();
    }

    public override void End() {
        base.End();
    }

    private void GenerateEnemy() {
        int enemyArrayMaxLimit = !Constants.InGameSettings.IsArenaModeEnabled ? EnemiesRandomerArray.Length : maxEnemyRandomIndex;
        // Outside arena mode the array holds prefab indices and a random entry is used. In arena
        // mode the index is drawn from 0 to maxEnemyRandomIndex - 1, so it starts at 0 or 1.
        int rndmEnemyIndex = !Constants.InGameSettings.IsArenaModeEnabled ? EnemiesRandomerArray[Random.Range(0, enemyArrayMaxLimit)]: Random.Range(0, maxEnemyRandomIndex);

        // An index equal to the character's SameEnemyIndex is replaced by its AlternateEnemyIndex;
        // any other index may be swapped for the prefab's own alternate.
        rndmEnemyIndex = rndmEnemyIndex == characterManager.CurrentCharacter.SameEnemyIndex ? 
            characterManager.CurrentCharacter.AlternateEnemyIndex : GetEnemyRandomerIndex(PrefabObjects[rndmEnemyIndex], rndmEnemyIndex);
        float enemyCharX = Random.Range(0, 2) == 0 ? -Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA : Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA;

        // OneSidedMovement is only known from the spawned component. The enemy is therefore placed
        // first, then moved to the positive side if it must be.
        GameObject newEnemy = Instantiate(PrefabObjects[rndmEnemyIndex], new Vector3(enemyCharX, 0, 0), Quaternion.identity) as GameObject;
        Enemy enemy = newEnemy.GetComponent<Enemy>();
        enemyCharX = enemy.OneSidedMovement ? Constants.InGameSettings.BULLET_OUT_OF_BOUND_DELTA : enemyCharX;
        newEnemy.transform.position = new Vector3(enemyCharX, 0, 0);
        enemy.GameDirector = gameDirector;
        // The end point mirrors the start across x = 0, and the speed sign is flipped when the end
        // point lies at positive x.
        enemy.endPosition = new Vector2(-enemyCharX, newEnemy.transform.position.y);
        enemy.MoveSpeed = enemy.endPosition.x > 0 ? enemy.MoveSpeed * -1 : enemy.MoveSpeed;
        enemy.Minimized = minimizeNextEnemy;
        enemy.EnemyManagerInst = this;
        enemiesList.Add(enemy);

        totalEnemiesCounter++;
        // End is called when the count reaches TotalEnemyCount, outside arena mode only. The win
        // check in UpdateEnemiesList needs IsDone together with an empty list.
        if (!Constants.InGameSettings.IsArenaModeEnabled && totalEnemiesCounter == TotalEnemyCount) {
            End();
        }

        if (minimizeNextEnemy) {
            enemy.MinimizeEnemy(true);
        }
    }

    private int GetEnemyRandomerIndex(GameObject currentEnemyObject, int currentEnemyIndex) {
        // An AlternateZombieIndex of -1 means the prefab has no alternate. Otherwise a coin flip
        // picks the alternate, unless it equals the character's SameEnemyIndex, in which case the
        // original index is kept.
        if (currentEnemyObject.GetComponent<Enemy>().AlternateZombieIndex == -1) {
            return currentEnemyIndex;
        }
        int rndmerNumber = Random.Range(0, 2);
        int retValue = -1;

        if (rndmerNumber == 0) {
            retValue = currentEnemyObject.GetComponent<Enemy>().AlternateZombieIndex == characterManager.CurrentCharacter.SameEnemyIndex ? 
                currentEnemyIndex : currentEnemyObject.GetComponent<Enemy>().AlternateZombieIndex;
        } else {
            retValue = currentEnemyIndex;
        }
        return retValue;
    }

    public void MinimizeEnemies() {
        MinimizeEnemiesArray(true);
        Invoke("MaximizeEnemiesAfterTime", Constants.InGameSettings.CHARACTER_MINIMIZE_TOTAL_TIME);
    }

    private void MaximizeEnemiesAfterTime() {
        MinimizeEnemiesArray(false);
    }

    private void MinimizeEnemiesArray(bool minimizeFlag) {
        // minimizeNextEnemy stays set for the whole period, so enemies spawned meanwhile are
        // shrunk too.
        minimizeNextEnemy = minimizeFlag;
        foreach (Enemy enemy in enemiesList) {
            enemy.MinimizeEnemy(minimizeFlag);
        }
    }

    public void ShowKillStreakStatus() {
        gameDirector.ShowKillStreakStatus();
    }

    public int GetTotalEnemiesCounter() {
        return totalEnemiesCounter;
    }
}
