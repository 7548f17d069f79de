using UnityEngine;
using Xunit;

public class LevelTests : GameTest {
    [Fact]
    public void WinningALevelShowsTheWinCanvasAndUnlocksTheNextLevel() {
        StartLevel(1);
        var hud = Player.Hud;
        Assert.True(Player.PlayLevel(120f));
        Assert.Equal("Level Completed!!!", hud.LevelNameText.text);
        Assert.Equal(7, GlobalStats.LevelKillsCounter);
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + "1"));
    }
}
