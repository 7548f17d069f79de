/*
 * Handles the in-game pause menu. It can resume play, apply a weapon or hero bought in the pause
 * shop, restart the level or return to the menu scene. Update watches the shop-change flags in the
 * shared settings and resumes automatically once either is set.
 */
using UnityEngine;

public class PauseMenu : InGameCanvas
{
    #region Public Properties
    public GameObject WeaponShopCanvasPrefab;
    #endregion

    #region Private fields

    private InGameCanvas inGameCanvas;

    #endregion

    // Use this for initialization
    private void Start()
    {
        ProcessCanvasInAction();
    }

    // Update is called once per frame
    private void Update()
    {
        // Polled every frame; ResumeGame clears both flags, so the resume runs only once per
        // change.
        if (Constants.InGameSettings.WeaponChangedInShop || Constants.InGameSettings.HeroChangedInShop)
        {

            ResumeGame();
        }
    }

    #region Public Methods

    public void ResumeGame()
    {

        gameDeirector.PauseGame(false);

        //Weapon
        if (Constants.InGameSettings.WeaponChangedInShop)
        {

            // Takes the HUD canvas from the director's prefab, drops any active weapon bonus, then
            // switches the default weapon.
            inGameCanvas = gameDeirector.InGameHudCanvasPrefab.GetComponent<InGameCanvas>();
            inGameCanvas.DisableWeaponBonus();
            gameDeirector.ChangeDefaultWeaponAfterPauseShop();
            Constants.InGameSettings.WeaponChangedInShop = false;
        }

        //Hero
        if (Constants.InGameSettings.HeroChangedInShop)
        {
            gameDeirector.UpdateSelectedCharacter();
            Constants.InGameSettings.HeroChangedInShop = false;
        }

        // A banner is shown after resuming unless ads have been removed.
        if (PlayerPrefs.GetInt("AdsRemoved", 0) == 0)
        {
            Heyzap.HZBannerAd.ShowWithOptions(new Heyzap.HZBannerShowOptions());
        }
    }

    public void RestartGame()
    {
        // Kill counters are reset before leaving, so the next level starts from zero.
        GlobalStats.KillstreakCounter = 0;
        GlobalStats.LevelKillsCounter = 0;
        GlobalStats.BonusKillCounter = 0;
        gameDeirector.InGameHudCanvasPrefab.SetActive(false);
        gameDeirector.PauseGame(false);
        ShowLoading();
        Application.LoadLevel(Application.loadedLevel);
        NativePlugin.AppboyLogEvent("GameRestart", string.Format("Level{0}", Application.loadedLevel));
    }

    public void GoToMenu()
    {
        GlobalStats.KillstreakCounter = 0;
        GlobalStats.BonusKillCounter = 0;
        GlobalStats.LevelKillsCounter = 0;
        gameDeirector.InGameHudCanvasPrefab.SetActive(false);
        gameDeirector.PauseGame(false);
        ShowLoading();
        Application.LoadLevel("MenuScene");
    }

    #endregion
}
