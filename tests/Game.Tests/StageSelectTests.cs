/*
 * Builds stage-select pages with chosen plates and a stored clearStage, lets SelectStage run, then
 * touches plates and buttons and reads which level loads. The tests cover plates hidden beyond
 * progress, the level each listed stage number leads to, and page buttons shown by progress. They
 * also cover the shop, Escape back to the title, and keyword plates kept only for keys found.
 */
using UnityEngine;
using Xunit;

public class StageSelectTests
{
    [Fact]
    public void AReachablePlateLoadsItsStageAndOneBeyondProgressIsHidden()
    {
        StageSelectScene.Build("selectLv", 4, 5, 6);
        PlayerPrefs.SetInt("clearStage", 4);
        GameObject beyond = GameObject.Find("6");
        PlayerLoop.Run(1.2f);
        // With clearStage 4, plate 6 is inactive after 1.2 s, and a touch on it leaves the level
        // at "selectLv".
        Assert.False(beyond.active);

        Host.Touch(beyond);
        Assert.Equal("selectLv", Host.RunUntilLevel(1));
        Host.Release();
        Host.Touch(GameObject.Find("5"));
        Assert.Equal("charaSelect", Host.RunUntilLevel(1));
        // Touching plate 5 loads charaSelect and stores 5 as currentStage.
        Assert.Equal(5, PlayerPrefs.GetInt("currentStage"));
    }

    [Theory]
    [InlineData(81, "minigame_taihou")]
    [InlineData(90, "minigame_taihou")]
    [InlineData(61, "minigame")]
    [InlineData(70, "minigame")]
    [InlineData(41, "run")]
    [InlineData(50, "run")]
    [InlineData(42, "charaSelect")]
    public void TheLevelIsChosenByStageNumber(int stage, string level)
    {
        // The rows check stages 81 and 90 to minigame_taihou, 61 and 70 to minigame, 41 and 50 to
        // run, and 42 to charaSelect.
        StageSelectScene.Build("selectLv5", stage);
        // clearStage 101 makes every stage in the rows reachable.
        PlayerPrefs.SetInt("clearStage", 101);
        PlayerLoop.Run(1.2f);
        Host.Touch(GameObject.Find(stage.ToString()));
        Assert.Equal(level, Host.RunUntilLevel(1));
    }

    [Fact]
    public void PageButtonsShowByProgressAndLeadToTheirPages()
    {
        StageSelectScene.Build("selectLv2");
        PlayerPrefs.SetInt("clearStage", 40);
        PlayerLoop.Run(1.2f);
        Assert.NotNull(GameObject.Find("GUI_lv2"));
        Assert.NotNull(GameObject.Find("GUI_lv3"));
        // With clearStage 40, GameObject.Find sees GUI_lv2 and GUI_lv3 but neither GUI_lv4 nor
        // GUI_lv6.
        Assert.Null(GameObject.Find("GUI_lv4"));
        Assert.Null(GameObject.Find("GUI_lv6"));
        Host.Touch(GameObject.Find("GUI_lv3"));
        Assert.Equal("selectLv3", Host.RunUntilLevel(1));

        StageSelectScene.Build("selectLv2");
        PlayerLoop.Run(1.2f);
        Host.Touch(GameObject.Find("Shop"));
        Assert.Equal("edit", Host.RunUntilLevel(1));

        StageSelectScene.Build("selectLv2");
        PlayerLoop.Frame();
        // Escape is held from the second frame on, and the title loads within 0.1 s.
        Input.heldKeys.Add(KeyCode.Escape);
        Assert.Equal("title", Host.RunUntilLevel(0.1f));
    }

    [Fact]
    public void KeywordPlatesShowOnlyForFoundKeys()
    {
        StageSelectScene.Build("selectLv");
        PlayerPrefs.SetInt("keyAn", 1);
        PlayerPrefs.SetInt("keyJiyuuwo", 1);
        PlayerLoop.Run(0.05f);
        // After 0.05 s all nine plates are still there; by 0.15 s only the two found keys remain,
        // in KeyPlates order.
        Assert.Equal(9, GameObject.FindGameObjectsWithTag("BileIn").Length);
        PlayerLoop.Run(0.1f);
        Assert.Equal(new[] { "Key_an", "Key_jiyuuwo" }, System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("BileIn"), g => g.name));
    }
}
