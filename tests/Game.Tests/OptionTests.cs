/*
 * Checks the option screen: each button saves its PlayerPrefs value, then the screen reloads or
 * returns to title, and the chosen text is marked by a red channel of 0. Choose builds a fresh
 * screen, turns to the second page when the button is not on the first, touches the button, and
 * returns the next level loaded.
 */
using UnityEngine;
using Xunit;

public class OptionTests
{
    static string Choose(string button)
    {
        OptionScene.Build();
        PlayerLoop.Frame();
        // A button missing from the first page is reached by touching ToGroup2, waiting half a
        // second, and releasing before the next touch.
        if (GameObject.Find(button) == null)
        {
            Host.Touch(GameObject.Find("ToGroup2"));
            PlayerLoop.Run(0.5f);
            Host.Release();
        }
        Host.Touch(GameObject.Find(button));
        return Host.RunUntilLevel(0.6f);
    }

    [Fact]
    public void AChoiceIsSavedAndTheScreenReloadsOkReturnsToTitle()
    {
        OptionScene.Build();
        PlayerPrefs.SetInt("gameLV", 3);
        PlayerLoop.Frame();
        // With gameLV 3, hard reads red 0 and normal reads 1, and the page-two button Bt_2 is not
        // shown.
        Assert.Equal(0, OptionScene.Red("3dText_hard"));
        Assert.Equal(1, OptionScene.Red("3dText_normal"));
        Assert.Null(GameObject.Find("Bt_2"));

        Host.Touch(GameObject.Find("Bt_easy"));
        PlayerLoop.Run(0.2f);
        // After 0.2 s the easy choice is not saved yet; within another 0.4 s the screen reloads to
        // option with gameLV 1.
        Assert.Equal(3, PlayerPrefs.GetInt("gameLV"));
        Assert.Equal("option", Host.RunUntilLevel(0.4f));
        Assert.Equal(1, PlayerPrefs.GetInt("gameLV"));

        Assert.Equal("title", Choose("Bt_ok"));
    }

    // On a screen over 1000 pixels each way a button can stand at the pixel (1000, 1000); with no touch it is not hit.
    [Fact]
    public void WithNoTouchNoButtonIsChosen()
    {
        OptionScene.Build();
        // A button at pixel (1000, 1000) with no touches leaves gameLV unset, which is read
        // through the -1 default.
        GameObject.Find("Bt_hard").transform.position = new Vector3(1000, 1000, 0);
        PlayerLoop.Run(1);
        Assert.Equal(-1, PlayerPrefs.GetInt("gameLV", -1));
    }

    [Theory]
    [InlineData("Bt_normal", "gameLV", 2)]
    [InlineData("Bt_hard", "gameLV", 3)]
    [InlineData("Bt_BGM_off", "bgmVolume", 0)]
    [InlineData("Bt_BGM_on", "bgmVolume", 1)]
    [InlineData("Bt_32_offA", "conMode", 1)]
    [InlineData("Bt_32_offB", "conMode", 2)]
    [InlineData("Bt_32_on", "conMode", 3)]
    [InlineData("Bt_WC_off", "wireColor", 0)]
    [InlineData("Bt_WC_on", "wireColor", 1)]
    [InlineData("TapArea_off", "tapArea", 0)]
    [InlineData("TapArea_on", "tapArea", 1)]
    public void PageOneChoicesAreSavedAndReload(string button, string key, int value)
    {
        Assert.Equal("option", Choose(button));
        Assert.Equal(value, PlayerPrefs.GetInt(key, -1));
    }

    [Fact]
    public void PageTwoChoicesAreSavedAndRecolouredWithoutReload()
    {
        foreach (int n in new[] { 2, 3, 4, 5 })
        {
            // The chosen text gets red 0 and another text keeps 0.7; text 5 is the one compared
            // when 2 is chosen.
            Assert.Equal("option", Choose("Bt_" + n));
            Assert.Equal(n, PlayerPrefs.GetInt("enemySet"));
            Assert.Equal(0, OptionScene.Red("3dText_" + n));
            Assert.Equal(0.7f, OptionScene.Red("3dText_" + (n == 2 ? 5 : 2)));
        }
        Assert.Equal("option", Choose("Bt_Effect_off"));
        Assert.Equal(0, PlayerPrefs.GetInt("effectSet", 1));
        Assert.Equal(0, OptionScene.Red("3dText_Effect_off"));
        Assert.Equal(0.7f, OptionScene.Red("3dText_Effect_on"));
        Assert.Equal("option", Choose("Bt_Effect_on"));
        Assert.Equal(1, PlayerPrefs.GetInt("effectSet"));
    }
}
