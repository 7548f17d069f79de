/*
 * The manager owns the single playable character. Init spawns the prefab chosen in PlayerPrefs
 * (index 0 if unset) at the origin, and the other methods forward input and state to it, so Init
 * must run before any of them. ChangeCharacter swaps in the newly selected prefab, keeping health
 * and rage but resetting the weapon number to 0.
 */
using UnityEngine;

public class CharacterManager : BaseManager {
    private MainCharacter CurrentPlayableCharacter;

    void Start() {
    }


    void Update() {
    }

    public override void Init(GameDirector gameDirector) {
        int selectedCharIndex = PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);
        GameObject newCharacter = Instantiate(PrefabObjects[selectedCharIndex], Vector2.zero, Quaternion.identity) as GameObject;
        CurrentPlayableCharacter = newCharacter.GetComponent<MainCharacter>();
        CurrentPlayableCharacter.GameDirector = gameDirector;
    }

    /// <summary>
    /// The new character starts without an enemy manager, so callers must call SetEnemieManager
    /// again after a swap, as GameDirector.UpdateSelectedCharacter does.
    /// </summary>
    public void ChangeCharacter(GameDirector gameDirector) {
        MainCharacter previousCharacter = CurrentPlayableCharacter;

        int selectedCharIndex = PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);
        GameObject newCharacter = Instantiate(PrefabObjects[selectedCharIndex], Vector2.zero, Quaternion.identity) as GameObject;
        MainCharacter newMainCharacter = newCharacter.GetComponent<MainCharacter>();
        newMainCharacter.Health = previousCharacter.Health;
        newMainCharacter.CurrentWeaponNumber = 0;
        newMainCharacter.IsInRage = previousCharacter.IsInRage;

        CurrentPlayableCharacter = newMainCharacter;

        CurrentPlayableCharacter.GameDirector = gameDirector;
        // Destroy only takes effect at the end of the frame. The old character is therefore
        // deactivated and detached from the director first, so it cannot act alongside the new one
        // in the meantime.
        previousCharacter.gameObject.SetActive(false);
        previousCharacter.GameDirector = null;
        Destroy(previousCharacter.gameObject);
    }

    public void SetEnemieManager(EnemyManager enemyManager) {
        CurrentPlayableCharacter.EnemyManagerInstance = enemyManager;
    }

    public void MainCharacterShoot(Vector2 shootDirection, bool shootFlag) {
        CurrentPlayableCharacter.Shoot(shootDirection, shootFlag);
    }

    public void MainCharacterMove(Vector2 moveDirection) {
        CurrentPlayableCharacter.Move(moveDirection);
    }

    public void JumpCharacter(bool jumpDownButton) {
        CurrentPlayableCharacter.Jump(jumpDownButton);
    }

    public void EnableCharacterRage(bool rageEnablerFlag) {
        CurrentPlayableCharacter.IsInRage = rageEnablerFlag;
    }

    public void SetDefaultWeaponToCharacter() {
        CurrentPlayableCharacter.SetDefaultWeaponToCharacter();
    }

    public MainCharacter CurrentCharacter {
        get { return CurrentPlayableCharacter; }
    }

    public void ChangeDefaultWeaponAfterPauseShop() {
        CurrentPlayableCharacter.ChangeDefaultWeaponAfterPauseShop();
    }
}
